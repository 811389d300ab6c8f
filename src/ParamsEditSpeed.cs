/*
 * Handles one plus or minus button for max speed; a click trades one upgrade point for 0.1 of
 * speed, or the reverse. The static _currentCount is shared by every instance and counts steps
 * above 1, so minus stops at the base value; Start rebuilds it from the stat. When plus finds no
 * points, it offers a rewarded video for a point if enabled, online and ready, or else shows a
 * notice. The static Reset is used by ResetPoints.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParamsEditSpeed : MonoBehaviour
{
    static int _currentCount;

    /// <summary>
    /// 1 for the plus button, -1 for the minus button; other values ignore clicks.
    /// </summary>
    [SerializeField]
    public int _count = 1;

    public bool EnableRewardVideo;
    const string _keyTextExpByAds = "Add Exp Point by Ads";

    void Start()
    {
        _currentCount = Mathf.RoundToInt((CharParameters_Kostil.inst.Max_speed - 1f) / 0.1f);
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void OnAdsAccept()
    {
        MediatorUnityAnalytics.ClickButton("RV_offer_Add_exp_point");
        MediatorUnityAnalytics.OfferRewardedVideo(); ;
        AdsManager.Instance.ShowRewardedVideo(delegate ()
        {
            MediatorUnityAnalytics.ClickButton("RV_Add_exp_point");
            MediatorUnityAnalytics.ShowRewardedVideo();
            CharParameters_Kostil.inst.ExpirencePoints++;
        });
    }

    void Click()
    {

        if (_count == 1)
        {
            if (CharParameters_Kostil.inst.ExpirencePoints > 0)
            {
                CharParameters_Kostil.inst.Max_speed += this._count / 10f;
                CharParameters_Kostil.inst.ExpirencePoints -= this._count;
                _currentCount++;
            }
            else if (EnableRewardVideo && AdsManager.IsInternetConection() && AdsManager.IsReadyRewardedVideoStatic())
            {
                DialogWindowExpPoint.Show(XLocalization.Get(_keyTextExpByAds), OnAdsAccept, null);

            }
            else
            {
                UINotification.ShowNotification(null, XLocalization.Get("idNoSkillPoints"), 3f, true, null, UINotificationParameters.TopSmall);
            }
        }
        else if (_count == -1)
        {
            // Minus only undoes points spent since the points label was last enabled (exp_zapas
            // minus the current total must be positive) and only while steps remain above 1. Here
            // _count is -1, so the stat falls by 0.1 and a point comes back.
            if (TextCurExpPoints.exp_zapas - CharParameters_Kostil.inst.ExpirencePoints > 0 && _currentCount > 0)
            {
                CharParameters_Kostil.inst.Max_speed += this._count / 10f;
                CharParameters_Kostil.inst.ExpirencePoints -= this._count;
                _currentCount--;
            }
        }
    }

    /// <summary>
    /// сброс всех текущих показателей
    /// </summary>
    public static void Reset()
    {
        _currentCount = 0;
        // Refunds one point for each 0.1 above 1, rounded; 2.0 refunds 10.
        int count = Mathf.RoundToInt(( CharParameters_Kostil.inst.Max_speed - 1f) / 0.1f);        
        // The setter also updates the animation multiplier, raises onChangeMax_speed and saves.
        CharParameters_Kostil.inst.Max_speed = 1f;
        CharParameters_Kostil.inst.ExpirencePoints += count;
    }
}
