/*
 * Checks the player's progress end to end: XP and gold fed to AchievementsManager, the level curve
 * it loads, the HUD texts and bar that show them, and the achievements window with its notices,
 * reward buttons and name field. Each test calls LoadAchievements first, so the level table and
 * achievements are in place before any XP or progress is added. BuildAchievementsUi builds the
 * canvas and prefab that the two achievement tests share. The Parts helpers make the UI objects
 * and registered prefabs these scenes need.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProgressTests : GameTest
{

    [Fact]
    public void Progress_XpAndGold_RaiseLevelAndHud()
    {
        AchievementsManager.LoadAchievements();
        CharParameters_Kostil player = null;
        GameObject hud = null;
        Text money = null, xp = null, level = null, exp = null, gold = null;
        Image bar = null;
        Engine.Build(() =>
        {
            player = new GameObject("Player").AddComponent<CharParameters_Kostil>();
            hud = new GameObject("HUD", typeof(RectTransform));
            // Both adapters write through a private field named _moneyText, set by reflection, so
            // the XP adapter's text shows the 700 XP added below.
            Set(Parts.Add<AdapterTakeMoney>(money = Parts.Ui<Text>("Money", hud)), "_moneyText", money);
            Set(Parts.Add<AdapterTakeExprerience>(xp = Parts.Ui<Text>("Xp", hud)), "_moneyText", xp);
            Parts.Add<TextCurLevel>(level = Parts.Ui<Text>("Level", hud));
            Parts.Add<TextCurExp>(exp = Parts.Ui<Text>("Exp", hud));
            Parts.Add<ImageCurExp>(bar = Parts.Ui<Image>("ExpBar", hud));
            Parts.Add<TextCurMoney>(gold = Parts.Ui<Text>("Gold", hud));
        });
        Engine.Step();
        // 700 XP passes the first threshold of 600, landing in level index 1.
        player.AddExp(700);
        player.Money += 250;
        Engine.Step(110);
        // The HUD is switched off and on so that its components pass through disable and enable
        // once more before the texts are read.
        hud.SetActive(false); hud.SetActive(true);

        // The curve from xml/levels: 100·i² + 500·i, so level 2 (index 1) runs from 600 to 1400 XP.
        Assert.Equal(1, AchievementsManager.CurrentLvl);
        Assert.Equal("2", level.text);
        Assert.Equal("700/1400", exp.text);
        // (700 - 600) / (1400 - 600) = 100 / 800 = 0.125 of the level's span.
        Assert.Equal(0.125f, bar.fillAmount, 3);
        Assert.Equal("700", xp.text);
        Assert.Equal("250", money.text);
        Assert.Equal("250", gold.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Progress_BigAwardRaisesSeveralLevels_TopCapped_GoldNotOverspent()
    {
        AchievementsManager.LoadAchievements();
        int ups = 0;
        AchievementsManager.OnLevelUp += l => ups++;
        // The curve gives thresholds of 600, 1400, 2400 and 3600, so 2500 XP crosses three of them
        // in one award and the handler counts three level-ups.
        AchievementsManager.AddXP(2500);
        Assert.Equal(3, AchievementsManager.CurrentLvl);
        Assert.Equal(3, ups);
        // Index 98 needs 100·98² + 500·98 = 1,009,400 XP, far below 5,000,000. The level stops at
        // 98, and the XP is held at that threshold rather than kept in full.
        AchievementsManager.AddXP(5000000);
        Assert.Equal(98, AchievementsManager.CurrentLvl);
        Assert.Equal(AchievementsManager.PlayerLevels[98], AchievementsManager.CurrentXP);

        AchievementsManager.AddGold(100);
        // Removing 150 from a balance of 100 is refused outright rather than leaving a negative or
        // zero balance, so the gold stays at 100.
        AchievementsManager.RemoveGold(150);
        Assert.Equal(100, AchievementsManager.CurrentGold);
    }

    /// <summary>
    /// Set by BuildAchievementsUi and read by the achievement tests.
    /// </summary>
    AchievementsUI achUi;
    ProfileWindow window;

    // The achievements canvas with its profile window, as the "AchievementUI" prefab holds it.
    void BuildAchievementsUi()
    {
        Parts.RegisterNotice();
        // Registered before Build so the profile window can load it by name. Each panel has a
        // progress text and a reward button whose child Label shows the reward.
        Engine.RegisterPrefab("AchievementPanel", () =>
        {
            var p = Parts.Add<AchievementPanel>(Parts.Ui<Image>("AchievementPanel"));
            p.progressText = Parts.Ui<Text>("Progress", p.gameObject);
            Parts.Ui<Text>("Label", (p.rewardButton = Parts.Ui<Button>("Reward", p.gameObject)).gameObject);
            return p.gameObject;
        });
        Engine.Build(() =>
        {
            Parts.Manager();
            achUi = Parts.Add<AchievementsUI>(Parts.Ui<Canvas>("AchievementUI"));
            var w = (window = Parts.Ui<ProfileWindow>("Profile", achUi.gameObject)).gameObject;
            window.playerLvlField = Parts.Ui<Text>("Level", w);
            window.playerGoldField = Parts.Ui<Text>("Gold", w);
            window.playerXPBar = Parts.Ui<Image>("XP", w);
            window.playerNameField = Parts.Ui<InputField>("Name", w);
            window.achievementsContainer = Parts.Ui<RectTransform>("Container", w).gameObject;
            window.achievementPrefab = Resources.Load<AchievementPanel>("AchievementPanel");
            window.shopButton = new GameObject("Shop");
            // The profile window starts hidden; ShowProfileWindow is what opens it.
            w.SetActive(false);
            // One window fills both orientation slots, so either choice opens the same window.
            achUi.profileWindowHorizontal = achUi.profileWindowVertical = window;
            achUi.notification = Parts.Add<AchievementPanel>(Parts.Ui<Image>("Notice", achUi.gameObject));
        });
        // One step lets the new objects start before a test acts on them.
        Engine.Step();
    }

    [Fact]
    public void Achievements_Unlock_NoticeRewardAndName()
    {
        BuildAchievementsUi();
        // 100 progress completes the quests achievement. The unlock posts a notice and grants 1000
        // XP, which passes the 600 threshold, hence the level-up notice too.
        AchievementsManager.AddProgress("quests", 100);
        Assert.Contains(Parts.Notices(), n => n.Contains(XLocalization.Get("Achievement obtained")));
        Assert.Contains(Parts.Notices(), n => n.Contains(XLocalization.Get("Level Up!")));
        Assert.Equal(1000, AchievementsManager.CurrentXP);

        achUi.ShowProfileWindow();
        // Opening the profile pauses the game; Escape later closes the window and restores the
        // time scale.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("2", window.playerLvlField.text);
        // 1000 XP sits (1000 - 600) / 800 = 0.5 of the way through level index 1, shown as level
        // 2.
        Assert.Equal(0.5f, window.playerXPBar.fillAmount, 3);
        var panel = window.GetComponentInChildren<AchievementPanel>();
        Assert.Equal("100 %", panel.progressText.text);
        Assert.Equal("+1000", panel.rewardButton.GetComponentInChildren<Text>().text);
        // Claiming pays the 1000 shown on the button and hides the button, so the same reward
        // can't be claimed twice.
        Click(panel.rewardButton);
        Engine.Step();
        Assert.Equal(1000, AchievementsManager.CurrentGold);
        Assert.False(window.GetComponentInChildren<AchievementPanel>().rewardButton.gameObject.activeSelf);

        window.playerNameField.text = "Ann";
        // Called directly, as the InputField's end-edit event would call it; the name is stored in
        // PlayerPrefs.
        window.OnEndEditPlayerName("Ann");
        Assert.Equal("Ann", PlayerPrefs.GetString("AppPlayerName"));
        Input.Press(KeyCode.Escape);
        Engine.Step();
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Achievements_UnlockedOnce_RepeatedOneMovesToNextTarget()
    {
        BuildAchievementsUi();
        int unlocks = 0;
        AchievementsManager.OnUnlock += a => unlocks++;
        // 150 and then 10 more overshoot the target, yet the achievement unlocks only once and
        // pays its XP once. An unknown id adds no unlock.
        AchievementsManager.AddProgress("quests", 150);
        AchievementsManager.AddProgress("quests", 10);
        AchievementsManager.AddProgress("missing", 10);
        Assert.Equal(1, unlocks);
        Assert.Equal(1000, AchievementsManager.CurrentXP);

        // A repeated FUNCTION achievement: at level n the target is (n+2)², the gold 10·(n+1).
        var kills = new Achievement { id = "kills", repeated = true, calculatingMethod = Achievement.CalculatingMethod.FUNCTION, goldPow = 1, goldAMod = 0, goldBMod = 10 };
        AchievementsManager.achs.Add(kills);
        // At level 0 the target is (0+2)² = 4, so 4 progress unlocks it at once.
        AchievementsManager.AddProgress("kills", 4);
        Assert.True(kills.Unlocked);
        achUi.ShowProfileWindow();
        var panel = window.GetComponentsInChildren<AchievementPanel>().Single(p => p.achievement == kills);
        // Claiming pays 10·(0+1) = 10 gold. Because the achievement repeats, it then moves to
        // level 1 with target (1+2)² = 9 and an unclaimed reward.
        Click(panel.rewardButton);
        Assert.Equal(10, AchievementsManager.CurrentGold);
        Assert.Equal(1, kills.currentLevel);
        Assert.Equal(9, kills.MaxProgress);
        Assert.False(kills.rewardReceived);
    }
}

// Objects and prefabs that several tests build as the game's scenes and Resources hold them.
static class Parts
{
    /// <summary>
    /// Makes a named UI object with a RectTransform, placed under parent without keeping its world
    /// position. Asking for RectTransform returns the one already there, since a GameObject holds
    /// only one Transform.
    /// </summary>
    public static T Ui<T>(string name, GameObject parent = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : go.AddComponent<T>();
    }

    /// <summary>
    /// Adds T beside an existing component, so several behaviours share one UI object.
    /// </summary>
    public static T Add<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }

    // The UI root with UIManager, and room for the banner.
    public static void Manager()
    {
        var m = Ui<UIManager>("Canvas");
        m.mainPanel = Ui<RectTransform>("Main", m.gameObject);
        m.bannerPanel = Ui<RectTransform>("Banner", m.gameObject);
    }

    // The player as a level holds it: character, life, inventory and the saved parameters.
    public static GameObject Player()
    {
        var p = new GameObject("Player");
        // Tagged Player so that code looking the player up by tag finds this object.
        p.tag = "Player";
        p.AddComponent<Animator>();
        p.AddComponent<CharLife>();
        p.AddComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        p.AddComponent<CharInventory>();
        p.AddComponent<CharParameters_Kostil>();
        return p;
    }

    public static void RegisterNotice()
    {
        // Registered under the name the game loads. A Button's RectTransform serves as the
        // notification panel, and Message holds the text that Notices reads.
        Engine.RegisterPrefab("UINotification", () =>
        {
            var n = Ui<UINotification>("UINotification");
            n.notificationPanel = (RectTransform)Ui<Button>("Panel", n.gameObject).transform;
            n.message = Ui<Text>("Message", n.gameObject);
            return n.gameObject;
        });
    }

    public static string[] Notices()
    {
        // Collects the message texts of every notification alive at the moment of the call, so
        // tests can check which notices were posted.
        return Object.FindObjectsOfType<UINotification>().Select(n => n.message.text).ToArray();
    }

    public static void RegisterDialog()
    {
        // The foreach variable is fresh on each iteration, so each registered factory builds its
        // own type. The private buttons and question text are filled in by reflection.
        foreach (var type in new[] { typeof(DialogWindow), typeof(DialogWindowExpPoint) })
            Engine.RegisterPrefab(type.Name, () =>
            {
                var d = Ui<Canvas>(type.Name).gameObject.AddComponent(type);
                GameTest.Set(d, "acceptButton", Ui<Button>("Yes", d.gameObject));
                GameTest.Set(d, "discardButton", Ui<Button>("No", d.gameObject));
                GameTest.Set(d, "questionText", Ui<Text>("Question", d.gameObject));
                return d.gameObject;
            });
    }
}
