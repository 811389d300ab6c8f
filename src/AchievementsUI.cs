/*
 * Persistent UI host for achievements: the first instance survives scene loads, and any later copy
 * destroys its object. On Start it picks the portrait or landscape profile window by screen shape,
 * loads achievement data, and subscribes to unlock and level-up events. Those events pop a
 * notification that opens the profile window. Opening the window pauses the game and brings this
 * canvas to the front; Escape or CloseProfileWindow undoes both.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsUI : MonoBehaviour
{
    public ProfileWindow profileWindowHorizontal;
    public ProfileWindow profileWindowVertical;

    ProfileWindow profileWindow;

    public static AchievementsUI Instance;
    public AchievementPanel notification;

    public bool debug;

    private void Awake()
    {
        if (Instance != null)
        {
            // Keeps one instance across scene loads.
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        canvas = GetComponent<Canvas>();
    }

    // Use this for initialization
    void Start()
    {

        // Chooses the vertical window when the screen is taller than wide; the choice is made
        // once, here.
        profileWindow = Screen.height > Screen.width ? profileWindowVertical : profileWindowHorizontal;
        notification.gameObject.SetActive(false);
        AchievementsManager.LoadAchievements();

        AchievementsManager.OnUnlock += ShowNotify;
        AchievementsManager.OnLevelUp += ShowLevelUpNotify;

    }

    void Update()
    {
        // Escape only closes the window when UIManager reports this canvas as the top window.
        if (UIManager.isTopWindow(canvas))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseProfileWindow();
            }
        }
    }

    public void ShowNotify(Achievement ach)
    {
        UINotification.ShowNotification(null, XLocalization.Get("Achievement obtained") + "\n" + XLocalization.Get(ach.name), 3, false, Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
    }

    public void ShowLevelUpNotify(int level)
    {
        // The level arrives zero-based and is shown plus one.
        string message = XLocalization.Get("Level Up!") + "\n" + XLocalization.Get("Your level now is") + " " + (level + 1).ToString();
        UINotification.ShowNotification(null, message, 3, false, Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
    }

    //Window related methods
    public void ShowProfileWindow()
    {
        profileWindow.gameObject.SetActive(true);
        profileWindow.Setup();
        UIManager.SetToFront(canvas);
        // Pausing goes through AppInfo, which sets the time scale; ProfileWindow also sets it
        // every frame while shown.
        AppInfo.Instance.Pause = true;
    }

    public void CloseProfileWindow()
    {
        profileWindow.gameObject.SetActive(false);
        AppInfo.Instance.Pause = false;
        UIManager.Remove(canvas);
    }

    //Debug methods
    Vector2 scrollPos;
    private Canvas canvas;

    void OnGUI()
    {
        if (!debug) return;

        GUI.Label(new Rect(0, 0, 100, 50), "Achievements Debug Mode");

        if (AchievementsManager.achs.Count > 0)
        {
            // The content rectangle is 30 pixels per achievement so every row can be scrolled to.
            // Each button adds one progress point to its achievement.
            scrollPos = GUI.BeginScrollView(new Rect(0, 50, Screen.width / 5, Screen.height / 2), scrollPos,
                                                new Rect(0, 0, Screen.width / 5, 30 * AchievementsManager.achs.Count),
                                                false, true);
            for (int i = 0; i < AchievementsManager.achs.Count; ++i)
            {
                if (GUI.Button(new Rect(0, 30 * i, Screen.width / 5, 30),
                    AchievementsManager.achs[i].id + " : " + AchievementsManager.achs[i].CurrentProgress + "/" + AchievementsManager.achs[i].MaxProgress))
                {
                    AchievementsManager.AddProgress(AchievementsManager.achs[i].id, 1);
                }
            }
            GUI.EndScrollView();
        }

        if (GUI.Button(new Rect(Screen.width - (Screen.width / 5), 0, Screen.width / 5, 50),
            AchievementsManager.CurrentXP + "/" + AchievementsManager.XPToNextLevel + "\n Player Level: " + (AchievementsManager.CurrentLvl + 1).ToString()))
        {
            // Goes through AddXP, so this grant can raise several levels at once.
            AchievementsManager.AddXP(10000);
            Debug.Log("Added 10000 XP");
        }

        if (GUI.Button(new Rect(Screen.width - (Screen.width / 5), 50, Screen.width / 5, 50),
            "Gold: " + (AchievementsManager.CurrentGold).ToString()))
        {
            AchievementsManager.AddGold(10000);
            Debug.Log("Added 10000 Gold");
        }

    }

    public void ShopButton_OnClick()
    {
        ShopUI.Show();
        Facebook.Unity.FB.LogAppEvent("OpenShop");
    }

    public void ShareButton_OnClick()
    {
        SharingUI.Instance.Show(
            "Share with friends",
            string.Empty,
            string.Empty,
            string.Format("I got {0} experience points in this game", AchievementsManager.CurrentXP.ToString()));
    }

    public void LeaderboardButton_OnClick()
    {
        MultiplayerPanel.ShowLeaderboard();
    }
}
