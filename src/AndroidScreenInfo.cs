/*
 * Reads the Android default display's metrics once, through JNI calls in the static constructor on
 * first access. They are exposed as read-only statics, along with a diagonal size in inches and a
 * tablet flag.
 */
using UnityEngine;
public static class AndroidScreenInfo
{
    static AndroidScreenInfo()
    {
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager");
        AndroidJavaObject defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
        defaultDisplay.Call("getMetrics", metrics);
        Density = metrics.Get<float>("density");
        DensityDPI = metrics.Get<int>("densityDpi");
        HeightPixels = metrics.Get<int>("heightPixels");
        WidthPixels = metrics.Get<int>("widthPixels");
        ScaledDensity = metrics.Get<float>("scaledDensity");
        XDPI = metrics.Get<float>("xdpi");
        YDPI = metrics.Get<float>("ydpi");
        // If xdpi differs from densityDpi by more than 25% either way, densityDpi is used instead:
        // 320 against 200 gives 1.6, so 320 replaces it.
        if (DensityDPI / XDPI > 1.25 || DensityDPI / XDPI < 0.75)
            XDPI = DensityDPI;
        if (DensityDPI / YDPI > 1.25 || DensityDPI / YDPI < 0.75)
            YDPI = DensityDPI;
        float widthInches = WidthPixels / XDPI;
        float heightInches = HeightPixels / YDPI;
        // Diagonal by Pythagoras: 1080 by 1920 pixels at 480 DPI gives 2.25 and 4.0 inches, about
        // 4.59, so not a tablet (7 inches or more).
        size = Mathf.Sqrt((widthInches * widthInches) + (heightInches * heightInches));
        isTablet = (size >= 7.0);
    }

    public static float Density { get; private set; }
    public static int DensityDPI { get; private set; }
    public static int HeightPixels { get; private set; }
    public static int WidthPixels { get; private set; }
    public static float ScaledDensity { get; private set; }
    public static float XDPI { get; private set; }
    public static float YDPI { get; private set; }

    public static bool isTablet { get; private set; }
    public static float size { get; private set; }
}
