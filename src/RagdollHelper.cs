/*
 * A character's ragdoll switch, added by GTAThirdPersonCharacter. Setting ragdolled hands the body
 * to physics: the limb bodies stop being kinematic, the Animator stops, and the root's own body and
 * collider are put aside. While ragdolled, ManualFixedUpdate (called by the character every physics
 * step) keeps the root under the hips, so the character gets up where it fell when ragdolled is
 * cleared. AccessPushNPC is true in the first pushTime seconds of a fall, while the falling body
 * can still knock other characters down.
 */
using UnityEngine;
using System.Collections.Generic;

public class RagdollHelper : MonoBehaviour
{
	public float pushTime = 0.5f;

	private bool _ragdolled;
	private float _ragdolledTime;
	private bool _rootWasKinematic;
	private Rigidbody _rigidbody;
	private Collider _collider;
	private Animator _animator;
	// Child bodies in hierarchy order, so the first is the hips.
	private List<Rigidbody> _limbs = new List<Rigidbody>();

	public bool ragdolled
	{
		get
		{
			return _ragdolled;
		}
		set
		{
			if( _ragdolled == value )
			{
				return;
			}
			if( value )
			{
				_ragdolledTime = Time.time;
				_rootWasKinematic = _rigidbody.isKinematic;
			}
			else
			{
				MoveRootToHips();
			}
			SetLimbs( value );
			_animator.enabled = !value;
			_rigidbody.isKinematic = value || _rootWasKinematic;
			_collider.enabled = !value;
			_ragdolled = value;
		}
	}

	void Awake()
	{
		_rigidbody = GetComponent<Rigidbody>();
		_collider = GetComponent<Collider>();
		_animator = GetComponent<Animator>();
		foreach( Rigidbody body in GetComponentsInChildren<Rigidbody>() )
		{
			if( body != _rigidbody )
			{
				_limbs.Add( body );
			}
		}
		SetLimbs( false );
	}

	void SetLimbs( bool physics )
	{
		foreach( Rigidbody limb in _limbs )
		{
			// A limb whose joint RagdollEnabler holds back stays dormant until that ragdoll is
			// activated.
			if( !limb.GetComponent<CharacterJointDisabler>() )
			{
				limb.isKinematic = !physics;
			}
		}
	}

	public bool AccessPushNPC()
	{
		return _ragdolled && Time.time < _ragdolledTime + pushTime;
	}

	public void ManualFixedUpdate()
	{
		if( _ragdolled )
		{
			MoveRootToHips();
		}
	}

	/// <summary>
	/// Moves the root to the hips and puts the hips back where they were, so only the root moves.
	/// </summary>
	void MoveRootToHips()
	{
		if( _limbs.Count == 0 )
		{
			return;
		}
		Transform hips = _limbs[0].transform;
		Vector3 hipsPosition = hips.position;
		Quaternion hipsRotation = hips.rotation;
		transform.position = hipsPosition;
		hips.position = hipsPosition;
		hips.rotation = hipsRotation;
	}
}
