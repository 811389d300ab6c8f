/*
 * Tests the character upgrade panel (skill points spent on health and speed, refunds, gold-paid
 * resets, points bought for gold, level and timer locks), character choice, and an inventory that
 * persists between sessions. xUnit creates a new instance for each test, so the fields set by
 * BuildUpgradePanel belong to a single test. The constructor loads achievements and runs
 * Parts.RegisterNotice and Parts.RegisterDialog before any scene is built. Player stats are read
 * through CharParameters_Kostil.inst. Values that the game reads at start are written to
 * PlayerPrefs before the build.
 */
using System.Collections.Generic;
using MainCharacter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using UnityStandardAssets.Characters.ThirdPerson;

public class CharacterTests : GameTest
{
    public CharacterTests()
    {
        AchievementsManager.LoadAchievements();
        Parts.RegisterNotice();
        Parts.RegisterDialog();
    }

    /// <summary>
    /// Filled in by BuildUpgradePanel: the panel, its health plus and minus buttons, the points
    /// label, the reset component and the speed row's cooldown timer.
    /// </summary>
    GameObject panel;
    Button plus, minus;
    Text points;
    ResetPoints reset;
    LimitSkillPointsOnTimer timer;

    // The player, the UI managers and the inactive upgrade panel: health buttons, a stat under
    // cooldown, the reset button.
    void BuildUpgradePanel()
    {
        // The panel is left inactive so a test can first set experience or prefs and only then
        // open it with SetActive(true). The single step after the build runs the first frame.
        Engine.Build(() =>
        {
            Parts.Player();
            Parts.Manager();
            panel = new GameObject("Upgrade", typeof(RectTransform));
            Parts.Add<TextCurExpPoints>(points = Parts.Ui<Text>("Points", panel));
            // Plus adds one health point per click (count 1) and minus takes one back (count -1).
            Parts.Add<ParamsEditHealth>(plus = Parts.Ui<Button>("Plus", panel)).count = 1;
            Parts.Add<ParamsEditHealth>(minus = Parts.Ui<Button>("Minus", panel)).count = -1;
            // Stat gives the speed row children named ButtonPlus, ButtonMinus and TextTime, which
            // the timer asserts later look up by name.
            timer = Stat("Speed", panel).AddComponent<LimitSkillPointsOnTimer>();
            reset = panel.AddComponent<ResetPoints>();
            panel.SetActive(false);
        });
        Engine.Step();
    }

    static GameObject Stat(string name, GameObject parent)
    {
        var go = Parts.Ui<RectTransform>(name, parent).gameObject;
        Parts.Ui<Button>("ButtonPlus", go);
        Parts.Ui<Button>("ButtonMinus", go);
        Parts.Ui<Text>("TextTime", go);
        return go;
    }

    /// <summary>
    /// Presses accept on the open DialogWindow, just as a player confirming its question would.
    /// </summary>
    static void Accept() { Click(Object.FindObjectOfType<DialogWindow>().acceptButton); }

    void ResetFor(int gold)
    {
        // Gold is set before the reset button is pressed and its confirmation dialog accepted. The
        // tests below pin the price: 1000 gold pays for a reset and 999 is refused.
        CharParameters_Kostil.inst.Money = gold;
        reset.OnClickBtnResetPoints();
        Accept();
    }

