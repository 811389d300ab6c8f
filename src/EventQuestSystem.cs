/*
 * Spawns a random event quest near the player when asked. SpawnNewEventQuest gathers
 * EventQuestPoint markers on one layer within a radius, picks one, keeps the quest prefabs whose
 * type name matches a type the point allows, and instantiates a random one there. The end of that
 * quest, or an immediate failure to find any collider, raises OnCureQuestEnd, which the adapter
 * listens to. The player object is looked up by tag in FixedUpdate, and spawning relies on it
 * already being found.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventQuestSystem : MonoBehaviour
{
    [SerializeField]
    private int _pointsLayer;

    [SerializeField]
    private EventQuestBase[] _eventQuestBaseList;

    public EventQuestBase CurrentBaseEventQuest;


    public static EventQuestSystem Instance;

    private GameObject _player;

    public delegate void OnCureQuestEndDelegate();
    public event OnCureQuestEndDelegate OnCureQuestEnd;

    [SerializeField]
    private float _radiusForSearch = 100f;


    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (_player == null)
        {
            _player = GameObject.FindGameObjectWithTag("Player");
        }
    }

    public void SpawnNewEventQuest()
    {

       // The mask is the single layer bit, e.g. layer 9 gives 512; trigger colliders are included.
       Collider[] eventPointList = Physics.OverlapSphere(_player.transform.position, _radiusForSearch, 1 << _pointsLayer, QueryTriggerInteraction.Collide);

        if (eventPointList.Length > 0)
        {
            List<EventQuestPoint> possibleQuestPoint = new List<EventQuestPoint>();

            foreach (var currentPoint in eventPointList)
            {
                
                if (currentPoint.GetComponent<EventQuestPoint>() != null)
                {
                    possibleQuestPoint.Add(currentPoint.GetComponent<EventQuestPoint>());
                }
            }
            EventQuestPoint possiblePoint = possibleQuestPoint[Random.Range(0, possibleQuestPoint.Count)];

            EventQuestPoint.EventQuestTypeAvailable[] possibleEvents = possiblePoint.questType;

            List<EventQuestBase> possibleEventQuest = new List<EventQuestBase>();

            foreach (var currentPossibleEvent in possibleEvents)
            {
                for (int i = 0; i < _eventQuestBaseList.Length; i++)
                {
                    // Types match by their name text; a prefab that fits several allowed types is
                    // added once per match, which raises its chance of being chosen.
                    if (_eventQuestBaseList[i].questType.ToString() == currentPossibleEvent.ToString())
                    {
                        possibleEventQuest.Add(_eventQuestBaseList[i]);
                    }
                }
            }
            // The integer Random.Range excludes its maximum, so the index lies in [0, Count).
            EventQuestBase chooseEventQuest = possibleEventQuest[Random.Range(0, possibleEventQuest.Count)];

            CurrentBaseEventQuest = Instantiate(chooseEventQuest, possiblePoint.transform.position, possiblePoint.transform.rotation);
            CurrentBaseEventQuest.OnEndQuest += CureBaseEventEnd;
        }
        else
        {
            Debug.Log("Point for Event not found!");
            // Raising the end event here keeps the adapter from staying in the active state
            // forever.
            CureBaseEventEnd(); // call anyway for correct system working.
        }

    }

    void CureBaseEventEnd()
    {
        if (OnCureQuestEnd != null)
        {
            OnCureQuestEnd.Invoke();
        }

        if (CurrentBaseEventQuest != null)
        {
            // Unsubscribing stops this handler from running again for the same quest.
            CurrentBaseEventQuest.OnEndQuest -= CureBaseEventEnd;
        }
    }

    private void OnDestroy()
    {
        if (CurrentBaseEventQuest != null)
        {
            CurrentBaseEventQuest.OnEndQuest -= CureBaseEventEnd;
        }
    }
}
