/*
 * Shows one shop item as a row (icon, localized name, payment icon and cost or label) and sends
 * its buy button to the shop screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemButton : MonoBehaviour
{
    public Image icon;
    public Text itemName;
    public Text costText;
    public Image payTypeImage;
    public Button buyButton;
    public Text buyText;
    private ShopItem item;

    public Sprite gold;
    public Sprite ads;
    public Sprite inapp;
    public Sprite share;

    public void Setup(ShopItem item)
    {
        this.item = item;
        icon.sprite = item.icon;
        itemName.text = XLocalization.Get(item.name);
        // The buy button hides once a capped item reaches its maximum. Uncapped items always keep
        // it.
        buyButton.gameObject.SetActive(!item.HasMaxCount);
        // Only gold items show a number. Sharing and video items show a localized label, and any
        // other payment type keeps the prefab's sprite and text.
        switch (item.paymentType)
        {
            case ShopItemPaymentType.GOLD:
                {
                    payTypeImage.sprite = gold;
                    costText.text = item.cost.ToString();
                    break;
                }
            case ShopItemPaymentType.SHARING:
                {
                    payTypeImage.sprite = share;
                    costText.text = XLocalization.Get("Share");
                    break;
                }
            case ShopItemPaymentType.VIDEOADS:
                {
                    payTypeImage.sprite = ads;
                    costText.text = XLocalization.Get("Watch ADS");
                    break;
                }
        }
    }

    public void BuyItem()
    {
        // Goes through ShopUI.Instance, so the shop screen must have been opened with Show first.
        ShopUI.Instance.BuyItem(item);
    }
}
