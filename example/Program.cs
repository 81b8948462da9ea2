// The start: plays Unity's part and no more. It builds the scene Init expects, runs the frames,
// turns typed commands into mouse, touch and key input, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public const float FrameTime = 0.02f;

    public static void Main(string[] args)
    {
        BuildScene(args.Length > 1 ? int.Parse(args[0]) : 600, args.Length > 1 ? int.Parse(args[1]) : 900);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Command(line))
            {
                Console.Error.WriteLine("cannot read: " + line);
            }
            if (Application.quitRequested)
            {
                Console.WriteLine("quit");
                return;
            }
        }
    }

    /// <summary>
    /// The scene as Unity would hold it: the main camera and one object with the Init script.
    /// </summary>
    public static void BuildScene(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Init").AddComponent<Init>();
    }

    public static bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x = 0;
        float y = 0;
        KeyCode key;
        if (words.Length == 3 && !(float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)))
        {
            return false;
        }
        if (words.Length == 3 && words[0] == "click")
        {
            Input.PressMouse(new Vector3(x, y, 0));
            Engine.Frame(FrameTime);
        }
        else if (words.Length == 3 && words[0] == "tap")
        {
            Input.BeginTouch(new Vector2(x, y));
            Engine.Frame(FrameTime);
        }
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key) && Enum.IsDefined(key))
        {
            Input.PressKey(key);
            Engine.Frame(FrameTime);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
        {
            for (int i = (int)Math.Round(x / FrameTime); i > 0; i--)
            {
                Engine.Frame(FrameTime);
            }
        }
        else if (words.Length == 1 && words[0] == "show")
        {
            foreach (string shown in Show())
            {
                Console.WriteLine(shown);
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One line a sprite whose centre is in view: its name, the screen pixel of its centre, and the
    /// Res field of its picture or, for a plain-colour sprite, its tint.
    /// </summary>
    public static List<string> Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in GameObject.All)
        {
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            Vector3 pixel = ToScreen(go.transform.position);
            if (renderer == null || renderer.sprite == null || pixel.x < 0 || pixel.x > Screen.width || pixel.y < 0 || pixel.y > Screen.height)
            {
                continue;
            }
            string picture = (int)Math.Round(renderer.color.r * 255) + "," + (int)Math.Round(renderer.color.g * 255) + "," + (int)Math.Round(renderer.color.b * 255);
            foreach (FieldInfo field in typeof(Res).GetFields())
            {
                if (renderer.sprite.texture.bytes != null && field.GetValue(null) == renderer.sprite.texture.bytes)
                {
                    picture = field.Name;
                }
            }
            lines.Add(go.name + " " + pixel.x + " " + pixel.y + " " + picture);
        }
        return lines;
    }

    /// <summary>
    /// The screen pixel, in whole numbers, of a world point seen by the main camera.
    /// </summary>
    public static Vector3 ToScreen(Vector3 world)
    {
        Camera camera = Camera.main;
        Vector3 eye = camera.gameObject.transform.position;
        float halfWidth = camera.orthographicSize * Screen.width / Screen.height;
        return new Vector3(
            (float)Math.Round(((world.x - eye.x) / halfWidth + 1) / 2 * Screen.width),
            (float)Math.Round(((world.y - eye.y) / camera.orthographicSize + 1) / 2 * Screen.height),
            0
        );
    }
}
