// Stand-in for the StartApp ads SDK's StartAppWrapper: loading an ad only logs; the SDK does not
// take the back press (onBackPressed answers false).
using UnityEngine;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void loadAd()
        {
            Debug.Log("StartAppWrapper.loadAd");
        }

        public static bool onBackPressed(string gameObjectName)
        {
            return false;
        }
    }
}
