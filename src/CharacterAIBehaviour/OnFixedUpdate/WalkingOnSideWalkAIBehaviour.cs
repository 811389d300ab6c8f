/*
 * Wanders between random NavMesh waypoints up to 20 units away on area mask 1, always at walking
 * speed.
 */
using UnityEngine;
using UnityEngine.AI;

namespace CharacterAIBehaviour.OnFixedUpdate{
	public class WalkingOnSideWalkAIBehaviour : AIBehaviour {

		public WalkingOnSideWalkAIBehaviour(AICharacter character) : base(character){
			_characterAI.FollowPoint = Vector3.zero;
		}

        public override void OnFixedUpdate()
        {
            // Zero means no waypoint, which happens after construction or a failed search. A
            // failed search is retried the next tick, and a new point is chosen within 1 unit of
            // the old one.
            if (_characterAI.FollowPoint == Vector3.zero)
            {
                _characterAI.FollowPoint = GetRandomWayPoint(20, 1);
            }
            else if ((_characterAI.FollowPoint - _transform.position).magnitude < 1)
            {
                _characterAI.FollowPoint = GetRandomWayPoint(20, 1);
            }

            _characterAI.CurrentSpeed = _characterAI.walkSpeed;
        }
	}
}
