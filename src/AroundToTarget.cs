/*
 * Each frame, turns this object about the vertical axis toward a target and slides it toward a
 * fixed point near that target; SetTarget supplies both, and Update does nothing until a target is
 * set.
 */
using UnityEngine;

public class AroundToTarget : MonoBehaviour {

    [SerializeField]
    private Transform _target;

    public float testAngle;

    public Vector3 _targetPositon;

    [SerializeField]
    private float _speed = 1f;

    private void Update()
    {
        if(_target == null)
        {
            return;
        }

        Vector3 targetVector = _target.position;

        targetVector.y = transform.position.y;

        Quaternion lookRotation = Quaternion.LookRotation(targetVector - transform.position);
        // The slerp fraction is _speed times the frame time; at speed 10 and 0.02 s frames, each
        // frame closes 20% of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, _speed * Time.deltaTime);

        testAngle = Quaternion.Angle(transform.rotation, lookRotation);

        transform.position = Vector3.MoveTowards(transform.position, _targetPositon, Time.deltaTime * 0.7f);
    }

    public void SetTarget(Transform target, float speed)
    {
        _target = target;
        _speed = speed;

        // The goal point lies 0.45 units along the target's own down axis; for an unrotated target
        // at (2,1,0) it is (2,0.55,0).
        _targetPositon = target.position + target.rotation * new Vector3(0f, -1f, 0f).normalized * 0.45f;
    }
}
