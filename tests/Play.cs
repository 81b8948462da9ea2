using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One scene for every test, built as the example builds it and driven by its commands. Init keeps
/// its state in statics, reached here by name.
/// </summary>
static class Play
{
    static Play()
    {
        Program.BuildScene(600, 900);
    }

    public static void Run(string command)
    {
        Assert.True(Program.Command(command));
    }

    public static void Click(Vector3 world, string how = "click")
    {
        Vector3 pixel = Program.ToScreen(world);
        Run(how + " " + pixel.x + " " + pixel.y);
    }

    public static Vector3 Cell(int column, int row)
    {
        return new Vector3(Get<float>("xPanel") + column * Get<float>("dPanel"), Get<float>("yPanel") - row * Get<float>("dPanel"), -2);
    }

    public static Vector3 At(ACL ball)
    {
        return ((GameObject)ball.k).transform.position;
    }

    /// <summary>
    /// Waits out the button lock, presses refr, lets the new game drop its first balls and waits
    /// out the lock again.
    /// </summary>
    public static void Restart()
    {
        Run("wait 0.4");
        Click(GameObject.Find("refr").transform.position);
        Run("wait 0.4");
    }

    public static T Get<T>(string name)
    {
        return (T)typeof(Init).GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public).GetValue(null);
    }

    public static void Set(string name, object value)
    {
        typeof(Init).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    public static object Call(string name, params object[] args)
    {
        return typeof(Init).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    /// <summary>
    /// Empties the board, keeping the preview balls.
    /// </summary>
    public static void Clear()
    {
        Call("CLstBallToHeap");
        Call("SetLstFreeCoord");
        Call("ClearLstBusyCoord");
    }

    /// <summary>
    /// Puts a ball of the colour on a free cell, taken from the pool as the game takes one.
    /// </summary>
    public static ACL Put(string color, int column, int row)
    {
        ACL ball = (ACL)Call("FromHeapBall", Cell(column, row));
        ball.t = color;
        ball.n = column;
        ball.l = row;
        GO.SetSprite(GO.GetBallByColor(color), (GameObject)ball.k);
        Get<ACL>("CLstBall").C = ball;
        Call("FromFreeToBusy", color, column, row);
        return ball;
    }

    /// <summary>
    /// Selects the ball and clicks the cell, each after the click lock.
    /// </summary>
    public static void Move(ACL ball, int column, int row)
    {
        Run("wait 0.2");
        Click(At(ball));
        Run("wait 0.2");
        Click(Cell(column, row));
        Run("wait 0.1");
    }

    public static List<string> Board()
    {
        return Get<ACL>("CLstBall").LstC.Select(ball => ball.text).ToList();
    }

    public static List<string> Preview()
    {
        return Get<ACL>("CLstTitleBall").LstC.Select(ball => ball.text).ToList();
    }

    /// <summary>
    /// The three digits shown at a row of the screen, as a number: the score (y 2.5) or the target (3).
    /// </summary>
    public static string Digits(float y)
    {
        float pixel = Program.ToScreen(new Vector3(0, y, 0)).y;
        return string.Concat(Program.Show().Select(line => line.Split(' ')).Where(w => w[0].StartsWith("c") && float.Parse(w[2]) == pixel).OrderBy(w => float.Parse(w[1])).Select(w => w[3].Substring(1)));
    }

    public static string Press(string button)
    {
        Vector3 pixel = Program.ToScreen(GameObject.Find(button).transform.position);
        return Printed("click " + pixel.x + " " + pixel.y);
    }

    public static string Shown(string name)
    {
        return Program.Show().FirstOrDefault(line => line.StartsWith(name + " "));
    }

    public static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            foreach (string command in commands)
            {
                Run(command);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }
}
