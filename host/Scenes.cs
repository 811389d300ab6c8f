// The scenes and prefabs of the start, as the Unity editor would hold them: the game's own components on named
// objects, their fields wired as the inspector would (only what the classes need to start and play the
// menu -> level path).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Builds every scene and prefab in code. Register hands builders to Engine by scene index or
/// prefab name. The scene builders Menu and Level1 create objects and set the game components'
/// fields and button listeners. The prefab builders return a root object, and the names they are
/// registered under are the ones PrefabInstance and Asset later pass to Resources.Load.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Program calls this before Engine.LoadFirstScene. That order matters because Menu, scene 0,
    /// calls PrefabInstance for "Analytics" and "AppUsers", and those load by the names registered
    /// below.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(0, "Menu", Menu);
        Engine.RegisterScene(1, "Level1", Level1);
        // The prefab name and its component differ: "Analytics" holds AdsManager, and Menu
        // instantiates it under that name.
        Engine.RegisterPrefab("Analytics", () => new GameObject("Analytics", typeof(AdsManager)));
        Engine.RegisterPrefab("AppUsers", () => new GameObject("AppUsers", typeof(AppUsers)));
        Engine.RegisterPrefab("AchievementUI", AchievementUI);
        Engine.RegisterPrefab("GTADialogWindow", GTADialogWindowPrefab);
        Engine.RegisterPrefab("UINotification", UINotificationPrefab);
        Engine.RegisterPrefab("ShopUI", ShopUIPrefab);
        Engine.RegisterPrefab("SharingUI", SharingUIPrefab);
        Engine.RegisterPrefab("MultiplayerPanel", MultiplayerPanelPrefab);
        // A bare leaderboard row: no parent, and three Text children that are each named and
        // filled "Nick", "Levels" and "Score".
        Engine.RegisterPrefab("LineLeaderBoard", () => Row(null, "LineLeaderBoard", "Nick", "Levels", "Score"));
        Engine.RegisterPrefab("CollectionUI", CollectionUIPrefab);
        Engine.RegisterPrefab("AlertWindow", AlertWindowPrefab);
    }

    // ---- helpers ----
    static GameObject Obj(GameObject parent, string name, params Type[] types)
    {
        // The listed component types are added when the object is made, before the caller sets any
        // of their fields.
        var go = new GameObject(name, types);
        // Passing false keeps the child's local position, rotation and scale as they are instead
        // of adjusting them to preserve its world placement.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }
    static GameObject CanvasRoot(string name, params Type[] types)
    {
        // Program.Find ranks same-named objects by the index of their root's Canvas in
        // UIManager.Canvases, so every window root carries a Canvas.
        GameObject go = Obj(null, name, typeof(RectTransform), typeof(Canvas));
        // Extra components follow the Canvas, in the order given.
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }
    static GameObject Panel(GameObject parent, string name, bool active = true)
    {
        GameObject go = Obj(parent, name, typeof(RectTransform), typeof(Image));
        // An inactive panel and everything under it are skipped by Program.Live, so Show, click
        // and type ignore them until game code activates the panel.
        go.SetActive(active);
        return go;
    }
    static Button ButtonTo(GameObject parent, string name, UnityAction action)
    {
        var b = Obj(parent, name, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        // With a null action the button gets no listener here; UrlButton uses this and adds its
        // own listener right afterwards.
        if (action != null) b.onClick.AddListener(action);
        return b;
    }
    static Image Picture(GameObject parent, string name)
    {
        return Obj(parent, name, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
    }
    /// <summary>
    /// The cast holds only for objects made with typeof(RectTransform), which every caller of Rect
    /// passes.
    /// </summary>
    static RectTransform Rect(GameObject go) { return (RectTransform)go.transform; }
    // An object holding one Text child per name.
    static GameObject Row(GameObject parent, string name, params string[] texts)
    {
        GameObject row = Obj(parent, name, typeof(RectTransform));
        // Each Text child is named by its own text. For example, Row(panel, "Titles", "Nick",
        // "Levels", "Score") gives three children whose names equal their contents.
        foreach (string t in texts) Label(row, t, t);
        return row;
    }
    static Text Label(GameObject parent, string name, string text = "")
    {
        var t = Obj(parent, name, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }
    // A prefab the inspector points at (not loaded by name by the game): made once as an asset.
    static T Asset<T>(string name, Func<GameObject> build) where T : Component
    {
        // The "host/" prefix keeps these builders apart from the names registered in Register.
        Engine.RegisterPrefab("host/" + name, build);
        // Loading right after registering returns the prefab's T component, so the inspector-style
        // field points at the asset rather than at an object in the scene.
        return Resources.Load<T>("host/" + name);
    }
    static void Banner(GameObject canvas, UIManager ui)
    {
        // The banner area is a child panel, while mainPanel is the canvas root itself, cast
        // because CanvasRoot gives it a RectTransform.
        ui.bannerPanel = (RectTransform)Panel(canvas, "BannerPanel").transform;
        ui.mainPanel = (RectTransform)canvas.transform;
    }

    // ---- scene 0: the main menu ----
    static void Menu()
    {
        // The two prefab instances and the shop services are created before the menu canvas, so
        // they already exist in the scene when MainMenu is added.
        PrefabInstance("Analytics");
        PrefabInstance("AppUsers");
        ShopServices();
        // MainMenu and UIManager share the canvas root, so Banner can fetch UIManager from the
        // same object.
        GameObject canvas = CanvasRoot("MainMenu", typeof(MainMenu), typeof(UIManager));
        var menu = canvas.GetComponent<MainMenu>();
        Banner(canvas, canvas.GetComponent<UIManager>());
        menu.requireInternet = true;

        menu.initPanel = Panel(canvas, "InitPanel");
        menu.notify = Label(menu.initPanel, "Notify", "Loading...");
        // The confirm button on the starting panel uses the same BackButton handler as the back
        // buttons on the other panels.
        menu.confirmButton = ButtonTo(menu.initPanel, "ConfirmButton", menu.BackButton).gameObject;

        menu.mainPanel = Panel(canvas, "MainPanel");
        ButtonTo(menu.mainPanel, "PlayButton", menu.PlayButton);
        ButtonTo(menu.mainPanel, "LevelsButton", menu.LevelsButton);
        ButtonTo(menu.mainPanel, "SettingsButton", menu.SettingsButton);
        ButtonTo(menu.mainPanel, "AchievementsButton", menu.AchievementsButton);
        menu.shopButton = ButtonTo(menu.mainPanel, "ShopButton", menu.ShopButton_OnClick).gameObject;
        ButtonTo(menu.mainPanel, "LeaderboardButton", menu.LeaderboardButton_OnClick);
        ButtonTo(menu.mainPanel, "CollectionButton", menu.CollectionButton_OnClick);
        menu.facebookButtonH = ButtonTo(menu.mainPanel, "FacebookButton", menu.FBButton_OnClick).gameObject;
        // Both orientation fields point at one button, so anything MainMenu does to either acts on
        // the same object.
        menu.facebookButtonV = menu.facebookButtonH;
        // This button has no listener and starts inactive, so Live and Show leave it out while it
        // stays that way.
        menu.soldedexButton = ButtonTo(menu.mainPanel, "SoldedexButton", null).gameObject;
        menu.soldedexButton.SetActive(false);
        // UrlButton returns the OpenURL component, and the text passed here becomes its analText.
        menu.followUsButton = UrlButton(menu.mainPanel, "FollowUsButton", "follow_us");
        menu.moreAppsButton = UrlButton(menu.mainPanel, "MoreAppsButton", "more_apps");

        // Every panel apart from InitPanel and MainPanel starts hidden.
        menu.settingsPanel = Panel(canvas, "SettingsPanel", false);
        ButtonTo(menu.settingsPanel, "PrivacyPolicyButton", menu.OpenPrivacyPolicyButton_OnClick);
        menu.privacyPolicyAcceptImage = Obj(menu.settingsPanel, "PrivacyPolicyAccepted", typeof(RectTransform), typeof(Image));
        ButtonTo(menu.settingsPanel, "BackButton", menu.BackButton);
        var sound = menu.settingsPanel.AddComponent<SoundSettings>();
        // Both change events get fresh objects before the sliders and buttons are wired.
        sound.onChangeSoundVolume = new SoundSettings.EventChangeSound();
        sound.onChangeMusicVolume = new SoundSettings.EventChangeSound();
        sound.soundVolume = Obj(menu.settingsPanel, "SoundSlider", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        sound.musicVolume = Obj(menu.settingsPanel, "MusicSlider", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        // The lambdas drop the float the slider passes and call the parameterless handlers.
        sound.soundVolume.onValueChanged.AddListener(v => sound.SoundSlider_OnUpdate());
        sound.musicVolume.onValueChanged.AddListener(v => sound.MusicSlider_OnUpdate());
        // Each on/off pair shares one handler: both sound buttons call Sound, and both music
        // buttons call Music.
        sound.soundOn = ButtonTo(menu.settingsPanel, "SoundOnButton", sound.Sound).gameObject;
        sound.soundOff = ButtonTo(menu.settingsPanel, "SoundOffButton", sound.Sound).gameObject;
        sound.musicOn = ButtonTo(menu.settingsPanel, "MusicOnButton", sound.Music).gameObject;
        sound.musicOff = ButtonTo(menu.settingsPanel, "MusicOffButton", sound.Music).gameObject;
        GameObject quality = Obj(menu.settingsPanel, "QualityDropdown", typeof(RectTransform), typeof(Dropdown));
        // The caption Text is set on the Dropdown before QualitySettingsDropDownUI is added to the
        // same object.
        quality.GetComponent<Dropdown>().captionText = Label(quality, "QualityLabel");
        quality.AddComponent<QualitySettingsDropDownUI>();
        // The quality system sits on its own child of the menu canvas.
        Obj(canvas, "QualitySystem", typeof(AutoQualitySettingSystem));

        menu.levelsPanel = Panel(canvas, "LevelsPanel", false);
        var levels = menu.levelsPanel.AddComponent<LevelsUI>();
        levels.container = Obj(menu.levelsPanel, "LevelsGrid", typeof(RectTransform));
        // Level buttons are cloned from this asset into LevelsGrid. Each clone has a "Number" text
        // child and an empty stars array, so it shows no star images.
        levels.buttonPrefab = Asset<LevelButton>("LevelButton", () =>
        {
            GameObject b = Obj(null, "LevelButton", typeof(RectTransform), typeof(Image), typeof(LevelButton));
            Label(b, "Number");
            b.GetComponent<LevelButton>().stars = new Image[0];
            return b;
        });
        ButtonTo(menu.levelsPanel, "BackButton", menu.BackButton);

        menu.exitPanel = Panel(canvas, "ExitPanel", false);
        Label(menu.exitPanel, "ExitText", "Exit the game?");
        // The exit button is kept as a Button, unlike the other buttons, which are either kept as
        // GameObjects or not kept at all.
        menu.exitButton = ButtonTo(menu.exitPanel, "ExitButton", menu.ExitButton);
        ButtonTo(menu.exitPanel, "BackButton", menu.BackButton);

        menu.loadingPanel = Panel(canvas, "LoadingPanel", false);
        Label(menu.loadingPanel, "LoadingText", "Loading...");

        menu.socialPanel = Panel(canvas, "SocialPanel", false);
        Label(menu.socialPanel, "LoginText", "Touch to log in");
        ButtonTo(menu.socialPanel, "FBButton", menu.FBButton_OnClick);
        ButtonTo(menu.socialPanel, "EmailButton", menu.EmailButton_OnClick);
        ButtonTo(menu.socialPanel, "BackButton", menu.BackButton);

        menu.emailPanel = Panel(canvas, "EmailPanel", false);
        // The email field has its own Image as well as the InputField. Program's "type EmailInput
        // <text>" sets its text.
        menu.emailInputField = Obj(menu.emailPanel, "EmailInput", typeof(RectTransform), typeof(Image), typeof(InputField)).GetComponent<InputField>();
        ButtonTo(menu.emailPanel, "ConfirmEmailButton", menu.ConfirmEmailButton_OnClick);
        ButtonTo(menu.emailPanel, "BackButton", menu.BackButton);

        menu.privacyPolicyPanel = Panel(canvas, "PrivacyPolicyPanel", false);
        Label(menu.privacyPolicyPanel, "PrivacyText", "Privacy policy");
        ButtonTo(menu.privacyPolicyPanel, "BackButton", menu.BackButton);
    }

    // The shop's sound effects and the listener granting what is bought, as each scene holds them.
    static void ShopServices()
    {
        // Both objects are made at the root, and every scene that calls ShopServices gets its own
        // pair: here Menu and Level1.
        Obj(null, "SoundPlayer", typeof(AudioSource), typeof(SoundPlayer));
        Obj(null, "ShopListener", typeof(ShopListener));
    }

    // A prefab placed in the scene (it keeps the prefab's name).
    static void PrefabInstance(string name)
    {
        // The name is set on the instantiated copy; the loaded prefab keeps its own.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name)).name = name;
    }

    static OpenURL UrlButton(GameObject parent, string name, string analText)
    {
        // The button is made without a listener, OpenURL is added to the same object, and then its
        // OnClick is wired, so analText is already set before any click.
        Button b = ButtonTo(parent, name, null);
        var url = b.gameObject.AddComponent<OpenURL>();
        url.analText = analText;
        b.onClick.AddListener(url.OnClick);
        return url;
    }

    // ---- Level1: the city with the player, the camera, the quest system and the in-game menu ----
    static void Level1()
    {
        // GameSystem starts with three components. GTAQuestSystem is added to it later, after the
        // player and the camera exist.
        GameObject system = Obj(null, "GameSystem", typeof(NPCEventMaster), typeof(PlayerState), typeof(QuestLogSystem));
        Obj(null, "MMusic", typeof(AudioSource), typeof(MMusic));
        ShopServices();

        GameObject player = Obj(null, "Player", typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(CharLife),
            typeof(CharInventory), typeof(GTAThirdPersonCharacter), typeof(GTAThirdPersonUserControl), typeof(FightningController));
        // The "Player" tag is what Program.Trigger falls back on through FindWithTag when no
        // second name is given.
        player.tag = "Player";

        GameObject cam = Obj(null, "MainCamera", typeof(Camera), typeof(CameraFollowChar));
        // The camera is tagged "MainCamera" and placed at (0, 2, -3).
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 2, -3);

        var quests = system.AddComponent<GTAQuestSystem>();
        // Each quest list holds a single BaseQuest asset. Quest1 uses the keys of main job 1,
        // starts after 1 s and puts its item at (10, 0, 20). RandomQuest1 uses job 2, 5 s and
        // (-15, 0, 5).
        quests.quests = new[] { Asset<BaseQuest>("Quest1", () => Quest("Quest1", 1, 1f, new Vector3(10, 0, 20))) };
        quests.randomQuests = new[] { Asset<BaseQuest>("RandomQuest1", () => Quest("RandomQuest1", 2, 5f, new Vector3(-15, 0, 5))) };

        // As in Menu, the menu component and UIManager share the canvas root.
        GameObject canvas = CanvasRoot("GameMenu", typeof(GameMenu), typeof(UIManager));
        var menu = canvas.GetComponent<GameMenu>();
        Banner(canvas, canvas.GetComponent<UIManager>());

        menu.gamePanel = Panel(canvas, "GamePanel");
        ButtonTo(menu.gamePanel, "PauseButton", menu.OnPause);
        // The HUD is a child of GamePanel, so it is hidden whenever GamePanel is.
        Hud(menu.gamePanel);

        menu.userPanel = Panel(canvas, "UserPanel");
        ButtonTo(menu.userPanel, "AchievementsButton", menu.AchievementsButton);

        menu.pausePanel = Panel(canvas, "PausePanel", false);
        // Resume here, the replay request's back button and the replay-done resume button all call
        // OnBack.
        ButtonTo(menu.pausePanel, "ResumeButton", menu.OnBack);
        ButtonTo(menu.pausePanel, "RestartButton", menu.OnRestart);
        ButtonTo(menu.pausePanel, "MenuButton", menu.OnMenu);

        menu.endPanel = Panel(canvas, "EndPanel", false);
        // The final label starts empty.
        menu.finalLabel = Label(menu.endPanel, "FinalLabel");
        ButtonTo(menu.endPanel, "NextLevelButton", menu.OnNextLevel);
        ButtonTo(menu.endPanel, "RestartButton", menu.OnRestart);
        ButtonTo(menu.endPanel, "MenuButton", menu.OnMenu);

        menu.loadingPanel = Panel(canvas, "LoadingPanel", false);
        Label(menu.loadingPanel, "LoadingText", "Loading...");

        menu.replayRequestPanel = Panel(canvas, "ReplayRequestPanel", false);
        // Both replay buttons are kept as GameObjects on GameMenu, with their listeners wired
        // here.
        menu.FacebookLoginButton = ButtonTo(menu.replayRequestPanel, "FacebookLoginButton", menu.FBButton_OnClick).gameObject;
        menu.RewardedVideoButton = ButtonTo(menu.replayRequestPanel, "RewardedVideoButton", menu.RVButton_OnClick).gameObject;
        ButtonTo(menu.replayRequestPanel, "BackButton", menu.OnBack);

        menu.replayDonePanel = Panel(canvas, "ReplayDonePanel", false);
        ButtonTo(menu.replayDonePanel, "ResumeButton", menu.OnBack);
    }

    // The quest HUD (GTAUIManager shows the panel of the player's mode; QuestUI the offer, info, timer and texts).
    static void Hud(GameObject parent)
    {
        // One object carries both GTAUIManager and QuestUI; the panels under it are what they work
        // on.
        GameObject hud = Obj(parent, "Hud", typeof(RectTransform), typeof(GTAUIManager), typeof(QuestUI));
        var ui = hud.GetComponent<QuestUI>();
        GameObject panel = Panel(hud, "CharacterPanel");
        // The character panel is tagged with UIPanelState.character through its UIManageblePanel.
        panel.AddComponent<UIManageblePanel>().panelState = UIPanelState.character;
        ui.questButton = ButtonTo(panel, "QuestButton", ui.QuestButton_OnClick);
        ui.infoButton = ButtonTo(panel, "InfoButton", ui.InfoButton_OnClick);
        // The wait button has no listener; its child text is the field QuestUI uses for the wait
        // timer.
        ui.waitButton = ButtonTo(panel, "WaitButton", null);
        ui.waitTimerText = Label(ui.waitButton.gameObject, "WaitTimerText");
        // The sub buttons reuse the main buttons' handlers and go into private fields through Set.
        Set(ui, "_subQuestButton", ButtonTo(panel, "SubQuestButton", ui.QuestButton_OnClick));
        Set(ui, "_subInfoButton", ButtonTo(panel, "SubInfoButton", ui.InfoButton_OnClick));
        ui.enemyText = Label(panel, "EnemyText");
        ui.timeText = Label(panel, "TimeText");
        ui.doneText = Label(panel, "DoneText");
    }

    // A private [SerializeField], set as the inspector does.
    static void Set(object target, string field, object value)
    {
        // GetField with these flags looks only at fields declared on the target's own type. A
        // misspelt name, or a field declared only on a base class, makes it return null, and
        // SetValue then throws NullReferenceException. A value of the wrong type makes SetValue
        // throw ArgumentException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    // A quest to find a package: a trigger, QuestItem, that the player enters; texts are the keys of main job n.
    static GameObject Quest(string name, int n, float delay, Vector3 itemAt)
    {
        GameObject go = Obj(null, name, typeof(BaseQuest));
        var q = go.GetComponent<BaseQuest>();
        // "D2" pads the number to two digits: n = 1 gives "quest_main_01", so the description key
        // is "quest_main_01_description".
        string key = "quest_main_" + n.ToString("D2");
        q.questType = BaseQuest.QuestType.find_item;
        q.name = key + "_name";
        q.begin_text = key + "_opening";
        q.descr = key + "_description";
        q.ending_text = key + "_ending";
        // Every quest built here has the same limit and rewards: 120 for time, 100 gold and 50 xp.
        q.time = 120f;
        q.gold = 100;
        q.xp = 50;
        // The start delay is a private field, set through reflection with the float passed in.
        Set(q, "_startDelayTime", delay);
        // The item is a trigger box with FindItemJob on it. For example, "trigger QuestItem" in
        // Program sends OnTriggerEnter to it with the player's collider.
        GameObject item = Obj(go, "QuestItem", typeof(BoxCollider), typeof(FindItemJob));
        item.GetComponent<BoxCollider>().isTrigger = true;
        // This sets the world position; the quest root stays at its default position.
        item.transform.position = itemAt;
        return go;
    }

    // ---- prefabs loaded by name ----
    static GameObject AchievementUI()
    {
        GameObject canvas = CanvasRoot("AchievementUI", typeof(AchievementsUI));
        var ui = canvas.GetComponent<AchievementsUI>();
        // The notification panel starts active, while the profile panel starts hidden.
        ui.notification = Panel(canvas, "AchievementPanel").AddComponent<AchievementPanel>();
        GameObject panel = Panel(canvas, "ProfilePanel", false);
        var w = panel.AddComponent<ProfileWindow>();
        // One ProfileWindow serves both orientation fields.
        ui.profileWindowHorizontal = ui.profileWindowVertical = w;
        w.playerLvlField = Label(panel, "PlayerLevelText");
        w.playerGoldField = Label(panel, "PlayerGoldText");
        w.playerXPBar = Obj(panel, "XPBar", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        w.playerNameField = Obj(panel, "PlayerNameInput", typeof(RectTransform), typeof(Image), typeof(InputField)).GetComponent<InputField>();
        w.achievementsContainer = Obj(panel, "Achievements", typeof(RectTransform));
        // The achievement entry asset has name, description and progress texts and a reward button
        // with its own text. The button has no listener here.
        w.achievementPrefab = Asset<AchievementPanel>("AchievementPanel", () =>
        {
            GameObject a = Panel(null, "AchievementPanel");
            var ap = a.AddComponent<AchievementPanel>();
            ap.nameField = Label(a, "NameText");
            ap.descriptionField = Label(a, "DescriptionText");
            ap.progressText = Label(a, "ProgressText");
            ap.rewardButton = ButtonTo(a, "RewardButton", null);
            Label(ap.rewardButton.gameObject, "RewardText");
            return a;
        });
        // The profile's shop button is wired to AchievementsUI's handler, not to the ProfileWindow
        // that holds it.
        w.shopButton = ButtonTo(panel, "ShopButton", ui.ShopButton_OnClick).gameObject;
        ButtonTo(panel, "CloseButton", ui.CloseProfileWindow);
        return canvas;
    }

    static GameObject GTADialogWindowPrefab()
    {
        GameObject canvas = CanvasRoot("GTADialogWindow", typeof(GTADialogWindow), typeof(UIManageblePanel));
        var w = canvas.GetComponent<GTADialogWindow>();
        // The dialog root carries a UIManageblePanel set to missionAccept, and its Canvas is on
        // the same object.
        canvas.GetComponent<UIManageblePanel>().panelState = UIPanelState.missionAccept;
        GameObject panel = Panel(canvas, "DialogPanel");
        w.titleText = Label(panel, "TitleText");
        w.descrText = Label(panel, "DescrText");
        w.goldText = Label(panel, "GoldText");
        w.expText = Label(panel, "ExpText");
        w.acceptButton = ButtonTo(panel, "AcceptButton", null);
        // The button named DoubleBonusButton is stored in discardButton. Neither of the dialog's
        // buttons gets a listener here.
        w.discardButton = ButtonTo(panel, "DoubleBonusButton", null);
        return canvas;
    }

    static GameObject UINotificationPrefab()
    {
        GameObject canvas = CanvasRoot("UINotification", typeof(UINotification));
        var n = canvas.GetComponent<UINotification>();
        // The notification panel is itself a Button, so Program counts it as clickable even though
        // it has no listener.
        Button panel = ButtonTo(canvas, "NotificationPanel", null);
        n.notificationPanel = (RectTransform)panel.transform;
        n.icon = Obj(panel.gameObject, "Icon", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        n.message = Label(panel.gameObject, "Message");
        return canvas;
    }

    static GameObject ShopUIPrefab()
    {
        GameObject canvas = CanvasRoot("ShopUI", typeof(ShopUI));
        var ui = canvas.GetComponent<ShopUI>();
        GameObject panel = Panel(canvas, "ShopPanel");
        Label(panel, "TitleText", "Shop");
        ui.currentGold = Label(panel, "GoldText");
        ui.itemsContainer = Rect(Obj(panel, "Items", typeof(RectTransform)));
        // The shop row asset binds BuyItem to its own ShopItemButton when it is built, and it
        // labels its buy button "Buy".
        ui.shopItemButtonPrefab = Asset<ShopItemButton>("ShopItemButton", () =>
        {
            GameObject row = Panel(null, "ShopItemButton");
            var b = row.AddComponent<ShopItemButton>();
            b.icon = Picture(row, "Icon");
            b.itemName = Label(row, "ItemName");
            b.payTypeImage = Picture(row, "PayType");
            b.costText = Label(row, "CostText");
            b.buyButton = ButtonTo(row, "BuyButton", b.BuyItem);
            b.buyText = Label(b.buyButton.gameObject, "BuyText", "Buy");
            return row;
        });
        // The restore and close buttons call ShopUI directly.
        ui.restoreButton = ButtonTo(panel, "RestoreButton", ui.RestorePurchases);
        ButtonTo(panel, "CloseButton", ui.Close);
        return canvas;
    }

    static GameObject SharingUIPrefab()
    {
        // Sharing and SharingUI sit together on the canvas root.
        GameObject canvas = CanvasRoot("SharingUI", typeof(Sharing), typeof(SharingUI));
        var ui = canvas.GetComponent<SharingUI>();
        GameObject sharing = Panel(canvas, "SharingPanel");
        ui.sharingPanel = Rect(sharing);
        // Its label (the Twitter user or "Touch to log in") is refreshed every frame, so it stays in view.
        ui.loginButton = ButtonTo(sharing, "TwitterLoginButton", ui.TwitterLoginButton_OnClick);
        Label(ui.loginButton.gameObject, "LoginText");
        // The main share panel starts visible and the Twitter panel hidden; both are children of
        // SharingPanel.
        GameObject main = Panel(sharing, "ShareMainPanel");
        ui.mainPanel = Rect(main);
        ui.messageText = Label(main, "MessageText");
        ui.fbText = Label(main, "FBText");
        ui.twitterText = Label(main, "TwitterText");
        ui.FBButton = ButtonTo(main, "FacebookShareButton", ui.FBButton_OnClick);
        ui.FBCompleteImage = Picture(ui.FBButton.gameObject, "Done");
        ui.TwitterButton = ButtonTo(main, "TwitterShareButton", ui.ShowTwitterPanel);
        ui.TwitterCompleteImage = Picture(ui.TwitterButton.gameObject, "Done");
        ButtonTo(main, "CloseButton", ui.Close);
        GameObject twitter = Panel(sharing, "TwitterPanel", false);
        ui.twitterPanel = Rect(twitter);
        ui.twitterPinField = Obj(twitter, "TwitterPinInput", typeof(RectTransform), typeof(Image), typeof(InputField)).GetComponent<InputField>();
        ButtonTo(twitter, "TwitterPinButton", ui.TwitterPinButton);
        ButtonTo(twitter, "TweetButton", ui.TwitterPostButton);
        // The Twitter panel's back button calls Close, the same handler as the main panel's close
        // button.
        ButtonTo(twitter, "BackButton", ui.Close);
        return canvas;
    }

    static GameObject MultiplayerPanelPrefab()
    {
        GameObject canvas = CanvasRoot("MultiplayerPanel", typeof(MultiplayerPanel));
        var mp = canvas.GetComponent<MultiplayerPanel>();
        GameObject panel = Panel(canvas, "LeaderboardPanel");
        GameObject titles = Row(panel, "Titles", "Nick", "Levels", "Score");
        // The title is added after Row, so the list below collects four Texts in hierarchy order:
        // Nick, Levels, Score and TitleText. The Titles object has no Text of its own.
        Label(titles, "TitleText", "Leaderboard");
        Set(mp, "_replaceColoredToText", new List<Text>(titles.GetComponentsInChildren<Text>()));
        GameObject board = Obj(panel, "Leaderboard", typeof(RectTransform), typeof(MultiplayerLeaderboard));
        // Leaderboard lines are presumably placed under this Table object by
        // MultiplayerLeaderboard.
        board.GetComponent<MultiplayerLeaderboard>().textTable = Obj(board, "Table", typeof(RectTransform));
        ButtonTo(panel, "ShareButton", mp.Sharing);
        ButtonTo(panel, "AchievementsButton", mp.AchievementsButton);
        ButtonTo(panel, "CloseButton", mp.Close);
        return canvas;
    }

    static GameObject CollectionUIPrefab()
    {
        GameObject canvas = CanvasRoot("CollectionUI", typeof(CollectionUI));
        var ui = canvas.GetComponent<CollectionUI>();
        GameObject panel = Panel(canvas, "CollectionPanel");
        ui.mainWindow = Rect(panel);
        Label(panel, "TitleText", "Collection");
        ui.itemsContainer = Rect(Obj(panel, "Cards", typeof(RectTransform)));
        // The card is a Button whose Image is stored, with ClickCard bound to the item's own
        // component when it is built. The cross image, the slider with its text and the open
        // button are added next to it.
        ui.collectionItemButtonPrefab = Asset<CollectionItemButton>("CollectionItemButton", () =>
        {
            GameObject item = Obj(null, "CollectionItemButton", typeof(RectTransform), typeof(CollectionItemButton));
            var c = item.GetComponent<CollectionItemButton>();
            c.card = ButtonTo(item, "Card", c.ClickCard).GetComponent<Image>();
            c.cross = Picture(c.card.gameObject, "Cross");
            c.slider = Obj(item, "Slider", typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
            Label(c.slider.gameObject, "SliderText");
            c.openItem = ButtonTo(item, "OpenButton", c.OpenCard);
            return item;
        });
        // Each window prefab built here has a button wired to its Close, except the alert and
        // notification windows.
        ButtonTo(panel, "CloseButton", ui.Close);
        return canvas;
    }

    static GameObject AlertWindowPrefab()
    {
        GameObject canvas = CanvasRoot("AlertWindow", typeof(AlertWindow));
        var w = canvas.GetComponent<AlertWindow>();
        GameObject panel = Panel(canvas, "AlertPanel");
        w.messageText = Label(panel, "AlertText");
        // The OK button gets no listener here.
        w.okButton = ButtonTo(panel, "OkButton", null);
        return canvas;
    }
}
