/*
 * Builds 2D sprite objects at runtime and shows or hides a few shared marker sprites. Each ON
 * method creates its object on first use through a CreateSprite overload and caches it in a static
 * field; later calls only move the cached object back into place. Each OFF method moves the object
 * to (100, 10, 10) instead of destroying it, so it can be shown again without rebuilding. Ball
 * sprites come from image bytes chosen by color name, and SetSprite swaps the image on an existing
 * object.
 */
using UnityEngine;

public class GO : MonoBehaviour
{
    public static Color32 Color_bg = new Color32(200, 200, 200, 255);
    public static Color32 ColorRed = new Color32(255, 0, 0, 255);
    public static Color32 ColorDarkViolet = new Color32(148, 0, 211, 255);


    /// <summary>
    /// These caches stay null until the matching ON call, so an OFF call before its ON does
    /// nothing.
    /// </summary>
    private static GameObject GOrepStart = null;
    private static GameObject GOrepUpdate = null;
    private static GameObject GOrepStop = null;
    private static GameObject GOwin = null;

    public static void ONrepStart()
    {
        if (GOrepStart == null)
        {
            GOrepStart = CreateSprite(
                "repStart",
                ColorRed,
                new Vector3(0, 5, 1),
                440, 10, false
            );
        }
        else
        {
            GOrepStart.transform.position = new Vector3(0, 5, 1);
        }
    }

    public static void OFFrepStart()
    {
        if (GOrepStart != null)
        {
            GOrepStart.transform.position = new Vector3(100, 10, 10);
        }
    }


    public static void ONrepUpdate()
    {
        if (GOrepUpdate == null)
        {
            // Same color and position as the stop marker, so if both are shown they draw in the
            // same place, just below the start marker at y = 5.
            GOrepUpdate = CreateSprite(
                "repUpdate",
                ColorDarkViolet,
                new Vector3(0, 4.9f, 1),
                440, 10, false
            );
        }
        else
        {
            GOrepUpdate.transform.position = new Vector3(0, 4.9f, 1);
        }
    }

    public static void OFFrepUpdate()
    {
        if (GOrepUpdate != null)
        {
            GOrepUpdate.transform.position = new Vector3(100, 10, 10);
        }
    }


    public static void ONrepStop()
    {
        if (GOrepStop == null)
        {
            GOrepStop = CreateSprite(
                "repStop",
                ColorDarkViolet,
                new Vector3(0, 4.9f, 1),
                440, 10, false
            );
        }
        else
        {
            GOrepStop.transform.position = new Vector3(0, 4.9f, 1);
        }
    }

    public static void OFFrepStop()
    {
        if (GOrepStop != null)
        {
            GOrepStop.transform.position = new Vector3(100, 10, 10);
        }
    }    


    public static void ONwin()
    {
        if (GOwin == null)
        {
            // Sits at z = -3 at three times scale, unlike the markers at z = 1.
            GOwin = CreateSprite(
                "win",
                Res.win,
                new Vector3(0, 0, -3),
                new Vector3(3, 3, 0),
                false
            );
        }
        else
        {
            GOwin.transform.position = new Vector3(0, 0, -3);
        }
    }

    public static void OFFwin()
    {
        if (GOwin != null)
        {
            GOwin.transform.position = new Vector3(100, 10, 10);
        }
    }


    /// <summary>
    /// Makes a solid-colored bar from a blank texture of the given pixel size. With Sprite.Create's
    /// default of 100 pixels per unit, 440 by 10 pixels becomes 4.4 by 0.1 world units, with the
    /// pivot at the center.
    /// </summary>
    public static GameObject CreateSprite(string name, Color32 color, Vector3 position, int width, int height, bool fCollider)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.transform.localScale = new Vector3(1, 1, 1);

        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();

        Texture2D texture = new Texture2D(width, height);
        Sprite sprite = Sprite.Create(
            texture,
            new Rect(0, 0, texture.width, texture.height),
            new Vector2(0.5f, 0.5f)
        );

        renderer.sprite = sprite;
        // The renderer color tints the sprite, so the bar takes this color.
        renderer.color = color;

