/*
 * Drives a five-segment stamina bar from the stamina of whichever player character is currently
 * controlled. One refresh runs when the component is enabled and later ones run every tenth of a
 * second of real time. A refresh either searches for the character or, once it has one, maps
 * stamina onto the fill amounts of the five Images. Segments fill in order, so every segment
 * before the current one is full and every one after it is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class AdapterEnergy : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// The five bar segments in fill order; Awake throws if any one is left unassigned.
    /// </summary>
    public Image Enegry20, Enegry40, Enegry60, Enegry80, Enegry100;

    private GTAThirdPersonCharacter currentGTATPC;

    /// <summary>
    /// Real seconds gathered since the last refresh.
    /// </summary>
    private float _lastTime = 0f;

    #endregion Fields

    #region Unity lifecycle

    private void Awake()
    {
        if (Enegry20 == null || Enegry40 == null || Enegry60 == null || Enegry80 == null || Enegry100 == null)
        {
            throw new System.Exception("AdapterEnergy: нет изображений для энергии");
        }
    }

    private void OnEnable()
    {
        UpdateCurrentEnergy();
    }

    private void Update()
    {
        // Unscaled time keeps the bar refreshing even when Time.timeScale is zero.
        _lastTime += Time.unscaledDeltaTime;
        if (_lastTime >= 0.1f)
        {
            // Resetting to zero instead of subtracting drops any overshoot, so refreshes come at
            // least 0.1 s apart.
            _lastTime = 0;
            UpdateCurrentEnergy();
        }
    }

    #endregion Unity lifecycle

    #region Private methods

    private void UpdateCurrentEnergy()
    {
        if (currentGTATPC != null)
        {
            // 500
            var currentAmountEnegry = (int)(500f * (currentGTATPC.staminaParam / currentGTATPC.staminaMaxParam));
            // Stamina is scaled to 0..500 so that each segment covers 100 units; the 1-based cell
            // index picks the partly filled segment and the remainder is its fill. For example,
            // stamina 73 of 100 gives 365, which is cell 4 with a fill of 0.65: segments one to
            // three are full, the fourth is 0.65 and the fifth is empty.
            var cirrencIndexCell = (currentAmountEnegry / 100) + 1;
            var currentValueInCell = ((float)(currentAmountEnegry % 100) / 100f);
            switch (cirrencIndexCell)
            {
                case 1:
                    Enegry20.fillAmount = currentValueInCell;
                    Enegry40.fillAmount = 0;
                    Enegry60.fillAmount = 0;
                    Enegry80.fillAmount = 0;
                    Enegry100.fillAmount = 0;
                    break;
                case 2:
                    Enegry20.fillAmount = 1;
                    Enegry40.fillAmount = currentValueInCell;
                    Enegry60.fillAmount = 0;
                    Enegry80.fillAmount = 0;
                    Enegry100.fillAmount = 0;
                    break;
                case 3:
                    Enegry20.fillAmount = 1;
                    Enegry40.fillAmount = 1;
                    Enegry60.fillAmount = currentValueInCell;
                    Enegry80.fillAmount = 0;
                    Enegry100.fillAmount = 0;
                    break;
                case 4:
                    Enegry20.fillAmount = 1;
                    Enegry40.fillAmount = 1;
                    Enegry60.fillAmount = 1;
                    Enegry80.fillAmount = currentValueInCell;
                    Enegry100.fillAmount = 0;
                    break;
                case 5:
                    Enegry20.fillAmount = 1;
                    Enegry40.fillAmount = 1;
                    Enegry60.fillAmount = 1;
                    Enegry80.fillAmount = 1;
                    Enegry100.fillAmount = currentValueInCell;
                    break;
                // Reached when stamina is at or above its maximum, because 500 gives cell 6, so
                // all five segments show full.
                default:
                    Enegry20.fillAmount = 1;
                    Enegry40.fillAmount = 1;
                    Enegry60.fillAmount = 1;
                    Enegry80.fillAmount = 1;
                    Enegry100.fillAmount = 1;
                    break;
            }
        }
        else
        {
            // With no character yet, this refresh only searches and the bar first changes on the
            // next refresh. The last enabled user-control component in the returned order wins. If
            // none is enabled, the field stays null and the search repeats on every refresh.
            var findAllUc = FindObjectsOfType<GTAThirdPersonUserControl>();
            foreach (var element in findAllUc)
            {
                if (element != null)
                {
                    if (element.enabled)
                        currentGTATPC = element.GetComponent<GTAThirdPersonCharacter>();
                }
            }
        }
    }
    #endregion Private methods
}
