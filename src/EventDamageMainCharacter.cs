/*
 * While enabled, listens to the NPC damage event and raises OnDamage only when the damaged
 * CharLife's object is tagged Player. OnEnable expects the master instance to exist.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class EventDamageMainCharacter : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private const string tagPlayer = "Player";

    public EventSimpleOnDamage OnDamage = new EventSimpleOnDamage();

    [Serializable]
    public class EventSimpleOnDamage : UnityEvent { }
    #endregion Fields

    #region Methods

    private void OnEnable()
    {
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
    }

    private void OnDisable()
    {
        // OnDisable tolerates a master that no longer exists.
        if (NPCEventMaster.Instance)
        {
            NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
        }
    }

    private void OnNPCDamaged(CharLife charLife, GameObject source)
    {
        if (charLife.gameObject.CompareTag(tagPlayer))
        {
            OnDamage.Invoke();
        }
    }
    #endregion Methods
}