        if (fCollider)
        {
            BoxCollider boxCollider = go.AddComponent<BoxCollider>();
            // Keeps the collider's starting x and y size and sets a thin depth of 0.1.
            boxCollider.size = new Vector3(
                boxCollider.size.x,
                boxCollider.size.y,
                0.1f
            );
        }

        go.isStatic = true;

        return go;
    }

    public static GameObject CreateSprite(
        string name, 
        byte[] image, 
        Vector3 position,
        Vector3 scale,
        bool fCollider
    )
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        go.transform.localScale = scale;
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();

        // LoadImage resizes this empty texture to the decoded image. The rect below must read
        // width and height after loading, so the sprite covers the whole image.
        Texture2D texture = new Texture2D(0, 0);
        texture.LoadImage(image);

        Sprite sprite = Sprite.Create(
            texture,
            new Rect(0, 0, texture.width, texture.height),
            new Vector2(0.5f, 0.5f)
        );
        renderer.sprite = sprite;

        if (fCollider)
        {
            BoxCollider boxCollider = go.AddComponent<BoxCollider>();
            boxCollider.size = new Vector3(
                boxCollider.size.x,
                boxCollider.size.y,
                0.1f
            );
        }

        go.isStatic = true;

        return go;
    }

    /// <summary>
    /// Unlike CreateSprite, a ball always gets a collider.
    /// </summary>
    public static GameObject CreateBall(string name, string color, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        // Scales the ball to 1.2 times the image's natural size, keeping z at 1.
        go.transform.localScale = new Vector3(1.2f, 1.2f, 1);
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();

        Texture2D texture = new Texture2D(0, 0);
        
        texture.LoadImage(GetBallByColor(color));


        Sprite sprite = Sprite.Create(
            texture,
            new Rect(0, 0, texture.width, texture.height),
            new Vector2(0.5f, 0.5f)
        );
        renderer.sprite = sprite;


        BoxCollider boxCollider = go.AddComponent<BoxCollider>();
        // Pads the collider by 0.24 local units in x and y. For example, a 1 by 1 starting size
        // becomes 1.24 by 1.24, which is 1.488 world units after the 1.2 scale.
        boxCollider.size = new Vector3(
            boxCollider.size.x + 0.24f,
            boxCollider.size.y + 0.24f,
            0.1f
        );

        go.isStatic = true;


        return go;
        

    }

    /// <summary>
    /// Matches are exact and case-sensitive. Null, "Azure" or any name not listed falls through to
    /// the azure image.
    /// </summary>
    public static byte[] GetBallByColor(string color)
    {
        if (color == "azure")
        {
            return Res.azure_png;
        }
        else if (color == "blue")
        {
            return Res.blue_png;
        }
        else if (color == "green")
        {
            return Res.green_png;
        }
        else if (color == "brown")
        {
            return Res.brown_png;
        }
        else if (color == "yellow")
        {
            return Res.yellow_png;
        }
        else if (color == "pink")
        {
            return Res.pink_png;
        }
        else if (color == "red")
        {
            return Res.red_png;
        }
        return Res.azure_png;
    }

    public static void SetSprite(
        byte[] image,
        GameObject spriteGO
    )
    {
        // The target must already have a SpriteRenderer, or the assignment below throws. A new
        // texture and sprite are made on every call, and the old ones are destroyed.
        SpriteRenderer renderer = spriteGO.GetComponent<SpriteRenderer>();

        Texture2D texture = new Texture2D(0, 0);
        texture.LoadImage(image);
        
        // The replacement sprite is built before the old one is released, so the renderer is never
        // given a missing sprite.
        Sprite sprite = Sprite.Create(
            texture,
            new Rect(0, 0, texture.width, texture.height),
            new Vector2(0.5f, 0.5f)
        );
        if (renderer.sprite != null)
        {
            // The texture is read through the old sprite, so it is destroyed before the sprite
            // that references it.
            Destroy(renderer.sprite.texture);
            Destroy(renderer.sprite);
        }
        renderer.sprite = sprite;
    }

}
