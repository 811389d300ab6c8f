/*
 * Plays the start-flying animation as a state. Entering fires the StartFlying trigger, subscribes
 * EndState to ragdolling and subscribes OnEndState to the StartAnimationBehaviour's
 * OnAnimationEnter event. OnEndState removes both handlers. Ragdolling clears the character's
 * state.
 */
using UnityEngine;

public class StartFlyState : AbstractState
{
    private const string animatorStartFlying = "StartFlying";
    private int animatorStartFlyingHash;


    public StartFlyState(UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter character) : base(character)
    {
    }

    public override void OnStartState()
    {
        base.OnStartState();

        character.OnRagdolled += EndState;

        AnimatorStringToHash();
        character.M_Animator.SetTrigger(animatorStartFlyingHash);
        // OnEndState unsubscribes itself, so each subscription runs it at most once.
        character.M_Animator.GetBehaviour<StartAnimationBehaviour>().OnAnimationEnter += OnEndState;
    }

    public override void OnEndState()
    {
        base.OnEndState();
        character.OnRagdolled -= EndState;
        character.M_Animator.GetBehaviour<StartAnimationBehaviour>().OnAnimationEnter -= OnEndState;
    }

    private void EndState()
    {
        character.TPCState = null;
    }

    private void AnimatorStringToHash()
    {
        animatorStartFlyingHash = Animator.StringToHash(animatorStartFlying);
    }
}
