// Stand-in for Unity's Input: keys, axes, buttons, mouse, acceleration and touches are set by the host or a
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
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }

        static string Key(KeyCode key) { return key.ToString().ToLowerInvariant(); }
        public static bool GetKey(KeyCode key) { return held.Contains(Key(key)); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(Key(key)); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(Key(key)); }
        public static bool GetKey(string name) { return held.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyDown(string name) { return down.Contains(name.ToLowerInvariant()); }
        public static bool GetKeyUp(string name) { return up.Contains(name.ToLowerInvariant()); }
        public static bool GetButton(string name) { return held.Contains("button:" + name); }
        public static bool GetButtonDown(string name) { return down.Contains("button:" + name); }
        public static bool GetButtonUp(string name) { return up.Contains("button:" + name); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }

        // ---- set by the host or a test ----
        /// <summary>Holds or releases a key for the next frames; pressing makes GetKeyDown true for one frame.</summary>
        public static void SetKey(KeyCode key, bool pressed) { Set(Key(key), pressed); }
        /// <summary>Presses a key for one frame (down, then up at the next).</summary>
        public static void Press(KeyCode key) { SetKey(key, true); released.Add(Key(key)); }
        public static void SetButton(string name, bool pressed) { Set("button:" + name, pressed); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouches(params Touch[] list) { touchList.Clear(); touchList.AddRange(list); }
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
            held.Clear(); down.Clear(); up.Clear(); axes.Clear(); touchList.Clear(); released.Clear();
            mousePosition = acceleration = Vector3.zero;
        }
    }
}
