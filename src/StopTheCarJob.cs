/*
 * Spawns an AI car at a randomly chosen CarWayPoint and completes the quest once that car has
 * nearly stopped within 30 units of the main camera. Start sets up the car, its RCC AI controller
 * and a map marker, and Update watches its speed. OnDestroy removes the marker if the car still
 * exists.
 */
using UnityEngine;

public class StopTheCarJob : MonoBehaviour {

	public Transform car;
    Transform curJob;
    Rigidbody rbCar;

    // Use this for initialization
    void Start () {
        CarWayPoint[] allPoints = (CarWayPoint[])FindObjectsOfType(typeof(CarWayPoint));
        int rnd = Random.Range(0, allPoints.Length - 1);
        CarWayPoint currentPoint = allPoints[rnd];

        curJob = Instantiate(car, currentPoint.transform.position, new Quaternion());
        // Faces the first linked point of the chosen waypoint, so the forward push below moves
        // toward it.
        curJob.LookAt(currentPoint.list_otm[0].transform.position);

        var rcc = curJob.gameObject.AddComponent<RCC_AICarController>();
        var rcc_car = curJob.gameObject.GetComponent<RCC_CarControllerV3>();
        rcc_car.canControl = true;
        rcc.limitSpeed = true;
        rcc.maximumSpeed = 100f;
        rcc.nextWaypointPassRadius = 3;
        rcc.sideRayLength = 3;
        rcc.tightRayLength = 5;
        rcc.wideRayLength = 5;
        // The AI target is the spawn point itself.
        rcc.SetTarget(currentPoint.transform);
        if (!rcc_car.engineRunning)
            StartCoroutine(rcc_car.StartEngine());

        // The initial speed is 10 units per second along the facing direction.
        curJob.GetComponent<Rigidbody>().velocity = curJob.forward * 10f;

        curJob.gameObject.AddComponent<IndicateObjOnMap>();
        rbCar = curJob.GetComponent<Rigidbody>();
    }

    void OnDestroy()
    {
        if (curJob)
        {
            Destroy(curJob.gameObject.GetComponent<IndicateObjOnMap>());
        }
    }

    void Update()
    {
        // Counts as stopped below 0.5 units per second within 30 units of the camera; for example,
        // a car at 0.3 and 20 units away qualifies.
        if (rbCar.velocity.magnitude < 0.5f &&
            Vector3.Distance(curJob.position, Camera.main.transform.position) < 30)
        {
            // While the car lingers during its 3-second delayed destroy, this check can pass again
            // on later frames.
            GetComponent<BaseQuest>().Completed(true);
            curJob.GetComponent<RCC_AICarController>().enabled = false;
            Destroy(curJob.gameObject, 3f);
        }
    }
}
