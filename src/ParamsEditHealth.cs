/*
 * Handles one plus or minus button for max health; each click moves the stat by 0.1 and moves one
 * upgrade point the other way. _currentCount is static, so every instance shares the count of
 * steps above 1, and that count limits how far minus can go. Start rebuilds the count from the
 * stat. With no points left, plus offers a rewarded video for one point when allowed, or shows a
 * notice otherwise. ResetPoints calls Reset to return all points spent on health.
 */
using UnityEngine;

using UnityEngine.UI;

public class ParamsEditHealth : MonoBehaviour
{

    /// <summary>
    /// 1 makes this a plus button and -1 a minus button; any other value makes clicks do nothing.
    /// </summary>
    public int count = 1;

    public bool EnableRewardVideo;
    const string _keyTextExpByAds = "Add Exp Point by Ads";

    static int _currentCount;

    void Start()
    {
        _currentCount = Mathf.RoundToInt((CharParameters_Kostil.inst.Max_health - 1f) / 0.1f);
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void OnAdsAccept()
    {
        MediatorUnityAnalytics.ClickButton("RV_offer_Add_exp_point");
        MediatorUnityAnalytics.OfferRewardedVideo(); ;
        // The point is added inside the callback handed to ShowRewardedVideo, not when the offer
        // is accepted.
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
                CharParameters_Kostil.inst.Max_health += this.count / 10f;
                CharParameters_Kostil.inst.ExpirencePoints -= this.count;
                _currentCount++;
            }
            else if(EnableRewardVideo && AdsManager.IsInternetConection() && AdsManager.IsReadyRewardedVideoStatic())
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
            // exp_zapas is the point total from when the points label was last enabled, so minus
            // can only take back points spent since then. With 5 then and 3 now, two steps can be
            // undone.
            if (TextCurExpPoints.exp_zapas - CharParameters_Kostil.inst.ExpirencePoints > 0 && _currentCount > 0)
            {
                // count is -1 here, so the stat drops by 0.1 and one point is refunded.
                CharParameters_Kostil.inst.Max_health += this.count / 10f;
                CharParameters_Kostil.inst.ExpirencePoints -= this.count;
                _currentCount--;
            }
        }
    }

    public static void Reset()
    {
        _currentCount = 0;
        // Converts the steps back into points before the stat is put back to 1; the value is
        // rounded so that 1.3 gives 3.
        int count = Mathf.RoundToInt((CharParameters_Kostil.inst.Max_health - 1f) / 0.1f);
        // Going through the setter also sets CharLife back to 100 and raises
        // onChangeMax_maxHealth.
        CharParameters_Kostil.inst.Max_health = 1f;
        CharParameters_Kostil.inst.ExpirencePoints += count;
    }
}
