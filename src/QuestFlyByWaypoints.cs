/*
 * Guides the player through a route of child waypoints: points are gathered once, the player is
 * found by tag, and each frame the player's distance to the current point is checked. Reaching a
 * point hides it, reveals up to three following points and advances the index; reaching the last
 * one completes the first BaseQuest found. Player stamina is held at no less than 0.2.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class QuestFlyByWaypoints : MonoBehaviour
{
    enum TypeWayPoint
    {
        DefaultPoint,
        StartPoint,
        FinishPoint
    }

    private const string _tagPlayer = "Player";
    private const string _logErrorCantFindParentWaypoints = "Can't find parent waypoints";

    [SerializeField]
    private float _distanceClosePoint = 3f;

    private Transform[] _pointsEscape;
    private Transform _player;
    private int _index;

    private GTAThirdPersonCharacter _GTAThirdPersonCharacter;

    private void Update()
    {
        if (_pointsEscape == null)
        {
            var temp = new System.Collections.Generic.List<Transform>();
            // Includes inactive descendants, so hidden points are collected; the object's own
            // transform is then removed.
            GetComponentsInChildren(true, temp);
            temp.Remove(transform);

            _pointsEscape = temp.ToArray();
        }

        if (!_player)
        {
            var gameObjectPlayer = GameObject.FindGameObjectWithTag(_tagPlayer);
            if (!gameObjectPlayer)
            {
                return;
            }

            _GTAThirdPersonCharacter = gameObjectPlayer.GetComponent<GTAThirdPersonCharacter>();
            _player = gameObjectPlayer.transform;
        }


        if (_GTAThirdPersonCharacter.staminaParam <= 0.2)
        {
                _GTAThirdPersonCharacter.staminaParam = 0.2f;
        }


        var sqrMagnitude = (_player.position - _pointsEscape[_index].position).sqrMagnitude;
        // The default radius of 3 gives a squared threshold of 9.
        if (sqrMagnitude < _distanceClosePoint * _distanceClosePoint)
        {
            _pointsEscape[_index].gameObject.SetActive(false);
            if (GetTypePoint(_index) == TypeWayPoint.FinishPoint)
            {
                FindObjectOfType<BaseQuest>().Completed(true);
            }

            UpdateIndicateObjectMap(_index);
            _index++;

            // Wraps to 0 after the last point so the route restarts.
            if (_index > _pointsEscape.Length - 1)
            {
                _index = 0;
            }
        }
    }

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

    private void UpdateIndicateObjectMap(int closeIndex)
    {
        closeIndex++;
        // Example: reaching index 4 of 10 shows 5, 6 and 7; reaching index 8 shows only 9.
        for (int i = 0; closeIndex <= _pointsEscape.Length - 1 && i <= 2; closeIndex++, i++)
        {
            _pointsEscape[closeIndex].gameObject.SetActive(true);
        }
    }
}
