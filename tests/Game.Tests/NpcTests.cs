/*
 * Runs NPC behaviour frame by frame through the engine and checks what the player would see. A
 * passer-by spawns ahead of the camera, gets a health bar that follows it, and the bar is handed
 * on when the walker is despawned. Faction relations decide who flees and who attacks after a hit,
 * and a hit can come from an object without CharLife. Each test builds its scene in Engine.Build,
 * advances with Engine.Step and ends by asserting that no exception was logged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NpcTests : GameTest
{
    [Fact]
    public void Npcs_PedestrianSpawnsAheadWithHealthBarAndGoesWhenFar()
    {
        CharacterScene.Pedestrians();
        // Healthbars instantiates this prefab for each character; its Image is the fill that
        // damage shrinks and that a hit makes visible.
        var barPrefab = CharacterScene.Prefab("Bar", () =>
        {
            var bar = new GameObject("Bar").AddComponent<HealthbarA>();
            bar.healthbar = bar.gameObject.AddComponent<Image>();
            return bar.gameObject;
        });
        QualitySettings.SetQualityLevel(0);
        Camera cam = null;
        Healthbars bars = null;
        Engine.Build(() =>
        {
            cam = CharacterScene.Level();
            CharacterScene.Player(Vector3.zero);
            var people = new GameObject("Passers-by").AddComponent<FootPassangersGenerator>();
            people.enableOnStart = true;
            people.limit = 3;
            // With both levels at zero, the test expects exactly one plain walker, in the Neutral
            // state.
            Set(people, "_criminalLevel", 0f);
            Set(people, "_copsLevel", 0f);
            bars = new GameObject("Healthbars").AddComponent<Healthbars>();
            bars.goPrefab = barPrefab;
            // This is the bar's offset from its character: the walker at (0, 0, 100) gets its bar
            // at (0, 2, 100).
            Set(bars, "deltaAlive", Vector3.up * 2);
        });
        var spawned = new List<CharLife>();
        // Subscribed after Build, so the list collects the NPCs spawned during the steps that
        // follow.
        NPCEventMaster.Instance.OnNPCSpawned += spawned.Add;
        Engine.Step(50);
        var walker = Assert.Single(spawned);   // limit 3, less the player, less one
        Assert.True(new Vector3(0, 0, 100) == walker.transform.position);   // spawnDistance ahead of the camera
        Assert.Equal(AICharacterState.Neutral, walker.GetComponent<AICharacter>().CurrentState);
        var bar = bars.GetComponentInChildren<HealthbarA>();
        Assert.Equal(walker, bar.dObj);
        Assert.True(new Vector3(0, 2, 100) == bar.transform.position);
        walker.TakeDamage(20);
        // The fill is remaining health over full health: 20 damage leaves 80 of 100, so 0.8.
        Assert.Equal(0.8f, bar.healthbar.fillAmount, 3);
        Assert.Equal(1, bar.healthbar.color.a);   // shown on a hit
        cam.transform.position = new Vector3(0, 0, -200);   // the walker falls far behind
        Engine.Step(40);
        Assert.True(walker == null);
        // With the camera at z = -200, the next walker spawns 100 ahead of it at z = -100, and the
        // reused bar stands 2 above that.
        Assert.True(new Vector3(0, 2, -100) == bar.transform.position);   // the bar serves the next one
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Npcs_FactionRelations_DecideWhoFightsAndWhoFlees()
    {
        // The relations come from the shipped asset, Resources/FractionMap.json.
        AICharacter victim = null, bystander = null, thug = null, mate = null;
        Engine.Build(() =>
        {
            CharacterScene.Level();
            victim = CharacterScene.Npc("Victim", Vector3.zero, CharacterFraction.StandartNPC);
            bystander = CharacterScene.Npc("Bystander", new Vector3(5, 0, 0), CharacterFraction.StandartNPC);
            thug = CharacterScene.Npc("Thug", new Vector3(0, 0, 1), CharacterFraction.Enemy);
            mate = CharacterScene.Npc("Mate", new Vector3(-5, 0, 0), CharacterFraction.Enemy);
        });
        // Two steps run first, so the NPCs are set up before the hit lands.
        Engine.Step(2);
        // The thug is passed as the attacker. The assertions show the victim's faction fleeing
        // from it and the thug's faction turning on the victim, while the thug itself stays
        // neutral.
        victim.GetComponent<CharLife>().TakeDamage(10, thug.gameObject);

        Assert.Equal(AICharacterState.Escape, victim.CurrentState);
        Assert.Equal(AICharacterState.Escape, bystander.CurrentState);
        Assert.Equal(thug.transform, bystander.AttackTarget);
        Assert.Equal(AICharacterState.Attack, mate.CurrentState);
        Assert.Equal(victim.transform, mate.AttackTarget);
        Assert.Equal(AICharacterState.Neutral, thug.CurrentState);
        Engine.Step(10);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Npcs_HelpingAlly_LetsACarHurtABystander()
    {
        AICharacter walker = null;
        Engine.Build(() =>
        {
            CharacterScene.Level();
            CharacterScene.Player(Vector3.zero);
            Set(CharacterScene.Npc("Ally", Vector3.right, CharacterFraction.StandartNPC).gameObject.AddComponent<Ally>(), "_isHelpingAttack", true);
            walker = CharacterScene.Npc("Walker", new Vector3(0, 0, 10), CharacterFraction.StandartNPC);
        });
        Engine.Step(2);
        var life = walker.GetComponent<CharLife>();
        life.TakeDamage(30, new GameObject("Car"));   // a car has no CharLife
        // 30 damage from 100 leaves 70; the main check is that an attacker with no CharLife, near
        // a helping ally, raises no exception.
        Assert.Equal(70, life.CurrentHealth);
        Assert.Empty(Engine.Exceptions);
    }
}
