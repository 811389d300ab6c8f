/*
 * Tests the main menu through scenes that SceneTest builds, and gives the menu, level and
 * localization tests their shared helpers. Get and Shown use GameObject.Find, which sees only
 * active objects, so a panel counts as shown exactly when its name can be found. Click and Escape
 * act and then leave stepping to the caller or step once. Scene builders run on each load, so only
 * statics carry over between loads; Restore resets those before and after each test. MenuTests
 * covers Play, walking the panels with Escape, the internet notice and sign-in by e-mail or
 * Facebook.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

// Base of the menu, level and localization tests: builds the menu scene (build index 0, "Menu") and the level
// scenes ("Level1".."Level3") as they hold the game's components, and puts back the statics these tests change.
public abstract class SceneTest : GameTest, IDisposable
{
    /// <summary>
    /// The Resources folder in effect when the class is first used; Restore sets it back after
    /// tests that point it elsewhere, such as the localization table test.
    /// </summary>
    static readonly string resources = Resources.Folder;
    /// <summary>
    /// New sprites for each test, handed to star and lock images, so asserts can compare sprites by
    /// reference.
    /// </summary>
    protected readonly Sprite fill = new Sprite(), empty = new Sprite(), lockImage = new Sprite();

    /// <summary>
    /// Restore runs here and again on disposal.
    /// </summary>
    protected SceneTest() { Restore(); }

    // Leaves the session as a fresh one would find it: handlers of this test's AchievementsUI removed, the real table loaded.
    void IDisposable.Dispose()
    {
        AchievementsUI ui = AchievementsUI.Instance;
        if (ui != null)
        {
            AchievementsManager.OnUnlock -= ui.ShowNotify;
            AchievementsManager.OnLevelUp -= ui.ShowLevelUpNotify;
        }
        // This plain call reaches an inherited Dispose, since the explicit interface method cannot
        // be called by its simple name.
        Dispose();
        Restore();
        // The language is put back by hand, since Restore only clears the init flag of Languages.
        XLocalization.langIndex = 0;
        XLocalization.language = "English";
    }

    /// <summary>
    /// Clears MainMenu's once-per-session flags, nulls the static LevelsManager instance, and
    /// clears the init flag of Languages so Init works again.
    /// </summary>
    static void Restore()
    {
        Resources.Folder = resources;
        SetStatic(typeof(MainMenu), "noInternetWindowShowed", false);
        SetStatic(typeof(MainMenu), "socialPanelShowed", false);
        SetStatic(typeof(LevelsManager), "instance", null);
        SetStatic(typeof(Languages), "_wasInit", false);
        AppInfo.Instance.DefaultLanguage = AppInfo.LANGUAGE.None;
        UserProfile.RewardedVideoShowed = false;
    }

    /// <summary>
    /// Writes a private static field by name; a misspelt name makes GetField return null and the
    /// call throw.
    /// </summary>
    protected static void SetStatic(Type type, string field, object value) { type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value); }

    // The LevelsManager asset's serialized settings.
    protected static void Levels(int count, bool stars = false, bool oneScene = false)
    {
        LevelsManager asset = LevelsManager.Instance;
        // Each pair is a private field name and its value, written by reflection on the asset
        // instance.
        foreach (var p in new (string, object)[] { ("levelsCount", count), ("useStars", stars), ("oneSceneForAllLevels", oneScene) })
            typeof(LevelsManager).GetField(p.Item1, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(asset, p.Item2);
    }

    /// <summary>
    /// Adds a RectTransform after the given components, so every child is a UI element; a null
    /// parent leaves the object at the scene root.
    /// </summary>
    protected static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components.Append(typeof(RectTransform)).ToArray());
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    protected static Text Label(GameObject parent, string name, string text = "")
    {
        Text t = Add<Text>(parent, name);
        t.text = text;
        return t;
    }

    // A button wired as in the inspector; clicking it works only while it is shown.
    protected static GameObject Btn(GameObject parent, string name, UnityAction onClick)
    {
        GameObject go = Child(parent, name, typeof(Image), typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Finds the button by name and hands it to the Click overload taking a Button.
    /// </summary>
    protected static void Click(string name) { Click(Get<Button>(name)); }

    /// <summary>
    /// GameObject.Find returns null for inactive objects, so getting an object under a hidden panel
    /// throws.
    /// </summary>
    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    protected static T Add<T>(GameObject parent, string name) where T : Component { return Child(parent, name, typeof(T)).GetComponent<T>(); }

    /// <summary>
    /// Ids are zero-based: StartLevel(0) ends on Level1 and StartLevel(1) on Level2, after two
    /// steps.
    /// </summary>
    protected static void StartLevel(int id) { LevelsManager.LoadGameLevel(id); Engine.Step(2); }

    protected static void Escape() { Input.Press(KeyCode.Escape); Engine.Step(); }

    /// <summary>
    /// Loads build index 0, the Menu scene RegisterMenu registers, and steps one frame.
    /// </summary>
    protected static void StartMenu() { Engine.LoadFirstScene(); Engine.Step(); }

    protected static bool Shown(string name) { return GameObject.Find(name) != null; }

    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

    // The menu canvas: MainMenu with its panels and buttons wired as in the inspector, UIManager, AppUsers.
    protected void RegisterMenu(bool login = false, bool requireInternet = false, Action<GameObject> levelsPanel = null, Action<GameObject> extra = null)
    {
        // The builder runs on each load of the Menu scene, so every StartMenu gets a new MainMenu
        // and new panels.
        Engine.RegisterScene(0, "Menu", () =>
        {
            var root = new GameObject("MenuCanvas", typeof(RectTransform), typeof(Canvas), typeof(UIManager));
            var ui = root.GetComponent<UIManager>();
            // Content and Banner rects of UIManager; the restart test reads Content's pivot to see
            // the room made for a banner.
            ui.mainPanel = Child(root, "Content").GetComponent<RectTransform>();
            ui.bannerPanel = Child(root, "Banner").GetComponent<RectTransform>();
            var m = root.AddComponent<MainMenu>();
            m.login = login;
            m.requireInternet = requireInternet;
            m.initPanel = Child(root, "InitPanel");
            m.notify = Label(m.initPanel, "Notify");
            m.confirmButton = Btn(m.initPanel, "Confirm", m.BackButton);
            m.mainPanel = Child(root, "MainPanel");
            Btn(m.mainPanel, "Play", m.PlayButton);
            Btn(m.mainPanel, "Settings", m.SettingsButton);
            m.shopButton = Child(m.mainPanel, "Shop");
            m.exitButton = Add<Button>(m.mainPanel, "ExitApp");
            m.followUsButton = Add<OpenURL>(m.mainPanel, "FollowUs");
            m.moreAppsButton = Add<OpenURL>(m.mainPanel, "MoreApps");
            m.settingsPanel = Child(root, "SettingsPanel");
            Btn(m.settingsPanel, "Privacy", m.OpenPrivacyPolicyButton_OnClick);
            m.privacyPolicyAcceptImage = Child(m.settingsPanel, "PrivacyAccepted");
            m.privacyPolicyPanel = Child(root, "PrivacyPanel");
            m.levelsPanel = Child(root, "LevelsPanel");
            m.exitPanel = Child(root, "ExitPanel");
            Btn(m.exitPanel, "Quit", m.ExitButton);
            m.loadingPanel = Child(root, "LoadingPanel");
            Label(m.loadingPanel, "LoadingText", "Loading...");
            m.socialPanel = Child(root, "SocialPanel");
            Btn(m.socialPanel, "Facebook", m.FBButton_OnClick);
            Btn(m.socialPanel, "Email", m.EmailButton_OnClick);
            m.emailPanel = Child(root, "EmailPanel");
            m.emailInputField = Add<InputField>(m.emailPanel, "EmailField");
            Btn(m.emailPanel, "ConfirmEmail", m.ConfirmEmailButton_OnClick);
            // levelsPanel and extra run after every MainMenu field is set, so they can add to the
            // built panels.
            levelsPanel?.Invoke(m.levelsPanel);
            extra?.Invoke(root);
            // AppUsers is created at the scene root, beside the canvas rather than under it.
            new GameObject("AppUsers", typeof(AppUsers));
        });
    }

    // A level scene's canvas: GameMenu with its panels; the end panel holds FinalInfo and Stars.
    protected void RegisterLevels(int addReplays = 0)
    {
        // Prefabs the level code can create by name: the achievement UI with its notification
        // panel, an Analytics object carrying AdsManager, and AppUsers.
        Engine.RegisterPrefab("AchievementUI", () =>
        {
            var ui = Child(null, "AchievementUI", typeof(Canvas), typeof(AchievementsUI)).GetComponent<AchievementsUI>();
            ui.notification = Add<AchievementPanel>(ui.gameObject, "Notification");
            return ui.gameObject;
        });
        Engine.RegisterPrefab("Analytics", () => new GameObject("Analytics", typeof(AdsManager)));
        Engine.RegisterPrefab("AppUsers", () => new GameObject("AppUsers", typeof(AppUsers)));
        // Build indices 1 to 3 are named Level1 to Level3 and build the same canvas, so only the
        // scene name tells them apart.
        for (int n = 1; n <= 3; n++)
            Engine.RegisterScene(n, "Level" + n, () =>
            {
                var root = new GameObject("GameCanvas", typeof(Canvas));
                var g = root.AddComponent<GameMenu>();
                // Tests that want a replay offer pass 1 for addReplays.
                g.addReplaysAmount = addReplays;
                g.gamePanel = Child(root, "GamePanel");
                Btn(g.gamePanel, "Pause", g.OnPause);
                g.userPanel = Child(root, "UserPanel");
                g.pausePanel = Child(root, "PausePanel");
                Btn(g.pausePanel, "Resume", g.OnBack);
                Btn(g.pausePanel, "Restart", g.OnRestart);
                Btn(g.pausePanel, "ToMenu", g.OnMenu);
                g.loadingPanel = Child(root, "LoadingPanel");
                g.replayRequestPanel = Child(root, "ReplayRequest");
                g.RewardedVideoButton = Btn(g.replayRequestPanel, "WatchVideo", g.RVButton_OnClick);
                g.FacebookLoginButton = Btn(g.replayRequestPanel, "FacebookReplay", g.FBButton_OnClick);
                g.replayDonePanel = Child(root, "ReplayDone");
                Btn(g.replayDonePanel, "Continue", g.OnBack);
                g.endPanel = Child(root, "EndPanel");
                // The end panel starts inactive, so Shown("EndPanel") stays false until the game
                // activates it.
                g.endPanel.SetActive(false);
                var info = g.endPanel.AddComponent<FinalInfo>();
                info.nextLevelButton = Btn(g.endPanel, "Next", g.OnNextLevel);
                info.finalLabel = Label(g.endPanel, "Result");
                info.goldLabel = Label(Child(g.endPanel, "GoldRow"), "Gold");
                info.xpLabel = Label(Child(g.endPanel, "XPRow"), "XP");
                var stars = Add<Stars>(g.endPanel, "StarsRow");
                stars.stars = Enumerable.Range(1, 3).Select(i => Add<Image>(stars.gameObject, "Star" + i)).ToArray();
                stars.fill = fill;
                stars.empty = empty;
                // The HUD text under a TimeSkaleHider starts red, which the pause test expects
                // back after resuming.
                var hud = new GameObject("Hud", typeof(TimeSkaleHider));
                Label(hud, "HudText", "100").color = Color.red;
            });
    }
}

public class MenuTests : SceneTest
{
    /// <summary>The answer of a Facebook log-in that succeeds (the stand-in refuses).</summary>
    class FacebookAccepts : Facebook.Unity.ILoginResult { public bool Cancelled => false; public string Error => null; }

    [Fact]
    public void MainMenu_Play_LoadsFirstLevel()
    {
        RegisterMenu();
        // An empty Level1 scene is enough, since only the scene name and the level id are checked.
        Engine.RegisterScene(1, "Level1", () => { });
        StartMenu();
        Assert.True(Shown("MainPanel"));

        Click("Play");
        // The loading panel shows on the click itself, before any step.
        Assert.True(Shown("LoadingPanel"));
        Engine.Step();
        Assert.Equal("Level1", Scene);
        Assert.Equal(0, LevelsManager.CurrentLevel);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AutoGameStart_PlaysWithoutAClick()
    {
        // The AutoStart child sits in the menu canvas; after two steps Level1 is active without a
        // click.
        RegisterMenu(extra: root => Child(root, "AutoStart", typeof(AutoGameStart)));
        Engine.RegisterScene(1, "Level1", () => { });
        Engine.LoadFirstScene();
        Engine.Step(2);
        Assert.Equal("Level1", Scene);
    }

    [Fact]
    public void MainMenu_BackAndEscape_WalkThePanels()
    {
        RegisterMenu();
        StartMenu();

        // Opening the privacy policy and leaving it with Escape saves the acceptance and shows the
        // accepted mark.
        Click("Settings");
        Assert.True(Shown("SettingsPanel"));
        Assert.False(Shown("PrivacyAccepted"));
        Click("Privacy");
        Escape();
        Assert.True(Shown("SettingsPanel"));
        Assert.True(Shown("PrivacyAccepted"));
        Assert.Equal(1, PlayerPrefs.GetInt("AcceptPrivacyPolicy"));

        // Escape walks back from settings to the main panel, then from the main panel to the exit
        // panel.
        Escape();
        Assert.True(Shown("MainPanel"));
        Escape();
        Assert.True(Shown("ExitPanel"));

        // A window on top of the menu takes Escape until it is removed.
        var window = new GameObject("Window", typeof(Canvas)).GetComponent<Canvas>();
        UIManager.SetToFront(window);
        Escape();
        Assert.True(Shown("ExitPanel"));
        // After Remove, one step passes before Escape reaches the menu again.
        UIManager.Remove(window);
        Engine.Step();
        Escape();
        Assert.True(Shown("MainPanel"));

        Escape();
        // Quit on the exit panel makes the engine report that quitting was requested.
        Click("Quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MainMenu_NoInternet_NoticeOncePerSession()
    {
        // With no reachability and requireInternet, the menu opens on the init panel with the
        // notice.
        Application.internetReachability = NetworkReachability.NotReachable;
        RegisterMenu(requireInternet: true);
        StartMenu();
        Assert.True(Shown("InitPanel"));
        Assert.StartsWith("An internet connection is required", Get<Text>("Notify").text);

        Click("Confirm");
        Assert.True(Shown("MainPanel"));

        // A second load of the menu goes straight to the main panel, because the notice's static
        // flag is still set.
        StartMenu();
        Assert.True(Shown("MainPanel"));
    }

    [Fact]
    public void SignIn_Email_RegistersUser()
    {
        // With login on, the menu opens on the social panel.
        RegisterMenu(login: true);
        StartMenu();
        Assert.True(Shown("SocialPanel"));

        Click("Email");
        Get<InputField>("EmailField").text = "player@mail.example";
        // A valid address registers the user and moves on to the main panel.
        Click("ConfirmEmail");
        Assert.True(AppUsers.IsRegistered);
        Assert.True(Shown("MainPanel"));

        // A registered user is not asked again, even in a new session.
        SetStatic(typeof(MainMenu), "socialPanelShowed", false);
        StartMenu();
        Assert.True(Shown("MainPanel"));
    }

    [Fact]
    public void SignIn_BadAddressOrFacebook_Refused()
    {
        RegisterMenu(login: true);
        StartMenu();

        Click("Email");
        var field = Get<InputField>("EmailField");
        // An empty address and one whose domain has no dot are both refused: the field is
        // overwritten with the error text and the e-mail panel stays.
        foreach (string bad in new[] { "", "player@mail" })
        {
            field.text = bad;
            Click("ConfirmEmail");
            Assert.Equal("Invalid e-mail...", field.text);
            Assert.True(Shown("EmailPanel"));
        }

        // Escape goes back to the social panel, and the Facebook button here does not register the
        // user.
        Escape();
        Click("Facebook");
        Assert.True(Shown("SocialPanel"));
        Assert.False(AppUsers.IsRegistered);

        // Leaving the sign-in panel goes on to the menu; it is not shown again this session.
        Escape();
        Assert.True(Shown("MainPanel"));
        // Leaving also saves 1 under ShowDiscardADS in PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("ShowDiscardADS"));
        StartMenu();
        Assert.True(Shown("MainPanel"));

        // A Facebook log-in that succeeds is kept, as an e-mail one is.
        typeof(AppUsers).GetMethod("FBLoginResult", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(AppUsers.Instance, new object[] { new FacebookAccepts(), null, null });
        Assert.True(AppUsers.IsRegistered);
        Assert.Empty(Engine.Exceptions);
    }
}
