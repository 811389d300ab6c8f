using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

// The quest HUD, the quest system and the journal, as the level scene holds them.
static class QuestScene
{
    public static QuestUI UI;

    public static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }

    public static void Click(Button b) { b.OnPointerClick(new PointerEventData(null)); }

    /// <summary>Clicks in the next frame after the open dialog's Update (which pauses the game every frame),
    /// as an event system updating after it does; clicked between frames, the closed dialog pauses again.</summary>
    public static void ClickInFrame(Button b)
    {
        Engine.Build(() => new GameObject("EventSystem").AddComponent<FrameClick>().button = b);
        Engine.Step();
    }

    class FrameClick : MonoBehaviour
    {
        public Button button;
        void Update() { Click(button); Destroy(gameObject); }
    }

    static Button NewButton(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Image), typeof(Button));
        go.transform.SetParent(parent);
        return go.GetComponent<Button>();
    }

    static Text NewText(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform), typeof(Text));
        go.transform.SetParent(parent);
        return go.GetComponent<Text>();
    }

    /// <summary>A quest prefab: a BaseQuest with the given job children; the quest system holds these as assets.</summary>
    public static BaseQuest Prefab(string name, Action<GameObject> jobs = null, float time = 0f, bool autostart = false)
    {
        Engine.RegisterPrefab(name, () =>
        {
            var go = new GameObject(name);
            var q = go.AddComponent<BaseQuest>();
            q.time = time;
            Set(q, "_AutostartQuest", autostart);
            if (jobs != null) jobs(go);
            return go;
        });
        return ((GameObject)Resources.Load(name)).GetComponent<BaseQuest>();
    }

    static void RegisterDialog(string name)
    {
        Engine.RegisterPrefab(name, () =>
        {
            var go = new GameObject(name, typeof(RectTransform), typeof(Canvas), typeof(UIManageblePanel));
            var w = go.AddComponent<GTADialogWindow>();
            w.acceptButton = NewButton("Accept", go.transform);
            if (name.EndsWith("Bonus")) w.discardButton = NewButton("Bonus", go.transform);
            w.expText = NewText("Exp", go.transform);
            w.goldText = NewText("Gold", go.transform);
            w.titleText = NewText("Title", go.transform);
            w.descrText = NewText("Descr", go.transform);
            return go;
        });
    }

    /// <summary>Builds the scene; the quests are configured as the editor's menu does it.</summary>
    public static void Build(params BaseQuest[] quests)
    {
        foreach (FieldInfo f in typeof(GTAQuestSystem).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);   // handlers of earlier tests' scenes
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ConfiguaratorBaseQuest.AutoConfigMainQuestePrefubs(quests, 1);
        XLocalization.LoadLocalization();
        AchievementsManager.LoadAchievements();
        RegisterDialog("GTADialogWindow");
        RegisterDialog("GTADialogWindow WithBonus");
        Engine.Build(() =>
        {
            new GameObject("Analytics").AddComponent<AdsManager>();
            new GameObject("QuestLog").AddComponent<QuestLogSystem>();
            var hud = new GameObject("HUD", typeof(RectTransform), typeof(Canvas), typeof(GTAUIManager));
            var ui = hud.AddComponent<UIManager>();
            ui.mainPanel = new GameObject("Main", typeof(RectTransform)).GetComponent<RectTransform>();
            ui.bannerPanel = new GameObject("Banner", typeof(RectTransform)).GetComponent<RectTransform>();
            UI = hud.AddComponent<QuestUI>();
            UI.questButton = NewButton("QuestButton", hud.transform);
            UI.questButton.onClick.AddListener(UI.QuestButton_OnClick);
            UI.infoButton = NewButton("InfoButton", hud.transform);
            UI.waitButton = NewButton("WaitButton", hud.transform);
            Set(UI, "_subQuestButton", NewButton("SubQuestButton", hud.transform));
            Set(UI, "_subInfoButton", NewButton("SubInfoButton", hud.transform));
            UI.waitTimerText = NewText("WaitTimer", hud.transform);
            UI.enemyText = NewText("Enemies", hud.transform);
            UI.timeText = NewText("Time", hud.transform);
            UI.doneText = NewText("Done", hud.transform);
            new GameObject("QuestSystem").AddComponent<GTAQuestSystem>().quests = quests;
        });
    }

    /// <summary>Waits for the offer, opens it and presses accept (or the double-bonus button).</summary>
    public static GTADialogWindow Offer()
    {
        Engine.Step();
        for (int i = 0; i < 1000 && !UI.questButton.gameObject.activeSelf; i++) Engine.Step();
        Click(UI.questButton);
        return UnityEngine.Object.FindObjectOfType<GTADialogWindow>();
    }

    public static GameObject Player()
    {
        var p = new GameObject("Player", typeof(CapsuleCollider), typeof(CharParameters_Kostil));
        p.tag = "Player";
        return p;
    }

    public static BaseQuest Accept()
    {
        ClickInFrame(Offer().acceptButton);
        return GTAQuestSystem.inst.CurrentQuest;
    }

    /// <summary>An NPC prefab of the given type in the NpcAsset, as the spawners take them.</summary>
    public static void Npc(NpcTypes.NpcType type)
    {
        foreach (string arrow in new[] { "Arrow_npc_red", "Arrow_npc_green" })
            Engine.RegisterPrefab(arrow, () =>
            {
                var go = new GameObject(arrow);
                new GameObject("Mesh", typeof(MeshRenderer)).transform.SetParent(go.transform);
                go.AddComponent<ArrowAnimation>();
                return go;
            });
        Engine.RegisterPrefab("Npc", () => new GameObject("Npc", typeof(Animator), typeof(GTAThirdPersonCharacter), typeof(AICharacter)));
        NpcAsset.Instance.Npcs = new System.Collections.Generic.List<NpcItem> { new NpcItem { npcType = type, npcPrefab = ((GameObject)Resources.Load("Npc")).transform } };
        if (TrafficEventMaster.Instance == null) Engine.Build(() => new GameObject("Masters", typeof(NPCEventMaster), typeof(TrafficEventMaster)));
    }

    public static string Journal { get { return File.ReadAllText(Application.persistentDataPath + "/LogFile.txt"); } }
}

