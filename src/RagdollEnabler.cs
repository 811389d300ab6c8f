/*
 * Keeps a character's ragdoll dormant until ActivateRagdoll is called. Awake sets up the dormant
 * state: limb colliders are off, limb bodies are kinematic, each CharacterJoint is handed to an
 * added CharacterJointDisabler, and the root body has no gravity and no collider. ActivateRagdoll
 * reverses each of these steps and asks every disabler to recreate its joint.
 */
using UnityEngine;
using System.Collections.Generic;

public class RagdollEnabler : MonoBehaviour
{
	private List<CharacterJointDisabler> _jointDisablers;     

	private void Awake()
	{
        foreach(Rigidbody r in GetComponentsInChildren<Rigidbody>())
        {
            // Continuous detection stops fast limbs from tunnelling through thin colliders once
            // physics takes over.
            r.collisionDetectionMode = CollisionDetectionMode.Continuous;
        }

		CharacterJoint[] jointsChilds = transform.GetComponentsInChildren<CharacterJoint>();
		_jointDisablers = new List< CharacterJointDisabler >();
		for( int i = 0; i < jointsChilds.Length; i++ )
		{
			//First disable their collisions as they interfere with our animations.
			jointsChilds[i].GetComponent<Collider>().enabled = false;
			jointsChilds[i].GetComponent<Rigidbody>().isKinematic = true;
			//Then add extra component that will re-enable their colliders, reattach  joints and destroy themselves.
			CharacterJointDisabler sc = jointsChilds[i].gameObject.AddComponent<CharacterJointDisabler>();    
			sc.CopyValuesAndDestroyJoint( jointsChilds[i] );
			_jointDisablers.Add( sc );
		}

		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Collider>().enabled = false;

	}

	public Rigidbody ActivateRagdoll()
	{
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Collider>().enabled = true;
		// Clearing every constraint lets the root body move and rotate freely under physics.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;

		// The disablers were collected in Awake, so Awake must have run before this call.
		for( int i = 0; i < _jointDisablers.Count; i++ )
		{
			_jointDisablers[i].GetComponent<Collider>().enabled = true;
			_jointDisablers[i].GetComponent<Rigidbody>().isKinematic = false;
			_jointDisablers[i].CreateJointAndDestoryThis();
		}

		// The caller receives the root Rigidbody of this object.
		return GetComponent<Rigidbody>();
	}
}
