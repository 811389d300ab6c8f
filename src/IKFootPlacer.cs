/*
 * Snaps the feet to the ground during the animator's IK pass. It casts a short ray down from each
 * foot goal and moves the goal to the hit point. The point is shifted by the toe-to-foot height
 * measured on the first call.
 */
using UnityEngine;

public class IKFootPlacer
{

	private Animator _animator;

	private bool _footInited = false;
	
	private AvatarIKGoal[] _foots = { AvatarIKGoal.LeftFoot, AvatarIKGoal.RightFoot };

	private Vector3 _footOffset = Vector3.down * 0.15f;

	public IKFootPlacer(Animator animator)
	{
		_animator = animator;
	}

	public void OnAnimatorIK()
	{
		if (_footInited == false)
		{
			_footOffset = Vector3.up * (_animator.GetBoneTransform(HumanBodyBones.LeftToes).position.y - _animator.GetIKPosition(AvatarIKGoal.LeftFoot).y);
			_footInited = true;
		}

		if (Camera.main == null)
			return;
		
		// Beyond 15 units from the main camera, the feet are left as animated.
		if (Vector3.Distance(Camera.main.transform.position, _animator.transform.position) > 15)
			return;
		
		foreach (var foot in _foots)
		{
			RaycastHit hitInfo;
			
			if(Physics.Raycast(_animator.GetIKPosition(foot) + Vector3.up * 0.4f, Vector3.down, out hitInfo, 0.4f))
			{
				// point on the ground with feet offset to keep them from sinking into the ground
				_animator.SetIKPosition(foot, hitInfo.point - _footOffset);
				_animator.SetIKPositionWeight(foot, 1);
			}
		}
	}
}
