/*
 * Raises onEnter with the entering collider's Transform when an entry passes BaseAction's filters:
 * a Player-tagged root when _isPlayer is set, and a standing character when ragdolls are
 * forbidden. Firings are limited to _countSender in total, at least _timeNextEnter seconds apart.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class OnTriggerEnterSender : MonoBehaviour
{
    #region Fields

    [Serializable]
    public class EventOnEnter : UnityEvent<Transform> { }

    [Serializable]
    public class EventOnStay : UnityEvent<Transform> { }

    [Serializable]
    public class EventOnExit : UnityEvent<Transform> { }

    [SerializeField]
    private float _countSender;

    private float _tempCountSender;

    private const string tagPlayer = "Player";

    private float _lastTime;

    [SerializeField]
    private bool _isPlayer = true;

    [SerializeField]
    private bool _isRagdollForbidden = true;

    [SerializeField]
    private float _timeNextEnter = 5f;


    public EventOnEnter onEnter = new EventOnEnter();
    #endregion Fields

    #region Methods

    private void OnEnable()
    {
        // Backdating the last firing by one cooldown lets the first entry pass at once: at time 3
        // with a 5-second cooldown, _lastTime is -2 and 3 - (-2) = 5 passes.
        _lastTime = Time.time - _timeNextEnter;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (BaseAction(other))
        {
            onEnter.Invoke(other.transform);
        }
    }

    private bool BaseAction(Collider other)
    {
        if (!enabled)
        {
            return false;
        }

        var otherTransform = other.transform.root;

        if (_isPlayer && !otherTransform.CompareTag(tagPlayer))
        {
            return false;
        }

        if (_isRagdollForbidden)
        {
            var character = otherTransform.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();

            if (!character || !character.GetIsStandable())
            {
                return false;
            }
        }

        // A zero _countSender blocks every firing; the counter is never reset, so the limit holds
        // across disable and enable.
        if (_countSender != 0)
        {
            if (_tempCountSender < _countSender)
            {
                if (_lastTime == 0 || Time.time - _lastTime >= _timeNextEnter)
                {
                    _lastTime = Time.time;
                    _tempCountSender++;

                    return true;
                }
            }
        }

        return false;
    }
    #endregion Methods
}
