// Stand-in for the Unity engine (UnityEngine): input, read from the state that the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        K = 107,
        Joystick1Button19 = 369,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Keys by code, mouse buttons as -1 - button.
        static readonly HashSet<int> s_held = new HashSet<int>();
        static HashSet<int> s_thisFrame = new HashSet<int>();
        static HashSet<int> s_lastFrame = new HashSet<int>();
        /// <summary>
        /// Touches stay as the host set them until SetTouches replaces them, and their phases never
        /// change, unlike Unity, which updates touches and phases each frame.
        /// </summary>
        static readonly List<Touch> s_touches = new List<Touch>();

        /// <summary>
        /// Settable here, where Unity's mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return s_touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return s_touches[index];
        }

        // The host's side: what is held, and the touches of the coming frames.
        public static void SetMouseButton(int button, bool held)
        {
            Set(-1 - button, held);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            Set((int)key, held);
        }

        public static void SetTouches(params Touch[] touches)
        {
            s_touches.Clear();
            s_touches.AddRange(touches);
        }

        static void Set(int code, bool held)
        {
            if (held) s_held.Add(code);
            else s_held.Remove(code);
        }

        public static bool GetMouseButtonDown(int button) { return Down(-1 - button); }
        public static bool GetMouseButton(int button) { return s_thisFrame.Contains(-1 - button); }
        public static bool GetKeyDown(KeyCode key) { return Down((int)key); }
        public static bool GetKey(KeyCode key) { return s_thisFrame.Contains((int)key); }

        // Down only in the frame in which it went down.
        static bool Down(int code)
        {
            return s_thisFrame.Contains(code) && !s_lastFrame.Contains(code);
        }

        internal static void NextFrame()
        {
            s_lastFrame = s_thisFrame;
            s_thisFrame = new HashSet<int>(s_held);
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_thisFrame.Clear();
            s_lastFrame.Clear();
            s_touches.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
