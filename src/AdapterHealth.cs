/*
 * Drives a five-segment health bar from the CharLife of whichever player character is currently
 * controlled. It refreshes when enabled and then every tenth of a second of real time. Each
 * refresh either searches for the character or maps its health onto the fill amounts of the five
 * Images. Segments fill in order, so all segments before the current one are full and all after it
 * are empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class AdapterHealth : MonoBehaviour
{
    #region Fields
    public Image Life20, Life40, Life60, Life80, Life100;

    private CharLife currentChatLife;

    private float _lastTime = 0f;

    #endregion Fields

    #region Unity lifecycle

    private void Awake()
    {
        if (Life20 == null || Life40 == null || Life60 == null || Life80 == null || Life100 == null)
        {
            throw new System.Exception("AdapterHealth: нет изображений для жизни");
        }
    }

    private void OnEnable()
    {
        UpdateCurrentHealth();
    }

    private void Update()
    {
        // Unscaled time keeps the bar updating while Time.timeScale is zero; the accumulator
        // resets to zero after each refresh.
        _lastTime += Time.unscaledDeltaTime;
        if (_lastTime >= 0.1f)
        {
            _lastTime = 0;
            UpdateCurrentHealth();
        }
    }

    #endregion Unity lifecycle

    #region Private methods

    private void UpdateCurrentHealth()
    {
        if (currentChatLife != null)
        {
            // Health is scaled to 0..500 against Max_health * 100, and each segment covers 100
            // units. For example, Max_health 2 gives 200 as the full value; CurrentHealth 130
            // gives 325, which is cell 4 with a fill of 0.25, so three segments are full and the
            // fourth is a quarter full.
            var currentAmountLife = (int)(500f * (currentChatLife.CurrentHealth / (CharParameters_Kostil.inst.Max_health * 100f)));
            var cirrencIndexCell = (currentAmountLife / 100) + 1;
            var currentValueInCell = ((float)(currentAmountLife % 100) / 100f);
            switch (cirrencIndexCell)
            {
                case 1:
                    Life20.fillAmount = currentValueInCell;
                    Life40.fillAmount = 0;
                    Life60.fillAmount = 0;
                    Life80.fillAmount = 0;
                    Life100.fillAmount = 0;
                    break;
                case 2:
                    Life20.fillAmount = 1;
                    Life40.fillAmount = currentValueInCell;
                    Life60.fillAmount = 0;
                    Life80.fillAmount = 0;
                    Life100.fillAmount = 0;
                    break;
                case 3:
                    Life20.fillAmount = 1;
                    Life40.fillAmount = 1;
                    Life60.fillAmount = currentValueInCell;
                    Life80.fillAmount = 0;
                    Life100.fillAmount = 0;
                    break;
                case 4:
                    Life20.fillAmount = 1;
                    Life40.fillAmount = 1;
                    Life60.fillAmount = 1;
                    Life80.fillAmount = currentValueInCell;
                    Life100.fillAmount = 0;
                    break;
                case 5:
                    Life20.fillAmount = 1;
                    Life40.fillAmount = 1;
                    Life60.fillAmount = 1;
                    Life80.fillAmount = 1;
                    Life100.fillAmount = currentValueInCell;
                    break;
                // Health at or above the full value gives cell 6 or higher, so all five segments
                // show full.
                default:
                    Life20.fillAmount = 1;
                    Life40.fillAmount = 1;
                    Life60.fillAmount = 1;
                    Life80.fillAmount = 1;
                    Life100.fillAmount = 1;
                    break;
            }
        }
        else
        {
            // Until a character is found, a refresh only searches. The last enabled user-control
            // component wins; if none is enabled, the search repeats on the next refresh.
            var findAllUc = FindObjectsOfType<GTAThirdPersonUserControl>();
            foreach (var element in findAllUc)
            {
                if (element != null)
                {
                    if (element.enabled)
                        currentChatLife = element.GetComponent<CharLife>();
                }
            }
        }
    }
    #endregion Private methods
}
