/*
 * Holds the shop's item list and feature switches in a ScriptableObject loaded from Resources. A
 * purchase is carried out by payment type: gold is paid at once, sharing opens the sharing popup,
 * and video ads play a rewarded video. Each success raises the item's saved count. Every success
 * goes both to the static onBuySuccess event, where listeners grant the reward, and to the
 * caller's own callback. ShopItem keeps its count in PlayerPrefs under its id.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shop : ScriptableObject
{
    private const string ShopPath = "Resources";
    private const string ShopAssetName = "Shop";
    private const string ShopAssetExtension = ".asset";

    private static Shop instance;

    public delegate void BuySuccessDelegate(ShopItem item);
    public static event BuySuccessDelegate onBuySuccess;
    public delegate void BuyFailureDelegate();

    public bool useShop;
    public bool useAds;
    public bool useInApps;
    public bool useGold;
    public bool useSharing;

    [SerializeField]
    public List<ShopItem> items = new List<ShopItem>();

    /// <summary>
    /// Loads the "Shop" asset from Resources on first use. When none exists, an empty in-memory
    /// instance is used instead: every use flag is false and the item list is empty.
    /// </summary>
    public static Shop Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<Shop>(ShopAssetName);
                if (instance == null)
                    instance = ScriptableObject.CreateInstance<Shop>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Returns the first item whose id matches, or null after logging a warning.
    /// </summary>
    public ShopItem GetItemByID(string id)
    {
        ShopItem item = items.Find(x => x.id == id);
        if (item == null)
            Debug.LogWarningFormat("[Shop] Shop item with the given id : [{0}] not found", id);
        return item;
    }

    public void BuyItem(ShopItem item, BuySuccessDelegate success = null, BuyFailureDelegate error = null)
    {
        // A capped item that has reached its maximum fails at once, before any payment is taken.
        if (item.HasMaxCount)
        {
            if (error != null)
                error();
            return;
        }
        switch (item.paymentType)
        {
            case ShopItemPaymentType.GOLD:
                {
                    // Example: cost 150 with 200 gold removes 150 gold (cost is cast to int, so a
                    // fraction is dropped) and adds buyCount to the saved count. With only 100
                    // gold, just the error callback runs.
                    if (AchievementsManager.CurrentGold >= item.cost)
                    {
                        AchievementsManager.RemoveGold((int)item.cost);
                        item.AddCount();
                        if (onBuySuccess != null)
                            onBuySuccess(item);
                        if (success != null)
                            success(item);
                    }
                    else
                    {
                        if (error != null)
                            error();
                    }
                    break;
                }
            case ShopItemPaymentType.SHARING:
                {
                    // Both delegates are handed to the sharing popup. Whichever one it calls
                    // counts the item, raises the events and closes the popup.
                    SharingUI.Instance.Show(
                    "Share to get this goods!",
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    delegate (Facebook.Unity.IShareResult result)
                    {
                        item.AddCount();
                        if (onBuySuccess != null)
                            onBuySuccess(item);
                        if (success != null)
                            success(item);
                        SharingUI.Instance.Close();
                    },
                    delegate (bool s)
                    {
                        item.AddCount();
                        if (onBuySuccess != null)
                            onBuySuccess(item);
                        if (success != null)
                            success(item);
                        SharingUI.Instance.Close();
                    });
                    break;
                }
            case ShopItemPaymentType.VIDEOADS:
                {
                    // This path has no failure callback. The purchase counts only if AdsManager
                    // invokes the delegate.
                    AdsManager.Instance.ShowRewardedVideo(delegate ()
                    {
                        item.AddCount();
                        if (onBuySuccess != null)
                            onBuySuccess(item);
                        if (success != null)
                            success(item);
                    });

                    break;
                }
        }
    }

    public event System.Action<ShopItem> RestoreItemComplete;
    /// <summary>
    /// Finds the item by store id, counts it again and raises both onBuySuccess and
    /// RestoreItemComplete, so reward listeners grant it as they would for a normal purchase.
    /// </summary>
    public void RestorePurchase(string id)
    {
        ShopItem item = GetItemByInappId(id);
        item.AddCount();

        if (onBuySuccess != null)
            onBuySuccess(item);
        if (RestoreItemComplete != null)
            RestoreItemComplete(item);
    }

    public ShopItem GetItemByInappId(string id)
    {
        return items.Find(x => x.inappIDs.ID == id);
    }
}

[System.Serializable]
public class ShopItem
{
    public string id;
    public string name;
    public string description;
    public float cost;
    public ShopItemPaymentType paymentType;
    public InAppIDs inappIDs;
    public Sprite icon;
    public int maxCount;
    public int buyCount;

    public int CurrentCount
    {
        // Stored in PlayerPrefs as "ShopItemCount_" plus the id, so the count persists across
        // sessions. The setter is private, so only AddCount and RemoveCount change it.
        get { return PlayerPrefs.GetInt("ShopItemCount_" + id, 0); }
        private set { PlayerPrefs.SetInt("ShopItemCount_" + id, value); }
    }

    public void AddCount()
    {
        // Adds one purchase's worth, buyCount. With a cap the result is clamped: maxCount 3, count
        // 2 and buyCount 2 gives 3. A maxCount of 0 means no cap and no clamping.
        CurrentCount += buyCount;
        if (maxCount > 0)
            CurrentCount = Mathf.Clamp(CurrentCount, 0, maxCount);
    }

    public void RemoveCount(int count)
    {
        CurrentCount -= count;
        if (maxCount > 0)
            CurrentCount = Mathf.Clamp(CurrentCount, 0, maxCount);
    }

    /// <summary>
    /// True only for capped items at or above their cap, so uncapped items can always be bought.
    /// </summary>
    public bool HasMaxCount
    {
        get { return maxCount > 0 && (CurrentCount >= maxCount); }
    }
}

[System.Serializable]
public class InAppIDs
{
    public string IOSItemID;
    public string IOSItemAppleID;

    public string IOSItemID_PRO;
    public string IOSItemAppleID_PRO;

    public string MacOSItemID;
    public string MacOSItemAppleID;

    public string MacOSItemID_PRO;
    public string MacOSItemAppleID_PRO;

    public string ID
    {
        get
        {
            return string.Empty;
        }
    }

    public string AppleID
    {
        get
        {
            return string.Empty;
        }
    }
}
