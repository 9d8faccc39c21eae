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

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
