/*
 * Tests the shop window, the in-game weapon store and the item offers, in scenes built through
 * Parts and Engine. BuildShop registers the prefabs that ShopUI.Show and sharing load, and builds
 * the UI, ads, sound and shop-listener managers. The shop tests then open ShopUI and find rows by
 * their cost text through Row. The store test builds its own scene, with Store and Offer making
 * the ShopBuyKnife and BuyItem buttons. Each test checks gold, PlayerPrefs or the inventory after
 * its clicks.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{

    // The menu's managers (UI, ads, sound, the shop's reward listener) and the prefabs ShopUI.Show
    // and the sharing payment load.
    void BuildShop()
    {
        Parts.RegisterNotice();
        Engine.RegisterPrefab("ShopItemButton", () =>
        {
            var b = Parts.Ui<ShopItemButton>("ShopItemButton");
            var go = b.gameObject;
            b.icon = Parts.Ui<Image>("Icon", go); b.payTypeImage = Parts.Ui<Image>("PayType", go);
            b.itemName = Parts.Ui<Text>("Name", go); b.costText = Parts.Ui<Text>("Cost", go);
            (b.buyButton = Parts.Ui<Button>("Buy", go)).onClick.AddListener(b.BuyItem);
            return b.gameObject;
        });
        Engine.RegisterPrefab("ShopUI", () =>
        {
            var s = Parts.Add<ShopUI>(Parts.Ui<Canvas>("ShopUI"));
            s.itemsContainer = Parts.Ui<RectTransform>("Items", s.gameObject);
            // Resources.Load returns the ShopItemButton prefab registered just above.
            s.shopItemButtonPrefab = Resources.Load<ShopItemButton>("ShopItemButton");
            s.currentGold = Parts.Ui<Text>("Gold", s.gameObject);
            s.restoreButton = Parts.Ui<Button>("Restore", s.gameObject);
            return s.gameObject;
        });
        Engine.RegisterPrefab("SharingUI", () =>
        {
            var go = Parts.Add<Sharing>(Parts.Ui<Canvas>("SharingUI")).gameObject;
            var s = go.AddComponent<SharingUI>();
            // The sharing prefab reuses one panel, text, button and image for every field of each
            // kind.
            s.sharingPanel = s.mainPanel = s.twitterPanel = Parts.Ui<RectTransform>("Panel", go);
            s.messageText = s.fbText = s.twitterText = Parts.Ui<Text>("Message", go);
            s.loginButton = s.FBButton = s.TwitterButton = Parts.Add<Button>(Parts.Ui<Image>("Button", go));
            Parts.Ui<Text>("Label", s.loginButton.gameObject);
            s.FBCompleteImage = s.TwitterCompleteImage = Parts.Ui<Image>("Done", go);
            return go;
        });
        Engine.Build(() =>
        {
            Parts.Manager();
            new GameObject("Analytics").AddComponent<AdsManager>();
            new GameObject("SoundPlayer").AddComponent<AudioSource>().gameObject.AddComponent<SoundPlayer>();
            new GameObject("ShopListener").AddComponent<ShopListener>();
        });
        Engine.Step();
    }

    static ShopItemButton Row(string cost)
    {
        // Single throws when no row or several rows match, so every cost text the tests look up
        // must be unique among the rows.
        return ShopUI.Instance.itemsContainer.GetComponentsInChildren<ShopItemButton>().Single(r => r.costText.text == cost);
    }

    [Fact]
    public void Shop_BuyWithGold_AdsOffForAWeek()
    {
        BuildShop();
        // With 600 gold, the 500-gold weekly banner removal leaves 100.
        AchievementsManager.AddGold(600);
        ShopUI.Show();
        // Video, sharing and the two gold items are offered; the in-app packs are not.
        Assert.Equal(4, ShopUI.Instance.itemsContainer.GetComponentsInChildren<ShopItemButton>().Length);
        // Opening the shop pauses the game.
        Assert.Equal(0f, Time.timeScale);
        Click(Row("500").buyButton);
        Engine.Step();
        Assert.Equal(100, AchievementsManager.CurrentGold);
        Assert.Equal("100", ShopUI.Instance.currentGold.text);
        Assert.Equal(1, Shop.Instance.GetItemByID("RemoveBannerAdsWeek").CurrentCount);
        // AdsDisabledUntil_Banner holds a DateTime as a binary long in string form, and it must
        // fall between 6.9 and 7 days from now.
        var until = System.DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("AdsDisabledUntil_Banner")));
        Assert.InRange((until - System.DateTime.Now).TotalDays, 6.9, 7);
        Assert.Contains(Parts.Notices(), n => n.Contains(XLocalization.Get("The item was bought")));

        Input.Press(KeyCode.Escape);
        Engine.Step(2);
        // Escape closes the shop and destroys its object.
        Assert.Null(Object.FindObjectOfType<ShopUI>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Shop_ShortGoldAndRefusedShareGiveNothing_VideoPaysGold()
    {
        BuildShop();
        ShopUI.Show();
        // With no gold, the 1000-gold item buys nothing and saves no disable date.
        Click(Row("1000").buyButton);
        Assert.Equal(0, Shop.Instance.GetItemByID("RemoveInterstitialAdsWeek").CurrentCount);
        Assert.False(PlayerPrefs.HasKey("AdsDisabledUntil_Interstitial"));

        // Sharing is refused at Facebook, so Gold2 is not granted and no gold is paid.
        Click(Row(XLocalization.Get("Share")).buyButton);
        SharingUI.Instance.FBButton_OnClick();
        Assert.Equal(0, AchievementsManager.CurrentGold);
        Assert.Equal(0, Shop.Instance.GetItemByID("Gold2").CurrentCount);

        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, the video row pays nothing; back online, the same row pays 100 gold.
        Click(Row(XLocalization.Get("Watch ADS")).buyButton);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal(0, AchievementsManager.CurrentGold);
        Click(Row(XLocalization.Get("Watch ADS")).buyButton);
        Assert.Equal(100, AchievementsManager.CurrentGold);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Shop_WeaponStoreAndAidItems_PaidWithMoneyOrVideo()
    {
        Parts.RegisterNotice();
        GameObject magaz = null;
        ShopBuyKnife gun = null, ammo = null;
        MagazBtn open = null;
        BuyItem aid = null, drink = null, videoDrink = null;
        Engine.Build(() =>
        {
            Parts.Player();
            new GameObject("Analytics").AddComponent<AdsManager>();
            magaz = new GameObject("Magaz", typeof(RectTransform));
            // The gun costs 300 and the ammo 100; two ammo buys later give 20 bullets, so each buy
            // adds 10.
            gun = Store(magaz, "gun", 300);
            ammo = Store(magaz, "ammo_gun_10", 100);
            // The store starts hidden, and MagazBtn's OnClick opens it.
            magaz.SetActive(false);
            (open = new GameObject("MagazBtn").AddComponent<MagazBtn>()).magaz = magaz.transform;
            aid = Offer(BuyItem.TypeItem.AID, BuyItem.TypeObtaining.GOLD);
            drink = Offer(BuyItem.TypeItem.ENERGETIC, BuyItem.TypeObtaining.GOLD);
            videoDrink = Offer(BuyItem.TypeItem.ENERGETIC, BuyItem.TypeObtaining.REWARDEDVIDEO);
        });
        Engine.Step();
        // With 350 money the gun takes 300, which leaves 50, too little for the 100 ammo, so no
        // bullets are added.
        CharParameters_Kostil.inst.Money = 350;
        var inventory = GameObject.FindWithTag("Player").GetComponent<CharInventory>();
        open.OnClick();
        Engine.Step();
        Click(gun);
        Assert.True(inventory.HasWeapon(Weapon.WeaponID.pistol));
        Click(ammo);
        Assert.Equal(0, inventory.BulletsCount(Weapon.WeaponID.pistol));
        Assert.Equal(50, CharParameters_Kostil.inst.Money);

        // Aid for the last 50 gold; an energy drink then needs a video.
        Click(aid);
        Assert.Equal(1, inventory.AidKit);
        // The bought aid shows its check mark, and its button can no longer be pressed.
        Assert.True(aid.check.activeSelf);
        Assert.False(aid.GetComponent<Button>().interactable);
        Click(drink);
        Assert.Equal(0, inventory.EnergyDrink);
        Assert.Contains(XLocalization.Get("idNoMoney"), Parts.Notices());
        // The rewarded video pays for the drink and raises EnergyDrinks in PlayerPrefs to 1.
        Click(videoDrink);
        Assert.Equal(1, PlayerPrefs.GetInt("EnergyDrinks"));

        // Reopened, the store no longer sells the gun; ammo sells again and again.
        open.OnClick();
        CharParameters_Kostil.inst.Money = 1000;
        open.OnClick();
        Assert.False(gun.GetComponent<Button>().enabled);
        Click(ammo);
        Click(ammo);
        // Two ammo buys at 100 each take 1000 down to 800, which PlayerGold then holds, and the
        // pistol ends up with 20 bullets.
        Assert.Equal(20, inventory.BulletsCount(Weapon.WeaponID.pistol));
        Assert.Equal(800, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Makes a ShopBuyKnife button named after the item, with its price, under the store object.
    /// </summary>
    static ShopBuyKnife Store(GameObject magaz, string item, int price)
    {
        var b = Parts.Add<ShopBuyKnife>(Parts.Add<Button>(Parts.Ui<Image>(item, magaz)));
        b.tovarName = item;
        b.price = price;
        return b;
    }

    static BuyItem Offer(BuyItem.TypeItem item, BuyItem.TypeObtaining payment)
    {
        var b = Parts.Add<BuyItem>(Parts.Ui<Button>("Buy" + item + payment));
        b.typeItem = item;
        b.typeObtaining = payment;
        (b.price = Parts.Ui<Text>("Price", b.gameObject)).text = "50";
        (b.check = new GameObject("Check")).SetActive(false);
        b.center = new GameObject("Center");
        return b;
    }
}
