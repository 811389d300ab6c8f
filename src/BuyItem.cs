/*
 * Makes a shop button give the player one med kit or one energy drink, paid for with gold or by
 * watching a rewarded ad, as chosen by two Inspector enums. A click routes by payment type. The
 * gold path checks and deducts money, while the ad path grants the item from the ad manager's
 * callback. Both paths add to the CharInventory on the object tagged Player, show a localized
 * notification and then lock the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BuyItem : MonoBehaviour
{
    public TypeObtaining typeObtaining;
    public TypeItem typeItem;

    /// <summary>
    /// The price is read from this label's text, so it must hold a plain integer, or int.Parse
    /// throws.
    /// </summary>
    public Text price;
    public GameObject check;
    public GameObject center;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        switch (typeObtaining)
        {
            case TypeObtaining.REWARDEDVIDEO:
                {
                    RewardedVideoBuyItem();
                }
                break;

            case TypeObtaining.GOLD:
                {
                    LocalBuyItem();
                }
                break;
        }
    }

    /// <summary>
    /// Marks the item as received by showing the check object, hiding the center object and
    /// disabling the button, so the button cannot be clicked again until something re-enables it.
    /// </summary>
    private void SubjectRecived()
    {
        check.SetActive(true);
        center.SetActive(false);
        GetComponent<Button>().interactable = false;
    }

    private void LocalBuyItem()
    {
        // The player is looked up by tag on every purchase, so an object tagged Player with a
        // CharInventory must exist.
        CharInventory charInventory = GameObject.FindGameObjectWithTag("Player").GetComponent<CharInventory>();
        switch (typeItem)
        {
            case TypeItem.AID:
                {
                    // Money equal to the price is enough; for example, 50 gold and a price of 50
                    // leaves 0. If money is short, only the no-money notification is shown and
                    // nothing else changes.
                    if (CharParameters_Kostil.inst.Money >= int.Parse(price.text))
                    {
                        CharParameters_Kostil.inst.Money -= int.Parse(price.text);
                        charInventory.AidKit++;
                        UINotification.ShowNotification(null, XLocalization.Get("You got a medical aid"), 3f, true, null, UINotificationParameters.TopSmall);
                        SubjectRecived();
                    }
                    else
                    {
                        UINotification.ShowNotification(null, XLocalization.Get("idNoMoney"), 3f, true, null, UINotificationParameters.TopSmall);
                    }
                }
                break;

            case TypeItem.ENERGETIC:
                {
                    if (CharParameters_Kostil.inst.Money >= int.Parse(price.text))
                    {
                        CharParameters_Kostil.inst.Money -= int.Parse(price.text);
                        charInventory.EnergyDrink++;
                        UINotification.ShowNotification(null, XLocalization.Get("You got an energy drink"), 3f, true, null, UINotificationParameters.TopSmall);
                        SubjectRecived();
                    }
                    else
                    {
                        UINotification.ShowNotification(null, XLocalization.Get("idNoMoney"), 3f, true, null, UINotificationParameters.TopSmall);
                    }
                }
                break;
        }
    }

    private void RewardedVideoBuyItem()
    {
        // With no ad manager instance, the click does nothing at all.
        if (AdsManager.Instance != null)
        {
            // The item is granted only inside OnRewardedVideoShowing, and ShowRewardedVideo
            // decides whether and when that callback runs.
            AdsManager.Instance.ShowRewardedVideo(OnRewardedVideoShowing);
        }
    }

    private void OnRewardedVideoShowing()
    {
        CharInventory charInventory = GameObject.FindGameObjectWithTag("Player").GetComponent<CharInventory>();

        switch (typeItem)
        {
            case TypeItem.AID:
                {
                    
					// Analytics record the button and the ad view before the item is added.
					MediatorUnityAnalytics.ClickButton("RV_QUEST_Get_Med_Aid");
					MediatorUnityAnalytics.ShowRewardedVideo();
					charInventory.AidKit++;
                    UINotification.ShowNotification(null, XLocalization.Get("You got a medical aid"), 3f, true, null, UINotificationParameters.TopSmall);
                    SubjectRecived();
                }
                break;

            case TypeItem.ENERGETIC:
                {
					
					MediatorUnityAnalytics.ClickButton("RV_QUEST_Get_enegry_drink");
					MediatorUnityAnalytics.ShowRewardedVideo();
					charInventory.EnergyDrink++;
                    UINotification.ShowNotification(null, XLocalization.Get("You got an energy drink"), 3f, true, null, UINotificationParameters.TopSmall);
                    SubjectRecived();
                }
                break;
        }
    }

    /// <summary>
    /// The payment method; it selects the branch taken in OnClick.
    /// </summary>
    public enum TypeObtaining
    {
        GOLD,
        REWARDEDVIDEO
    }

    public enum TypeItem
    {
        AID,
        ENERGETIC
    }
}
