// Stand-in for Unity's platform services (Android bridge, SystemInfo, QualitySettings, SleepTimeout, WWW/WWWForm): the bridge answers defaults, settings hold values, WWW sends its request with HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    // There is no Java VM here: every call answers its type's default, and an object result is another empty bridge object.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        static T Default<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T); }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Default<T>(); }
        public T Get<T>(string fieldName) { return Default<T>(); }
        public T GetStatic<T>(string fieldName) { return Default<T>(); }
        public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class SystemInfo
    {
        public static int processorCount = Environment.ProcessorCount;
        public static int systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    public static class QualitySettings
    {
        public static string[] names = { "Low", "Medium", "High" };
        public static float lodBias = 1f;
        static int level = names.Length - 1;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    // Posts the form on a background task; a coroutine that yields it waits until it is done.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        volatile bool done;

        public override bool keepWaiting { get { return !done; } }

        public WWW(string url, WWWForm form)
        {
            Task.Run(async () =>
            {
                try { using (await client.PostAsync(url, new FormUrlEncodedContent(form.fields))) { } }
                catch (Exception) { }
                done = true;
            });
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Files only import this namespace.
    internal class Local { }
}
