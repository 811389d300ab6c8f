/*
 * Makes the character run from its attack target between random points from
 * GetRandomWayPoint(20f), choosing a new point whenever the current one is within 1 unit. Once the
 * target is gone or farther than escapeDistance, it restores the previous state and walks.
 */
using UnityEngine;

namespace CharacterAIBehaviour.OnFixedUpdate
{
    public class EscapeAIBehaviour : AIBehaviour
    {
        public EscapeAIBehaviour(AICharacter character) : base(character)
        {
        }

        public override void OnFixedUpdate()
        {
            if (_characterAI.AttackTarget == null || Vector3.Distance(_characterAI.AttackTarget.position, _transform.position) > _characterAI.escapeDistance)
            {
                _characterAI.ChangeState(_characterAI.PreviousState);
                _characterAI.FollowPoint = Vector3.zero;
                _characterAI.CurrentSpeed = _characterAI.walkSpeed;
                return;
            }
            // Vector3.zero means no point has been chosen yet.
            if (_characterAI.FollowPoint == Vector3.zero)
            {
                _characterAI.FollowPoint = GetRandomWayPoint(20f);
            }
            else
            if ((_transform.position - _characterAI.FollowPoint).magnitude < 1f)
            {
                _characterAI.FollowPoint = GetRandomWayPoint(20f);
            }
            _characterAI.CurrentSpeed = _characterAI.runSpeed;
        }
    }
}
