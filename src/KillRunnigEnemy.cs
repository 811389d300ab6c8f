/*
 * Makes a path-running AI character attack the player once close enough: each frame it looks up
 * the player by tag until found, compares the squared distance with _distanceAttake, and on
 * contact stops itself and the RunningToPath component before calling Attack with the player.
 */
using UnityEngine;

[RequireComponent(typeof(RunningToPath), typeof(AICharacter))]
public class KillRunnigEnemy : MonoBehaviour
{
    private AICharacter _aiCharacter;
    private RunningToPath _runningToPath;
    private Transform _player;

    private const string _tagPlayer = "Player";

    [SerializeField]
    public float _distanceAttake = 0.8f;

    private void Start()
    {
        _aiCharacter = GetComponent<AICharacter>();
        _runningToPath = GetComponent<RunningToPath>();
    }

    private void Update()
    {
        if (transform == null)
        {
            GTAQuestSystem.inst.QuestCompletedInter(false, true);
        }

        if (_player == null && GameObject.FindGameObjectWithTag(_tagPlayer) != null)
        {
            var gameObjectPlayer = GameObject.FindGameObjectWithTag(_tagPlayer);
            if (!gameObjectPlayer)
            {
                return;
            }

            _player = gameObjectPlayer.transform;
        }

        if (_player == null)
        {
            return;
        }

        var sqrMagnitude = (transform.position - _player.position).sqrMagnitude;
        // Squared distances avoid a square root; with the default 0.8 the threshold is 0.64.
        if (sqrMagnitude < _distanceAttake * _distanceAttake)
        {
            // Disabling itself makes the attack fire only once.
            enabled = false;
            _runningToPath.enabled = false;
            _aiCharacter.Attack(_player);
        }
    }
}
