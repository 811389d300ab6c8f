/*
 * When the child FixedJoint breaks, adds a PickableObject to this object with the configured
 * offset, making it carriable from then on.
 */
using UnityEngine;

public class PivotKostilPickableObject : MonoBehaviour
{
    [SerializeField]
    private Vector3 _offset = Vector3.zero;

    private Transform _pickableObject;
    private FixedJoint _joint;
    private Collider _collider;
    private bool _isPivotInCenter;
    void Awake()
    {
        _joint = GetComponentInChildren<FixedJoint>();
        _pickableObject = _joint.gameObject.transform;
        _collider = _pickableObject.GetComponent<Collider>();
    }

    void OnJointBreak(float breakForce)
    {
        PickableObject temp = gameObject.AddComponent<PickableObject>();
        temp.Offset = _offset;
    }
}
