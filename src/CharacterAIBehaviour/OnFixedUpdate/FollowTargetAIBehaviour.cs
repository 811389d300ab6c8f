/*
 * Each fixed step, sets the character's follow point to FollowTarget's current position at walking
 * speed.
 */
using UnityEngine;

namespace CharacterAIBehaviour.OnFixedUpdate{
	public class FollowTargetAIBehaviour : AIBehaviour {

		public FollowTargetAIBehaviour(AICharacter character) : base(character){
			
		}

        public override void OnFixedUpdate()
        {
            // When the target is gone, it switches back to the previous state.
            if (_characterAI.FollowTarget == null)
            {
                _characterAI.ChangeState(_characterAI.PreviousState);
                return;
            }

            _characterAI.FollowPoint = _characterAI.FollowTarget.position;
            _characterAI.CurrentSpeed = _characterAI.walkSpeed;
        }
	}
}
