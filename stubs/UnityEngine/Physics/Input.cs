// Stand-in for UnityEngine.Input, KeyCode and Screen (Unity engine): input is what the host set; Down/Up flags last for the frame after a change.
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

    public static class Input
    {
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly HashSet<string> s_Buttons = new HashSet<string>();
        private static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
        private static readonly HashSet<string> s_ButtonsUp = new HashSet<string>();
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis the host never set gives 0 here, with no smoothing applied; Unity throws for
            // an axis name missing from the input settings and smooths keyboard axes over time.
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            Change(s_Keys, s_KeysDown, s_KeysUp, key, pressed);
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
            // Fixed at 96 here; Unity reports the device's DPI, or 0 when it cannot determine it.
            get { return 96f; }
        }

        // Unity's own setter of the screen size; the host uses it too.
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once and fullscreen is ignored; in Unity the switch takes effect
            // only when the current frame ends.
            s_Width = width;
            s_Height = height;
        }
    }
}
