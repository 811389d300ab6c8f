/*
 * Drives an AICharacter along a looping path of points found by object name, raising UnityEvents
 * as each point is reached. On its first Update it looks up the named object, then every frame
 * forces the character into Follow state, aims it at the current point with speed _speedMoving,
 * and advances the index when close. KillRunnigEnemy turns this component off when the character
 * attacks.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class RunningToPath : MonoBehaviour
{
    [Serializable]
    public class EnterPointEvent : UnityEvent<Transform> {
    }

    enum TypeWayPoint
    {
        DefaultPoint,
        StartPoint,
        FinishPoint
    }

    private const string _tagPlayer = "Player";
    private const string _logErrorCantFindParentWaypoints = "Can't find parent waypoints";

    /// <summary>
    /// Compared with a squared distance, so the reach radius is about 1.22 units.
    /// </summary>
    const float sqrLenDistanceClosePoint = 1.5f;

    [Tooltip("Running: > 0.6f")]
    [Range(0, 1)]
    [SerializeField]
    float _speedMoving = 1f;
    
    [Tooltip("Name object with wayPoints")]
    [SerializeField]
    string _namePoints = "pointsEscape";

    public EnterPointEvent onEnterAnyPoint = new EnterPointEvent();
    public EnterPointEvent onEnterStartPoint = new EnterPointEvent();
    public EnterPointEvent onEnterDefaultPoint = new EnterPointEvent();
    public EnterPointEvent onEnterEndPoint = new EnterPointEvent();

    Transform[] _pointsEscape;
    Transform _player;
    AICharacter _aiCharacter;
    int _index;

    void Start()
    {
        _aiCharacter = GetComponent<AICharacter>();
    }

    void OnDestroy()
    {
        onEnterAnyPoint.RemoveAllListeners();
        onEnterStartPoint.RemoveAllListeners();
        onEnterDefaultPoint.RemoveAllListeners();
        onEnterEndPoint.RemoveAllListeners();
    }

    void Update()
    {
        if (_pointsEscape == null)
        {
            var objectPoints = GameObject.Find(_namePoints);
            // GetComponentsInChildren includes the named object's own transform at index 0 plus
            // only active descendants, so the container itself acts as the start point.
            _pointsEscape = objectPoints != null ? objectPoints.transform.GetComponentsInChildren<Transform>() : null;

            if (_pointsEscape == null)
            {
                Debug.LogError(_logErrorCantFindParentWaypoints);
                // Disabling stops further lookups and keeps the error from repeating every frame.
                enabled = false;
                return;
            }
        }

        // Re-checked every frame, so any other state set on the character is turned back to
        // Follow.
        if (_aiCharacter.CurrentState != AICharacterState.Follow)
        {
            _aiCharacter.ChangeState(AICharacterState.Follow);
        }

        _aiCharacter.FollowPoint = _pointsEscape[_index].position;
        _aiCharacter.CurrentSpeed = _speedMoving;

        var sqrMagnitude = (transform.position- _pointsEscape[_index].position).sqrMagnitude;
        if (sqrMagnitude < sqrLenDistanceClosePoint)
        {
            // The type-specific event fires before onEnterAnyPoint for the same point.
            switch (GetTypePoint(_index))
            {
                case TypeWayPoint.StartPoint:
                    onEnterStartPoint.Invoke(_pointsEscape[_index]);
                    break;

                case TypeWayPoint.FinishPoint:
                    onEnterEndPoint.Invoke(_pointsEscape[_index]);
                    break;

                case TypeWayPoint.DefaultPoint:
                    onEnterDefaultPoint.Invoke(_pointsEscape[_index]);
                    break;
            }

            onEnterAnyPoint.Invoke(_pointsEscape[_index]);

            _index++;
            // After the last point the index returns to 0, so the route repeats; with 5 transforms
            // the order is 0, 1, 2, 3, 4, 0.
            if (_index > _pointsEscape.Length - 1 )
            {
                _index = 0;
            }
        }
        // Follow target is set again after the index may have advanced, and speed stays
        // _speedMoving as set above.
        _aiCharacter.FollowPoint = _pointsEscape[_index].position;
        _aiCharacter.CurrentSpeed = _speedMoving;
    }

    /// <summary>
    /// With only the container transform, index 0 is both first and last but is classed as
    /// StartPoint.
    /// </summary>
    private TypeWayPoint GetTypePoint(int indexPoint)
    {
        if (indexPoint == 0)
        {
            return TypeWayPoint.StartPoint;
        }

        if (indexPoint == _pointsEscape.Length - 1)
        {
            return TypeWayPoint.FinishPoint;
        }

        return TypeWayPoint.DefaultPoint;
    }
}
