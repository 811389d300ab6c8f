/*
 * Fails the current quest when this object's character or car health reaches zero. It then hides
 * its map indicator and disables itself, so the failure is reported once. Any quest completion
 * makes it remove itself.
 */
using UnityEngine;

public class IsDieThenQuestFail : MonoBehaviour {

    private CharLife charLife;
    private CarLife carLife;
    private IndicateObjOnMap indicateObjOnMap;

	void Awake () {
        charLife = GetComponent<CharLife>();
        carLife = GetComponent<CarLife>();
        indicateObjOnMap = GetComponent<IndicateObjOnMap>();
    }
	
	// Update is called once per frame
	void Update () {
        if(charLife && charLife.CurrentHealth <= 0)
        {
            GTAQuestSystem.inst.CurrentQuest.Completed(false);
            if (indicateObjOnMap)
            {
                indicateObjOnMap.enabled = false;
            }
            this.enabled = false;
        }
        if (carLife && carLife.CurrentHealth <= 0)
        {
            GTAQuestSystem.inst.CurrentQuest.Completed(false);
            if (indicateObjOnMap)
            {
                indicateObjOnMap.enabled = false;
            }
            this.enabled = false;
        }
    }

    void OnEnable()
    {
        // The subscription lives only while enabled; OnDisable removes it and also hides the map
        // indicator.
        GTAQuestSystem.OnQuestCompleted += QuestComplete;
    }

    void OnDisable()
    {
        if (indicateObjOnMap)
        {
            indicateObjOnMap.enabled = false;
        }
        GTAQuestSystem.OnQuestCompleted -= QuestComplete;
    }

    void QuestComplete(bool result)
    {
        // Removes only this component and leaves the object in place.
        Destroy(this);
    }
}
