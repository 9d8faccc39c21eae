// Stand-in for the Unity engine (not rebuilt): Input, fed by the host (mouse, keys, touches, acceleration).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Vector3 s_MousePosition;
        static readonly bool[] s_Buttons = new bool[3];
        static readonly bool[] s_ButtonsBefore = new bool[3];
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysBefore = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_Acceleration;

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector3 acceleration { get { return s_Acceleration; } }
        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new UnityException("Index out of bounds.");
            return s_Touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < 3 && s_Buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < 3 && s_Buttons[button] && !s_ButtonsBefore[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button >= 0 && button < 3 && !s_Buttons[button] && s_ButtonsBefore[button];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key) && !s_KeysBefore.Contains(key);
        }

        internal static void SetMouse(Vector3 position, int button, bool down)
        {
            s_MousePosition = position;
            if (button >= 0 && button < 3) s_Buttons[button] = down;
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down) s_Keys.Add(key);
            else s_Keys.Remove(key);
        }

        internal static void SetTouches(Touch[] touches)
        {
            s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        internal static void SetAcceleration(Vector3 acceleration)
        {
            s_Acceleration = acceleration;
        }

        // At the end of a frame: what is held now is what was held before the next frame.
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) s_ButtonsBefore[i] = s_Buttons[i];
            s_KeysBefore.Clear();
            s_KeysBefore.UnionWith(s_Keys);
        }

        internal static void Clear()
        {
            s_MousePosition = Vector3.zero;
            for (int i = 0; i < 3; i++) s_Buttons[i] = s_ButtonsBefore[i] = false;
            s_Keys.Clear();
            s_KeysBefore.Clear();
            s_Touches = new Touch[0];
            s_Acceleration = Vector3.zero;
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public int tapCount { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// The three members have the same values as in Unity, which also defines Stationary (2) and
    /// Canceled (4); those phases cannot be expressed here.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }

    /// <summary>
    /// O has the same value as in Unity, but it is the only key code defined here.
    /// </summary>
    public enum KeyCode
    {
        O = 111
    }
}
