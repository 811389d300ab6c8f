/*
 * On start, prepares the car this component sits on for an NPC driver. It closes the driver and
 * passenger doors, and if the seat system has no driver yet, picks a random entry from the list,
 * instantiates the matching NPC prefab and seats it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SitNPCDriver : MonoBehaviour
{
    [SerializeField] private List<HumanDriver> _npcDriverRandomList;
    
    private void Start()
    {
        AddHumanDriverInCar(transform);
    }

    private Transform MakeHumanDriver()
    {
        // Random.Range with int arguments excludes the upper bound, so with three entries the
        // index is 0, 1 or 2.
        HumanDriver npcDriver = _npcDriverRandomList[Random.Range(0, _npcDriverRandomList.Count)];
        Transform spawnedHumanDriver = null;

        // An empty key means any NPC of the given type; otherwise the NPC named by the key is
        // used.
        if (npcDriver.keyName == string.Empty)
        {
            spawnedHumanDriver = NpcAsset.Instance.GetRandomNpc(npcDriver.npcType);
        }
        else
        {
            spawnedHumanDriver = NpcAsset.Instance.GetExactNpc(npcDriver.keyName);
        }

        // The copy appears at (5000, 5000, 5000), away from the scene, until it is seated.
        return Instantiate(spawnedHumanDriver, Vector3.one * 5000, new Quaternion());
    }

    private void AddHumanDriverInCar(Transform car)
    {
        var carsSit = car.GetComponentInChildren<CarSeatsSystem>();
        
        if(carsSit.DriverDoor)
        {
            carsSit.DriverDoor.IsOpened = false;
        } 
        
        if(carsSit.DriverPassangerDoor)
        {
            carsSit.DriverPassangerDoor.IsOpened = false;    
        } 

        // Doors are closed even when a driver already exists; only spawning is skipped.
        if (carsSit.HumanDriver != null)
            return;

        var humanDriver = MakeHumanDriver();
        
        humanDriver.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SitInCar(car, true);
    }

    [System.Serializable]
    public class HumanDriver
    {
        public NpcTypes.NpcType npcType;
        public string keyName = string.Empty;
    }
}
