/*
 * Provides the offer window, which pauses the game while it exists. Its rewarded-video button
 * raises SuccessClick when AdsManager invokes the reward callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SecondСhanceDeathWindow : MonoBehaviour
{
    public static SecondСhanceDeathWindow Instance;

    public event Action SuccessClick;
    public Text timeLost;
    public Slider slider;
    public Text countAid;
    public Text countEnergy;
    void Awake()
    {
        // Only the first live window becomes Instance, and a destroyed one compares false, so the
        // next window replaces it.
        if (!Instance)
        {
            Instance = this;
        }

        Time.timeScale = 0;
    }

    public void Click_RV()
    {
        if (AdsManager.IsInternetConection())
        {
            MediatorUnityAnalytics.ClickButton("RV_offer_Second_Chance_Death");
            MediatorUnityAnalytics.OfferRewardedVideo();
            AdsManager.Instance.ShowRewardedVideo(() =>
            {
                MediatorUnityAnalytics.ClickButton("RV_Second_Chance_Death");
                MediatorUnityAnalytics.ShowRewardedVideo();
                if (SuccessClick != null) SuccessClick();
            });
        }
        else
        {
            // Without a connection only an alert is shown, and the controller's countdown keeps
            // running.
            AlertWindow.Show(XLocalization.Get("not_connection"));
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
