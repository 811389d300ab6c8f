/*
 * Decides the race quest when something reaches the finish trigger. The player's car completes it
 * as won, and the opponent car spawned by QuestRaceStartPoint completes it as lost; in both cases
 * the opponent is destroyed.
 */
using UnityEngine;

public class QuestRaceFinishPoint : MonoBehaviour {




    // Use this for initialization
    void Start () {
	
	}
	
    void OnTriggerEnter(Collider c)
    {
        // The player car is identified by matching its root instance ID to the car the active RCC
        // camera follows.
        if (Camera.main.transform.root.GetComponent<RCC_Camera>() != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().enabled &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar != null &&
            Camera.main.transform.root.GetComponent<RCC_Camera>().playerCar.GetInstanceID() == c.transform.root.GetInstanceID())
        {
            if (QuestRaceStartPoint.carEnemInst)
                Destroy(QuestRaceStartPoint.carEnemInst.gameObject);
            
            // Completion goes to the first BaseQuest found in the scene, not to one tied to this
            // object.
            FindObjectOfType<BaseQuest>().Completed(true);
        }

        if (QuestRaceStartPoint.carEnemInst &&
            c.transform.root.GetInstanceID() == QuestRaceStartPoint.carEnemInst.GetInstanceID())
        {
            if (QuestRaceStartPoint.carEnemInst)
                Destroy(QuestRaceStartPoint.carEnemInst.gameObject);
            FindObjectOfType<BaseQuest>().Completed(false);
        }
    }
}
