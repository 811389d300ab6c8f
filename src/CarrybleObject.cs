/*
 * Describes an object a character can carry: the IK goal it attaches to, its pivot, a
 * carrying-animation value, and callbacks raised when it is taken, dropped or destroyed. The pivot
 * and collider list are settled in Start, so they are only ready after that runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarrybleObject : MonoBehaviour
{
    [SerializeField] private AvatarIKGoal _bodyPartForConnect = AvatarIKGoal.RightHand;
    public AvatarIKGoal BodyPartForConnect { get { return _bodyPartForConnect; } }
    [SerializeField] private Transform _pivotPoint;
    public Transform PivotPoint { get { return _pivotPoint; } }

    [SerializeField] private float _carryingAnimation = 1f;
    public float CarryingAnimation { get { return _carryingAnimation; } }

    public System.Action OnDestroyObject;
    public System.Action OnTaked;
    public System.Action OnDroped;

    private List<Collider> _colliders = new List<Collider>();

    private void Start()
    {
        // With no pivot assigned in the inspector, the object's own transform becomes the pivot.
        if (_pivotPoint == null)
        {
            _pivotPoint = transform;
        }

        // Only solid colliders on this object and its children are kept; trigger colliders are
        // skipped.
        foreach (var item in transform.GetComponentsInChildren<Collider>())
        {
            if (item.isTrigger == false)
            {
                _colliders.Add(item);
            }
        }
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        if (OnDestroyObject != null)
        {
            OnDestroyObject();
        }
    }

    /// <summary>
    /// Raises OnTaked only when a listener is subscribed, so calling it with none does nothing.
    /// </summary>
    public void OnTake()
    {
        if (OnTaked != null)
        {
            OnTaked();
        }
    }

    public void OnDrop()
    {
        if (OnDroped != null)
        {
            OnDroped();
        }
    }
}
