/*
 * Throws a web after a delay: ThrowWeb schedules Throw, which detaches the object from its parent.
 * Throw gives it a sphere collider and a gravity-free rigidbody, created once and reused on later
 * throws.
 */
using UnityEngine;

public class SpiderWebController : MonoBehaviour
{
    [SerializeField]
    private float _throwTimeOffset;

    private Collider _collider;

    private Rigidbody _rigidbody;

    private Transform _owner;

    private Vector3 _direction = Vector3.zero;

    public void ThrowWeb() { Invoke("Throw", _throwTimeOffset); }

    private void Throw()
    {
        if(transform.parent != null) _owner = transform.parent;
        transform.parent = null;
        _direction = ChooseDirection();

        if(_collider == null)
        {
            _collider = gameObject.AddComponent<SphereCollider>();
            _collider.isTrigger = true;
        }

        if(_rigidbody == null)
        {
            _rigidbody = gameObject.AddComponent<Rigidbody>();
            _rigidbody.useGravity = false;
            _rigidbody.angularDrag = 0.0f;
        }

        // Switching to a non-kinematic, non-trigger body hands the web over to physics as a solid
        // object.
        _rigidbody.isKinematic = false;
        _collider.isTrigger = false;
    }

    private Vector3 ChooseDirection() { return _owner.transform.forward; }
}
