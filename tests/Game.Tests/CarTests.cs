/*
 * Tests the car code in three scenes: a player getting into a car, steering it and getting out; a
 * traffic car driven by a spawned NPC until a truck wrecks it; and the parked-car pools. Car
 * builds the same car both for scenes and as a prefab, and Street lays out the level with a
 * passer-by generator and one walker. Every test builds its scene inside Engine.Build and then
 * advances frames with Engine.Step. Each test ends by requiring Engine.Exceptions to be empty, so
 * a component that throws on any frame fails the test even when every assert passes.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class CarTests : GameTest
{
    /// <summary>The generator's own loop finds road points by casting down at the ground, which the plain physics never hits.</summary>
    class Traffic : TrafficCarsGenerator
    {
        /// <summary>
        /// Exposes the protected spawn so a test can place a car at a chosen transform; the flag
        /// that tells whether the car was new or reused is discarded.
        /// </summary>
        public Transform SpawnAt(Transform point) { bool fresh; return SpawnNewObject(point, out fresh); }
    }

    static GameObject Car()
    {
        // Each car gets a 1500 kg body, a collider, health, the controller and the vehicle
        // adapter. Its CarSeatsSystem sits on a child named Seats, and the tests reach it with
        // GetComponentInChildren, so it must stay under the car.
        var car = new GameObject("Car");
        car.AddComponent<Rigidbody>().mass = 1500;
        car.AddComponent<BoxCollider>();
        car.AddComponent<CarLife>();
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<GTAVehicleAdapter>();
        new GameObject("Seats").AddComponent<CarSeatsSystem>().transform.SetParent(car.transform, false);
        return car;
    }

    static void Street()
    {
        // Adds the level's fixed objects, the passer-by generator and one walker at (50, 0, 50),
        // well clear of the car at the origin.
        CharacterScene.Level();
        new GameObject("Passers-by").AddComponent<FootPassangersGenerator>();
        CharacterScene.Npc("Walker", new Vector3(50, 0, 50), CharacterFraction.StandartNPC);
    }

    [Fact]
    public void Cars_PlayerGetsInSteersAndGetsOut()
    {
        GTAThirdPersonCharacter player = null;
        GameObject car = null;
        Engine.Build(() =>
        {
            Street();
            car = Car();
            player = CharacterScene.Player(new Vector3(-1.5f, 0, 0));   // at the driver's door
            // The player faces +x, toward the car at the origin. Two frames later the car-enter
            // button must already be active.
            player.transform.forward = Vector3.right;
        });
        Engine.Step(2);
        Assert.True(PlayerState.Instance.isCarEnterBtnActive);
        // A single Submit press starts getting in. The 80 frames give the player time to end up as
        // the seated driver, with a kinematic body.
        CrossPlatformInputManager.SetButtonDown("Submit");
        Engine.Step(80);
        var seats = car.GetComponentInChildren<CarSeatsSystem>();
        Assert.Equal(player.transform, seats.HumanDriver);
        Assert.Equal(CharSitInCarController.CharState.sitting, player.SitInCarController.CurState);
        Assert.True(player.M_Rigidbody.isKinematic);

        // Full left and full forward must reach the controller as steer -1 and gas 1 within two
        // frames. The axes are reset to 0 afterwards so they cannot leak into the exit that
        // follows.
        Input.SetAxis("Horizontal", -1);
        Input.SetAxis("Vertical", 1);
        Engine.Step(2);
        Assert.Equal(-1, car.GetComponent<RCC_CarControllerV3>().steerInput);
        Assert.Equal(1, car.GetComponent<RCC_CarControllerV3>().gasInput);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);

        // Submit again gets the player out: the seat empties, the sit controller is destroyed (so
        // Unity's == null holds), and the body and capsule are live again.
        CrossPlatformInputManager.SetButtonDown("Submit");
        Engine.Step(80);
        Assert.Null(seats.HumanDriver);
        Assert.True(player.SitInCarController == null);
        Assert.False(player.M_Rigidbody.isKinematic);
        Assert.True(player.m_Capsule.enabled);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Cars_TrafficCar_DrivenByNpcUntilWreckedThenExplodes()
    {
        // Prefabs are registered before Engine.Build so the generator and the car can load them.
        // The car prefab comes from Car, and smoke and explosion prefabs are hung on its CarLife.
        CharacterScene.Pedestrians();
        var prefab = CharacterScene.Prefab("Car", Car).GetComponent<CarLife>();
        prefab.smoke = CharacterScene.Prefab("Smoke", () => new GameObject("Smoke")).transform;
        prefab.explosion = CharacterScene.Prefab("Explosion", () => new GameObject("Explosion").AddComponent<ExplosionDamage>().gameObject).transform;
        Traffic traffic = null;
        Collider truck = null;
        Engine.Build(() =>
        {
            Street();
            traffic = new GameObject("Traffic").AddComponent<Traffic>();
            traffic.prefabs = new[] { prefab.transform };
            // A 20000 kg truck moving at 10 along x; the wreck collision below names it as the
            // other collider.
            truck = new GameObject("Truck").AddComponent<BoxCollider>();
            var body = truck.gameObject.AddComponent<Rigidbody>();
            body.mass = 20000;
            body.velocity = new Vector3(10, 0, 0);
        });
        // Once one frame has run after the build, the car is spawned by hand at a road point at
        // (0, 0, 20).
        Engine.Step(1);
        var road = new GameObject("Road").transform;
        road.position = new Vector3(0, 0, 20);
        var car = traffic.SpawnAt(road);
        Engine.Step(5);

        // Five frames after spawning, the driver seat must hold an NPC in the driving state, and
        // the car's velocity must be exactly (0, 0, 10).
        var seats = car.GetComponentInChildren<CarSeatsSystem>();
        var driver = seats.HumanDriver.GetComponent<AICharacter>();
        Assert.Equal(AICharacterState.DrivingCar, driver.CurrentState);
        Assert.True(new Vector3(0, 0, 10) == car.GetComponent<Rigidbody>().velocity);
        var engine = car.GetComponent<RCC_CarControllerV3>();
        Assert.Equal(1, engine.gasInput);   // the driver heads down the road
        Assert.True(engine.engineRunning);

        // The collision, naming the truck in its contact, is sent straight to the car. It must
        // drop health to 0 at once and leave a smoke clone under the car.
        car.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { otherCollider = truck } } });
        Assert.Equal(0, car.GetComponent<CarLife>().CurrentHealth);
        Assert.NotNull(car.Find("Smoke(Clone)"));
        Engine.Step(110);
        Assert.True(seats == null);   // nobody can get into a wreck
        Assert.True(driver != null);  // the driver climbed out in time
        Assert.Equal(AICharacterState.Neutral, driver.CurrentState);
        // After another 100 frames the wreck must be destroyed, with an explosion clone left in
        // the scene.
        Engine.Step(100);
        Assert.True(car == null);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));

        var healthy = Car();   // no smoke prefab; hidden by a pool, it is kept
        Engine.Step(1);
        // Deactivating the car must not destroy it; the frame that follows checks it still exists.
        healthy.SetActive(false);
        Engine.Step(1);
        Assert.True(healthy != null);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Cars_ParkedCarsGenerator_PoolsEachPrefabHidden()
    {
        // Three prefabs with distinct names, so each pool's clones can be told apart by name.
        var names = new[] { "Sedan", "Van", "Pickup" };
        var prefabs = System.Array.ConvertAll(names, n => CharacterScene.Prefab(n, () => new GameObject(n)).transform);
        EmptyCarsGenerator parked = null;
        // The pools are filled on the first frame, and pollObjects is indexed in the order of
        // prefabs.
        Engine.Build(() => (parked = new GameObject("Parked").AddComponent<EmptyCarsGenerator>()).prefabs = prefabs);
        Engine.Step(1);
        for (int p = 0; p < names.Length; p++)   // the default limit of 7 for each prefab
            Assert.Equal(7, parked.pollObjects[p].Count(car => car.name == names[p] + "(Clone)" && !car.gameObject.activeSelf));
        Assert.Empty(Engine.Exceptions);
    }
}
