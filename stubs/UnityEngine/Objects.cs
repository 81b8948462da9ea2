// Stand-in for Unity's scene objects (Unity is not rebuilt here): objects, components, sprites and
// textures, with only the members the game calls. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject
    {
        /// <summary>
        /// Host side: the objects that exist, in the order they were made. Removing one takes it out
        /// of the scene.
        /// </summary>
        public static readonly List<GameObject> All = new List<GameObject>();
        public string name;
        public bool isStatic;
        public Transform transform = new Transform();
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            component.Attach();
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            return All.Find(go => go.name == name);
        }
    }

    /// <summary>
    /// Destroy releases what the object holds: a texture its image, a sprite its texture.
    /// </summary>
    public class Object
    {
        public static void Destroy(Object obj)
        {
            if (obj is Texture2D texture)
            {
                texture.bytes = null;
                texture.width = 0;
                texture.height = 0;
            }
            else if (obj is Sprite sprite)
            {
                sprite.texture = null;
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal virtual void Attach()
        {
        }
    }

    public class Transform
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Sprite : Object
    {
        public const float PixelsPerUnit = 100;
        public Texture2D texture;
        public Rect rect;

        /// <summary>
        /// The pivot is the centre for every sprite of the game, and so for the host side.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Texture2D : Object
    {
        public int width;
        public int height;
        /// <summary>
        /// Host side: the PNG bytes last loaded, so the start can say which picture a sprite shows.
        /// </summary>
        public byte[] bytes;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Reads the size from the PNG signature and header; other bytes are refused.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24 || data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R')
            {
                return false;
            }
            for (int i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i])
                {
                    return false;
                }
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            bytes = data;
            return true;
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// Added to an object whose sprite is set, the box takes the sprite's size.
        /// </summary>
        internal override void Attach()
        {
            SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
            if (renderer != null && renderer.sprite != null)
            {
                size.x = renderer.sprite.rect.width / Sprite.PixelsPerUnit;
                size.y = renderer.sprite.rect.height / Sprite.PixelsPerUnit;
            }
        }
    }
}