    [Fact]
    public void SkillPoints_LevelUpPointsSpentAndReset()
    {
        BuildUpgradePanel();
        // 600 XP is worth two points, shown as "2" once the panel opens. Each point adds 0.1 to
        // the Max_health multiplier (it is 1.1 after one point in the next test), so two points
        // give 1.2, which is why the maximum health reads 120.
        CharParameters_Kostil.inst.AddExp(600);
        panel.SetActive(true);
        Engine.Step();
        Assert.Equal("2", points.text);
        Click(plus);
        Click(plus);
        Assert.Equal("0", points.text);
        Assert.Equal(120f, CharParameters_Kostil.inst.clf.MaxHealth, 1);

        // Reset refunds the points for gold and ends the cooldowns.
        timer.ActiveTimer(3);
        // With exactly 1000 gold the reset leaves gold at 0, returns both points and puts the
        // health multiplier back at its base of 1.
        ResetFor(1000);
        Engine.Step();
        Assert.Equal(0, AchievementsManager.CurrentGold);
        Assert.Equal(2, CharParameters_Kostil.inst.ExpirencePoints);
        Assert.Equal(1f, CharParameters_Kostil.inst.Max_health);
        Assert.True(timer.transform.Find("ButtonPlus").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SkillPoints_RefusedWithoutPointsStockOrGold()
    {
        // Written before the build so the player starts with one unspent point.
        PlayerPrefs.SetInt("expirencePointsWhiteMan", 1);
        BuildUpgradePanel();
        var slower = Parts.Add<ParamsEditSpeed>(Parts.Ui<Button>("SpeedMinus", panel));
        slower._count = -1;
        panel.SetActive(true);
        Engine.Step();
        // Refunds reach only the points held when the panel opened.
        Click(minus);
        Assert.Equal(1f, CharParameters_Kostil.inst.Max_health);
        // The second plus finds no point left and raises the idNoSkillPoints notice, so health
        // stops at 1.1.
        Click(plus);
        Click(plus);
        Assert.Contains(XLocalization.Get("idNoSkillPoints"), Parts.Notices());
        Assert.Equal(1.1f, CharParameters_Kostil.inst.Max_health, 3);
        // Two minus clicks refund only the single point spent: health returns to 1 and one point
        // is available again, while the second click changes nothing.
        Click(minus);
        Click(minus);
        Assert.Equal(1f, CharParameters_Kostil.inst.Max_health, 3);
        Assert.Equal(1, CharParameters_Kostil.inst.ExpirencePoints);

        Click(plus);
        // A point spent on health is no refund for speed, which stays at its base.
        Click(slower);
        Assert.Equal(1f, CharParameters_Kostil.inst.Max_speed, 3);
        // 999 gold is one short of a reset: the idNoMoney notice appears, and neither the gold nor
        // the spent health point changes.
        ResetFor(999);
        Assert.Contains(XLocalization.Get("idNoMoney"), Parts.Notices());
        Assert.Equal(999, AchievementsManager.CurrentGold);
        Assert.Equal(1.1f, CharParameters_Kostil.inst.Max_health, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SkillPoints_BuyForGold_LimitsByLevelTimerAndCap()
    {
        // English is selected so the level notice can be matched against its English text below.
        XLocalization.langIndex = 0;
        XLocalization.language = "English";
        // A saved speed of 3 must show up as an animation speed multiplier of 2 once the player is
        // built.
        PlayerPrefs.SetFloat("max_speedWhiteMan", 3);
        BuildUpgradePanel();
        Assert.Equal(2f, CharParameters_Kostil.inst.tpc.m_AnimSpeedMultiplier, 3);   // speed 3 as its upgrade gives it
        // The buy component goes on a fresh Health row built by Stat, separate from the speed row
        // that carries the timer.
        var buy = Stat("Health", panel).AddComponent<BuySkillPoint>();
        panel.SetActive(true);
        Engine.Step();
        // Point 2 costs 4·2³ + 2·2 + 300 = 336 gold.
        AchievementsManager.AddGold(300);
        // 300 gold is short of 336, so accepting the dialog ends in the discard callback and no
        // gold is taken. After 100 more gold, 400 − 336 leaves the 64 asserted.
        bool paid = false, discarded = false;
        buy.Buy(2, () => paid = true, () => discarded = true);
        Accept();
        Assert.True(discarded);
        Assert.Equal(300, AchievementsManager.CurrentGold);
        AchievementsManager.AddGold(100);
        buy.Buy(2, () => paid = true);
        // The dialog's question must show the price before it is accepted.
        Assert.Contains("336", Object.FindObjectOfType<DialogWindow>().questionText.text);
        Accept();
        Assert.True(paid);
        Assert.Equal(64, AchievementsManager.CurrentGold);

        // Point 2 waits for level 3 (1400 XP).
        Assert.True(LimitSkillPointsOnLevelTable.CheckLevel(2));
        Assert.Contains("Reach level 3 to upgrade this skill further", Parts.Notices());
        AchievementsManager.AddXP(1400);
        Assert.False(LimitSkillPointsOnLevelTable.CheckLevel(2));

        // Point 1 locks the buttons for 0.1 + 5 = 5 s; over the cap of 10 is refused.
        Assert.True(timer.ActiveTimer(1));
        // While the timer runs, ButtonPlus is hidden and TextTime shows the remaining time as
        // minutes : seconds.
        Assert.False(timer.transform.Find("ButtonPlus").gameObject.activeSelf);
        Assert.Equal("00 : 05", timer.transform.Find("TextTime").GetComponent<Text>().text);
        // 260 frames outlast the 5 s lock, so the button is shown again.
        Engine.Step(260);
        Assert.True(timer.transform.Find("ButtonPlus").gameObject.activeSelf);
        // CheckMaxiMalSkillPoints returns true for a point beyond the cap of 10, and ActiveTimer
        // then refuses to start.
        Assert.True(timer.CheckMaxiMalSkillPoints(11));
        Assert.False(timer.ActiveTimer(11));
        Assert.Empty(Engine.Exceptions);
    }

    static MainBtnSelectCharacter SelectButton(int characters)
    {
        // Builds a collection of the given size with default entries and a MainBtnSelectCharacter
        // over it. It also creates a button named SelectButton, set into the private _uiButton
        // field, which the tests later find by that name.
        var list = new GameObject("Characters").AddComponent<MainCharactersCollectionBasedNPCAsset>();
        list._characters = new List<MainCharactersCollectionBasedNPCAsset.MainCharacter>();
        for (int i = 0; i < characters; i++) list._characters.Add(new MainCharactersCollectionBasedNPCAsset.MainCharacter());
        var select = new GameObject("Select").AddComponent<MainBtnSelectCharacter>();
        select.Characters = list;
        Set(select, "_uiButton", Parts.Ui<Button>("SelectButton").transform);
        return select;
    }

    [Fact]
    public void CharacterChoice_Select_ReplacesPlayer()
    {
        // NpcAsset's main characters: Hero0, (a pedestrian), Hero1.
        NpcAsset.Instance.Npcs = new List<NpcItem>();
        // Each name gets a prefab that is a player renamed to it. Walker is a pedestrian, so main
        // characters are counted without it and index 1 is Hero1.
        foreach (string name in new[] { "Hero0", "Walker", "Hero1" })
        {
            Engine.RegisterPrefab(name, () => { var p = Parts.Player(); p.name = name; return p; });
            var type = name == "Walker" ? NpcTypes.NpcType.footPassangers : NpcTypes.NpcType.mainCharacter;
            NpcAsset.Instance.Npcs.Add(new NpcItem { npcType = type, npcPrefab = Resources.Load<Transform>(name) });
        }
        SetCharacterIDBtn first = null;
        Engine.Build(() =>
        {
            Parts.Player();
            SelectButton(2);
            new GameObject("Replacer").AddComponent<CharacterReplacer>();
            first = Parts.Add<SetCharacterIDBtn>(Parts.Ui<Button>("First"));
        });
        // After 60 frames the player's health is set to 40, and it must carry over to the
        // character that replaces the player.
        Engine.Step(60);
        GameObject.FindWithTag("Player").GetComponent<CharLife>().currentHealth = 40;
        // Selecting saves selectedCharacterID as 1. After 20 frames the Player-tagged object must
        // be a Hero1 clone holding the old health.
        Click(GameObject.Find("SelectButton").GetComponent<Button>());
        Engine.Step(20);
        var player = GameObject.FindWithTag("Player");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCharacterID"));
        Assert.StartsWith("Hero1", player.name);
        Assert.Equal(40f, player.GetComponent<CharLife>().CurrentHealth);

        // SetCharacterIDBtn switches back to Hero0 within one frame.
        Click(first);
        Engine.Step();
        Assert.StartsWith("Hero0", GameObject.FindWithTag("Player").name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CharacterChoice_LockedByProgress_SkippedAndWrapped()
    {
        // LimitCharacterIDByGameProgress judges progress from quest 1 and an empty quest list.
        PlayerPrefs.SetInt("CurQuest", 1);
        MainBtnSelectCharacter select = null;
        Engine.Build(() =>
        {
            new GameObject("Quests").AddComponent<GTAQuestSystem>().quests = new BaseQuest[0];
            select = SelectButton(3);
            new GameObject("Limit").AddComponent<LimitCharacterIDByGameProgress>().Characters = select.Characters;
        });
        Engine.Step(60);
        // Character 1 waits for quests 3 to 5; a second click within a second is ignored.
        var button = GameObject.Find("SelectButton").GetComponent<Button>();
        // Starting from character 0, the first click skips the locked 1 and lands on 2. An
        // immediate second click is ignored, and after 60 frames the next click wraps round to 0.
        Click(button);
        Assert.Equal(2, StaticParams.GetCharID());
        Click(button);
        Assert.Equal(2, StaticParams.GetCharID());
        Engine.Step(60);
        Click(button);
        Assert.Equal(0, StaticParams.GetCharID());

        // With 1 locked and 2 now disabled, no other character is left to switch to, and the
        // button must hide without any frame being stepped.
        select.Characters._characters[2].Enable = false;
        Assert.False(button.gameObject.activeSelf);
    }

    [Fact]
    public void Inventory_KeptInPlayerPrefs_AidAndEnergyUsed()
    {
        // Before a player exists the buttons and the counts wait for one.
        Button aid = null, drink = null;
        Text count = null;
        Engine.Build(() =>
        {
            Parts.Add<UseAid>(aid = Parts.Ui<Button>("Aid"));
            Parts.Add<UseEnergetic>(drink = Parts.Ui<Button>("Drink"));
            Parts.Add<CurKnifeCount_Kostil>(count = Parts.Ui<Text>("AidCount")).type = "aid";
        });
        // Clicking aid and drink with no player present must not throw.
        Engine.Step(2);
        Click(aid);
        Click(drink);
        // A player holding two aid kits arrives in a second build, and one frame later the label
        // typed "aid" shows 2.
        Engine.Build(() => Parts.Player().GetComponent<CharInventory>().AidKit = 2);
        Engine.Step();
        Assert.Equal("2", count.text);
        Assert.Empty(Engine.Exceptions);
        // Engine.Reset ends this session. The later session relies on PlayerPrefs surviving the
        // reset so it can load the inventory back.
        Engine.Reset();

        GameObject hide = null;
        Engine.Build(() => { Parts.Player(); (hide = new GameObject("HideWeapon")).AddComponent<HideWeaponBtn>(); });
        // After 40 frames the hide-weapon button is hidden; the player holds no weapon yet.
        Engine.Step(40);
        Assert.False(hide.activeSelf);
        var inventory = GameObject.FindWithTag("Player").GetComponent<CharInventory>();
        inventory.AidKit = 1;
        inventory.EnergyDrink = 1;
        inventory.AddBullets(Weapon.WeaponID.pistol, 12);
        inventory.AddWeapon(Weapon.WeaponID.pistol);

        // The next session loads it back.
        Engine.Reset();
        // The dialog prefab is registered again for the new session.
        Parts.RegisterDialog();
        Engine.Build(() =>
        {
            Parts.Player();
            Parts.Manager();
            new GameObject("Analytics").AddComponent<AdsManager>();
            // With rewarded video enabled, watching the video adds 2 kits (_addOnAdsAmount).
            var useAid = Parts.Add<UseAid>(aid = Parts.Ui<Button>("Aid"));
            useAid.EnableRewardVideo = true;
            Set(useAid, "_addOnAdsAmount", 2);
            Parts.Add<UseEnergetic>(drink = Parts.Ui<Button>("Drink"));
        });
        Engine.Step();
        var player = GameObject.FindWithTag("Player");
        inventory = player.GetComponent<CharInventory>();
        Assert.True(inventory.HasWeapon(Weapon.WeaponID.pistol));
        Assert.Equal(12, inventory.BulletsCount(Weapon.WeaponID.pistol));

        var life = player.GetComponent<CharLife>();
        // At health 30 with one kit, the click heals to 100 and the saved AidKits drops to 0.
        life.currentHealth = 30;
        Click(aid);
        Assert.Equal(100f, life.CurrentHealth);
        Assert.Equal(0, PlayerPrefs.GetInt("AidKits"));
        // No kit left: a watched video gives two; at full health a kit is kept.
        Click(aid);
        Click(aid);
        Assert.Equal(2, inventory.AidKit);

        // Asked through a dialog only the first time, then the video plays at once.
        Set(aid.GetComponent<UseAid>(), "_showAdsType", ShowADSType.severalTimes);
        Set(aid.GetComponent<UseAid>(), "_showAmount", 1);
        // The first click with no kits shows a DialogWindowExpPoint that must be accepted. After
        // one step, a second click with no kits plays the video with no dialog and again gives 2
        // kits.
        inventory.AidKit = 0;
        Click(aid);
        Click(Object.FindObjectOfType<DialogWindowExpPoint>().acceptButton);
        Engine.Step();
        inventory.AidKit = 0;
        Click(aid);
        Assert.Null(Object.FindObjectOfType<DialogWindowExpPoint>());
        Assert.Equal(2, inventory.AidKit);

        // The drink raises stamina from 0.2 to 1 and uses up the single drink.
        player.GetComponent<GTAThirdPersonCharacter>().staminaParam = 0.2f;
        Click(drink);
        Assert.Equal(0, inventory.EnergyDrink);
        Assert.Equal(1f, player.GetComponent<GTAThirdPersonCharacter>().staminaParam);
        Assert.Empty(Engine.Exceptions);
    }
}
