/*
 * Each frame rebuilds the static ContrAttackTargets list from CharLife.charls. A character is kept
 * when its AICharacter attacks the Player-tagged object and is preparing a melee attack, and the
 * fighting controller's current enemy is set and is not that character. With no current enemy,
 * nothing qualifies.
 */
using System.Collections.Generic;
using UnityEngine;

public class ContrAttackTargetManager : MonoBehaviour
{
    [SerializeField]
    private Transform _imagePrefub;

    public static List<Transform> ContrAttackTargets
    {
        get { return ContrAttackTargetManager._contrAttackTargets; }
    }

    private static List<Transform> _contrAttackTargets = new List<Transform>();

	void Start ()
    {
	}
	
	void Update ()
    {
        List<Transform> buff = new List<Transform>();

		foreach (Transform t in CharLife.charls)
        {
            AICharacter aiChar = t.GetComponent<AICharacter>();
            UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter this_gtaChar = t.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
            if (aiChar && aiChar.AttackTarget && aiChar.AttackTarget.tag == "Player")
            {
                if (aiChar.PreperingMeleeAttackNow && FightningController.Instance.CurrentEnemy != null && FightningController.Instance.CurrentEnemy.GetInstanceID() != this_gtaChar.GetInstanceID())
                {
                    buff.Add(t);
                    if (!_contrAttackTargets.Contains(t))
                    {
                        // Spawned only for targets missing from last frame's list, so each target
                        // gets one marker while it stays listed; the marker removes itself when
                        // the target drops out.
                        Instantiate(_imagePrefub, transform).SendMessage("SetTarget", t);
                    }
                }
            }
        }

        // The list is replaced rather than edited, so characters that stop qualifying vanish from
        // it at once.
        _contrAttackTargets = buff;
    }
}
