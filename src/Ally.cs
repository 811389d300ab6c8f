/*
 * Makes a character follow the Player-tagged object and, optionally, join its fights. FixedUpdate
 * keeps the AI attacking the stored target, and makes it follow the player whenever no target is
 * stored. HelpToCharacter listens to NPCEventMaster damage events and picks a target from them.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class Ally : MonoBehaviour
{

    [SerializeField]
    private bool _isHelpingAttack = false;

    private Transform _ally = null;
    private AICharacter _ai = null;
    private GTAThirdPersonCharacter _tpc = null;
    private Transform _attackTarget = null;

    void Awake()
    {
        _ai = GetComponent<AICharacter>();
        _tpc = GetComponent<GTAThirdPersonCharacter>();
    }

    void Start()
    {
        _ally = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void FixedUpdate()
    {
        // Attack is issued again only when the AI's own target has drifted from the stored one.
        if(_attackTarget != null && _ai.AttackTarget != _attackTarget)
        {
            _ai.Attack(_attackTarget);
        }

        // A destroyed target compares as null in Unity, so the ally goes back to following.
        if(_attackTarget == null)
        {
            _ai.Follow(_ally);
        }
    }

    /// <summary>
    /// The handler is attached only if NPCEventMaster already exists when this component is
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        if(NPCEventMaster.Instance != null)
        {
            NPCEventMaster.Instance.OnNPCDamaged += HelpToCharacter;
        }
    }

    void OnDisable()
    {
        if (NPCEventMaster.Instance != null)
        {
            NPCEventMaster.Instance.OnNPCDamaged -= HelpToCharacter;
        }
    }

    /// <summary>
    /// With helping enabled, there are two cases. If the player is hurt by anyone other than this
    /// ally, the ally attacks the damager. If the player hurts anyone other than this ally, the
    /// ally attacks the victim.
    /// </summary>
    private void HelpToCharacter(CharLife victum, GameObject damager)
    {
        if(_isHelpingAttack)
        {
            if(victum.Equals(_ally.GetComponent<CharLife>()))
            {
                CharLife damagerNPC = damager.GetComponentInParent<CharLife>();

                if(damagerNPC != null && !damagerNPC.Equals(GetComponent<CharLife>()))
                {
                    _ai.Attack(damagerNPC.transform);
                    _attackTarget = damagerNPC.transform;
                }
            }

            if (_ally.GetComponent<CharLife>().Equals(damager.GetComponentInParent<CharLife>())
                && victum != null && !victum.Equals(GetComponent<CharLife>()))
            {
                _ai.Attack(victum.transform);
                _attackTarget = victum.transform;
            }
        }
    }
}
