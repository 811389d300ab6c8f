/*
 * Base for character states. Subclasses override the per-frame hooks and ExecuteCommand.
 * OnStartState and OnEndState raise events so that an owner can react when a state begins or ends.
 */
using System;
using System.Security;
using UnityEngine;
using UnityEngine.Events;

public abstract class AbstractState
{
    public UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter character;

    public event Action OnStartStateEvent;
    public event Action OnEndStateEvent;

    public AbstractState(UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter character)
    {
        this.character = character;
    }

    public virtual void OnStartState()
    {
        if(OnStartStateEvent != null)
            OnStartStateEvent();
    }
    /// <summary>
    /// The default hooks do nothing, so a state overrides only the hooks it uses.
    /// </summary>
    public virtual void ExecuteCommand(TPCCommand command) { }
    public virtual void Update(float deltaTime) { }
    public virtual void FixedUpdate(float deltaTime) { }

    public virtual void LateUpdate() { }
    public virtual void OnEndState()
    {
        if (OnEndStateEvent != null)
            OnEndStateEvent();
    }
}
