/*
 * Decides when ads may show and hands the showing to the ad service. It sits on the "Analytics"
 * prefab and lives across scenes; a second copy removes itself. Banners and interstitials are
 * skipped in the pro version, without internet, and while a period bought in the shop switches
 * them off (its end is kept in PlayerPrefs). A rewarded video calls back only when it was watched
 * to the end.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public enum AdType
    {
        Banner,
        Interstitial
    }

    public enum PeriodType
    {
        Week
    }

    public static AdsManager Instance;

    public string gameId = string.Empty;
    public string interstitialPlacement = "video";
    public string rewardedVideoPlacement = "rewardedVideo";

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        Advertisement.Initialize(gameId);

        if (MayShow(AdType.Banner))
            Advertisement.Banner.Show();
    }

    public static bool IsInternetConection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static bool IsReadyRewardedVideoStatic()
    {
        return Instance != null && IsInternetConection() && Advertisement.IsReady();
    }

    public void ShowInterstitial()
    {
        if (!MayShow(AdType.Interstitial) || !Advertisement.IsReady())
            return;

        Advertisement.Show(interstitialPlacement, new ShowOptions());
    }

    public void ShowRewardedVideo(Action onRewarded)
    {
        if (!IsReadyRewardedVideoStatic())
        {
            Debug.Log("[AdsManager] Rewarded video is not ready");
            return;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = result =>
        {
            if (result == ShowResult.Finished)
            {
                if (onRewarded != null)
                    onRewarded();
            }
            else
            {
                Debug.Log("[AdsManager] Rewarded video " + result);
            }
        };
        Advertisement.Show(rewardedVideoPlacement, options);
    }

    /// <summary>
    /// Buying again while a period runs adds the new period to its end.
    /// </summary>
    public void DisableAds(AdType type, PeriodType period)
    {
        DateTime from = IsDisabled(type) ? DisabledUntil(type) : DateTime.Now;
        // A week is the only period sold.
        DateTime until = from.AddDays(7);
        PlayerPrefs.SetString(DisabledKey(type), until.ToBinary().ToString());
        PlayerPrefs.Save();

        if (type == AdType.Banner)
            Advertisement.Banner.Hide();
    }

    bool MayShow(AdType type)
    {
        return !AppInfo.Instance.proVersion && IsInternetConection() && !IsDisabled(type);
    }

    static string DisabledKey(AdType type)
    {
        return "AdsDisabledUntil_" + type;
    }

    static DateTime DisabledUntil(AdType type)
    {
        return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(DisabledKey(type), "0")));
    }

    static bool IsDisabled(AdType type)
    {
        return DateTime.Now < DisabledUntil(type);
    }
}
