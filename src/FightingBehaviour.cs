/*
 * Advances the Animator's AttackIndex float each time this state exits, so consecutive attacks
 * cycle through animationsCount variants.
 */
using UnityEngine;

public class FightingBehaviour : StateMachineBehaviour
{
    private float attackIndexValue;
    [SerializeField]
    private int animationsCount;

    private string attackIndexParam = "AttackIndex";


    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        attackIndexValue = animator.GetFloat(attackIndexParam);

        // With animationsCount 3, the index runs 0, 1, 2 and then wraps back to 0.
        attackIndexValue = attackIndexValue < animationsCount - 1 ? attackIndexValue + 1 : 0;

        animator.SetFloat(attackIndexParam, attackIndexValue);
    }
}
