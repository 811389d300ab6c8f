// Stand-in for Unity's Input: keys, axes, buttons, mouse and acceleration are set by the host or a
// test (Input.Press, SetKey, SetAxis, ...) and read by the game; "down" and "up" last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Backslash = 92,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        static string Key(KeyCode key) { return key.ToString().ToLowerInvariant(); }
        public static bool GetKey(KeyCode key) { return held.Contains(Key(key)); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(Key(key)); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(Key(key)); }
        public static bool GetButtonDown(string name) { return down.Contains("button:" + name); }
        public static bool GetButtonUp(string name) { return up.Contains("button:" + name); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

        // ---- set by the host or a test ----
        /// <summary>Holds or releases a key for the next frames; pressing makes GetKeyDown true for one frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) { Set(Key(key), pressed); }
        /// <summary>Presses a key for one frame (down, then up at the next).</summary>
        public static void Press(KeyCode key) { SetKey(key, true); released.Add(Key(key)); }
        public static void SetButton(string name, bool pressed) { Set("button:" + name, pressed); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        static readonly List<string> released = new List<string>();
        static void Set(string key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        internal static void EndFrame()
        {
            down.Clear(); up.Clear();
            foreach (string k in released) Set(k, false);
            released.Clear();
        }
        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear(); released.Clear();
            mousePosition = acceleration = Vector3.zero;
        }
    }
}
