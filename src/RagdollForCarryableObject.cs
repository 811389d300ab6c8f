/*
 * Switches a carryable body between ragdoll physics and a fixed pose. Start records the local pose
 * of every transform beneath it and begins ragdolled. The parent CarrybleObject's take event makes
 * all child rigidbodies kinematic, disables their colliders and snaps bones back to that pose. Its
 * drop event restores physics.
 */
using System.Collections.Generic;
using UnityEngine;


public class RagdollForCarryableObject : MonoBehaviour
{
    [SerializeField]
    private Transform _root = null;

    private Rigidbody[] _rigidBodys = null;
    private Collider[] _colliders = null;
    private Vector3 _localPos = Vector3.zero;
    private Quaternion _localRot = new Quaternion();
    private bool _ragdoled = true;
    private List<RememberedBonePose> _rememberedPositions = new List<RememberedBonePose>();

    private bool Ragdoled
    {
        get
        {
            return _ragdoled;
        }
        // Uses the arrays filled in Start, so it must not be set before Start runs.
        set
        {
            foreach (var item in _rigidBodys)
            {
                item.isKinematic = !value;
            }

            foreach (var col in _colliders)
            {
                col.enabled = value;
            }

            _ragdoled = value;

            // Restoring the recorded pose on leaving the ragdoll makes a carried body show its
            // starting pose, not where physics left it.
            if (!_ragdoled)
            {
                foreach (var item in _rememberedPositions)
                {
                    item.ResetToDefPosition();
                }
            }
        }
    }

    // Use this for initialization
    void Start ()
    {
        _rigidBodys = GetComponentsInChildren<Rigidbody>();
        _colliders = GetComponentsInChildren<Collider>();

        _localPos = transform.localPosition;
        _localRot = transform.localRotation;

        // This includes this object's own transform, so its local pose is restored too.
        var transforms = GetComponentsInChildren<Transform>();
        foreach (var item in transforms)
        {
            _rememberedPositions.Add(new RememberedBonePose(item, item.localPosition, item.localRotation));
        }

        Ragdoled = true;

        if (_root == null)
        {
            _root = transform.parent;
        }

        // Requires a CarrybleObject on this object or a parent.
        GetComponentInParent<CarrybleObject>().OnTaked += OnTake;
        GetComponentInParent<CarrybleObject>().OnDroped += OnDrop;
    }

    private void OnTake()
    {
        Ragdoled = false;
    }

    private void OnDrop()
    {
        Ragdoled = true;
    }

    private struct RememberedBonePose
    {
        public Transform Bone;
        public Vector3 LocalPosition;
        public Quaternion LocalRotation;

        public RememberedBonePose(Transform bone, Vector3 localPos, Quaternion localRotation)
        {
            Bone = bone;
            LocalPosition = localPos;
            LocalRotation = localRotation;
        }

        public void ResetToDefPosition()
        {
            Bone.localPosition = LocalPosition;
            Bone.localRotation = LocalRotation;
        }
    }
}
