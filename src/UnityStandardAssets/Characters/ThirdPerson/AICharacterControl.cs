/*
 * Steers a GTAThirdPersonCharacter toward target with a NavMeshAgent. Each frame the agent is
 * given the target's position, and its desired velocity is passed to the character's Move. With no
 * target, the character is told to stand still.
 */
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (NavMeshAgent))]
    [RequireComponent(typeof (GTAThirdPersonCharacter))]
    public class AICharacterControl : MonoBehaviour
    {
        public NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public GTAThirdPersonCharacter character { get; private set; } // the character we are controlling
        public Transform target;  
        
        private void Start()
        {
            // get the components on the object we need ( should not be null due to require component so no need to check )
            agent = GetComponentInChildren<NavMeshAgent>();
            character = GetComponent<GTAThirdPersonCharacter>();

	        // The agent moves the transform but does not rotate it, so turning is left to the
	        // character's Move.
	        agent.updateRotation = false;
	        agent.updatePosition = true;
        }


        private void Update()
        {
	        if (target != null)
	        {
		        // Setting the destination every frame lets the character follow a moving target.
		        agent.SetDestination(target.position);
				character.Move(agent.desiredVelocity, false, false);
			}
	        else
	        {
				character.Move(Vector3.zero, false, false);
	        }
        }


        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}
