/*
 * Starts a race when the player's car enters this trigger. It moves the map marker to the finish
 * point, enables the finish collider, and spawns an opponent car with an RCC AI controller aimed
 * at the finish. The opponent is stored in the static carEnemInst so QuestRaceFinishPoint can
 * recognise it, and this component removes itself three seconds later.
 */
using UnityEngine;

public class QuestRaceStartPoint : MonoBehaviour {

    public Transform enemieCarPref;
    /// <summary>
    /// Static, so only one opponent is tracked at a time and a later race overwrites it.
    /// </summary>
    public static Transform carEnemInst;
    public Transform finish_point;

    /// <summary>
    /// Prevents re-triggering during the three seconds before this component is destroyed.
    /// </summary>
    bool isStarted;

	// Use this for initialization
	void Start () {
        isStarted = false;
        
    }
	
	void OnTriggerEnter (Collider c) {
        if (!isStarted && 
            Camera.main.transform.root.GetComponent<RCC_Camera>() != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().enabled &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID())
        {
            isStarted = true;
            GetComponent<IndicateObjOnMap>().enabled = false;
            finish_point.GetComponent<IndicateObjOnMap>().enabled = true;

            // Enabling the finish collider here lets QuestRaceFinishPoint react from this point
            // on.
            finish_point.GetComponent<Collider>().enabled = true;

            Transform t = Instantiate(enemieCarPref, transform.position, transform.rotation);

            var rcc = t.gameObject.AddComponent<RCC_AICarController>();
            var rcc_car = t.gameObject.GetComponent<RCC_CarControllerV3>();
            rcc_car.canControl = true;
            // The AI is capped at speed 100 and targets the finish transform directly.
            rcc.limitSpeed = true;
            rcc.maximumSpeed = 100f;
            rcc.nextWaypointPassRadius = 3;
            rcc.sideRayLength = 3;
            rcc.tightRayLength = 5;
            rcc.wideRayLength = 5;
            rcc.SetTarget(finish_point);
            if( !rcc_car.engineRunning )
                StartCoroutine(rcc_car.StartEngine());

            // A small forward push of 3 units per second gets the opponent moving.
            t.GetComponent<Rigidbody>().velocity = t.forward *3f;

            carEnemInst = t;

            Destroy(this, 3f);
        }
    }
}
