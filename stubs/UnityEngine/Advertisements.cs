// Stand-in for Unity Ads (UnityEngine.Advertisements): interstitials and banners only log; a shown
// ad completes at once and reports Finished to its result callback (so a rewarded video rewards).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        static Advertisement() { Engine.Resetting += () => initialized = false; }

        public static void Initialize(string gameId, bool testMode = false)
        {
            initialized = true;
            Debug.Log("Advertisement.Initialize " + gameId);
        }

        public static bool IsReady(string placementId = null)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions options = null)
        {
            Debug.Log("Advertisement.Show " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        public static class Banner
        {
            public static void Show(string placementId = null)
            {
                Debug.Log("Advertisement.Banner.Show " + placementId);
            }

            public static void Hide(bool destroy = false)
            {
                Debug.Log("Advertisement.Banner.Hide");
            }
        }
    }
}
