/*
 * Runs flight as a nested state machine. On start it picks a take-off sub-state when the character
 * is grounded, or the flying sub-state when it is airborne. Each command and frame hook goes to
 * the current sub-state, and take-off is swapped for flying once it raises its end event. EndState
 * asks the character to drop this state by clearing TPCState, on request, when flying isn't
 * allowed, or when the character ragdolls.
 */
using System;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Random = UnityEngine.Random;

public class FlyState : AbstractState
{
    private AbstractState currentState;

    private int hashFlyModeAnimator;
    private const string animatorFlyModeParam = "FlyMode";

    public AbstractState CurrentState
    {
        get { return currentState; }
        // The setter ends the outgoing sub-state before it starts the new one. Assigning null ends
        // the current sub-state and leaves none.
        set
        {
            if(currentState != null)
                currentState.OnEndState();
            currentState = value;
            if(currentState != null)
                currentState.OnStartState();
        }
    }

    public FlyState(GTAThirdPersonCharacter character) : base(character)
    {

    }

    public override void OnStartState()
    {
        if (!character.canFly)
        {
            EndState();
            return;
        }
        
        character.OnRagdolled += EndState;

        AnimatorStringToHash();

        if (character.M_IsGrounded)
        {
            character.M_Animator.SetBool(hashFlyModeAnimator, true);

            CurrentState = new StartFlyState(character);
        }
        else
        {
            CurrentState = new FlyingState(character);
        }
        // Only the first sub-state is watched. SetFlying unsubscribes and moves on to flying.
        CurrentState.OnEndStateEvent += SetFlying;
    }

    public override void OnEndState()
    {
        character.M_Animator.SetBool(hashFlyModeAnimator, false);
        character.OnRagdolled -= EndState;

        CurrentState = null;
    }

    public void EndState()
    {
        character.TPCState = null;
    }

    public override void ExecuteCommand(TPCCommand command)
    {
        CurrentState.ExecuteCommand(command);
    }

    public override void Update(float deltaTime)
    {
        CurrentState.Update(deltaTime);
    }

    public override void FixedUpdate(float deltaTime)
    {
        CurrentState.FixedUpdate(deltaTime);
    }

    public override void LateUpdate()
    {
        CurrentState.LateUpdate();
    }

    void SetFlying()
    {
        // Unsubscribing first means the setter's call to the old sub-state's OnEndState can't
        // re-enter SetFlying, if that sub-state raises the event the way the base class does.
        CurrentState.OnEndStateEvent -= SetFlying;
        CurrentState = new FlyingState(character);
    }

    private void AnimatorStringToHash()
    {
        // Computed on each start, before the first SetBool uses it.
        hashFlyModeAnimator = Animator.StringToHash(animatorFlyModeParam);
    }
}
