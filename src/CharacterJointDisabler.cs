/*
 * Keeps one limb's CharacterJoint switched off while the ragdoll is dormant. RagdollEnabler adds it
 * to every jointed limb: CopyValuesAndDestroyJoint remembers the joint's body, anchor, axes and
 * limits and removes the joint; CreateJointAndDestoryThis builds the same joint again when the
 * ragdoll is activated and removes this component.
 */
using UnityEngine;

public class CharacterJointDisabler : MonoBehaviour
{
	private Rigidbody _connectedBody;
	private Vector3 _anchor;
	private Vector3 _axis;
	private Vector3 _swingAxis;
	private SoftJointLimit _lowTwistLimit;
	private SoftJointLimit _highTwistLimit;
	private SoftJointLimit _swing1Limit;
	private SoftJointLimit _swing2Limit;

	public void CopyValuesAndDestroyJoint( CharacterJoint joint )
	{
		_connectedBody = joint.connectedBody;
		_anchor = joint.anchor;
		_axis = joint.axis;
		_swingAxis = joint.swingAxis;
		_lowTwistLimit = joint.lowTwistLimit;
		_highTwistLimit = joint.highTwistLimit;
		_swing1Limit = joint.swing1Limit;
		_swing2Limit = joint.swing2Limit;
		Destroy( joint );
	}

	public void CreateJointAndDestoryThis()
	{
		CharacterJoint joint = gameObject.AddComponent<CharacterJoint>();
		joint.connectedBody = _connectedBody;
		joint.anchor = _anchor;
		joint.axis = _axis;
		joint.swingAxis = _swingAxis;
		joint.lowTwistLimit = _lowTwistLimit;
		joint.highTwistLimit = _highTwistLimit;
		joint.swing1Limit = _swing1Limit;
		joint.swing2Limit = _swing2Limit;
		Destroy( this );
	}
}
