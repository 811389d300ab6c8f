/*
 * Fills one achievement row: localized name and description, a background color for locked or
 * unlocked, a reward button, and a progress bar with percent text. Claiming a reward adds the gold
 * and may advance a repeated achievement to its next level. It then asks the parent ProfileWindow
 * to rebuild every row, this one included.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

public class AchievementPanel : MonoBehaviour, IPointerClickHandler
{
    public Text nameField;
    public Text descriptionField;

    public Color lockedColor;
    public Color unlockedColor;

    public Achievement achievement;

    public Button rewardButton;
    public Image progressImage;
    public Text progressText;

    public void Setup(Achievement ach)
    {
        if(nameField != null)
        {
            nameField.text = XLocalization.Get(ach.name);
        }

        if (descriptionField != null)
        {
            descriptionField.text = ach.Description;
        }
        
        GetComponent<Image>().color = ach.Unlocked ? unlockedColor : lockedColor;
        achievement = ach;

        if (rewardButton != null)
        {
            // The button shows only for an unlocked, unclaimed achievement that pays gold or is
            // repeated.
            if (!ach.rewardReceived && ach.Unlocked && (ach.RewardedGold>0 || ach.repeated))
            {
                rewardButton.gameObject.SetActive(true);
                rewardButton.GetComponentInChildren<Text>().text = "+" + ach.RewardedGold;
                rewardButton.onClick.AddListener(() =>
                {
                    ach.rewardReceived = true;
                    AchievementsManager.AddGold(ach.RewardedGold);

                    rewardButton.gameObject.SetActive(false);
                    // Evaluates as (repeated and FUNCTION) or (MANUAL with levels left). In those
                    // cases the claim flag is cleared and the level advanced, so the next target
                    // can be claimed again.
                    if (ach.repeated && (ach.calculatingMethod == Achievement.CalculatingMethod.FUNCTION) ||
                    	(ach.calculatingMethod == Achievement.CalculatingMethod.MANUAL) && (ach.currentLevel < ach.achLevels.Count))
                    {
                        ach.rewardReceived = false;
                        ach.NextLevel();
                    }

                    GetComponentInParent<ProfileWindow>().Setup();
                });
            }
            else
            {
                rewardButton.gameObject.SetActive(false);
            }
        }

        if (progressImage != null)
        {
            progressImage.fillAmount = (float)ach.CurrentProgress / (float)ach.MaxProgress;
        }

        if (progressText)
        {
            // The percent is clamped to 0 to 100, so progress 6 of 4 shows 100 %.
            float val = (float)ach.CurrentProgress / (float)ach.MaxProgress * 100;
            progressText.text = string.Format("{0} %", Mathf.Clamp((int)val, 0, 100));
        }
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {

    }

    #endregion
}
