// Stand-in for UnityEngine.Input, KeyCode, Touch, TouchPhase and Screen (Unity engine): input is what the host set; Down/Up flags last for the frame after a change.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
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
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly HashSet<string> s_Buttons = new HashSet<string>();
        private static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
        private static readonly HashSet<string> s_ButtonsUp = new HashSet<string>();
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        private static Vector3 s_MousePosition;
        private static Touch[] s_Touches = new Touch[0];
        private static bool s_MultiTouchEnabled = true;

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return GetAxis(axisName);
        }

        public static bool GetButton(string buttonName) { return s_Buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_ButtonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return s_ButtonsUp.Contains(buttonName); }

        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        public static bool multiTouchEnabled
        {
            get { return s_MultiTouchEnabled; }
            set { s_MultiTouchEnabled = value; }
        }

        // Unity's key names: "a", "1", "space", "left shift", "up", "escape", ...
        private static KeyCode KeyFromName(string name)
        {
            string n = name.Replace(" ", "").ToLowerInvariant();
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                return KeyCode.Alpha0 + (n[0] - '0');
            }
            if (n == "up" || n == "down" || n == "left" || n == "right")
            {
                n += "arrow";
            }
            if (n == "enter")
            {
                n = "return";
            }
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
            {
                if (k.ToString().ToLowerInvariant() == n)
                {
                    return k;
                }
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        public static void SetButton(string buttonName, bool pressed)
        {
            Change(s_Buttons, s_ButtonsDown, s_ButtonsUp, buttonName, pressed);
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            Change(s_Keys, s_KeysDown, s_KeysUp, key, pressed);
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            SetKey(KeyCode.Mouse0 + button, pressed);
        }

        public static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        public static void SetTouches(Touch[] touches)
        {
            s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        private static void Change<T>(HashSet<T> held, HashSet<T> down, HashSet<T> up, T item, bool pressed)
        {
            if (pressed && held.Add(item))
            {
                down.Add(item);
            }
            else if (!pressed && held.Remove(item))
            {
                up.Add(item);
            }
        }

        internal static void EngineEndFrame()
        {
            s_ButtonsDown.Clear();
            s_ButtonsUp.Clear();
            s_KeysDown.Clear();
            s_KeysUp.Clear();
        }

        // Also restores the screen size the game may have changed with Screen.SetResolution.
        internal static void EngineReset()
        {
            s_Axes.Clear();
            s_Buttons.Clear();
            s_Keys.Clear();
            EngineEndFrame();
            s_MousePosition = Vector3.zero;
            s_Touches = new Touch[0];
            s_MultiTouchEnabled = true;
            Screen.SetResolution(Screen.DefaultWidth, Screen.DefaultHeight, true);
        }
    }

    public static class Screen
    {
        internal const int DefaultWidth = 1280;
        internal const int DefaultHeight = 720;

        private static int s_Width = DefaultWidth;
        private static int s_Height = DefaultHeight;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static float dpi
        {
            get { return 96f; }
        }

        // Unity's own setter of the screen size; the host uses it too.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }
}
