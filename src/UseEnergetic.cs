/*
 * Drives the energy-drink button. A click spends one drink from the player's CharInventory to set
 * stamina to Max_stamina when stamina is below it. With no drinks, a click can play a rewarded
 * video that adds _addOnAdsAmount drinks. Each frame the button switches between the amount image
 * and the ads image, using the same conditions the click checks. The inventory is looked up by the
 * Player tag on enable and whenever the cached reference is null.
 */
using UnityEngine;
using UnityEngine.UI;
public class UseEnergetic : MonoBehaviour
{
    private CharInventory _characterInventory;
    [SerializeField]
    private Image _amountImage;
    [SerializeField]
    private Sprite _roundSprite;
    [SerializeField]
    private Image _adsImage;
    private Text _amountText;

    public bool EnableRewardVideo = false;

    [SerializeField]
    private int _showAmount;
    /// <summary>
    /// This is the same PlayerPrefs key the aid button uses, so both buttons share one dialog
    /// count.
    /// </summary>
    private const string _showedAllertAmount = "ShowedAllertAmount";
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
    /// Number of drinks added after one completed video.
    /// </summary>
    [SerializeField]
    private int _addOnAdsAmount;
    /// <summary>
    /// always plays the video straight away; severalTimes first shows a localized dialog while the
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
        if (_characterInventory.EnergyDrink > 0)
        {
            // Stamina is read and written on the tpc character of CharParameters_Kostil.inst, and
            // a click at full stamina keeps the drink.
            if (CharParameters_Kostil.inst.tpc.staminaParam < CharParameters_Kostil.inst.Max_stamina)
            {
                _characterInventory.EnergyDrink -= 1;
                // This refills stamina to full instead of adding a fixed amount: 20 of 100 becomes
                // 100.
                CharParameters_Kostil.inst.tpc.staminaParam = CharParameters_Kostil.inst.Max_stamina;
            }
        }
        else
        {
            // With no drinks, the video is offered only when it is enabled, the device is online
            // and a video is ready; otherwise the click does nothing.
            if (EnableRewardVideo && AdsManager.IsInternetConection() && AdsManager.IsReadyRewardedVideoStatic())
            {
                switch (_showAdsType)
                {
                    case ShowADSType.always:
                        // Unlike the aid button, no offer event is sent before the video here; the
                        // analytics calls run only on completion.
                        AdsManager.Instance.ShowRewardedVideo(() =>
                        {
                            MediatorUnityAnalytics.ClickButton("RV_Get_Enegry_Drink");
                            MediatorUnityAnalytics.ShowRewardedVideo();
                            OnSuccess(true);
                        });
                        break;
                    case ShowADSType.severalTimes:
                        if (CurrentShowAllertAmount < _showAmount)
                        {
                            CurrentShowAllertAmount++;
                            // Confirming the dialog starts the video, and null is passed as the
                            // dialog's other callback.
                            DialogWindowExpPoint.Show(XLocalization.Get("ads_get_energy_drink"),()=>
                            {
                                AdsManager.Instance.ShowRewardedVideo(() =>
                                {
                                    MediatorUnityAnalytics.ClickButton("RV_Get_Enegry_Drink");
                                    MediatorUnityAnalytics.ShowRewardedVideo();
                                    OnSuccess(true);
                                });
                            },null);
                        }
                        else
                        {
                            AdsManager.Instance.ShowRewardedVideo(() =>
                            {
                                MediatorUnityAnalytics.ClickButton("RV_Get_Enegry_Drink");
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
    /// Grants drinks only for true, and every shown caller passes true.
    /// </summary>
    void OnSuccess(bool success)
    {
        if (success)
        {
            AddEnergetic();
        }
    }
    void AddEnergetic()
    {
        _characterInventory.EnergyDrink += _addOnAdsAmount;
    }
    private void UseEnergeticKit()
    {
        _characterInventory.EnergyDrink -= 1;
        Restore();
    }
    /// <summary>
    /// Sets stamina to its maximum, the same step Click performs inline.
    /// </summary>
    private void Restore()
    {
        CharParameters_Kostil.inst.tpc.staminaParam = CharParameters_Kostil.inst.Max_stamina;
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
        if (_characterInventory.EnergyDrink > 0)
        {
            ShowAmount();
        }
        else
        {
            // These mirror the click's video conditions, so the ads image shows exactly when a
            // click would play a video.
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
    /// Does nothing when _amountImage is unassigned.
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
