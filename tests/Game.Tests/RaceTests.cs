/*
 * Runs the racing, taxi and stop-the-car quests in scenes built in code, then checks PlayerPrefs
 * gold and whether the current quest is still in play. Each test builds its quest prefabs and a
 * follow-up prefab, makes the player's car with PlayerCar and accepts the quest. It then fakes
 * trigger messages and physics changes with SendMessage and Engine.Step. CheckpointRace holds the
 * checkpoint race setup that the first two tests share. Every test ends by asserting that Engine
 * recorded no exceptions.
 */
using System;
using Quest.Racing;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using static QuestScene;

public class RaceTests : QuestTest
{
    // The player's car, followed by the RCC camera on the main camera's rig.
    static Collider PlayerCar()
    {
        GameObject car = null;
        // The car, its camera and the event masters are made inside one Engine.Build call, and car
        // is captured from the lambda so it can be returned afterwards.
        Engine.Build(() =>
        {
            car = new GameObject("PlayerCar", typeof(Rigidbody), typeof(BoxCollider), typeof(RCC_CarControllerV3), typeof(CarLife));
            var cam = new GameObject("Main Camera", typeof(Camera)).AddComponent<RCC_Camera>();
            cam.tag = "MainCamera";
            cam.playerCar = car.transform;
            // TrafficEventMaster is built here, and the taxi test later reaches it through
            // TrafficEventMaster.Instance.
            new GameObject("Masters", typeof(NPCEventMaster), typeof(TrafficEventMaster));
        });
        // The car is returned as its Collider because the tests pass it as the argument of
        // OnTriggerStay and OnTriggerEnter messages.
        return car.GetComponent<Collider>();
    }

    // A checkpoint race with its countdown timer; needToFinish false leaves the quest to something else.
    static BaseQuest CheckpointRace(bool needToFinish = true)
    {
        // Assigning a new instance to this static event gives each race a fresh one, so listeners
        // added while an earlier test ran are not kept.
        GetCheckPoint.OnEvenetTriggerEnter = new GetCheckPoint.EvenTriggerEnter();
        // q is the root GameObject of the race quest prefab; RaceGame, its audio source and all
        // the race UI hang from it.
        return Prefab("Race", q =>
        {
            var race = q.AddComponent<RaceGame>();
            race.needToFinish = needToFinish;
            Ui<Text>("Timer", q).gameObject.AddComponent<RaceTimer>();
            race.OnStartRace = new UnityEngine.Events.UnityEvent();
            race.audioSource = q.AddComponent<AudioSource>();
            // No rival cars are listed, and the first test expects the position text to read 1/1
            // once the race starts.
            race.carsInRace = new GameObject[0];
            // _positionText is assigned through Set with its name given as a string, unlike the
            // other fields, which are set directly.
            Set(race, "_positionText", Ui<Text>("Position", q));
            race.goCheckPoints = Go("Points", q);
            // Three checkpoints, P0 to P2, are made in child order under Points, so the tests'
            // checkpoint arrays list them in that order and index 2 is the last one.
            for (int i = 0; i < 3; i++)
                Go("P" + i, race.goCheckPoints, typeof(MeshRenderer), typeof(SphereCollider), typeof(IndicateObjOnMap), typeof(GetCheckPoint));
            var start = Go("Start", q, typeof(IndicateObjOnMap), typeof(AudioSource)).AddComponent<StartRacing>();
            Go("Mesh", start.gameObject, typeof(MeshRenderer));
            start.enabled = false;
            start.audioSource = start.GetComponent<AudioSource>();
            start.textTime = Ui<Text>("Countdown", q);
            start.textTimePosition = Ui<RectTransform>("CountdownPlace", q);
            // The countdown is tied to P0, the first child of Points.
            start.firstGetCheckPoint = race.goCheckPoints.transform.GetChild(0).GetComponent<GetCheckPoint>();
        });
    }

