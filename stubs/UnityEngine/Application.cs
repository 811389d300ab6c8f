// Stand-in for Unity's Application and Screen: values the host sets; OpenURL, Quit and screenshots are logged.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        static string persistent;
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always true here, unlike the Unity editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static string productName { get; set; } = "Game";
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        /// <summary>A setting: whether the game sees a network (GAME_INTERNET=0 turns it off).</summary>
        public static NetworkReachability internetReachability { get; set; } =
            Environment.GetEnvironmentVariable("GAME_INTERNET") == "0" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(persistent ?? (persistent = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Path.GetTempPath(), "game-data"))).FullName; }
            set { persistent = value; }
        }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Unity closes the player, but here this only logs and sets QuitRequested.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        public static void CaptureScreenshot(string filename) { Debug.Log("CaptureScreenshot: " + filename); }
        public static void CaptureScreenshot(string filename, int superSize) { CaptureScreenshot(filename); }
        /// <summary>
        /// Always false here, and the callback is never called.
        /// </summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's width and height are read-only, but here the host may set them.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }
}
