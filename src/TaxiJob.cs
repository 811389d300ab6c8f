/*
 * Runs a taxi job over the positions array. For each entry it spawns a random pedestrian at
 * startPosition, waits for the player's car, walks the passenger into it, and drops them off once
 * the car is within 2 units of endPosition. Then it moves on to the next entry, and after the last
 * entry it completes the parent BaseQuest. stageQuest tracks the ride. NONE means the passenger is
 * walking to the pickup point. GO_TO_PASSENGER is set when the player enters a car. TAKE_PASSENGER
 * means the passenger is aboard, and leaving the car during this stage drops them and goes back to
 * GO_TO_PASSENGER. Car enter and exit events from TrafficEventMaster fill or clear the car fields,
 * and a dead passenger or a car with no health fails the quest.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class TaxiJob : MonoBehaviour
{
    [System.Serializable]
    public class DataPositions
    {
        //точка персонажа
        public GameObject startPosition;
        //точка конца пути
        public GameObject endPosition;
    }

    public DataPositions[] positions;

    public enum STAGE_QUEST
    {
        NONE,
        GO_TO_PASSENGER,
        TAKE_PASSENGER,
    }

    STAGE_QUEST stageQuest;
    /// <summary>
    /// Starts at -1 so the first NextDataPositions call selects entry 0.
    /// </summary>
    int indexPosition = -1;

    CharLife passenger_charLige;

    CarLife passenger_Car;
    Transform tr_playerCar;
    Transform tr_passenger;
    AICharacter botAIChar;
    GTAThirdPersonCharacter _thirdPersonCharacter;
    AICharacter _aiCharacter;
    Transform _targetCar;

    /// <summary>
    /// Advances the index and hides every marker. With 3 entries, successive calls select 0, 1 and
    /// 2; the fourth call sees 3, resets the index to 0 and returns false.
    /// </summary>
    bool NextDataPositions()
    {
        indexPosition++;

        foreach (var item in positions)
        {
            item.startPosition.SetActive(false);
            item.endPosition.SetActive(false);
        }

        if (indexPosition >= this.positions.Length)
        {
            indexPosition = 0;
            return false;
        }
        else
        {
            return true;
        }

    }
	/// <summary>
	/// Each enable starts a new sub-quest by advancing to the next entry and spawning a passenger.
	/// </summary>
	void OnEnable ()
    {
        GTAQuestSystem.OnQuestCompleted += OnQuestComplate;

        TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;

        TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;

        ActiveSubQuest();
    }

    void OnDisable()
    {
        GTAQuestSystem.OnQuestCompleted -= OnQuestComplate;

        TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;

        TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
    }

    void Update()
    {
        // Checked before any stage logic, so a killed passenger fails the parent quest in every
        // stage.
        if (passenger_charLige.CurrentHealth <= 0)
        {
            //пассажира убили
            this.GetComponentInParent<BaseQuest>().Completed(false);
            return;
        }

        //пассажир идет к точке посадки
        if (stageQuest == STAGE_QUEST.NONE)
        {
            // In NONE the passenger walks to the pickup marker, and boarding is already possible
            // if a car is known.
            botAIChar.Follow(positions[indexPosition].startPosition.transform.position);

            if (!positions[indexPosition].startPosition.activeSelf)
            {
                positions[indexPosition].startPosition.SetActive(true);
            }

            if (positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(false);
            }

            // tr_playerCar is only set while the player is in a car, either from OnGetInTheCar or
            // carried over from _targetCar in ActiveSubQuest.
            if (tr_playerCar)
            {
                if (PassangerGoToCar(this.tr_passenger, this.tr_playerCar))
                {
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                }
            }
        }

        //идем к машине
        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            // Following its own position keeps the passenger standing still while the player
            // drives up.
            botAIChar.Follow(botAIChar.transform.position);

            if (!positions[indexPosition].startPosition.activeSelf)
            {
                positions[indexPosition].startPosition.SetActive(true);
            }

            if (positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(false);
            }

            //если не незванный пассжир и посадили в машину
            if (tr_playerCar)
            {
                if (PassangerGoToCar(this.tr_passenger, this.tr_playerCar))
                {
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                }
            }
        }

        //отвезли пассажира
        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            if (positions[indexPosition].startPosition.activeSelf)
            {
                positions[indexPosition].startPosition.SetActive(false);
            }

            if (!positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(true);
            }

            //пассажира убили
            if (passenger_Car.CurrentHealth <= 0)
            {
                //пассажира убили
                this.GetComponentInParent<BaseQuest>().Completed(false);
                return;
            }

            //если дошли то выкинули пассажира

            if (Vector3.Distance(positions[indexPosition].endPosition.transform.position, tr_playerCar.position) <= 2f)
            {
                //по окончому деактивировать
                Destroy(tr_passenger.gameObject.GetComponent<TargetArrowNPC>());
                // The passenger is not destroyed here: the arrow is removed and another component
                // is attached before the passenger steps out.
                tr_passenger.gameObject.AddComponent<IsCameraFarAwayThenDestroyNPC>();

                GetOutPassenger();
                IndicateObjOnMap OBJInidcatrgetOMap = tr_passenger.GetComponent<IndicateObjOnMap>();
                if(OBJInidcatrgetOMap)
                {
                    OBJInidcatrgetOMap.enabled = false;
                    DestroyImmediate(OBJInidcatrgetOMap);
                }

                //следующая точка
                ActiveSubQuest();
            }

        }
    }

    /// <summary>
    /// Reads the tr_passenger and tr_playerCar fields; callers pass those same fields. Beyond 6
    /// units nothing happens and it returns false. Between 1.5 and 6 units, for example 4, the
    /// passenger is steered toward the car. At 1.5 or less, for example 1.2, they board and it
    /// returns true.
    /// </summary>
    bool PassangerGoToCar(Transform passanger, Transform car)
    {
        float distanceForEnterCar = 1.5f;

        float distance = Vector3.Distance(tr_passenger.position, tr_playerCar.position);

        if (distance > distanceForEnterCar && distance <= 6)
        {
            // Cached per passenger; ActiveSubQuest nulls both caches whenever a new passenger
            // spawns.
            if (_thirdPersonCharacter == null)
            {
                _thirdPersonCharacter = tr_passenger.GetComponent<GTAThirdPersonCharacter>();
            }

            if (_aiCharacter == null)
            {
                _aiCharacter = tr_passenger.GetComponent<AICharacter>();
            }

            if (_aiCharacter.enabled == false)
            {
                _aiCharacter.enabled = true;
            }

            _thirdPersonCharacter.Move(
                (tr_playerCar.position - tr_passenger.position).normalized,
                false, false
            );

        }
        //NPC добежал до машины
        else if (distance <= distanceForEnterCar)
        {
            // Deactivating the passenger stands for sitting in the car; GetOutPassenger
            // reactivates them.
            tr_passenger.gameObject.SetActive(false);
            tr_passenger.GetComponent<AICharacter>().enabled = true;

            return true;
        }

        return false;
    }

    void ActiveSubQuest()
    {
        // Resets the stage before advancing, so each ride begins with the walk to the pickup
        // point.
        stageQuest = STAGE_QUEST.NONE;

        if(!NextDataPositions())
        {
            this.transform.GetComponentInParent<BaseQuest>().Completed(true);
            return;
        }

        GameObject passangerNPC = SpawnHuman(positions[indexPosition].startPosition.transform.position);
        passangerNPC.AddComponent<IndicateObjOnMap>();

        passenger_charLige = passangerNPC.GetComponent<CharLife>();


        tr_passenger = passangerNPC.transform;
        botAIChar = passangerNPC.GetComponent<AICharacter>();
        _thirdPersonCharacter = null;
        _aiCharacter = null;

        // Reuses the car the player is still sitting in, so the new passenger can board without a
        // fresh enter event.
        tr_playerCar = _targetCar;
        if (tr_playerCar)
        {
            passenger_Car = tr_playerCar.GetComponent<CarLife>();
        }

        passangerNPC.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.GREEN;
        //указать проходимый участок пути для персонажа
        passangerNPC.GetComponent<GTAThirdPersonCharacter>().SetIsStandable(true);
        //включить автопилот
        passangerNPC.GetComponent<AICharacter>().enabled = true;
        
    }
    
    void GetOutPassenger()
    {
        Vector3 pointOnRoad = tr_playerCar.position;
        // Random.Range(0, 100) yields 0 to 99, so 51 to 99 (49 of 100 cases) gives +1 and the rest
        // give -1. The passenger is placed 1.5 units to the car's right or left.
        float side = Random.Range(0, 100) > 50? +1f : -1f;
        tr_passenger.transform.position = ((new Ray(pointOnRoad,tr_playerCar.right)).GetPoint(1.5f * side));

        tr_passenger.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Only a Player-tagged character counts; entering any car records it and moves the stage to
    /// GO_TO_PASSENGER.
    /// </summary>
    void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        bool player = charLife.gameObject.tag == "Player";

        if (player)
        {
            _targetCar = carLife.transform;
            passenger_Car = carLife;
            tr_playerCar = carLife.transform;
            stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
        }
    }
    void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        bool player = charLife.gameObject.tag == "Player";

        if (player)
        {
            // Leaving the car mid-ride puts the passenger beside it and makes them board again.
            if(stageQuest == STAGE_QUEST.TAKE_PASSENGER)
            {
                GetOutPassenger();
                stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
            }

            // With the car fields cleared, the boarding checks in Update are skipped until the
            // player enters a car again.
            passenger_Car = null;
            tr_playerCar = null;
            _targetCar = null;
        }
    }
    
    GameObject SpawnHuman(Vector3 position)
    {
        // Picks a random foot-passenger prefab from NpcAsset and spawns an instance of it at the
        // given position.
        GameObject human = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;

        GameObject spawnedHuman = (GameObject)Object.Instantiate(human);
        spawnedHuman.transform.position = position;

        return spawnedHuman;
    }

    private void OnQuestComplate(bool state)
    {
    }

}
