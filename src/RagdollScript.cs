/*
 * Holds all child rigidbodies kinematic from Start. Pressing Space releases them and disables the
 * Animator, so physics drives the pose.
 */
using UnityEngine;

public class RagdollScript : MonoBehaviour
{
	void SetKinematic( bool newValue )
	{
		Rigidbody[] bodies = GetComponentsInChildren< Rigidbody >();

		foreach( Rigidbody rb in bodies )
		{
			rb.isKinematic = newValue;
		}
	}

	void Start()
	{
		SetKinematic( true );
	}

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Space ))
		{
			SetKinematic( false );
			GetComponent< Animator >().enabled = false;
		}
	}
}
