/*
 * Drives the first-aid button. A click uses one aid kit from the player's CharInventory to restore
 * health when health is below full. With no kits, a click can offer a rewarded video that adds
 * _addOnAdsAmount kits when it completes. Every frame the button shows either the amount image or
 * the ads image, depending on the kit count and whether a video is available. The inventory is
 * found by the Player tag on enable and again whenever the cached reference is null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
public class UseAid : MonoBehaviour
{
    private CharInventory _characterInventory;
    [SerializeField]
    private Image _amountImage;
    [SerializeField]
    private Sprite _roundSprite;
    [SerializeField]
    private Image _adsImage;

    public bool EnableRewardVideo = false;

    private Text _amountText;
    [SerializeField]
    private int _showAmount;
    private const string _showedAllertAmount = "ShowedAllertAmount";
    /// <summary>
    /// The count is stored in PlayerPrefs, so it lasts between sessions; it decides whether a
    /// confirmation dialog comes before the video.
    /// </summary>
    private int CurrentShowAllertAmount
    {
        get
        {
            return PlayerPrefs.GetInt(_showedAllertAmount, 0);
        }
        set
        {
            PlayerPrefs.SetInt(_showedAllertAmount, value);
        }
    }
    /// <summary>
    /// Number of aid kits granted by one completed rewarded video.
    /// </summary>
    [SerializeField]
    private int _addOnAdsAmount;
    /// <summary>
    /// always plays the video straight away; severalTimes asks through a dialog first while the
    /// stored count is below _showAmount.
    /// </summary>
    [SerializeField]
    private ShowADSType _showAdsType = ShowADSType.always;
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Click);
        _amountText = GetComponentInChildren<Text>();
    }

    void OnEnable()
    {
        FindPlayer();
    }
    void OnDestroy()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();
    }
    void FindPlayer()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            _characterInventory = player.GetComponent<CharInventory>();
        }
    }

    private void Click()
    {
        if (_characterInventory == null)
        {
            FindPlayer();
            if (_characterInventory == null)
            {
                return;
            }
        }
        if (_characterInventory.AidKit > 0)
        {
            // Max_health is multiplied by 100 to compare with CurrentHealth, so a kit is spent
            // only when health is below that full value, and at full health the click does
            // nothing.
            if (CharParameters_Kostil.inst.clf.CurrentHealth < (CharParameters_Kostil.inst.Max_health * 100))
            {
                UseAidKit();
            }
        }
        else
        {
            // The video path needs the flag, an internet connection and a ready video; without all
            // three, a click with no kits does nothing.
            if (EnableRewardVideo && AdsManager.IsInternetConection() && AdsManager.IsReadyRewardedVideoStatic())
            {
                switch (_showAdsType)
                {
                    case ShowADSType.always:
                        MediatorUnityAnalytics.ClickButton("RV_offer_Get_Med_Aid");
                        MediatorUnityAnalytics.OfferRewardedVideo();
                        // Kits are added only inside the completion callback given to
                        // ShowRewardedVideo.
                        AdsManager.Instance.ShowRewardedVideo(() =>
                        {
                            MediatorUnityAnalytics.ClickButton("RV_Get_Med_Aid");
                            MediatorUnityAnalytics.ShowRewardedVideo();
                            OnSuccess(true);
                        });
                        break;
                    case ShowADSType.severalTimes:
                        if (CurrentShowAllertAmount < _showAmount)
                        {
                            CurrentShowAllertAmount++;
                            // The video starts from the dialog's confirm callback, and null is
                            // passed as the dialog's other callback.
                            DialogWindowExpPoint.Show(XLocalization.Get("ads_get_aid"), () =>
                            {
                                MediatorUnityAnalytics.ClickButton("RV_offer_Get_Med_Aid");
                                MediatorUnityAnalytics.OfferRewardedVideo();
                                AdsManager.Instance.ShowRewardedVideo(() =>
                                {
                                    MediatorUnityAnalytics.ClickButton("RV_Get_Med_Aid");
                                    MediatorUnityAnalytics.ShowRewardedVideo();
                                    OnSuccess(true);
                                });
                            }, null);
                        }
                        else
                        {
                            MediatorUnityAnalytics.ClickButton("RV_offer_Get_Med_Aid");
                            MediatorUnityAnalytics.OfferRewardedVideo();
                            AdsManager.Instance.ShowRewardedVideo(() =>
                            {
                                MediatorUnityAnalytics.ClickButton("RV_Get_Med_Aid");
                                MediatorUnityAnalytics.ShowRewardedVideo();
                                OnSuccess(true);
                            });
                        }
                        break;
                    default:
                        break;
                }

            }
        }
    }
    /// <summary>
    /// Adds kits only when passed true, and every shown caller passes true.
    /// </summary>
    void OnSuccess(bool success)
    {
        if (success)
        {
            AddAidKits();
        }
    }
    void AddAidKits()
    {
        _characterInventory.AidKit += _addOnAdsAmount;
    }
    private void UseAidKit()
    {
        _characterInventory.AidKit -= 1;
        Restore();
    }
    private void Restore()//востанавление здоровья
    {
        CharParameters_Kostil.inst.clf.RestoreHealth();//персонаж
    }
    // Update is called once per frame
    void Update()
    {
        if (_characterInventory == null)
        {
            FindPlayer();
            if (_characterInventory == null)
            {
                return;
            }
        }
        if (_characterInventory.AidKit > 0)
        {
            ShowAmount();
        }
        else
        {
            // These are the same three conditions as the click's video path, so the ads image
            // appears exactly when a click would offer a video.
            if (!EnableRewardVideo || !AdsManager.IsInternetConection() || !AdsManager.IsReadyRewardedVideoStatic())
            {
                ShowAmount();
            }
            else
            {
                ShowAdsImage();
            }
        }
    }
    /// <summary>
    /// Nothing is toggled when _amountImage is unassigned.
    /// </summary>
    private void ShowAdsImage()
    {
        if (_amountImage != null)
        {
            _amountImage.gameObject.SetActive(false);
            _adsImage.gameObject.SetActive(true);
        }
    }
    private void ShowAmount()
    {
        if (_amountImage != null)
        {
            _amountImage.gameObject.SetActive(true);
            _adsImage.gameObject.SetActive(false);
        }
    }
}
