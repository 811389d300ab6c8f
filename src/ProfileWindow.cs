/*
 * Player profile view. Setup discards the old achievement rows and builds one AchievementPanel per
 * achievement, in list order. It also fills in level, gold, XP bar, name and shop button.
 * AchievementPanel calls Setup again after a reward claim, so all rows reflect the new state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProfileWindow : MonoBehaviour
{
    public Text playerLvlField;
    public Text playerGoldField;
    public Image playerXPBar;
    public InputField playerNameField;

    public GameObject achievementsContainer;
    public AchievementPanel achievementPrefab;

    public GameObject shopButton;

    List<AchievementPanel> achievementPanels = new List<AchievementPanel>();

    void Update()
    {
		// Keeps the game paused every frame while this window is active, even if something else
		// unpauses it.
		AppInfo.Instance.Pause = true;
    }

    public void Setup()
    {
        if(achievementPanels.Count > 0)
        {
            foreach (var i in achievementPanels)
            {
                Destroy(i.gameObject);
            }
        }

        achievementPanels.Clear();

        for (int i = 0; i < AchievementsManager.achs.Count; ++i)
        {
            AchievementPanel ach = Instantiate(achievementPrefab);
            ach.transform.SetParent(achievementsContainer.transform);
            ach.transform.localScale = Vector3.one;

            ach.Setup(AchievementsManager.achs[i]);
            achievementPanels.Add(ach);

            // These are written inside the loop, so with no achievements they keep their previous
            // text.
            playerLvlField.text = (AchievementsManager.CurrentLvl + 1).ToString();
            playerGoldField.text = AchievementsManager.CurrentGold.ToString();
        }

        // At the top level the floor and the next threshold are equal, and the bar shows full.
        playerXPBar.fillAmount = AchievementsManager.XPToNextLevel == AchievementsManager.CurrentXPFloor ? 1f : (float)(AchievementsManager.CurrentXP - AchievementsManager.CurrentXPFloor) / (float)(AchievementsManager.XPToNextLevel - AchievementsManager.CurrentXPFloor);

		playerNameField.text = AppInfo.Instance.PlayerName;

		shopButton.SetActive(Shop.Instance.useShop);    
    }

    public void OnEndEditPlayerName(string text)
    {
		// Stores the field's current text as the player name.
		AppInfo.Instance.PlayerName = playerNameField.text;
    }

}
