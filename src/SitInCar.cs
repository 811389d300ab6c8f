/*
 * Guides the player to drive this object to nextPoint and completes the current BaseQuest when it
 * comes within 5 units. Awake detaches it from its parent so it moves on its own. Each frame, the
 * map marker points at nextPoint while the player drives this object and back at the object
 * otherwise.
 */
using UnityEngine;

public class SitInCar : MonoBehaviour {
    public Transform nextPoint;

    // Use this for initialization
    void Awake () {
        transform.SetParent(null);

    }

    

    // Update is called once per frame
    void Update () {
        // This object counts as driven when it is the car the active RCC camera follows.
        if (GetComponent<IndicateObjOnMap>() != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>() != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().enabled &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == transform.GetInstanceID())
        {
            GetComponent<IndicateObjOnMap>().externalTarget = nextPoint;
        }
        else if (GetComponent<IndicateObjOnMap>() != null)
        {
            // Runs only when IndicateObjOnMap is present.
            GetComponent<IndicateObjOnMap>().externalTarget = transform;
        }

        // The distance is checked whether or not the player is driving; the component removes
        // itself after reporting, so completion fires once.
        if (Vector3.Distance(nextPoint.position,transform.position) < 5)
        {
            FindObjectOfType<BaseQuest>().Completed(true);
            Destroy(GetComponent<SitInCar>());
        }
    }
}
