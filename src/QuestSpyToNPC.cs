/*
 * Runs on the NPC the player must shadow. Each frame it measures the distance to the Player-tagged
 * object, sorts it into a distance band, and shows a localized warning on a spawned message
 * canvas. The quest fails at once if the player gets very close, or when the player stays too
 * close or too far for timeZone seconds. The quest succeeds when RunningToPath reports that the
 * NPC reached its end point. The slider canvas, the message canvas and the NPC itself all get
 * IsQuestCompleteThenDestroyGO, and every result is reported to the first BaseQuest found in the
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// RequireComponent keeps both components on the object, so the GetComponent calls in Start find
/// them.
/// </summary>
[RequireComponent(typeof(RunningToPath), typeof(AICharacter))]
public class QuestSpyToNPC : MonoBehaviour
{
    AICharacter _aiCharacter;
    RunningToPath _runningToPath;

    Transform _player;

    const string _tagPlayer = "Player";
    const string _msgVeryClose = "You are too close";
    const string _msgVeryFar = "You are too far";
    const string _msgNoticed = "You were seen";
    const string _msLostTarget = "You have lost your target";
    const string _prefabNameMessage = "CanvasTextMessage";
    const string _canvasSliderPrefab = "CanvasSlider";

    const string bottomMsg = "Spy_BottomMessage";

    /// <summary>
    /// Seconds spent so far in the current distance band; it is reset to 0 whenever the band
    /// changes.
    /// </summary>
    float lastTimeZone;

    /// <summary>
    /// Starts as FarDistance, the first enum value, so a first frame in the far band counts as no
    /// change and the timer keeps running without a reset.
    /// </summary>
    TypeDistance lastTypeDistance;

    GameObject _goMessage;
    Slider _slider;
    Text _textMessage;

    /// <summary>
    /// Which band applies depends on the order of the checks in GetTypeDistance, not on the order
    /// of these members.
    /// </summary>
    private enum TypeDistance
    {
        FarDistance,
        CloseDistance,
        VeryCloseDistance,
        DefaultDistance
    }

    /// <summary>
    /// Outer radius: beyond it the player is too far. It also sets the slider's maximum value.
    /// </summary>
    [SerializeField]
    public float _distanceFarAlert = 30f;
    /// <summary>
    /// Inner warning radius: inside it, but outside the very-close radius, the player is too close.
    /// </summary>
    [SerializeField]
    public float _distanceCloseAlert = 10f;
    [SerializeField]
    float timeZone = 10f;

    /// <summary>
    /// Set by the very-close case so that Update returns at once; only the pending FaileQuest call
    /// still acts after that.
    /// </summary>
    bool isWayteClose;

    /// <summary>
    /// Listener on RunningToPath.onEnterEndPoint: reaching the end succeeds the quest, and
    /// disabling the component stops all further distance checks.
    /// </summary>
    void OnEndPoint(Transform point)
    {
        HideMessage();
        CompleteQuest(true);
        enabled = false;
    }

    void Start()
    {
        _aiCharacter = GetComponent<AICharacter>();
        _runningToPath = GetComponent<RunningToPath>();
        _runningToPath.onEnterEndPoint.AddListener(OnEndPoint);

        // The slider runs from 0 to _distanceFarAlert, so it fills as the player drifts away;
        // Slider clamps larger distances to its maximum.
        _slider = (Instantiate(Resources.Load<GameObject>(_canvasSliderPrefab))).GetComponentInChildren<Slider>();
        _slider.maxValue = _distanceFarAlert;
        _slider.transform.root.gameObject.AddComponent<IsQuestCompleteThenDestroyGO>();
        if (!GetComponent<IsQuestCompleteThenDestroyGO>())
        {
            gameObject.AddComponent<IsQuestCompleteThenDestroyGO>();
        }

        _goMessage = Instantiate(Resources.Load<GameObject>(_prefabNameMessage));
        _goMessage.AddComponent<IsQuestCompleteThenDestroyGO>();
        // The Text whose GameObject is named bottomMsg receives all messages; if several match,
        // the last one found wins.
        Text[] txts = _goMessage.GetComponentsInChildren<Text>();
        foreach (var t in txts)
        {
            if (t.gameObject.name == bottomMsg)
            {
                _textMessage = t;
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke three seconds after the very-close attack, so the "seen"
    /// message is visible before the failure is reported.
    /// </summary>
    void FaileQuest()
    {
        // fail quest
        enabled = false;
        HideMessage();
        CompleteQuest(false);
    }

    void Update()
    {
        if (isWayteClose)
        {
            return;

        }
        if (transform == null) { CompleteQuest(false); }
        //find player
        if (_player == null && GameObject.FindGameObjectWithTag(_tagPlayer) != null)
        {
            var playerTemp = GameObject.FindGameObjectWithTag(_tagPlayer);
            if (playerTemp == null)
                return;

            _player = playerTemp.transform;
        }
        if (_player == null)
            return;

        //slider
        if (_slider)
        {
            // The slider shows the real distance, while the bands compare squared distances.
            _slider.value = (_player.position - transform.position).magnitude;
        }

        TypeDistance typeDistance = GetTypeDistance(_player);

        // A band change resets the timer and hides the message; ShowMessage only writes while the
        // message is hidden, so this is what lets the new band's text appear.
        if (lastTypeDistance != typeDistance)
        {
            lastTypeDistance = typeDistance;
            lastTimeZone = 0f;
            HideMessage();
            print(typeDistance);
        }
        else
        {
            lastTimeZone += Time.deltaTime;
        }

        switch (typeDistance)
        {
            // Very close ends the quest with no grace period: path running stops, the NPC attacks,
            // and the countdown object inside the message canvas is hidden.
            case TypeDistance.VeryCloseDistance:
                //message and try to attack
                isWayteClose = true;

                _runningToPath.enabled = false;
                _aiCharacter.Attack(_player);
                ShowMessage(2);
                _goMessage.GetComponentInChildren<TimerCloseQuest>().gameObject.SetActive(false);
                Invoke("FaileQuest", 3f);
                break;

            case TypeDistance.CloseDistance:
                //message and after some time, fail quest
                if (lastTimeZone < timeZone)
                {
                    ShowMessage(0);
                }
                else
                {
                    enabled = false;
                    _runningToPath.enabled = false;
                    _aiCharacter.Attack(_player);
                    HideMessage();
                    ShowMessage(2);
                    CompleteQuest(false);
                    return;
                }

                break;

            // DefaultDistance has no case, since its message was already hidden when the band
            // changed.
            case TypeDistance.FarDistance:
                //message and try to attack
                if (lastTimeZone < timeZone)
                {
                    ShowMessage(1);
                }
                else
                {
                    enabled = false;
                    _runningToPath.enabled = false;
                    _aiCharacter.Attack(_player);
                    HideMessage();
                    ShowMessage(3);
                    CompleteQuest(false);
                    enabled = false;
                }
                break;
        }

        TypeDistance GetTypeDistance(Transform target)
        {
            // A squared distance of 5 is about 2.24 units. Example with radii 10 and 30: at 20
            // units, 400 is neither below 100 nor above 900, so the band is Default; at 31 units,
            // 961 > 900 gives Far.
            if ((transform.position - target.position).sqrMagnitude < 5f)//distance in sqr
            {
                return TypeDistance.VeryCloseDistance;
            }
            else if ((transform.position - target.position).sqrMagnitude < _distanceCloseAlert * _distanceCloseAlert)//distance in sqr
            {
                return TypeDistance.CloseDistance;
            }
            else if ((transform.position - target.position).sqrMagnitude > _distanceFarAlert * _distanceFarAlert)//distance in sqr
            {
                return TypeDistance.FarDistance;
            }
            return TypeDistance.DefaultDistance;
        }
    }

    void HideMessage()
    {
        _goMessage.SetActive(false);
    }

    /// <summary>
    /// Indexes 0 to 3 map to close, far, seen and lost; the text is replaced only when the message
    /// is inactive, which is why the fail branches call HideMessage first.
    /// </summary>
    void ShowMessage(int typeMessage)
    {
        if (!_goMessage.activeSelf)
        {
            string str = string.Empty;
            switch (typeMessage)
            {
                case 0:
                    str = _msgVeryClose;
                    break;
                case 1:
                    str = _msgVeryFar;
                    break;
                case 2:
                    str = _msgNoticed;
                    break;
                case 3:
                    str = _msLostTarget;
                    break;
            }

            _textMessage.text = XLocalization.Get(str);
            _goMessage.SetActive(true);
        }
    }

    /// <summary>
    /// Reports the result to the first active BaseQuest; if there is none, nothing happens.
    /// </summary>
    private void CompleteQuest(bool state)
    {
        BaseQuest quest = FindObjectOfType<BaseQuest>();
        if (quest)
        {
            quest.Completed(state);
        }
    }
}