    [Fact]
    public void Racing_CountdownThenCheckpointsInOrder_WinsTheRace()
    {
        // The prefab is kept so its questType can be checked after Build.
        var prefab = CheckpointRace();
        Build(prefab, Prefab("Quest2"));
        Assert.Equal(BaseQuest.QuestType.racing, prefab.questType);
        var car = PlayerCar();
        var quest = Accept();
        // OnTriggerStay with the car's collider stands for the car waiting at the start marker;
        // from then on the car is held kinematic.
        quest.GetComponentInChildren<StartRacing>().SendMessage("OnTriggerStay", car);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);   // held on the start line
        // 260 steps let the countdown run out: the car is kinematic before them and free after
        // them.
        Engine.Step(260);
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("1/1", quest.transform.Find("Position").GetComponent<Text>().text);

        var points = quest.GetComponentsInChildren<GetCheckPoint>();
        points[2].SendMessage("OnTriggerEnter", car);   // skipping checkpoints does not finish
        Engine.Step();
        // CurQuestInGame stays true, so entering only the last checkpoint neither wins nor ends
        // the quest.
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);
        // Entering P0, P1 and P2 in order wins the race, and one Step lets the quest end and pay
        // 300 gold.
        foreach (var p in points) p.SendMessage("OnTriggerEnter", car);
        Engine.Step();
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(300, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Racing_WonWithoutFinishingTheQuest_StopsTheTimer()
    {
        // With needToFinish false, the race does not close the quest.
        Build(CheckpointRace(needToFinish: false), Prefab("Quest2"));
        var car = PlayerCar();
        var quest = Accept();
        quest.GetComponentInChildren<StartRacing>().SendMessage("OnTriggerStay", car);
        Engine.Step(260);
        // All three checkpoints are entered in order, which wins the race but leaves the quest
        // running.
        foreach (var p in quest.GetComponentsInChildren<GetCheckPoint>()) p.SendMessage("OnTriggerEnter", car);
        Engine.Step(110 * 50);   // past the timer's 100 s
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);   // the won race is not lost on time
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RaceStartAndFinishPoints_RivalArrivesFirst_QuestFails()
    {
        // The registered Rival has no RCC_AICarController, yet the test reads one from the spawned
        // copy, so the start point is expected to give it one.
        Engine.RegisterPrefab("Rival", () => new GameObject("Rival", typeof(Rigidbody), typeof(BoxCollider), typeof(RCC_CarControllerV3)));
        Build(Prefab("Race", q =>
        {
            var finish = Go("Finish", q, typeof(IndicateObjOnMap), typeof(BoxCollider), typeof(QuestRaceFinishPoint));
            finish.GetComponent<Collider>().enabled = false;
            var start = Go("Start", q, typeof(IndicateObjOnMap), typeof(QuestRaceStartPoint)).GetComponent<QuestRaceStartPoint>();
            start.finish_point = finish.transform;
            start.enemieCarPref = ((GameObject)Resources.Load("Rival")).transform;
        }), Prefab("Quest2"));
        var car = PlayerCar();
        var quest = Accept();
        // Entering the start point spawns the rival, which QuestRaceStartPoint exposes through its
        // static carEnemInst.
        quest.transform.Find("Start").SendMessage("OnTriggerEnter", car);
        var rival = QuestRaceStartPoint.carEnemInst;
        // The rival's AI is aimed at the same Finish transform that was given to
        // start.finish_point.
        Assert.Equal(quest.transform.Find("Finish"), rival.GetComponent<RCC_AICarController>().target);
        // The rival's collider, not the player's, reaches the finish first.
        quest.transform.Find("Finish").SendMessage("OnTriggerEnter", rival.GetComponent<Collider>());
        Engine.Step();
        // Assert.True(rival == null) is used because a destroyed Unity object compares equal to
        // null only through Unity's overloaded == operator.
        Assert.True(rival == null);
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Taxi_RiderBoardsAndIsDroppedAtTheEnd_CompletesQuest_KilledRiderFails()
    {
        // Each taxi prefab has one TaxiJob route from From at x=10 to To at x=100; Taxi1 and Taxi2
        // are both built so that the quest can be accepted twice.
        Func<string, BaseQuest> taxi = name => Prefab(name, q =>
        {
            var job = Go("Taxi", q).AddComponent<TaxiJob>();
            job.positions = new TaxiJob.DataPositions[1];
            job.positions[0] = new TaxiJob.DataPositions { startPosition = Go("From", q), endPosition = Go("To", q) };
            job.positions[0].startPosition.transform.position = new Vector3(10, 0, 0);
            job.positions[0].endPosition.transform.position = new Vector3(100, 0, 0);
        });
        Build(taxi("Taxi1"), taxi("Taxi2"), Prefab("Quest3"));
        Npc(NpcTypes.NpcType.footPassangers);
        var car = PlayerCar().transform;
        GameObject player = null;
        // The player is built inside Engine.Build and then given a CharLife, which OnGetInTheCar
        // takes as its first argument.
        Engine.Build(() => player = Player());
        var life = player.AddComponent<CharLife>();
        Accept();
        TrafficEventMaster.Instance.OnGetInTheCar(life, car.GetComponent<CarLife>());   // as the car seat does
        var rider = Object.FindObjectOfType<AICharacter>();
        Assert.Equal(new Vector3(10, 0, 0), rider.transform.position);
        // Parking the car one unit from the rider is close enough to board them: after a Step the
        // rider's GameObject is inactive.
        car.position = rider.transform.position + Vector3.forward;
        Engine.Step();
        Assert.False(rider.gameObject.activeSelf);   // aboard
        // (100,0,1) is one unit from the route's end at (100,0,0); the rider reappears, the quest
        // ends and 100 gold is paid.
        car.position = new Vector3(100, 0, 1);
        Engine.Step();
        Assert.True(rider.gameObject.activeSelf);
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));

        Accept();
        Engine.Step();
        // The new rider is the AICharacter that is not the first one; killing them with 10000
        // damage fails the quest, so gold stays at 100.
        Array.Find(Object.FindObjectsOfType<AICharacter>(), a => a != rider).GetComponent<CharLife>().TakeDamage(10000);
        Engine.Step();
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StopTheCar_CarStoppedNearThePlayer_CompletesQuest()
    {
        Arrows();
        Engine.RegisterPrefab("Target", () =>
        {
            var car = new GameObject("Target", typeof(Rigidbody), typeof(RCC_CarControllerV3));
            // destroyIsQuestComplete ties the target's removal to the quest's completion, and the
            // end of the test checks both.
            car.AddComponent<TargetArrowCar>().destroyIsQuestComplete = true;
            return car;
        });
        Build(Prefab("Stop", q => q.AddComponent<StopTheCarJob>().car = ((GameObject)Resources.Load("Target")).transform),
            Prefab("Quest2"));
        PlayerCar();
        // WayA at z=20, linked to WayB, gives the target car waypoints to drive along.
        Engine.Build(() =>
        {
            var a = new GameObject("WayA").AddComponent<CarWayPoint>();
            a.transform.position = new Vector3(0, 0, 20);
            a.list_otm.Add(new GameObject("WayB").AddComponent<CarWayPoint>());
        });
        Accept();
        Engine.Step();
        // The car was instantiated from the Target prefab, so it is found by its (Clone) name.
        var target = GameObject.Find("Target(Clone)").GetComponent<Rigidbody>();
        Assert.True(target.GetComponent<RCC_CarControllerV3>().engineRunning);
        Engine.Step(50);
        Assert.True(GTAQuestSystem.inst.CurQuestInGame);   // still driving
        // Zeroing the target's velocity stands for the player having stopped it, and one Step then
        // completes the quest.
        target.velocity = Vector3.zero;
        Engine.Step();
        Assert.False(GTAQuestSystem.inst.CurQuestInGame);
        Assert.True(target == null);   // its arrow takes it away with the quest
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerGold"));
        Assert.Empty(Engine.Exceptions);
    }
}
