/*
 * Grants the effect of each bought item while this object is enabled. Gold packs add the item's
 * buyCount as gold, and two ad-removal items turn off banner or interstitial ads for a week. Every
 * purchase is logged with its count.
 */
using UnityEngine;

public class ShopListener : MonoBehaviour
{
    protected virtual void OnEnable()
    {
        // Subscribed only while enabled, and removed again on disable and destroy. A disabled
        // listener grants nothing, and a destroyed one leaves no handler on the static event.
        Shop.onBuySuccess += OnBuySuccess;
    }

    protected virtual void OnDisable()
    {
        Shop.onBuySuccess -= OnBuySuccess;
    }

    protected virtual void OnDestroy()
    {
        Shop.onBuySuccess -= OnBuySuccess;
    }

    /// <summary>
    /// Virtual, so a subclass can handle other ids. An unknown id only gets the log line.
    /// </summary>
    protected virtual void OnBuySuccess(ShopItem item)
    {
        switch (item.id)
        {
            case "Gold1":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "Gold2":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "Gold3":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "Gold4":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "Gold5":
                AchievementsManager.AddGold(item.buyCount);
                break;
            case "RemoveBannerAdsWeek":
                AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Week);
                break;
            case "RemoveInterstitialAdsWeek":
                AdsManager.Instance.DisableAds(AdsManager.AdType.Interstitial, AdsManager.PeriodType.Week);
                break;
        }

        print(string.Format("[ShopListener] Was bought {0} {1}. Current count of {1} - {2} / {3}", item.buyCount, item.name, item.CurrentCount, item.maxCount));
    }
}
