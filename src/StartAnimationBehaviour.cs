/*
 * Raises OnAnimationEnter each time the animator enters a state that carries this behaviour.
 */
using UnityEngine;

public class StartAnimationBehaviour : StateMachineBehaviour
{
    public event System.Action OnAnimationEnter;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (OnAnimationEnter != null) OnAnimationEnter();
    }
}