public class QuestTests : GameTest
{
    [Fact]
    public void MainQuestChain_AcceptAndComplete_PaysGoldAndXPAndWritesJournal()
    {
        QuestScene.Build(QuestScene.Prefab("Quest1"), QuestScene.Prefab("Quest2"));
        var window = QuestScene.Offer();
        Assert.Equal("Main job 1", window.titleText.text);
        Assert.Equal("100", window.goldText.text);
        Assert.Null(UnityEngine.Object.FindObjectOfType<BaseQuest>());   // not taken until accepted
        QuestScene.ClickInFrame(window.acceptButton);
        var quest = GTAQuestSystem.inst.CurrentQuest;
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal("Someone in the city has a job for you.", QuestScene.UI.doneText.text);

        quest.Completed(true);
        Engine.Step();
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerXP"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurQuest"));
        Assert.Equal(50, AchievementsManager.GetAchievementByID("quests").CurrentProgress);
        Assert.Contains("Quest started: quest_main_01_name", QuestScene.Journal);
        Assert.Contains("Quest completed: quest_main_01_name", QuestScene.Journal);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MainQuest_FailsOnItsTimer_NoRewardAndOfferedAgain()
    {
        QuestScene.Build(QuestScene.Prefab("Quest1", time: 10f));
        var quest = QuestScene.Accept();
        Engine.Step(30);
        Assert.Equal("00 : 09", QuestScene.UI.timeText.text);
        Engine.Step(500);
        Assert.True(quest == null);
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurQuest"));
        Assert.Equal("Main job 1", QuestScene.Offer().titleText.text);
    }

    [Fact]
    public void MainQuest_DoubleBonusByRewardedVideo_DoublesGoldNotXP()
    {
        QuestScene.Build(QuestScene.Prefab("Quest1"), QuestScene.Prefab("Quest2"));
        QuestScene.UI.EnableIsBonus = true;
        Application.internetReachability = NetworkReachability.NotReachable;
        QuestScene.ClickInFrame(QuestScene.Offer().discardButton);   // no video offline: nothing is accepted
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        QuestScene.ClickInFrame(QuestScene.Offer().discardButton);
        Assert.True(GTAQuestSystem.inst.DoubleBonus);
        GTAQuestSystem.inst.CurrentQuest.Completed(true);
        Engine.Step();
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerXP"));
        Assert.False(GTAQuestSystem.inst.DoubleBonus);
    }

    [Fact]
    public void MainQuest_NextQuestAutostarts_ChainPaysOnceAtItsEnd()
    {
        QuestScene.Build(QuestScene.Prefab("Quest1"), QuestScene.Prefab("Quest2", autostart: true), QuestScene.Prefab("Quest3"));
        QuestScene.Accept().Completed(true);
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurQuest"));
        Engine.Step(400);   // the second quest starts without an offer
        var second = GTAQuestSystem.inst.CurrentQuest;
        Assert.Equal("quest_main_02_name", second.name);
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);
        second.Completed(true);
        Engine.Step();
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerXP"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurQuest"));
    }

    [Fact]
    public void QuestTypes_HoldThePosition_CompletesAfterStayingTheFullTime()
    {
        var prefab = QuestScene.Prefab("Hold", q =>
        {
            var zone = new GameObject("Zone", typeof(BoxCollider));
            zone.AddComponent<HoldThePos>().time = 3f;
            zone.transform.SetParent(q.transform);
        });
        QuestScene.Build(prefab);
        Assert.Equal(BaseQuest.QuestType.hold_position, prefab.questType);
        Collider player = null;
        Engine.Build(() => player = QuestScene.Player().GetComponent<Collider>());
        var zoneGo = QuestScene.Accept().GetComponentInChildren<HoldThePos>().gameObject;
        zoneGo.SendMessage("OnTriggerEnter", player);
        Engine.Step(100);
        zoneGo.SendMessage("OnTriggerExit", player);   // leaving starts the count over
        zoneGo.SendMessage("OnTriggerEnter", player);
        Engine.Step(100);
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);
        Engine.Step(60);
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BombDefusal_SimonGameDefuses_TimerRunningOutSetsItOff()
    {
        Engine.RegisterPrefab("CanvasSimonGame", () =>
        {
            var go = new GameObject("CanvasSimonGame", typeof(RectTransform), typeof(Canvas));
            var timer = new GameObject("Timer", typeof(RectTransform), typeof(Text), typeof(TimerBomb));
            timer.transform.SetParent(go.transform);
            var simon = go.AddComponent<SimonGame>();
            simon.sequenceLength = 1;
            simon.buttons = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                simon.buttons[i] = new GameObject("B" + i, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
                simon.buttons[i].transform.SetParent(go.transform);
                simon.buttons[i].GetComponent<Image>().color = Color.gray;
            }
            return go;
        });
        Engine.RegisterPrefab("Explosion", () => new GameObject("Explosion"));
        Func<string, BaseQuest> bombQuest = name => QuestScene.Prefab(name, q =>
        {
            var bomb = new GameObject("Bomb", typeof(IndicateObjOnMap));
            bomb.transform.SetParent(q.transform);
            var device = new GameObject("Device");
            device.transform.SetParent(bomb.transform);
            var demining = bomb.AddComponent<BombDemining>();
            QuestScene.Set(demining, "_bomb", device);
            QuestScene.Set(demining, "_prefabBigExplosion", Resources.Load("Explosion"));
        }, time: 20f);
        QuestScene.Build(bombQuest("Bomb1"), bombQuest("Bomb2"), QuestScene.Prefab("Quest3"));
        GameObject player = null;
        Engine.Build(() =>
        {
            new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
            new GameObject("PlayerState", typeof(PlayerState), typeof(NPCEventMaster));
            new GameObject("MMusic", typeof(AudioSource), typeof(MMusic));
            player = new GameObject("Player", typeof(Animator), typeof(GTAThirdPersonUserControl), typeof(GTAThirdPersonCharacter), typeof(FightningController));
            player.tag = "Player";
        });

        // The player kneels at the bomb (its trigger, then the end of the kneel animation) and plays the game.
        Func<GameObject> kneel = () =>
        {
            QuestScene.Accept().GetComponentInChildren<BombDemining>().OnTriggerEnterPlayer(player.transform);
            Assert.False(player.GetComponent<GTAThirdPersonUserControl>().enabled);
            player.GetComponent<BombDeminingSwitchAnimatorControler>().OnEndSitDownKnee();
            Engine.Step();
            return GameObject.Find("CanvasSimonGame(Clone)");
        };
        var window = kneel();
        Assert.Equal("00:19", window.GetComponentInChildren<TimerBomb>().GetComponent<Text>().text);
        Button shown = null;
        var buttons = window.GetComponent<SimonGame>().buttons;
        for (int i = 0; i < 100 && shown == null; i++, Engine.Step())
            shown = Array.Find(buttons, b => b.GetComponent<Image>().color.Equals(Color.white));
        Engine.Step(40);
        QuestScene.Click(shown);
        Engine.Step();
        Assert.True(window == null);
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        player.GetComponent<BombDeminingSwitchAnimatorControler>().OnEndStendingUp();
        Assert.True(player.GetComponent<GTAThirdPersonUserControl>().enabled);

        window = kneel();
        Engine.Step(1000);
        Assert.True(window == null);
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.True(player.GetComponent<GTAThirdPersonUserControl>().enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void KillEnemies_CountsLiveEnemies_CompletesWhenAllAreDead()
    {
        QuestScene.Build(QuestScene.Prefab("Kill", q =>
        {
            var job = new GameObject("Job").AddComponent<KillEnemiesJob>();
            job._OnSpawnAllEnemies = new UnityEngine.Events.UnityEvent();
            job.transform.SetParent(q.transform);
            QuestScene.Set(job, "enemies", new System.Collections.Generic.List<EnemyItem> { new EnemyItem { npcType = NpcTypes.NpcType.criminals, count = 2, isRandom = true } });
        }));
        QuestScene.Npc(NpcTypes.NpcType.criminals);
        Engine.Build(() => QuestScene.Player().transform.position = new Vector3(50, 0, 0));
        QuestScene.Accept();
        Engine.Step(60);
        Assert.Equal("Enemies left : 2", QuestScene.UI.enemyText.text);
        var enemies = UnityEngine.Object.FindObjectsOfType<AICharacter>();
        Assert.Equal(2, enemies.Length);
        enemies[0].GetComponent<CharLife>().TakeDamage(10000);
        Engine.Step(60);
        Assert.Equal("Enemies left : 1", QuestScene.UI.enemyText.text);
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);
        enemies[1].GetComponent<CharLife>().TakeDamage(10000);
        Engine.Step(60);
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(300, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Eatery_RestoreOfferWithVideo_RestoresHealthAndCompletes_RefusedOffline()
    {
        Engine.RegisterPrefab("DialogWindow", () =>
        {
            var go = new GameObject("DialogWindow", typeof(RectTransform), typeof(Canvas));
            var w = go.AddComponent<DialogWindow>();
            w.acceptButton = new GameObject("Yes", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            w.discardButton = new GameObject("No", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
            w.questionText = new GameObject("Text", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            foreach (Component c in new Component[] { w.acceptButton, w.discardButton, w.questionText }) c.transform.SetParent(go.transform);
            return go;
        });
        QuestScene.Build(QuestScene.Prefab("Eatery", q =>
        {
            q.AddComponent<EateryJob>();
            var counter = new GameObject("Counter", typeof(BoxCollider));
            counter.transform.SetParent(q.transform);
            var trigger = counter.AddComponent<RestoreParametersTrigger>();
            QuestScene.Set(trigger, "_restoreHealth", true);
            QuestScene.Set(trigger, "_messageWithAds", "Eat");
        }), QuestScene.Prefab("Quest2"));
        GameObject player = null;
        Engine.Build(() => (player = QuestScene.Player()).AddComponent<GTAThirdPersonCharacter>());
        var life = player.GetComponent<CharLife>();
        var counterGo = QuestScene.Accept().GetComponentInChildren<RestoreParametersTrigger>().gameObject;
        Engine.Step();
        life.currentHealth = 10;
        var logs = new System.Collections.Generic.List<string>();
        Engine.Logged += (t, text) => logs.Add(text);

        Application.internetReachability = NetworkReachability.NotReachable;
        counterGo.SendMessage("OnTriggerEnter", life.GetComponent<Collider>());
        Assert.Contains("[AlertWindow] No internet connection", logs);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        counterGo.SendMessage("OnTriggerEnter", life.GetComponent<Collider>());   // the refused offer started the 30 s wait
        Assert.Null(UnityEngine.Object.FindObjectOfType<DialogWindow>());
        Engine.Step(1500);
        counterGo.SendMessage("OnTriggerEnter", life.GetComponent<Collider>());
        Assert.Equal("Eat", UnityEngine.Object.FindObjectOfType<DialogWindow>().questionText.text);
        QuestScene.ClickInFrame(UnityEngine.Object.FindObjectOfType<DialogWindow>().acceptButton);
        Assert.Equal(life.MaxHealth, life.currentHealth);
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }
}
