/*
 * Completes the parent BaseQuest when the player leaves this trigger area, either on foot or in
 * the car the RCC camera follows. The area can optionally be moved to the main camera's position
 * at start.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class LiveAreaJob : MonoBehaviour {
    public bool startCenterInPlayerPos;

    void Start()
    {
        if (startCenterInPlayerPos)
        {
            transform.position = Camera.main.transform.position;
        }
    }

    void OnTriggerExit(Collider c)
    {
        // Leaving on foot counts only while the root's GTAThirdPersonUserControl is enabled.
        if (c.transform.root.GetComponent<GTAThirdPersonUserControl>() != null &&
            c.transform.root.GetComponent<GTAThirdPersonUserControl>().enabled)
        {
            GetComponentInParent<BaseQuest>().Completed(true);
        }

        // The car case matches the camera's player car to the exiting collider's root by instance
        // ID.
        if (Camera.main.transform.root.GetComponent<RCC_Camera>() != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().enabled &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID())
        {
            GetComponentInParent<BaseQuest>().Completed(true);
        }
    }
}
