/*
 * Tests the event-quest system and the side jobs by building small scenes from registered prefabs,
 * stepping the engine frame by frame and checking event counts, UI and PlayerPrefs. The first test
 * fixes the adapter's cooldown through its private fields and counts the start and end events
 * across two cooldowns. The second spawns a bomb quest and fires its trigger by hand, then spawns
 * it again and fails it by moving the player away. The third runs JobsGenerator through one timed
 * job, the rating penalty, the rating restore and the next job offer.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static QuestScene;

public class EventQuestTests : QuestTest
{
    [Fact]
    public void EventQuests_AfterTheCooldownTheSystemLooksForAPoint_QuestButtonMovesAsideAndBack()
    {
        Build(Prefab("Quest1"));
        RectTransform button = null;
        Engine.Build(() =>
        {
            Player();
            var adapter = new GameObject("EventQuests", typeof(EventQuestSystem)).AddComponent<QuestSystemAdapter>();
            // Setting the minimum and the maximum to the same 6 s makes the wait exact. At the 50
            // steps per second implied by the job test, 330 steps are 6.6 s.
            Set(adapter, "_coolDownToEventMinimum", 6f);
            Set(adapter, "_coolDownToEventMaximum", 6f);
            button = new GameObject("QuestButtonPanel", typeof(RectTransform), typeof(QuestButtonHider)).GetComponent<RectTransform>();
        });
        int starts = 0, ends = 0;
        var events = Object.FindObjectOfType<QuestSystemAdapter>();
        // The handlers are attached after Build, so only events from the following steps are
        // counted.
        events.OnStartEventQuestSystem += () => starts++;
        events.OnEndEventQuestSystem += () => ends++;
        Engine.Step(330);   // no event point is near the player (the physics stand-in finds none)
        Assert.Equal(1, starts);
        Assert.Equal(1, ends);
        Assert.Equal(90f, button.anchoredPosition.x);
        // The extra 300 steps bring the total to 12.6 s, past a second 6 s cooldown.
        Engine.Step(300);   // the next cooldown tries again
        Assert.Equal(2, starts);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EventQuest_BombDefusedPaysReward_PlayerLeavingFailsIt()
    {
        // Registered before BombEvent, because the BombEvent factory loads Bomb through
        // Resources.Load.
        Engine.RegisterPrefab("Bomb", () => new GameObject("Bomb", typeof(BoxCollider), typeof(EQI_DufuseBomb)));
        Engine.RegisterPrefab("BombEvent", () =>
        {
            var e = new GameObject("BombEvent").AddComponent<EventQuestBase>();
            e.EventQuestItemList = new EventQuestItem[] { ((GameObject)Resources.Load("Bomb")).GetComponent<EventQuestItem>() };
            return e.gameObject;
        });
        var prefab = ((GameObject)Resources.Load("BombEvent")).GetComponent<EventQuestBase>();
        GameObject player = null;
        Engine.Build(() => player = Player());
        int ended = 0;
        // Placed 30 units along x from the player, close enough that the quest does not fail at
        // once.
        var quest = Object.Instantiate(prefab, new Vector3(30, 0, 0), Quaternion.identity);   // as the system places it at a point
        quest.OnEndQuest += () => ended++;
        Engine.Step(50);
        // Calls the trigger handler directly with the player's collider, so no physics contact is
        // needed.
        Object.FindObjectOfType<EQI_DufuseBomb>().SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Engine.Step();
        Assert.Equal(1, ended);
        // Unity's overloaded == is true once the component has been destroyed, which Assert.Null
        // would not detect.
        Assert.True(quest == null);
        // The prefs file is new for each test, so these are exactly the reward from one defused
        // bomb.
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerXP"));

        quest = Object.Instantiate(prefab, new Vector3(30, 0, 0), Quaternion.identity);
        Engine.Step(5);
        // Taking the player 300 units away fails the quest. The bomb is removed and the gold is
        // still 100, so failing pays nothing.
        player.transform.position = new Vector3(300, 0, 0);
        Engine.Step();
        Assert.True(quest == null);
        Assert.Null(Object.FindObjectOfType<EQI_DufuseBomb>());
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SideJobs_UnfinishedJobLowersTheRating_RewardedVideoHalvesIt()
    {
        // Written before Build so the generator reads it at startup, as the "-5" check right after
        // Build shows.
        PlayerPrefs.SetInt("SuperManRating", -5);
        Engine.RegisterPrefab("Job", () => new GameObject("Job", typeof(Rigidbody)));
        JobsGenerator jobs = null;
        Engine.Build(() =>
        {
            new GameObject("Analytics").AddComponent<AdsManager>();
            new GameObject("WayA").AddComponent<CarWayPoint>().list_otm.Add(new GameObject("WayB").AddComponent<CarWayPoint>());
            jobs = new GameObject("Jobs").AddComponent<JobsGenerator>();
            Go("Spot", jobs.gameObject);
            var job = ((GameObject)Resources.Load("Job")).transform;
            // Only the second entry is spawned, and it shows up under Instantiate's "Job(Clone)"
            // name.
            jobs.prefs = new[] { new GameObject("DestroyEnemies").transform, job };   // the first is not offered
            jobs.messageDestrEnems = Ui<Text>("Message", null).transform;
            jobs.messageRatingProblem = new GameObject("RatingProblem").transform;
            jobs.progress = Ui<Image>("Progress", null);
            jobs.ratingText = Ui<Text>("Rating", null);
            jobs.imageRat = Ui<Image>("RatingImage", null);
        });
        Assert.Equal("-5", jobs.ratingText.text);
        Engine.Step();
        Assert.True(jobs.messageDestrEnems.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Job(Clone)"));
        // 5000 steps fill half of the 200 s timer, so the job timer runs at 50 steps per second.
        Engine.Step(5000);
        Assert.Equal(0.5f, jobs.progress.fillAmount, 2);
        Engine.Step(5001);   // the 200 s are over
        Assert.Null(GameObject.Find("Job(Clone)"));
        Assert.False(jobs.messageDestrEnems.gameObject.activeSelf);
        Assert.Equal(-6, PlayerPrefs.GetInt("SuperManRating"));
        Assert.Equal("-6", jobs.ratingText.text);

        // PromoLook halves the rating, so -6 becomes -3, and hides the rating-problem message.
        jobs.PromoLook();
        Assert.Equal(-3, PlayerPrefs.GetInt("SuperManRating"));
        Assert.Equal("-3", jobs.ratingText.text);
        Assert.False(jobs.messageRatingProblem.gameObject.activeSelf);
        // At 50 steps per second, 2510 steps are just over 50 s.
        Engine.Step(2510);   // a new job after 50 s without one
        Assert.NotNull(GameObject.Find("Job(Clone)"));
        Assert.Empty(Engine.Exceptions);
    }
}
