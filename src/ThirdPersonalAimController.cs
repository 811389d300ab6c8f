/*
 * Bends a humanoid's spine and shoulders toward an aim direction given relative to the fire spot.
 * Offsets accumulate between calls, and the bones are rotated by the whole offset about the
 * owner's up and right axes. A zero vector resets both offsets.
 */
using UnityEngine;

public class ThirdPersonalAimController
{
    Transform _boneSpine;
    Transform _boneLeftShoulder;
    Transform _boneRightShoulder;
    Transform _transform;

    float _curSpineAngleOffset;
    float _curShouldersAngleOffset;

    public ThirdPersonalAimController(Animator animator, Transform thisTrans)
    {
        _boneSpine = animator.GetBoneTransform(HumanBodyBones.Spine);
        _boneLeftShoulder = animator.GetBoneTransform(HumanBodyBones.LeftShoulder);
        _boneRightShoulder = animator.GetBoneTransform(HumanBodyBones.RightShoulder);
        _transform = thisTrans;
    }

    public void ManualUpdate(Vector3 pointRelativeFireSpot)
    {
        if (pointRelativeFireSpot == Vector3.zero)
        {
            _curSpineAngleOffset = 0;
            _curShouldersAngleOffset = 0;
            return;
        }

        pointRelativeFireSpot.Normalize();

        // The spine offset gains 10 degrees per unit of x, within -45 to 80: with direction
        // (1,0,0) three calls give 10, 20 and 30. The shoulder offset loses 10 degrees per unit of
        // y, within plus or minus 45.
        _curSpineAngleOffset += pointRelativeFireSpot.x * 10f;
        _curSpineAngleOffset = Mathf.Clamp(_curSpineAngleOffset, -45, 80);
        _boneSpine.Rotate(_transform.up, _curSpineAngleOffset, Space.World);

        _curShouldersAngleOffset -= pointRelativeFireSpot.y * 10f;
        _curShouldersAngleOffset = Mathf.Clamp(_curShouldersAngleOffset, -45, 45);
        _boneLeftShoulder.Rotate(_transform.right, _curShouldersAngleOffset, Space.World);
        _boneRightShoulder.Rotate(_transform.right, _curShouldersAngleOffset, Space.World);
    }
}
