/*
 * Abstract base for per-fixed-step AI behaviours of an AICharacter. The constructor caches the
 * character, its transform and its GTAThirdPersonCharacter component for subclasses to use.
 * OnFixedUpdate does nothing unless overridden. GetRandomWayPoint gives subclasses a reachable
 * NavMesh point near the character, or Vector3.zero when none is found, which callers use to mean
 * "no waypoint yet".
 */
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;
using UnityEngine.AI;

namespace CharacterAIBehaviour.OnFixedUpdate{
	public abstract class AIBehaviour {

        protected AICharacter _characterAI;
        protected GTAThirdPersonCharacter _characterController;
        protected Transform _transform;

        public AIBehaviour(AICharacter character){
			_characterAI = character;
            _transform = _characterAI.transform;
            _characterController = _transform.GetComponent<GTAThirdPersonCharacter>();
		}

        public virtual void OnFixedUpdate(){}

		/// <summary>
		/// Picks a random offset in a disc on the XZ plane, such as insideUnitCircle (0.5, -0.25) ×
		/// 20 = (10, 0, -5). It snaps that point to the NavMesh within radius and returns the last
		/// corner of a path to it.
		/// </summary>
		protected Vector3 GetRandomWayPoint(float radius = 20, int areaMask = 1 /*walk area*/){
            Vector2 randomInsideCircle = Random.insideUnitCircle;
            Vector3 offset = new Vector3(randomInsideCircle.x, 0, randomInsideCircle.y) * radius;
            Vector3 targetForSearchCloserPoint = offset + _transform.position;
            NavMeshHit hit;

            if (NavMesh.SamplePosition(targetForSearchCloserPoint, out hit, radius, areaMask))
            {
                NavMeshPath path = new NavMeshPath();
                if (NavMesh.CalculatePath(_transform.position, hit.position, areaMask, path))
                {
                    Vector3 tmp = path.corners[path.corners.Length - 1];
                    Debug.DrawLine(_transform.position, tmp, Color.red, 30);

                    // A corner within 0.5 units of an edge is moved one unit along the edge
                    // normal.
                    if (NavMesh.FindClosestEdge(tmp, out hit, areaMask) && hit.distance < 0.5f)
                        return hit.position + hit.normal;
                    else
                        return tmp;
                }
                else
                {
                    // When no path is computed, it falls back to the edge point nearest the
                    // sampled hit.
                    if (NavMesh.FindClosestEdge(hit.position, out hit, areaMask))
                        return hit.position + hit.normal;
                }
            }

            Debug.Log(_transform.name + ": Cant find Path!");
            return Vector3.zero;
		}
    }
}
