/*
 * Runs the shop screen. Show finds or instantiates it, brings its canvas to the front, pauses the
 * app and builds a row for every item whose payment type is switched on. Purchases go through
 * Shop.BuyItem with callbacks here that play a sound and, on success, rebuild the rows and show a
 * notification. Restores notify the same way through the shop's RestoreItemComplete event. Close
 * removes the canvas and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : MonoBehaviour
{
    private const string PREFAB_NAME = "ShopUI";

    private static ShopUI instance;

    public RectTransform itemsContainer;
    public ShopItemButton shopItemButtonPrefab;
    public Text currentGold;
    public AudioClip success;
    public AudioClip error;

    public Button restoreButton;

    private Canvas canvas;

    /// <summary>
    /// Set only by Show. After Close destroys the object it compares equal to null, so the next
    /// Show looks it up or instantiates it again.
    /// </summary>
    public static ShopUI Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    private void Start()
    {
        restoreButton.gameObject.SetActive(Shop.Instance.useInApps);
    }

    private void OnEnable()
    {
        // Touching Shop.Instance here loads or creates the shop asset if that has not happened
        // yet.
        Shop.Instance.RestoreItemComplete += RestoreComplete;
    }

    private void OnDisable()
    {
        Shop.Instance.RestoreItemComplete -= RestoreComplete;
    }

    private void OnDestroy()
    {
        Shop.Instance.RestoreItemComplete -= RestoreComplete;
    }

    public void RestorePurchases()
    {
    }

    private void RestoreComplete(ShopItem _item)
    {
        SoundPlayer.Instance.Play(success);
        UpdateShopUI();
        UINotificationParameters parameters = new UINotificationParameters(new Vector2(400, 100), UINotificationParameters.NotificationAchor.TOP, UINotificationParameters.AnimationType.FROMTOP);
        UINotification.ShowNotification(_item.icon, XLocalization.Get("Restore complete") + "\n" + XLocalization.Get( _item.name), 0f, true, null, parameters);

    }

    public static void Show()
    {
        // With useShop off, Show does nothing: no window appears and the app is not paused.
        if (!Shop.Instance.useShop)
            return;
        if (instance == null)
        {
            ShopUI go = FindObjectOfType<ShopUI>();
            if (go != null)
                instance = go;
            else
            {
                go = Resources.Load<ShopUI>(PREFAB_NAME);
                instance = Instantiate<ShopUI>(go);
            }
        }
        UIManager.SetToFront(instance.canvas);
        instance.UpdateShopUI();
        AppInfo.Instance.Pause = true;
    }

    public void Close()
    {
        UIManager.Remove(canvas);
        Destroy(gameObject);
    }

    public void BuyItem(ShopItem item)
    {
        Shop.Instance.BuyItem(item, BuyItemComplete, BuyItemFailure);
    }

    private void BuyItemComplete(ShopItem item)
    {
        SoundPlayer.Instance.Play(success);
        UpdateShopUI();
        UINotificationParameters parameters = new UINotificationParameters(new Vector2(400, 100), UINotificationParameters.NotificationAchor.TOP, UINotificationParameters.AnimationType.FROMTOP);
        UINotification.ShowNotification(item.icon, XLocalization.Get("The item was bought")+"\n"+ XLocalization.Get(item.name), 0f,true,null,parameters);
    }

    private void BuyItemFailure()
    {
        SoundPlayer.Instance.Play(error);
    }

    /// <summary>
    /// Rebuilds from scratch. Every existing row is destroyed and one row is made per enabled item,
    /// so counts and hidden buy buttons reflect the latest purchase.
    /// </summary>
    private void UpdateShopUI()
    {
        currentGold.text = AchievementsManager.CurrentGold.ToString();
        var shopItemButtons = itemsContainer.GetComponentsInChildren<ShopItemButton>();
        if (shopItemButtons.Length > 0)
        {
            for (int i = 0; i < shopItemButtons.Length; i++)
            {
                Destroy(shopItemButtons[i].gameObject);
            }
        }
        if (Shop.Instance.items.Count > 0)
        {
            for (int i = 0; i < Shop.Instance.items.Count; i++)
            {
                ShopItem item = Shop.Instance.items[i];

                if (CheckUseItem(item))
                {
                    ShopItemButton inst = Instantiate(shopItemButtonPrefab);
                    inst.transform.SetParent(itemsContainer);
                    // SetParent keeps world placement and can change scale, so scale is reset to
                    // keep rows at prefab size.
                    inst.transform.localScale = Vector3.one;
                    inst.Setup(item);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape closes the shop only when it is the top window, so popups opened above it handle
        // the key first.
        if (UIManager.isTopWindow(canvas) && Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    /// <summary>
    /// NONE and any unlisted payment type are hidden. Each other type shows only while its switch
    /// is on; a SHARING item with useSharing false gets no row.
    /// </summary>
    private bool CheckUseItem(ShopItem item)
    {
        if (item.paymentType == ShopItemPaymentType.NONE)
            return false;
        if (item.paymentType == ShopItemPaymentType.GOLD)
            return Shop.Instance.useGold;
        if (item.paymentType == ShopItemPaymentType.SHARING)
            return Shop.Instance.useSharing;
        if (item.paymentType == ShopItemPaymentType.VIDEOADS)
            return Shop.Instance.useAds;

        return false;
    }
}
