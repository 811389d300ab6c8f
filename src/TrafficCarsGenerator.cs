/*
 * Extends Generator so that each spawned traffic car is made drivable, pushed forward at 10 units
 * per second, given a random NPC driver if it has none, and announced through TrafficEventMaster.
 * The base class places the car, and the other overrides only pass through to it.
 */
using System.Collections;
using UnityEngine;

public class TrafficCarsGenerator : Generator
{
    public float maxSpeed = 60;
    public int accuracy = 1;

    protected override void Start()
    {
        base.Start();
    }

    protected override Transform SpawnNewObject(Transform point, out bool isInstance)
    {
        var car = base.SpawnNewObject(point, out isInstance);
        RCC_CarControllerV3 car_cont = car.gameObject.GetComponent<RCC_CarControllerV3>();
        car_cont.canControl = true;
        // The car starts with velocity along its forward axis, so it joins traffic already moving
        // instead of from rest.
        car.GetComponent<Rigidbody>().velocity = car.forward * 10;
        AddRandomHumanDriverInCar(car);
        if (TrafficEventMaster.Instance.OnCarSpawned != null)
        {
            TrafficEventMaster.Instance.OnCarSpawned(car.GetComponent<CarLife>());
        }
        return car;
    }
    private void AddRandomHumanDriverInCar(Transform car)
    {
        CarSeatsSystem seatsSystem = car.GetComponentInChildren<CarSeatsSystem>();
        // Both front doors are set closed before a driver is added, and a door that is already
        // closed is left as it is.
        if (seatsSystem.DriverDoor)
        {
            seatsSystem.DriverDoor.IsOpened = false;
        }
        if (seatsSystem.DriverPassangerDoor)
        {
            seatsSystem.DriverPassangerDoor.IsOpened = false;
        }
        // A car that already has a driver keeps it, so this method gives each car at most one NPC
        // driver.
        if (seatsSystem.HumanDriver != null)
        {
            return;
        }
        // The NPC is created far off at 5000, 5000, 5000, and SitInCar then places it in this car.
        var takerTransform = Instantiate(NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers), new Vector3(5000f, 5000f, 5000f), new Quaternion());
        var taker = takerTransform.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        taker.SitInCar(car, true);

    }
    protected override IEnumerator SpawnObjects()
    {
        return base.SpawnObjects();
    }
    public override void StartGenerate()
    {
        base.StartGenerate();
    }
    public override void StopGenerate()
    {
        base.StopGenerate();
    }
}
