// Stand-in for Unity's player loop, time, input, application and random numbers (Unity is not
// rebuilt here), with the host side that the start and the tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began
    }

    public enum KeyCode
    {
        Backspace,
        Escape,
        Question,
        Q
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        private static bool mouseDown;
        private static readonly List<Touch> touches = new List<Touch>();
        private static readonly List<KeyCode> keys = new List<KeyCode>();

        public static int touchCount
        {
            get
            {
                return touches.Count;
            }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>
        /// Host side: the left button goes down at a screen pixel in the next frame.
        /// </summary>
        public static void PressMouse(Vector3 position)
        {
            mousePosition = position;
            mouseDown = true;
        }

        /// <summary>
        /// Host side: a touch begins at a screen pixel in the next frame; the mouse follows it.
        /// </summary>
        public static void BeginTouch(Vector2 position)
        {
            touches.Add(new Touch { phase = TouchPhase.Began, position = position });
            mousePosition = position;
        }

        /// <summary>
        /// Host side: a key goes down in the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static void EndFrame()
        {
            mouseDown = false;
            touches.Clear();
            keys.Clear();
        }
    }

    public static class Application
    {
        /// <summary>
        /// Host side: set once the game asked to quit.
        /// </summary>
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>
        /// There is no browser here: the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>
    /// Host side: runs one frame. Each new MonoBehaviour gets Awake and Start once, then each gets
    /// Update; the engine calls these private methods by name. Then the frame's input is cleared.
    /// </summary>
    public static class Engine
    {
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.All.ToArray())
            {
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Awake");
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            Input.EndFrame();
        }

        private static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(behaviour, null);
            }
        }
    }
}
