/*
 * Starts event quests on a timer. While no main quest is in play and no event quest is running, a
 * countdown picked between the minimum and maximum runs down. At zero it raises the start event,
 * marks itself active and asks the event quest system to spawn. When that system reports the end,
 * it raises the end event, unsubscribes, clears the flag and picks a new countdown.
 */
using UnityEngine;

public class QuestSystemAdapter : MonoBehaviour
{

    public delegate void OnStartEventQuestSystemDelegate();
    public event OnStartEventQuestSystemDelegate OnStartEventQuestSystem;

    public delegate void OnEndEventQuestSystemDelegate();
    public event OnEndEventQuestSystemDelegate OnEndEventQuestSystem;

    private float _coolDownCurrent;
    private bool _eventQuestActivated;

    [SerializeField]
    private float _coolDownToEventMinimum = 5f;
    [SerializeField]
    private float _coolDownToEventMaximum = 10f;
    // Use this for initialization
    void Start()
    {
        // Float Random.Range, so with the defaults the first event comes after 5 to 10 seconds.
        _coolDownCurrent = Random.Range(_coolDownToEventMinimum, _coolDownToEventMaximum);
    }

    // Update is called once per frame
    void Update()
    {
        // The timer pauses while a main quest runs or an event is active.
        if (!GTAQuestSystem.inst.CurQuestInGame && !_eventQuestActivated)
        {
            _coolDownCurrent -= Time.deltaTime;
            if (_coolDownCurrent <= 0f)
            {
                ActivationEventQuestSystem();
            }
        }
    }

    void ActivationEventQuestSystem()
    {
        if (OnStartEventQuestSystem != null)
        {
            OnStartEventQuestSystem.Invoke();
        }

        _eventQuestActivated = true;
        // Subscribing before spawning matters because SpawnNewEventQuest can raise the end event
        // at once when no point is found.
        EventQuestSystem.Instance.OnCureQuestEnd += DeactivationEventQuestSystem;
        EventQuestSystem.Instance.SpawnNewEventQuest();
    }

    void DeactivationEventQuestSystem()
    {
        if (OnEndEventQuestSystem != null)
        {
            OnEndEventQuestSystem.Invoke();
        }

        // Removing the handler keeps one subscription per activation.
        EventQuestSystem.Instance.OnCureQuestEnd -= DeactivationEventQuestSystem;
        _eventQuestActivated = false;
        _coolDownCurrent = Random.Range(_coolDownToEventMinimum, _coolDownToEventMaximum);
    }
}
