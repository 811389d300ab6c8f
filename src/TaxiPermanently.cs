/*
 * Runs a repeating taxi job. ActiveSubQuest spawns a random foot passenger at the start marker of
 * the next position pair. Update then drives the stages: NONE while the passenger waits,
 * GO_TO_PASSENGER after the player gets into a car, and TAKE_PASSENGER once the passenger boards
 * and the drop-off marker shows. The player's car is tracked through TrafficEventMaster get-in and
 * get-out events. Bringing the car near the end marker lets the passenger out, adds gold, shows a
 * notification and, after delayNextCar seconds, starts the next pair. A minimap mark follows the
 * waiting passenger, who is hidden while far from the camera.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityStandardAssets.Characters.ThirdPerson;

public class TaxiPermanently : MonoBehaviour
{
    /// <summary>
    /// Radius around the drop-off marker, measured to the car, that counts as arrival.
    /// </summary>
    [SerializeField]
    float distanceToCar = 5f;

    [SerializeField]
    Sprite taxiSprite;

    MiniMapMark taxiMiniMapMark;
    Transform targetForMinimap;

    [System.Serializable]
    public class DataPositions
    {
        public GameObject startPosition;
        public GameObject endPosition;
    }

    /// <summary>
    /// Pickup and drop-off pairs, used in order and wrapping back to the first.
    /// </summary>
    public DataPositions[] positions;

    public enum STAGE_QUEST
    {
        NONE,
        GO_TO_PASSENGER,
        TAKE_PASSENGER
    }

    public int money = 100;
    public float delayNextCar = 5f;
    public string idMessageComplite = "GoldEarned";

    /// <summary>
    /// Starts at -1 so the first NextDataPositions call moves it to 0.
    /// </summary>
    private int indexPosition = -1;

    bool isWaitNextCar;
    float lastTimeWaitNextCar;

    /// <summary>
    /// TrafficEventMaster.Instance must exist when this is enabled. The first pickup starts right
    /// away.
    /// </summary>
    private void OnEnable()
    {
        TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
        TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
        // start
        ActiveSubQuest();
    }
    private void OnDisable()
    {
        if (TrafficEventMaster.Instance)
        {
            TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
            TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
        }
    }

    /// <summary>
    /// Callback for MiniMapMarksController.RequestMark: stores the mark, stops its flag, applies
    /// the taxi sprite and points it at the current target.
    /// </summary>
    void SetMinimapMark(MiniMapMark m)
    {
        m.migaet = false;
        taxiMiniMapMark = m;
        if (taxiSprite != null)
        {
            taxiMiniMapMark.GetComponent<Image>().sprite = taxiSprite;
        }
        taxiMiniMapMark.Target = targetForMinimap;
        taxiMiniMapMark.SetColor(Color.white);
    }

    void Update()
    {
        // While there is a target and no mark, a new request is sent every frame until the
        // callback delivers one.
        if (targetForMinimap != null)
        {
            if (taxiMiniMapMark == null)
            {
                MiniMapMarksController.RequestMark(SetMinimapMark);
            }
            else
            {
                taxiMiniMapMark.Target = targetForMinimap;
                taxiMiniMapMark.SetColor(Color.white);
            }
        }

        // During the pause between fares, none of the stage logic runs.
        if (isWaitNextCar)
        {
            lastTimeWaitNextCar += Time.deltaTime;
            if (lastTimeWaitNextCar >= delayNextCar)
            {
                lastTimeWaitNextCar = 0;
                isWaitNextCar = false;
                ActiveSubQuest();
            }
            return;
        }

        // With no passenger, or a dead one, a new passenger is spawned at the next pair and the
        // stage logic is skipped this frame.
        if (passenger_charLige == null || passenger_charLige.CurrentHealth <= 0f)
        {
            ActiveSubQuest();
            return;
        }

        // These stage blocks are separate ifs, so a passenger who boards here moves to
        // TAKE_PASSENGER and is handled further down in the same frame.
        if (stageQuest == STAGE_QUEST.NONE)
        {
            //active start
            targetForMinimap = tr_passenger;
            botAIChar.Follow(positions[indexPosition].startPosition.transform);
            if (!positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf) positions[indexPosition].endPosition.SetActive(false);
            if (tr_playerCar)
            {
                if (PassangerGoToCar(tr_passenger, tr_playerCar))
                {
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                }
            }
        }

        if (stageQuest == STAGE_QUEST.GO_TO_PASSENGER)
        {
            //passenger get in our car, turn on all
            targetForMinimap = tr_passenger;
            // The passenger's Follow target changes from the start marker to the passenger's own
            // transform.
            botAIChar.Follow(botAIChar.transform);
            if (!positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(true);
            if (positions[indexPosition].endPosition.activeSelf) positions[indexPosition].endPosition.SetActive(false);

            if (tr_playerCar)
            {
                if (PassangerGoToCar(tr_passenger, tr_playerCar))
                {
                    stageQuest = STAGE_QUEST.TAKE_PASSENGER;
                }
            }
        }


        // Uses the tr_passenger and tr_playerCar fields, not its parameters. Between 1.5 and 6
        // units the passenger walks straight at the car, e.g. at 4 units. At 1.5 units or less,
        // e.g. 1.2, the passenger is hidden and counts as boarded. Beyond 6 units nothing happens.
        bool PassangerGoToCar(Transform passanger, Transform car)
        {
            if (Vector3.Distance(tr_passenger.position, tr_playerCar.position) > 1.5f && Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= 6f)
            {

                if (_thirdPersonCharacter == null)
                {
                    _thirdPersonCharacter = tr_passenger.GetComponent<GTAThirdPersonCharacter>();
                }

                if (_aiCharacter == null)
                {
                    _aiCharacter = tr_passenger.GetComponent<AICharacter>();
                }
                if (!_aiCharacter.enabled) _aiCharacter.enabled = true;
                _thirdPersonCharacter.Move((tr_playerCar.position - tr_passenger.position).normalized, false, false);
            }
            else if (Vector3.Distance(tr_passenger.position, tr_playerCar.position) <= 1.5f)
            {
                // Boarding is shown by deactivating the passenger; GetOutPassenger turns the
                // passenger back on.
                tr_passenger.gameObject.SetActive(false);
                tr_passenger.GetComponent<AICharacter>().enabled = true;
                return true;
            }
            return false;
        }


        if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
        {
            //take him
            //active checkpoint
            if (positions[indexPosition].startPosition.activeSelf) positions[indexPosition].startPosition.SetActive(false);
            // targetForMinimap is cleared only when the end marker is first turned on, so the
            // minimap mark stops being refreshed for this fare.
            if (!positions[indexPosition].endPosition.activeSelf)
            {
                positions[indexPosition].endPosition.SetActive(true);
                targetForMinimap = null;
            }

            //check dead - fail quest
            if (passenger_Car.CurrentHealth <= 0)
            {
                //reset all and upp new one
                stageQuest = STAGE_QUEST.NONE;
                return;
            }

            // Arrival is measured between the end marker and the car, not the passenger.
            float distance = Vector3.Distance(positions[indexPosition].endPosition.transform.position, tr_playerCar.position);
            if (distance <= distanceToCar)
            {
                //disable passenger
                Destroy(tr_passenger.gameObject.GetComponent<TargetArrowNPC>());
                // The passenger who has left the car is handed to IsCameraFarAwayThenDestroyNPC,
                // which removes them once 40 units from the camera.
                tr_passenger.gameObject.AddComponent<IsCameraFarAwayThenDestroyNPC>();
                GetOutPassenger();
                var minimapMark = tr_passenger.GetComponent<IndicateObjOnMap>();
                if (minimapMark)
                {
                    minimapMark.enabled = false;
                    // DestroyImmediate removes the map indicator in this frame, not at the end of
                    // it.
                    DestroyImmediate(minimapMark);
                }
                positions[indexPosition].endPosition.SetActive(false);
                AchievementsManager.AddGold(money);

                if (AchievementsUI.Instance)
                {
                    UINotification.ShowNotification(null, $"{XLocalization.Get(idMessageComplite)} {money}", 3f, false, AchievementsUI.Instance.ShowProfileWindow, UINotificationParameters.TopSmall);
                }


                // The stage stays TAKE_PASSENGER, but the wait branch returns before it is
                // checked; ActiveSubQuest then starts the next fare.
                isWaitNextCar = true;
            }
        }

        // Every 0.3 s the passenger is hidden or shown by camera distance: squared distances
        // against 50 * 50 mean a 50-unit radius.
        if ((stageQuest == STAGE_QUEST.NONE) || (stageQuest == STAGE_QUEST.GO_TO_PASSENGER))
        {
            _lastTimeFindDisatanceToPassanger += Time.deltaTime;
            if (_lastTimeFindDisatanceToPassanger >= 0.3f)
            {
                _lastTimeFindDisatanceToPassanger = 0;
                //просчет дистанции до камеры, для того, чтобы вернуть пассашира, если далеко за камерой
                if (tr_passenger)
                {
                    if (!_mainCamera)
                    {
                        _mainCamera = Camera.main.transform;
                    }
                    if (tr_passenger.gameObject.activeSelf)
                    {
                        //check distance to main camera
                        if ((_mainCamera.position - tr_passenger.position).sqrMagnitude > 50 * 50)
                        {
                            tr_passenger.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        //check distance
                        if ((_mainCamera.position - tr_passenger.position).sqrMagnitude <= 50 * 50)
                        {
                            tr_passenger.gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Advances the index and turns off every marker. Past the end it wraps to 0 and returns false;
    /// e.g. with 3 pairs, index 2 becomes 3, then wraps to 0.
    /// </summary>
    bool NextDataPositions()
    {
        indexPosition++;
        foreach (var item in positions)
        {
            item.startPosition.SetActive(false);
            item.endPosition.SetActive(false);
        }

        if (indexPosition >= positions.Length)
        {
            indexPosition = 0;
            return false;
        }
        return true;
    }

    CharLife passenger_charLige;
    CarLife passenger_Car;

    STAGE_QUEST stageQuest;
    Transform tr_playerCar;
    Transform tr_passenger;

    AICharacter botAIChar;

    GTAThirdPersonCharacter _thirdPersonCharacter;
    AICharacter _aiCharacter;

    Transform _mainCamera;

    float _lastTimeFindDisatanceToPassanger;

    /// <summary>
    /// Takes the car from _targetCar, so a player who is already driving keeps being tracked, even
    /// though the stage starts at NONE.
    /// </summary>
    private void ActiveSubQuest()
    {
        //start
        stageQuest = STAGE_QUEST.NONE;
        //next data positions
        if (!NextDataPositions()) indexPosition = 0;

        //spawn npc
        GameObject go = SpawnHuman(positions[indexPosition].startPosition.transform.position);
        passenger_charLige = go.GetComponent<CharLife>();
        tr_passenger = go.transform;

        botAIChar = tr_passenger.GetComponent<AICharacter>();

        tr_playerCar = _targetCar;
        if (tr_playerCar)
        {
            passenger_Car = tr_playerCar.GetComponent<CarLife>();
        }
        go.AddComponent<TargetArrowNPC>().type = JoinArrow.ColorArrow.GREEN;
        go.GetComponent<GTAThirdPersonCharacter>().SetIsStandable(true);
        go.GetComponent<AICharacter>().enabled = true;
    }

    private void GetOutPassenger()
    {
        Vector3 p = tr_playerCar.position;
        // Random.Range with int bounds returns 0 to 99, so values 51 to 99 (49%) pick the car's
        // right side and the rest pick the left.
        float offset = Random.Range(0, 100) > 50 ? 1f : -1f;
        // Places the passenger 1.5 units along the car's right axis, on the chosen side.
        tr_passenger.transform.position = new Ray(p, tr_playerCar.right).GetPoint(1.5f * offset);
        tr_passenger.gameObject.SetActive(true);
    }

    Transform _targetCar;

    /// <summary>
    /// A Player-tagged driver sets the tracked car and GO_TO_PASSENGER, whatever the current stage.
    /// </summary>
    void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        bool isPlayer = charLife.gameObject.tag == "Player";
        if (isPlayer)
        {
            _targetCar = carLife.transform;
            passenger_Car = carLife;
            tr_playerCar = carLife.transform;
            stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
        }
    }

    /// <summary>
    /// Leaving the car during a ride puts the passenger outside and returns to GO_TO_PASSENGER, so
    /// the passenger must board again.
    /// </summary>
    void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        bool isPlayer = charLife.gameObject.tag == "Player";
        if (isPlayer)
        {
            _targetCar = null;
            if (stageQuest == STAGE_QUEST.TAKE_PASSENGER)
            {
                GetOutPassenger();
                stageQuest = STAGE_QUEST.GO_TO_PASSENGER;
            }

            passenger_Car = null;
            tr_playerCar = null;
        }
    }

    //spawn human
    GameObject SpawnHuman(Vector3 position)
    {
        //spawn random
        GameObject npc = NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers).gameObject;
        GameObject go = Instantiate(npc) as GameObject;
        go.transform.position = position;
        return go;
    }
}
