/*
 * Builds combat scenes through CharacterScene and tests fighting between the player and NPCs:
 * punches and combos, several enemies, kill rewards and difficulty, Molotov fire, an NPC gunman's
 * magazine and reload, the player's pistol, a thrown shield, and the second-chance offer after
 * death. CharacterScene lays out the level's fixed objects and humanoids whose bones are child
 * transforms at set heights, and it registers prefabs that Resources.Load then returns. Private
 * fields the scenes need are filled through GameTest.Set. Tests build inside Engine.Build, advance
 * frames with Engine.Step, and send Unity messages such as OnCollisionEnter or OnTriggerStay by
 * hand.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// What a level scene holds for its characters: the camera, event masters, HUD state, hit effects,
/// music, and humanoids (bones as child transforms, the hips a ragdoll body).
/// </summary>
static class CharacterScene
{
    /// <summary>Builds the level's fixed objects (inside Engine.Build); forgets the last test's characters.</summary>
    public static Camera Level()
    {
        // These lists are static, so without clearing them they would still hold the previous
        // test's characters and weapons.
        CharLife.charlifes.Clear();
        CharLife.charls.Clear();
        WeaponAsset.Instance.weapons.Clear();
        // Tagged MainCamera so that Camera.main finds it.
        var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("NPCEventMaster").AddComponent<NPCEventMaster>();
        new GameObject("TrafficEventMaster").AddComponent<TrafficEventMaster>();
        new GameObject("PlayerState").AddComponent<PlayerState>();
        new GameObject("MMusic").AddComponent<AudioSource>().gameObject.AddComponent<MMusic>();
        var fx = new GameObject("FightingFX").AddComponent<FightingFX>();
        // FightingFX gets one empty hit-sound slot and a particle system through its private
        // fields.
        GameTest.Set(fx, "hitSounds", new AudioClip[1]);
        GameTest.Set(fx, "hitParticles", new GameObject("HitParticles").AddComponent<ParticleSystem>());
        return cam;
    }

    public static GTAThirdPersonCharacter Human(string name, Vector3 position, CharacterFraction fraction = CharacterFraction.StandartNPC)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.AddComponent<Animator>();
        // Maps each bone name to its height above the root; Head, for example, sits at y 1.7.
        // Tests reach bones by name, such as LeftHand for the shield and RightHand for a hit.
        var bones = new Dictionary<string, float> { { "Hips", 1 }, { "Spine", 1.2f }, { "Neck", 1.5f }, { "Head", 1.7f }, { "RightHand", 1 },
            { "LeftHand", 1 }, { "LeftUpperLeg", 0.9f }, { "LeftLowerLeg", 0.5f }, { "LeftFoot", 0.1f }, { "RightFoot", 0.1f } };
        foreach (var bone in bones)
        {
            var t = new GameObject(bone.Key).transform;
            t.SetParent(go.transform, false);
            t.localPosition = Vector3.up * bone.Value;
        }
        // Only the hips get a Rigidbody here, to serve as the ragdoll body.
        go.transform.Find("Hips").gameObject.AddComponent<Rigidbody>();
        var tpc = go.AddComponent<GTAThirdPersonCharacter>();
        tpc.characterFraction = fraction;
        return tpc;
    }

    public static GTAThirdPersonCharacter Player(Vector3 position)
    {
        var tpc = Human("Player", position);
        // The Player tag is how tests locate the player with FindWithTag.
        tpc.tag = "Player";
        tpc.gameObject.AddComponent<CharInventory>();
        tpc.gameObject.AddComponent<GTAThirdPersonUserControl>();
        var fight = tpc.gameObject.AddComponent<FightningController>();
        // Sets _maxComboIndex to 5, _farDistance to 20 and _maxActiveEnemies to 3; some tests
        // override these with Set.
        GameTest.Set(fight, "_maxComboIndex", 5);
        GameTest.Set(fight, "_farDistance", 20f);
        GameTest.Set(fight, "_maxActiveEnemies", 3f);
        return tpc;
    }

    public static AICharacter Npc(string name, Vector3 position, CharacterFraction fraction)
    {
        var tpc = Human(name, position, fraction);
        // NPCs face -z, so an enemy placed on +z of a player at the origin faces that player.
        tpc.transform.forward = Vector3.back;
        return tpc.gameObject.AddComponent<AICharacter>();
    }

    /// <summary>Walkers for the generators: the NpcAsset's one kind of passer-by.</summary>
    public static void Pedestrians()
    {
        // Builds one prefab from an NPC and lists it as NpcAsset's only footPassangers entry.
        var prefab = Prefab("Pedestrian", () => Npc("Pedestrian", Vector3.zero, CharacterFraction.StandartNPC).gameObject);
        NpcAsset.Instance.Npcs = new List<NpcItem> { new NpcItem { npcType = NpcTypes.NpcType.footPassangers, npcPrefab = prefab.transform } };
    }

    public static GameObject Prefab(string name, System.Func<GameObject> build)
    {
        // The builder is registered under the given name, and the returned object is whatever
        // Resources.Load then gives for that name.
        Engine.RegisterPrefab(name, build);
        return Resources.Load<GameObject>(name);
    }
}

public class CombatTests : GameTest
{
    GTAThirdPersonCharacter player;

    void Punch()
    {
        // Fire1 starts the punch, but the hit lands only on the animation event MakeUdar, which
        // the test sends by hand between two frames.
        CrossPlatformInputManager.SetButtonDown("Fire1");
        Engine.Step(1);
        player.SendMessage("MakeUdar");   // the punch animation's impact event
        Engine.Step(1);
    }

    AICharacter Fight(float enemyHealth = 100)
    {
        AICharacter enemy = null;
        // Places the player at the origin and an enemy 0.8 away on z. MaxHealth is set after the
        // build, before any frame runs.
        Engine.Build(() =>
        {
            CharacterScene.Level();
            player = CharacterScene.Player(Vector3.zero);
            enemy = CharacterScene.Npc("Thug", new Vector3(0, 0, 0.8f), CharacterFraction.Enemy);
        });
        enemy.GetComponent<CharLife>().MaxHealth = enemyHealth;
        Engine.Step(2);
        return enemy;
    }

    [Fact]
    public void Combat_MeleeHit_DamagesEnemyAndCountsCombo()
    {
        var enemy = Fight();
        Punch();
        // One punch costs 20 times the player's strength; at a strength of 1, for example, health
        // falls from 100 to 80. The punch also starts combo 1 and turns the enemy to attack.
        Assert.Equal(100 - 20 * player.strangthParam, enemy.GetComponent<CharLife>().CurrentHealth, 3);
        Assert.Equal(1, player.GetComponent<FightningController>().ComboIndex);
        Assert.Equal(AICharacterState.Attack, enemy.CurrentState);
        // Capping the combo at 1 puts the hit below at the top of the combo. Here 50 frames make
        // one second.
        Set(player.GetComponent<FightningController>(), "_maxComboIndex", 1);
        Engine.Step(4 * 50);
        enemy.GetComponent<CharLife>().TakeDamage(1, player.gameObject);   // a hit at the top of the combo keeps it going
        Engine.Step(2 * 50);
        Assert.Equal(1, player.GetComponent<FightningController>().ComboIndex);
        Engine.Step(5 * 50 + 1);   // 5 s without a hit ends the combo
        Assert.Equal(0, player.GetComponent<FightningController>().ComboIndex);
        Assert.True(player.GetComponent<Animator>().GetFloat("ResetAttack") <= 0f);   // the combo timer ran out
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Combat_TwoEnemies_BothActiveAndListedOnce()
    {
        var thug = Fight();
        AICharacter brute = null;
        // A second enemy at 5.5 on z, further away than the thug at 0.8.
        Engine.Build(() => brute = CharacterScene.Npc("Brute", new Vector3(0, 0, 5.5f), CharacterFraction.Enemy));
        var fight = player.GetComponent<FightningController>();
        // Two active enemies are allowed and the current enemy is cleared, so the brute's hit
        // decides which one becomes current.
        Set(fight, "_maxActiveEnemies", 2f);
        Set(fight, "_currentEnemy", null);
        player.GetComponent<CharLife>().TakeDamage(1, brute.transform.Find("RightHand").gameObject);   // hit by the brute's hand
        Assert.Equal(brute.TPC, fight.CurrentEnemy);
        Punch();   // the brute joins in through the faction
        Engine.Step(5 * 50);
        // The names are sorted so the check does not depend on the order the enemies joined; each
        // must be listed exactly once.
        Assert.Equal(new[] { "Brute", "Thug" }, fight.Enemies.ConvertAll(e => e.name).OrderBy(n => n));
        Assert.True(fight.IsActiveEnemy(thug.TPC) && fight.IsActiveEnemy(brute.TPC));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Combat_PlayerKillsEnemy_PaysRewardAndEasesDifficulty()
    {
        var enemy = Fight(15);
        var life = enemy.GetComponent<CharLife>();
        Punch();
        // With 15 health, the single punch must kill: health drops to 0, 100 gold is paid and the
        // body is ragdolled.
        Assert.Equal(0, life.CurrentHealth);
        Assert.Equal(100, AchievementsManager.CurrentGold);
        Assert.True(life.GetComponent<RagdollHelper>().ragdolled);
        Assert.True(enemy == null);           // the body has no AI any more
        // 201 frames is just over 4 s at 50 frames a second.
        Engine.Step(4 * 50 + 1);
        Assert.True(life == null);            // and is gone after 3 to 4 s
        Object.Destroy(player.gameObject);    // leaving the level keeps the difficulty
        Engine.Step(1);
        // The expected difficulty is 1.02 × 0.8 = 0.816, saved under GameDifficultyParam once the
        // player is gone.
        Assert.Equal(1.02f * 0.8f, PlayerPrefs.GetFloat("GameDifficultyParam"), 3);
    }

    [Fact]
    public void Combat_Molotov_FireBurnsSpreadsAndDiesOut()
    {
        var firePrefab = CharacterScene.Prefab("Fire", () =>
        {
            // The fire deals 10 damage and lasts 1 s.
            var f = new GameObject("Fire").AddComponent<Rigidbody>().gameObject.AddComponent<Fire>();
            f.damage = 10;
            f.lifeTime = 1;
            return f.gameObject;
        });
        AICharacter walker = null;
        FlameObject crate = null;
        MolotovBottle bottle = null;
        Engine.Build(() =>
        {
            CharacterScene.Level();
            // The player stands 20 away on x, while the walker at (0, 0, 1) and the crate at the
            // origin are close to the bottle.
            player = CharacterScene.Player(new Vector3(20, 0, 0));
            walker = CharacterScene.Npc("Walker", Vector3.forward, CharacterFraction.StandartNPC);
            crate = new GameObject("Crate").AddComponent<BoxCollider>().gameObject.AddComponent<FlameObject>();
            Set(crate, "maxFireResistance", 15f);
            bottle = new GameObject("Molotov").AddComponent<AudioSource>().gameObject.AddComponent<MolotovBottle>();
            bottle.firePrefab = firePrefab;
        });
        Engine.Step(1);
        // An empty Collision is enough to break the bottle; a frame later the bottle is gone and a
        // Fire is in the scene.
        bottle.SendMessage("OnCollisionEnter", new Collision());   // the thrown bottle breaks
        Engine.Step(1);
        Assert.True(bottle == null);
        var fire = Object.FindObjectOfType<Fire>();

        // Trigger contacts are sent by hand, each with the victim's collider.
        fire.SendMessage("OnTriggerStay", walker.GetComponent<Collider>());
        Assert.Equal(90, walker.GetComponent<CharLife>().CurrentHealth);   // a person has no resistance
        Assert.NotNull(walker.GetComponentInChildren<Fire>());
        fire.SendMessage("OnTriggerStay", crate.GetComponent<Collider>());
        Assert.Equal(5, crate.FireResistance);                             // a crate resists first
        Assert.Null(crate.GetComponentInChildren<Fire>());
        // The crate's resistance goes 15 − 10 = 5 on the first touch and 5 − 10 = −5 on the
        // second, which sets it alight.
        fire.SendMessage("OnTriggerStay", crate.GetComponent<Collider>());
        Assert.NotNull(crate.GetComponentInChildren<Fire>());              // then catches fire, worn below 0
        // Sixty frames outlast the one-second life of every fire, including the ones spread to the
        // walker and the crate.
        Engine.Step(60);
        Assert.Empty(Object.FindObjectsOfType<Fire>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Combat_EnemyGunman_EmptiesMagazineThenReloads()
    {
        // A fists weapon and a pistol are registered; the pistol holds 3 rounds, fires every 0.1 s
        // and reloads in 0.5 s.
        var fists = CharacterScene.Prefab("Fists", () => new GameObject("Fists").AddComponent<MeeleeWeapon>().gameObject);
        var pistol = CharacterScene.Prefab("Pistol", () => new GameObject("Pistol").AddComponent<Pistol>().gameObject).GetComponent<Pistol>();
        pistol.weaponID = Weapon.WeaponID.pistol;
        pistol.maxWeaponAmmo = 3;
        pistol.shootingFrequency = 0.1f;
        pistol.reloadingTime = 0.5f;
        AICharacter gunman = null;
        Engine.Build(() =>
        {
            CharacterScene.Level();
            WeaponAsset.Instance.weapons.AddRange(new Weapon[] { fists.GetComponent<Weapon>(), pistol });
            player = CharacterScene.Player(Vector3.zero);
            gunman = CharacterScene.Npc("Gunman", new Vector3(0, 0, 3.5f), CharacterFraction.Enemy);
            gunman.gameObject.AddComponent<Inventory>();
            gunman.gameObject.AddComponent<InitWeaponItemOnStart>();   // a pistol and 100 bullets
        });
        var ammo = new List<int>();
        // Ammo is sampled once per frame for 60 frames, recorded as -1 while the gunman's weapon
        // is not the pistol.
        for (int i = 0; i < 60; i++)
        {
            Engine.Step(1);
            ammo.Add(gunman.TPC.currentWeapon is Pistol ? gunman.TPC.currentWeapon.WeaponAmmo : -1);
        }
        // empty is the first frame at 0. The 25 frames at 0 that follow cover the 0.5 s reload,
        // and 30 frames after empty one shot has left 2 of a fresh 3.
        int empty = ammo.IndexOf(0);
        Assert.True(empty > 0 && ammo[empty - 1] == 1, string.Join(",", ammo));   // a bullet a shot
        Assert.True(ammo.GetRange(empty, 25).TrueForAll(a => a == 0));           // 0.5 s reloading
        Assert.Equal(2, ammo[empty + 30]);                                        // reloaded, firing again
        // 100 − 94 = 6 bullets, which is two full magazines of 3.
        Assert.Equal(94, gunman.GetComponent<Inventory>().BulletsCount(Weapon.WeaponID.pistol)); // two magazines taken
        var gun = gunman.TPC.currentWeapon;   // a partial magazine: 3 bullets, 2 a shot
        gun.bulletsConsumedPerShot = 2;
        gun.WeaponAmmo = 3;
        ammo.Clear();
        for (int i = 0; i < 60; i++) { Engine.Step(1); ammo.Add(gun.WeaponAmmo); }
        // A 1 appearing after the first 0 proves the gun reloaded after a 2-bullet shot emptied a
        // magazine that held only 1.
        Assert.True(ammo.Min() == 0 && ammo.LastIndexOf(1) > ammo.IndexOf(0), string.Join(",", ammo));   // 3, 1, 0, reloaded and 1 again
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Combat_PlayerPistol_FiresOnFire1()
    {
        Engine.Build(() => { CharacterScene.Level(); player = CharacterScene.Player(Vector3.zero); });
        // This pistol is handed straight to the player rather than loaded as a prefab; one Fire1
        // press must use one of its 3 rounds.
        var pistol = new GameObject("Pistol").AddComponent<Pistol>();
        pistol.WeaponAmmo = 3;
        player.currentWeapon = pistol;
        CrossPlatformInputManager.SetButtonDown("Fire1");
        Engine.Step(2);
        Assert.Equal(2, pistol.WeaponAmmo);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Combat_Shield_ThrownKnocksEnemyDownAndReturnsToArm()
    {
        var enemy = Fight();
        // The shield starts on the left hand, with the spine as its place on the back.
        var arm = player.transform.Find("LeftHand");
        ShieldController shield = null;
        Engine.Build(() =>
        {
            shield = new GameObject("Shield").AddComponent<ShieldController>();
            shield.transform.SetParent(arm, false);
            Set(shield, "shieldInBack", player.transform.Find("Spine"));
            // A damage of 30 takes the 100-health enemy down to 70.
            Set(shield, "_shieldDamage", 30f);
            Set(shield, "_throwingRange", 10f);
            Set(shield, "_flyingSpeed", 0.5f);
        });
        CrossPlatformInputManager.SetButtonDown("ThrowShield");   // takes it off the back
        Engine.Step(10);                                          // and holds it a while
        Assert.Equal(ShieldController.ShieldPosition.inArm, shield.ActualShieldPosition);
        CrossPlatformInputManager.SetButtonDown("ThrowShield");   // throws it
        Engine.Step(3);
        // The owner's touch just after the throw must not catch the shield, so it stays thrown.
        shield.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());   // touches its owner as it leaves the hand
        Assert.True(shield.Thrown);
        // Hitting the enemy must damage it and knock it into ragdoll.
        shield.SendMessage("OnCollisionEnter", new Collision { collider = enemy.GetComponent<Collider>() });
        Assert.Equal(70, enemy.GetComponent<CharLife>().CurrentHealth);
        Assert.True(enemy.CurrentRagdollHelper.ragdolled);
        Engine.Step(10);
        shield.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());   // caught on its way back
        Assert.False(shield.Thrown);
        Assert.Equal(arm, shield.transform.parent);
        Assert.Empty(Engine.Exceptions);
    }

    static Text Label(Component parent)
    {
        // Adds a Text child to fill one of a window's label fields.
        var text = new GameObject("Text").AddComponent<Text>();
        text.transform.SetParent(parent.transform, false);
        return text;
    }

    CharLife Dying()
    {
        // Registers both windows as prefabs before the build, since the controller is handed them
        // as its questing and success windows.
        var window = CharacterScene.Prefab("SecondChanceWindow", () =>
        {
            var w = new GameObject("SecondChanceWindow").AddComponent<SecondСhanceDeathWindow>();
            w.timeLost = Label(w);
            w.countAid = Label(w);
            w.countEnergy = Label(w);
            w.slider = Label(w).gameObject.AddComponent<Slider>();
            return w.gameObject;
        });
        var tap = CharacterScene.Prefab("TapContinue", () =>
        {
            var w = new GameObject("TapContinue").AddComponent<TapContinueWindow>();
            w.countAid = Label(w);
            w.countEnergy = Label(w);
            return w.gameObject;
        });
        Engine.Build(() =>
        {
            CharacterScene.Level();
            player = CharacterScene.Player(Vector3.zero);
            new GameObject("Ads").AddComponent<AdsManager>();
            new GameObject("UIChanger").AddComponent<UIChanger>();
            // The second-chance offer waits 1 s after death.
            Set(new GameObject("PlayerListner").AddComponent<PlayerListner>(), "_timeBeforeSecondChance", 1f);
            var chance = new GameObject("SecondChance").AddComponent<SecondСhanceDeathController>();
            chance.enable = true;
            // A revival grants 2 aid kits and 1 energy drink.
            chance.countBonusAid = 2;
            chance.countBonusEnergy = 1;
            chance.questing = window;
            chance.success = tap;
        });
        var life = player.GetComponent<CharLife>();
        // The player's object is kept after death so it can be revived.
        life.destroyGOAfterDeath = false;
        Engine.Step(2);
        life.TakeDamage(500);   // a fatal blow
        Engine.Step(51);        // the offer comes a second later
        return life;
    }

    [Fact]
    public void SecondChance_VideoWatched_RevivesPlayerWithBonus()
    {
        var life = Dying();
        var window = SecondСhanceDeathWindow.Instance;
        // The open offer pauses the game at time scale 0 and shows the bonus of 2 kits.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("2", window.countAid.text);
        window.Click_RV();   // the video button; the video plays to the end
        Engine.Step(1);
        Assert.Equal(100, life.CurrentHealth);
        Assert.Equal(2, player.GetComponent<CharInventory>().AidKit);
        Assert.Equal(1, player.GetComponent<CharInventory>().EnergyDrink);
        // The offer window is destroyed and the tap-to-continue window replaces it, still paused,
        // until ClosePanel sets the time scale back to 1.
        Assert.True(window == null);
        var tap = TapContinueWindow.Instance;
        Assert.Equal("2", tap.countAid.text);
        Assert.Equal("1", tap.countEnergy.text);
        Assert.Equal(0, Time.timeScale);
        tap.ClosePanel();
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SecondChance_CountdownRunsOut_EndsLevelWithReplayThatRevives()
    {
        // Both prefabs are registered so that loading them by name returns an object.
        Engine.RegisterPrefab("AchievementUI", () => new GameObject("AchievementUI"));
        Engine.RegisterPrefab("AppUsers", () => new GameObject("AppUsers"));
        // Starts with no rewarded video marked as shown.
        UserProfile.RewardedVideoShowed = false;
        GameMenu menu = null;
        Engine.Build(() =>
        {
            menu = new GameObject("GameMenu").AddComponent<Canvas>().gameObject.AddComponent<GameMenu>();
            // All panels share one object, and one replay is on offer.
            menu.gamePanel = menu.pausePanel = menu.endPanel = menu.userPanel = new GameObject("Panel");
            menu.loadingPanel = menu.replayRequestPanel = menu.replayDonePanel = menu.RewardedVideoButton = new GameObject("Panel");
            menu.addReplaysAmount = 1;
        });
        var life = Dying();
        Assert.True(SecondСhanceDeathWindow.Instance != null);
        Engine.Step(170);   // 5 s counted down at 30 ms a frame
        Assert.True(SecondСhanceDeathWindow.Instance == null);
        // When the countdown runs out, the offer closes and the menu asks for a replay while the
        // player is still dead.
        Assert.Equal(GameMenu.State.ReplayRequest, menu.state);
        Assert.Equal(0, life.CurrentHealth);
        menu.RVButton_OnClick();   // a replay paid with a video
        // Paying for the replay moves the menu to ReplayDone and restores health to 100.
        Assert.Equal(GameMenu.State.ReplayDone, menu.state);
        Assert.Equal(100, life.CurrentHealth);
        Assert.Empty(Engine.Exceptions);
    }
}
