/*
 * Plays the quest system through its UI. QuestScene builds a level with the quest HUD, journal,
 * ads manager and GTAQuestSystem, and registers dialog and quest prefabs by name. Its helpers wait
 * for an offer, accept it and click inside a frame. Build runs the editor's configurator over the
 * quest prefabs, so titles, rewards and names come from there. The tests cover rewards, timers,
 * autostarted chains and the job types, checking PlayerPrefs, HUD texts and the journal file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;
using Object = UnityEngine.Object;
using static QuestScene;

// The quest HUD, the quest system and the journal, as the level scene holds them.
static class QuestScene
{
    /// <summary>
    /// Set by Build and read by the helpers and the tests; because it is static, each Build
    /// replaces it.
    /// </summary>
    public static QuestUI UI;

    public static GameObject Go(string name, GameObject parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        // SetParent keeps the world position here, unlike Parts.Ui.
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    public static T Ui<T>(string name, GameObject parent) where T : Component
    {
        // The object is created with both components at once, and the T is returned.
        return Go(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }


    /// <summary>Clicks within the next frame, after the open dialog's Update (which pauses the game every frame),
    /// as an event system updating after it does; clicked between frames, the closed dialog pauses again.</summary>
    public static void ClickInFrame(Button b)
    {
        Engine.Build(() => new GameObject("EventSystem").AddComponent<FrameClick>().button = b);
        Engine.Step();
    }

    class FrameClick : MonoBehaviour
    {
        public Button button;
        /// <summary>
        /// Clicks once, then destroys its own object so that later frames don't click again.
        /// </summary>
        void Update() { GameTest.Click(button); Destroy(gameObject); }
    }

    /// <summary>A quest prefab (an asset the quest system holds): a BaseQuest with its job parts.</summary>
    public static BaseQuest Prefab(string name, Action<GameObject> jobs = null, float time = 0f, bool autostart = false)
    {
        // The factory builds the quest and lets jobs add its parts beneath it. The BaseQuest
        // returned is the one Resources.Load gives for the registered name.
        Engine.RegisterPrefab(name, () =>
        {
            var q = new GameObject(name).AddComponent<BaseQuest>();
            q.time = time;
            // The autostart flag is private and is set by reflection.
            GameTest.Set(q, "_AutostartQuest", autostart);
            if (jobs != null) jobs(q.gameObject);
            return q.gameObject;
        });
        return ((GameObject)Resources.Load(name)).GetComponent<BaseQuest>();
    }

    /// <summary>Builds the scene; the quests are configured as the editor's menu does it.</summary>
    public static void Build(params BaseQuest[] quests)
    {
        // Online by default; the bonus test switches this off so the rewarded video is refused.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Configures the chain as the editor's menu does. The titles, rewards and names such as
        // quest_main_02_name that the tests assert come from this step.
        ConfiguaratorBaseQuest.AutoConfigMainQuestePrefubs(quests, 1);
        XLocalization.LoadLocalization();
        AchievementsManager.LoadAchievements();
        // There are two dialog prefabs. Only the bonus variant gets a discardButton, which the
        // bonus test clicks to ask for the rewarded video.
        foreach (string name in new[] { "GTADialogWindow", "GTADialogWindow WithBonus" })
            Engine.RegisterPrefab(name, () =>
            {
                var w = Go(name, null, typeof(RectTransform), typeof(Canvas), typeof(UIManageblePanel)).AddComponent<GTADialogWindow>();
                w.acceptButton = Ui<Button>("Accept", w.gameObject);
                if (name.EndsWith("Bonus")) w.discardButton = Ui<Button>("Bonus", w.gameObject);
                w.expText = Ui<Text>("Exp", w.gameObject);
                w.goldText = Ui<Text>("Gold", w.gameObject);
                w.titleText = Ui<Text>("Title", w.gameObject);
                w.descrText = Ui<Text>("Descr", w.gameObject);
                return w.gameObject;
            });
        Engine.Build(() =>
        {
            new GameObject("Analytics").AddComponent<AdsManager>();
            new GameObject("QuestLog").AddComponent<QuestLogSystem>();
            var hud = new GameObject("HUD", typeof(RectTransform), typeof(Canvas), typeof(GTAUIManager));
            var ui = hud.AddComponent<UIManager>();
            ui.mainPanel = Ui<RectTransform>("Main", hud);
            ui.bannerPanel = Ui<RectTransform>("Banner", hud);
            UI = hud.AddComponent<QuestUI>();
            UI.questButton = Ui<Button>("QuestButton", hud);
            UI.questButton.onClick.AddListener(UI.QuestButton_OnClick);
            UI.infoButton = Ui<Button>("InfoButton", hud);
            UI.waitButton = Ui<Button>("WaitButton", hud);
            GameTest.Set(UI, "_subQuestButton", Ui<Button>("SubQuestButton", hud));
            GameTest.Set(UI, "_subInfoButton", Ui<Button>("SubInfoButton", hud));
            UI.waitTimerText = Ui<Text>("WaitTimer", hud);
            UI.enemyText = Ui<Text>("Enemies", hud);
            UI.timeText = Ui<Text>("Time", hud);
            UI.doneText = Ui<Text>("Done", hud);
            // The quest system is built last, with the configured prefabs, once the HUD and
            // journal exist.
            new GameObject("QuestSystem").AddComponent<GTAQuestSystem>().quests = quests;
        });
    }

    /// <summary>Waits for the offer and opens it.</summary>
    public static GTADialogWindow Offer()
    {
        Engine.Step();
        // Waits at most 1000 steps for the quest button to appear; if it never does, the click
        // below still happens.
        for (int i = 0; i < 1000 && !UI.questButton.gameObject.activeSelf; i++) Engine.Step();
        GameTest.Click(UI.questButton);
        return UnityEngine.Object.FindObjectOfType<GTADialogWindow>();
    }

    public static BaseQuest Accept()
    {
        // Clicked inside a frame, as ClickInFrame describes, so that the accepting dialog doesn't
        // pause the game again.
        ClickInFrame(Offer().acceptButton);
        return GTAQuestSystem.inst.CurrentQuest;
    }

    public static GameObject Player()
    {
        // The capsule collider lets trigger zones be handed this player; the Player tag serves
        // lookups by tag.
        var p = new GameObject("Player", typeof(CapsuleCollider), typeof(CharParameters_Kostil));
        p.tag = "Player";
        return p;
    }

    /// <summary>The arrows that JoinArrow hangs over targets.</summary>
    public static void Arrows()
    {
        foreach (string arrow in new[] { "Arrow_npc_red", "Arrow_npc_green" })
            Engine.RegisterPrefab(arrow, () => Go("Mesh", Go(arrow, null), typeof(MeshRenderer)).transform.parent.gameObject.AddComponent<ArrowAnimation>().gameObject);
    }

    /// <summary>An NPC prefab of the given type in the NpcAsset, as the spawners take them.</summary>
    public static void Npc(NpcTypes.NpcType type)
    {
        Arrows();
        // This is the NPC prefab the spawners instantiate. NpcAsset is then pointed at it as its
        // only entry, with the requested type.
        Engine.RegisterPrefab("Npc", () => new GameObject("Npc", typeof(Animator), typeof(GTAThirdPersonCharacter), typeof(AICharacter)));
        NpcAsset.Instance.Npcs = new List<NpcItem> { new NpcItem { npcType = type, npcPrefab = ((GameObject)Resources.Load("Npc")).transform } };
        // The masters are built only once, so a test that already has them keeps its own.
        if (TrafficEventMaster.Instance == null) Engine.Build(() => new GameObject("Masters", typeof(NPCEventMaster), typeof(TrafficEventMaster)));
    }
}

// Base of the quest tests: the minimap's request queue is static, so this test's markers must not reach the next test's map.
public abstract class QuestTest : GameTest, IDisposable
{
    /// <summary>
    /// xUnit disposes each test instance after its test. Because IDisposable is re-implemented
    /// explicitly here, this is the method xUnit calls: it runs GameTest's Dispose and then empties
    /// the static request list by reflection.
    /// </summary>
    void IDisposable.Dispose()
    {
        Dispose();
        var requests = typeof(MiniMapMarksController).GetField("_markCreateRequestes", BindingFlags.Static | BindingFlags.NonPublic);
        ((List<Action<MiniMapMark>>)requests.GetValue(null)).Clear();
    }
}

public class QuestTests : QuestTest
{
    [Fact]
    public void MainQuestChain_AcceptAndComplete_PaysGoldAndXPAndWritesJournal()
    {
        Build(Prefab("Quest1"), Prefab("Quest2"));
        // Build configured Quest1 as Main job 1, paying 100 gold.
        var window = Offer();
        Assert.Equal("Main job 1", window.titleText.text);
        Assert.Equal("100", window.goldText.text);
        Assert.Null(Object.FindObjectOfType<BaseQuest>());   // not taken until accepted
        ClickInFrame(window.acceptButton);
        Assert.Equal("Someone in the city has a job for you.", UI.doneText.text);
        // Completed(true) finishes the quest as won; one step lets the rewards and the journal be
        // written.
        GTAQuestSystem.inst.CurrentQuest.Completed(true);
        Engine.Step();
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerXP"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurQuest"));
        // Finishing a main quest also adds 50 to the quests achievement.
        Assert.Equal(50, AchievementsManager.GetAchievementByID("quests").CurrentProgress);
        string journal = File.ReadAllText(Application.persistentDataPath + "/LogFile.txt");
        Assert.Contains("Quest started: Main job 1", journal);
        Assert.Contains("Someone in the city has a job for you.", journal);
        Assert.Contains("Job done. Word about you is spreading.", journal);
        Assert.Contains("Quest completed: Main job 1", journal);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MainQuest_FailsOnItsTimer_NoRewardAndOfferedAgain()
    {
        Build(Prefab("Quest1", time: 10f));
        Accept();
        Engine.Step(30);
        Assert.Equal("00 : 09", UI.timeText.text);
        Engine.Step(300);
        Assert.False(UI.waitButton.gameObject.activeSelf);   // the cooldown is over
        Engine.Step(200);
        // The quest failed on its timer. No gold is paid and CurQuest stays at 0, so the same
        // quest is offered next.
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurQuest"));
        Assert.Equal("Main job 1", Offer().titleText.text);
    }

    [Fact]
    public void MainQuest_DoubleBonusByRewardedVideo_DoublesGoldNotXP()
    {
        Build(Prefab("Quest1"), Prefab("Quest2"));
        // With the bonus enabled, the offer uses the dialog variant whose second button asks for a
        // rewarded video.
        UI.EnableIsBonus = true;
        Application.internetReachability = NetworkReachability.NotReachable;
        ClickInFrame(Offer().discardButton);   // no video offline: nothing is accepted
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        ClickInFrame(Offer().discardButton);
        // Online, the video path accepts the quest with the double bonus set.
        Assert.True(GTAQuestSystem.inst.DoubleBonus);
        GTAQuestSystem.inst.CurrentQuest.Completed(true);
        Engine.Step();
        // Gold doubles to 200 while XP stays at 100, and the flag is cleared for the next quest.
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerXP"));
        Assert.False(GTAQuestSystem.inst.DoubleBonus);
    }

    [Fact]
    public void MainQuest_NextQuestAutostarts_ChainPaysOnceAtItsEnd()
    {
        Build(Prefab("Quest1"), Prefab("Quest2", autostart: true), Prefab("Quest3"));
        // Quest1 is won, but the chain goes on into an autostarted quest, so nothing is paid and
        // CurQuest doesn't advance yet.
        Accept().Completed(true);
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurQuest"));
        Engine.Step(400);   // the second quest starts without an offer
        var second = GTAQuestSystem.inst.CurrentQuest;
        Assert.Equal("quest_main_02_name", second.name);
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);
        second.Completed(true);
        Engine.Step();
        Assert.Equal(400, PlayerPrefs.GetInt("PlayerGold"));   // an autostarted quest doubles the chain's gold
        // XP is paid for both quests, 100 each, and CurQuest moves past both of them to 2.
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerXP"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurQuest"));
    }

    [Fact]
    public void QuestTypes_HoldThePosition_CompletesAfterStayingTheFullTime()
    {
        // A hold_position job: the zone's HoldThePos needs the player inside for 3 seconds. The
        // configurator derives questType from this, as the next assertion shows.
        var prefab = Prefab("Hold", q => Go("Zone", q, typeof(BoxCollider)).AddComponent<HoldThePos>().time = 3f);
        Build(prefab);
        Assert.Equal(BaseQuest.QuestType.hold_position, prefab.questType);
        Collider player = null;
        Engine.Build(() => player = Player().GetComponent<Collider>());
        var zoneGo = Accept().GetComponentInChildren<HoldThePos>().gameObject;
        // Trigger enter and exit are sent directly, with the player's collider as the argument.
        zoneGo.SendMessage("OnTriggerEnter", player);
        Engine.Step(100);
        zoneGo.SendMessage("OnTriggerExit", player);   // leaving starts the count over
        zoneGo.SendMessage("OnTriggerEnter", player);
        Engine.Step(100);
        // 100 steps after re-entering fall short of the time, while 160 reach it, so the count
        // restarted at the exit.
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
            var go = Go("CanvasSimonGame", null, typeof(RectTransform), typeof(Canvas));
            Go("Timer", go, typeof(RectTransform), typeof(Text), typeof(TimerBomb));
            // One-button sequences on three gray buttons; the button being shown turns white,
            // which the loop below looks for.
            var simon = go.AddComponent<SimonGame>();
            simon.sequenceLength = 1;
            simon.buttons = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                simon.buttons[i] = Go("B" + i, go, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
                simon.buttons[i].GetComponent<Image>().color = Color.gray;
            }
            return go;
        });
        Engine.RegisterPrefab("Explosion", () => new GameObject("Explosion"));
        Func<string, BaseQuest> bombQuest = name => Prefab(name, q =>
        {
            // The bomb carries a map indicator, and its device and big explosion prefab are set
            // through private fields.
            var demining = Go("Bomb", q, typeof(IndicateObjOnMap)).AddComponent<BombDemining>();
            Set(demining, "_bomb", Go("Device", demining.gameObject));
            Set(demining, "_prefabBigExplosion", Resources.Load("Explosion"));
        }, time: 20f);
        Build(bombQuest("Bomb1"), bombQuest("Bomb2"), Prefab("Quest3"));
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
            // The trigger takes control away from the player, and the end of the kneel animation
            // then opens the Simon game canvas. The switch controller used here is not among the
            // components the player was built with.
            Accept().GetComponentInChildren<BombDemining>().OnTriggerEnterPlayer(player.transform);
            Assert.False(player.GetComponent<GTAThirdPersonUserControl>().enabled);
            player.GetComponent<BombDeminingSwitchAnimatorControler>().OnEndSitDownKnee();
            Engine.Step();
            return GameObject.Find("CanvasSimonGame(Clone)");
        };
        var window = kneel();
        Assert.Equal("00:19", window.GetComponentInChildren<TimerBomb>().GetComponent<Text>().text);
        Button shown = null;
        var buttons = window.GetComponent<SimonGame>().buttons;
        // Checks the colours up to 100 times; Engine.Step sits in the loop's iterator, so each
        // step runs after a check that found nothing.
        for (int i = 0; i < 100 && shown == null; i++, Engine.Step())
            shown = Array.Find(buttons, b => b.GetComponent<Image>().color.Equals(Color.white));
        Engine.Step(40);
        // Clicking the shown button completes the one-button sequence, so the canvas is destroyed
        // and 200 gold is paid.
        Click(shown);
        Engine.Step();
        Assert.True(window == null);
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        // Standing up again hands control back to the player.
        player.GetComponent<BombDeminingSwitchAnimatorControler>().OnEndStendingUp();
        Assert.True(player.GetComponent<GTAThirdPersonUserControl>().enabled);

        window = kneel();
        // Left unplayed, the timer runs out: the canvas goes, no gold is paid, the explosion is
        // instantiated and control returns to the player.
        Engine.Step(1000);
        Assert.True(window == null);
        Assert.Equal(200, PlayerPrefs.GetInt("PlayerGold"));
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.True(player.GetComponent<GTAThirdPersonUserControl>().enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FireRescue_WithNoBodiesToCarry_PassersBySpawnAtTheMarkers()
    {
        Build(Prefab("Fire", q =>
        {
            var helper = Go("Helper", q).AddComponent<FireQuestHelper>();
            Set(helper, "_characterForCarring", new Transform[0]);   // an unset serialized array
            helper.markBasePoint = Go("Base", q, typeof(IndicateObjOnMap)).GetComponent<IndicateObjOnMap>();
            // The end marker has a collider and a renderer; the base marker has only its map
            // indicator.
            helper.markEndPoint = Go("End", q, typeof(SphereCollider), typeof(MeshRenderer), typeof(IndicateObjOnMap)).GetComponent<IndicateObjOnMap>();
            Go("Marker1", q, typeof(CapsuleCollider));
            Go("Marker2", q, typeof(CapsuleCollider));
        }));
        // Foot passengers become the only NPC type the asset offers.
        Npc(NpcTypes.NpcType.footPassangers);
        Engine.Build(() => Player());
        var helper = Accept().GetComponentInChildren<FireQuestHelper>();
        Engine.Step();
        // With no bodies to carry, reaching the fire makes passers-by spawn instead, one
        // FollowToPlayerNPC for each of the two capsule markers.
        helper.SetActiveIndicators();   // the player reached the fire
        Engine.Step();
        Assert.Equal(2, Object.FindObjectsOfType<FollowToPlayerNPC>().Length);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void KillEnemies_CountsLiveEnemies_CompletesWhenAllAreDead()
    {
        Build(Prefab("Kill", q =>
        {
            var job = Go("Job", q).AddComponent<KillEnemiesJob>();
            job._OnSpawnAllEnemies = new UnityEngine.Events.UnityEvent();
            // Two criminals, set through the private enemies list.
            Set(job, "enemies", new List<EnemyItem> { new EnemyItem { npcType = NpcTypes.NpcType.criminals, count = 2, isRandom = true } });
        }));
        Npc(NpcTypes.NpcType.criminals);
        // Until the player comes the job waits.
        Accept();
        // Without a player the job waits, and the only check is that waiting raises no exception.
        Engine.Step(60);
        Assert.Empty(Engine.Exceptions);
        // Only once the player appears, 50 units away, do the enemies spawn and the HUD count
        // them.
        Engine.Build(() => Player().transform.position = new Vector3(50, 0, 0));
        Engine.Step(60);
        Assert.Equal("Enemies left : 2", UI.enemyText.text);
        var enemies = Object.FindObjectsOfType<AICharacter>();
        Assert.Equal(2, enemies.Length);
        // 10000 damage kills outright. The count drops by one for each kill, and the quest ends
        // with the last kill, paying 300 gold.
        enemies[0].GetComponent<CharLife>().TakeDamage(10000);
        Engine.Step(60);
        Assert.Equal("Enemies left : 1", UI.enemyText.text);
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);
        enemies[1].GetComponent<CharLife>().TakeDamage(10000);
        Engine.Step(60);
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(300, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Talking_SubtitlesFollowTheSpotThePlayerEnters()
    {
        Engine.RegisterPrefab("TalkingUI", () =>
        {
            var ui = Go("TalkingUI", null, typeof(RectTransform), typeof(Canvas)).AddComponent<TalkingUI>();
            Set(ui, "_talkingText", Ui<Text>("Subtitle", ui.gameObject));
            return ui.gameObject;
        });
        TalkingWithNPC second = null; GameObject player = null;
        Engine.Build(() =>
        {
            new GameObject("QuestLog").AddComponent<QuestLogSystem>();
            new GameObject("GameMenu").AddComponent<Canvas>().gameObject.AddComponent<GameMenu>().enabled = false;
            Ui<UIManager>("Canvas", null);
            // The camera starts under a Rig, and the final assertion checks that it is back there.
            Go("Main Camera", new GameObject("Rig"), typeof(Camera)).tag = "MainCamera";
            player = new GameObject("Player", typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider));
            player.tag = "Player";
            // Two talks, each with one player line; after the loop, second refers to the talk
            // saying Bye.
            foreach (string line in new[] { "Hello", "Bye" })
            {
                second = new GameObject("Talk").AddComponent<TalkingWithNPC>();
                Set(second, "_actorsSpawnPoints", new SpawnPointNPCAsset[0]);
                second.Steps.Add(new TalkingWithNPC.TalkingStep { message = line, actorIsPlayer = true });
            }
        });
        // Staying in the second talk's trigger starts only that talk, so its line is the one the
        // subtitle shows.
        second.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        Engine.Step(60);   // typed at 30 letters a second
        var ui = Object.FindObjectOfType<TalkingUI>();
        Assert.Equal("Bye", ui.GetComponentInChildren<Text>().text);
        ui.NextStepButton();   // past the last line
        Engine.Step();
        Assert.True(ui == null);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);   // the player is let go
        Assert.Equal("Rig", Camera.main.transform.parent.name);
        Assert.Empty(Engine.Exceptions);
    }
}
