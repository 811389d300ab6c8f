/*
 * Handles one plus or minus button for max strength: a click spends one upgrade point for 0.1 of
 * strength, or refunds one by taking 0.1 back. The static _currentCount is shared by all instances
 * and tracks steps above 1, keeping minus from dropping below the base. Start rebuilds the count.
 * When plus has no points to spend, it offers a rewarded video for one point if allowed, or else
 * shows a notice. ResetPoints calls the static Reset.
 */
using UnityEngine;

using UnityEngine.UI;

public class ParamsEditStrangth : MonoBehaviour
{

    /// <summary>
    /// 1 for plus, -1 for minus; any other value leaves clicks without effect.
    /// </summary>
    public int count = 1;

    public bool EnableRewardVideo;
    const string _keyTextExpByAds = "Add Exp Point by Ads";

    static int _currentCount;

    void Start()
    {
        _currentCount = Mathf.RoundToInt((CharParameters_Kostil.inst.Max_strangth - 1f) / 0.1f);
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
        if (count == 1)
        {
            if (CharParameters_Kostil.inst.ExpirencePoints > 0)
            {
                CharParameters_Kostil.inst.Max_strangth += this.count / 10f;
                CharParameters_Kostil.inst.ExpirencePoints -= this.count;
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
        else if (count == -1)
        {
            // Minus needs points spent since the points label was last enabled and a step above 1.
            // With count at -1, this lowers strength by 0.1 and refunds one point.
            if (TextCurExpPoints.exp_zapas - CharParameters_Kostil.inst.ExpirencePoints > 0 && _currentCount > 0)
            {
                CharParameters_Kostil.inst.Max_strangth += this.count / 10f;
                CharParameters_Kostil.inst.ExpirencePoints -= this.count;
                _currentCount--;
            }
        }
    }

    public static void Reset()
    {
        _currentCount = 0;
        // Converts the steps into points before strength is put back to 1; the value is rounded so
        // that no point is lost.
        int count = Mathf.RoundToInt((CharParameters_Kostil.inst.Max_strangth - 1f) / 0.1f);
        // The setter also passes 1 to the movement component and raises onChangeMax_strangth.
        CharParameters_Kostil.inst.Max_strangth = 1f;
        CharParameters_Kostil.inst.ExpirencePoints += count;
    }
}
