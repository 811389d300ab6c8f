/*
 * Walks the character to an object and carries or throws it. FixedUpdate runs Work, a state
 * machine over PickingState. In none, it places an approach point beside the object's largest
 * collider and steers toward it. On arrival it switches to lifting, and after _pickUpTime it
 * switches to holding. GetPicked starts a delayed coroutine that either attaches the object to a
 * parent, which LateUpdate then follows, or releases and launches it. After releasing, the
 * component destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;

public class CharPickingUpObject : MonoBehaviour
{

    [SerializeField]
    private float _pickUpDelay = 2.2f;

    [SerializeField]
    private float _throwAwayDelay = 0.8f;

    /// <summary>
    /// Length of the lifting countdown. PickAfterDelay waits _pickUpTime minus the delay before
    /// firing the animator trigger, which is 3.3 - 2.2 = 1.1 s by default.
    /// </summary>
    [SerializeField]
    private float _pickUpTime = 3.3f;

    private PickableObject _currentObject;
    private GameObject _pickedObject;
    private Transform _pointToMove;
    private GTAThirdPersonCharacter _thisCharacter;
    private Transform _parent;
    private Transform _lastParent;
    private PickingState _pickingState;
    private float _lerpThrowing;
    private float _lerpPickingUp;
    private Vector3 _initialRotation = new Vector3();
    private Vector3 _initialOffset = Vector3.zero;
    /// <summary>
    /// Blend weight used in LateUpdate: 1 places the object at the initial offset and 0 at
    /// CurrentObject.Offset. PickAfterDelay sets it to the attach distance, so it can start above
    /// 1.
    /// </summary>
    private float lerp = 1f;

    public PickableObject CurrentObject
    {
        get { return _currentObject; }
        set { _currentObject = value; }
    }
    public GameObject PickedObject
    {
        get { return _pickedObject; }
        set { _pickedObject = value; }
    }
    public PickingState PickingUpState
    {
        get { return _pickingState; }
    }
    public float PickUpDelay
    {
        get { return _pickUpDelay; }
    }


    void Start()
    {
        _thisCharacter = GetComponent<GTAThirdPersonCharacter>();
        _lerpThrowing = _pickUpTime;
        _lerpPickingUp = _pickUpTime;
    }

    void FixedUpdate()
    {
        Work();
    }

    /// <summary>
    /// Steers toward the point each physics step. Within a squared distance of 0.3 (about 0.55 m)
    /// and when facing along point.forward, it snaps onto the point, switches to lifting and calls
    /// PickUpObject.
    /// </summary>
    private void MoveCharToPoint(Transform point)
    {
        Vector3 dist = (point.position - transform.position);
        float magnitude = dist.sqrMagnitude;
        Vector3 moveTo = Vector3.zero;

        if (magnitude > 0.3f)
        {
            Vector3 _move = dist.normalized;
            moveTo = _move;
        }
        else
        {
            // When close, moving along point.forward turns the character to the required heading
            // instead of walking it further.
            moveTo = point.forward;
            // This is point.forward in the character's local space. For an unscaled character, z
            // above 0.8 means facing within about 37 degrees of it.
            if (transform.InverseTransformVector(point.forward).z > 0.8f)
            {
                moveTo = Vector3.zero;
                _pickingState = PickingState.lifting;
                Vector3 _point = point.forward;
                // The facing is flattened to the horizontal plane so the character does not tilt.
                _point.y = 0f;
                _point.Normalize();
                if (_point.y == 0.0f)
                {
                    transform.forward = _point;
                }
                transform.position = point.position;
                _thisCharacter.PickUpObject(CurrentObject.transform);
            }
        }
        // Called on every step, including with a zero vector after the snap, which stops the
        // character.
        _thisCharacter.Move(moveTo, false, false);
    }
    /// <summary>
    /// Acts only while holding. The release waits _throwAwayDelay, but the state becomes throwing
    /// at once.
    /// </summary>
    public void ThrowObject()
    {
        if (PickingUpState != PickingState.holding)
        {
            return;
        }
        GetPicked(null);
        _pickingState = PickingState.throwing;
    }


    private void Work()
    {
        // Nothing happens until CurrentObject is assigned from outside.
        if (CurrentObject != null)
        {
            switch (_pickingState)
            {
                case PickingState.none:
                    // The approach point is computed on the first step and reused on later steps.
                    if (_pointToMove == null)
                    {
                        _pointToMove = FindPointToMove(CurrentObject);
                    }
                    else
                    {
                        MoveCharToPoint(_pointToMove);
                    }
                    break;

                case PickingState.lifting:
                    if (_lerpPickingUp > 0f)
                    {
                        _lerpPickingUp -= Time.fixedDeltaTime;
                    }
                    else
                    {
                        _pickingState = PickingState.holding;
                        PickedObject = CurrentObject.gameObject;
                    }
                    // While lifting, the character moves with the object's Rigidbody velocity. The
                    // object's root must have a Rigidbody.
                    transform.position += CurrentObject.gameObject.GetComponent<Rigidbody>().velocity * Time.fixedDeltaTime;
                    break;

                case PickingState.throwing:
                    if (_lerpThrowing > 0f)
                    {
                        // Counts down at twice real time, so the default 3.3 lasts 1.65 s before
                        // returning to none.
                        _lerpThrowing -= Time.fixedDeltaTime * 2f;
                    }
                    else
                    {
                        _pickingState = PickingState.none;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Chooses the nearer of two points 1.7 units to each side of the largest collider's center,
    /// perpendicular to the object's heading. The point keeps the pivot's height and faces the
    /// object. It moves and returns the object's own PositionToPickUp.
    /// </summary>
    private Transform FindPointToMove(PickableObject obj)
    {
        Transform point = obj.PositionToPickUp;

        Collider[] colliders = obj.gameObject.GetComponentsInChildren<Collider>();
        Collider collider = FindBiggetsCollider(colliders);
        // Horizontal heading from the object's yaw. For a yaw of 90 degrees this is (1, 0, 0), and
        // Cross(up, it) is (0, 0, -1), so the two candidates lie along z.
        Vector3 vector = new Vector3(Mathf.Sin(obj.transform.eulerAngles.y * Mathf.PI / 180), 0.0f, Mathf.Cos(obj.transform.eulerAngles.y * Mathf.PI / 180));
        Vector3 vector1 = collider.bounds.center + 1.7f * Vector3.Cross(Vector3.up, vector);
        Vector3 vector2 = collider.bounds.center - 1.7f * Vector3.Cross(Vector3.up, vector);

        if ((transform.position - vector1).magnitude < (transform.position - vector2).magnitude)
        {
            point.position = new Vector3(vector1.x, obj.transform.position.y, vector1.z);
        }
        else
        {
            point.position = new Vector3(vector2.x, obj.transform.position.y, vector2.z);
        }

        if (obj.IsPivotInCenter)
        {
            point.forward = (obj.gameObject.transform.position - obj.PositionToPickUp.position).normalized;
        }
        else
        {
            point.forward = (obj.MainCollider.bounds.center - obj.PositionToPickUp.position).normalized;
        }
        return point;
    }

    /// <summary>
    /// Picks the collider whose world bounds have the largest extents product. On a tie, the
    /// earlier collider is kept, and the result is null when the first entry is null.
    /// </summary>
    private Collider FindBiggetsCollider(Collider[] colliders)
    {
        if (colliders[0] == null)
        {
            return null;
        }

        Collider result = colliders[0];

        float volume = result.bounds.extents.x * result.bounds.extents.y * result.bounds.extents.z;

        foreach (var item in colliders)
        {
            float volumeResult = item.bounds.extents.x * item.bounds.extents.y * item.bounds.extents.z;
            if (volumeResult > volume)
            {
                result = item;
                volume = volumeResult;
            }
        }
        return result;
    }

    /// <summary>
    /// A non-null parent attaches after _pickUpDelay; a null parent releases after _throwAwayDelay.
    /// Both paths run in PickAfterDelay.
    /// </summary>
    public void GetPicked(Transform parent)
    {
        if (parent != null)
        {
            StartCoroutine(PickAfterDelay(parent, _pickUpDelay));
        }
        else
        {
            StartCoroutine(PickAfterDelay(parent, _throwAwayDelay));
        }
    }

    /// <summary>
    /// Releases at once with physics restored and no launch force, then removes this component.
    /// </summary>
    public void GetDropped()
    {
        _lastParent = _parent;
        _parent = null;
        SwitchPhysicks(true);
        Destroy(this);
    }

    void LateUpdate()
    {
        if (_parent)
        {
            if (CurrentObject.IsPivotInCenter)
            {
                // For example, at lerp 1 the object sits at the parent plus half its starting gap,
                // and at lerp 0 it sits at the parent plus Offset.
                CurrentObject.transform.position = _parent.transform.position + _initialOffset * lerp + CurrentObject.Offset * (1f - lerp);
            }
            else
            {
                // Adds the shift from the collider center to the object's pivot when the
                // pivot is not at the center.
                CurrentObject.transform.position = _parent.transform.position + _initialOffset * lerp + CurrentObject.Offset * (1f - lerp) + (CurrentObject.transform.position - CurrentObject.MainCollider.bounds.center);
            }

            // Keeps only the yaw the object had relative to the holder's root, so it turns with
            // the holder and stays upright.
            Vector3 newEulers = new Vector3(0f, _initialRotation.y + _parent.root.eulerAngles.y, 0f);
            CurrentObject.transform.rotation = Quaternion.Euler(newEulers);
            // Decreases by deltaTime in LateUpdate, so the blend speed follows frame time.
            lerp -= 2f * Time.deltaTime;
            if (lerp < 0f)
            {
                lerp = 0f;
            }
        }
    }

    private IEnumerator PickAfterDelay(Transform parent, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (parent != null)
        {
            // Physics is switched off before the offsets are captured and before _parent starts
            // the LateUpdate following.
            SwitchPhysicks(false);

            _initialRotation = CurrentObject.transform.eulerAngles - parent.root.eulerAngles;

            _initialOffset = (CurrentObject.transform.position - parent.position) / 2f;

            // The blend starts at the attach distance. At 2 m, lerp is 2 and falls at 2 per
            // second, so it reaches 0 in 1 s.
            lerp = (parent.position - CurrentObject.transform.position).magnitude;

            _parent = parent;

            yield return new WaitForSeconds(_pickUpTime - delay);

            _thisCharacter.GetComponent<Animator>().SetTrigger("PickedUpObject");
        }
        else
        {
            // The release path needs _parent to have been set by an earlier attach, because its
            // root supplies the launch direction and velocity.
            _lastParent = _parent;
            _parent = null;

            // Before physics returns, the object is moved 0.5 along the holder's forward and 1.25
            // up.
            CurrentObject.transform.position = CurrentObject.transform.position + (_lastParent.root.forward + _lastParent.root.up * 2.5f) * 0.5f;

            SwitchPhysicks(true);
            // VelocityChange ignores mass. It adds the character's forward * 21 and up * 7, plus
            // the velocity of the holder root's Rigidbody.
            CurrentObject.gameObject.GetComponent<Rigidbody>().AddForce((_thisCharacter.transform.forward * 3f + _thisCharacter.transform.up) * 7f + _lastParent.root.GetComponent<Rigidbody>().velocity, ForceMode.VelocityChange);
            Destroy(this);
        }
    }

    /// <summary>
    /// With switchOn false, every child collider becomes a trigger and every child Rigidbody
    /// becomes kinematic, so the object neither collides nor falls. True restores both.
    /// </summary>
    private void SwitchPhysicks(bool switchOn)
    {
        Collider[] _colliders = CurrentObject.gameObject.GetComponentsInChildren<Collider>();
        foreach (var item in _colliders)
        {
            item.isTrigger = (!switchOn);
        }
        Rigidbody[] _rBodys = CurrentObject.gameObject.GetComponentsInChildren<Rigidbody>();
        foreach (var item in _rBodys)
        {
            item.isKinematic = (!switchOn);
        }
    }

    /// <summary>
    /// In none the character approaches, in lifting it waits, in holding ThrowObject is allowed,
    /// and throwing counts down back to none.
    /// </summary>
    public enum PickingState
    {
        none,
        lifting,
        holding,
        throwing
    };
}
