/*
 * Controls a throwable shield that rides on the owner's back or in an arm bone and, once thrown,
 * flies under FixedUpdate through a small state machine. ThrowShield schedules Throw, which
 * unparents the shield, adds a collider and rigidbody the first time, and picks a first target by
 * sphere-casting ahead of the owner, or else flies straight forward. Each collision knocks back
 * rigidbodies, damages each character at most once per throw, counts a hit and chooses the next
 * nearby character until the hit limit, when it heads for the owner. Touching the owner after a
 * short grace time re-attaches the shield, resets the throw state and raises OnReturned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class ShieldController : MonoBehaviour {

    [SerializeField] private float _shieldDamage;
    [SerializeField] private float _radius;
    [SerializeField] private float _throwingRange;
    [SerializeField] private float _flyingSpeed;
    [SerializeField] private float _knockBackForce;
    /// <summary>
    /// Grace time after a throw during which touching the owner does not pick the shield up; each
    /// collision also adds this amount to the fly time.
    /// </summary>
    private float _ignorePlayerTime = .1f;
    [SerializeField] private float _throwTimeOffset;
    [SerializeField] private float _takeTimeOffset;
    /// <summary>
    /// Hits counted per throw; reaching this number makes the owner the next target.
    /// </summary>
    [SerializeField] private int _maxHitAmount;
    int _currentHitAmount;

    Transform _target;
    Transform _owner;
    [SerializeField] Transform shieldInBack;
    Transform _boneForShieldInArm;
    MeshCollider _collider;
    Rigidbody _rigidbody;

    float _currentFlyTime;

    Vector3 _flyingDirection = Vector3.zero;
    Vector3 _initialPosition = Vector3.zero;
    Quaternion _initialRotation = Quaternion.identity;
    /// <summary>
    /// Characters already damaged during this throw; the list is cleared on pickup.
    /// </summary>
    List<GTAThirdPersonCharacter> _hitTargets = new List<GTAThirdPersonCharacter>();
    ShieldPosition _shieldPosition = ShieldPosition.onBack;
    /// <summary>
    /// Euler angles applied as the world rotation at throw time.
    /// </summary>
    [SerializeField] Vector3 _flyingRotation = Vector3.zero;
    public enum ShieldPosition
    {
        inArm,
        onBack
    }
    public ShieldPosition ActualShieldPosition
    {
        get
        {
            return _shieldPosition;
        }
        set
        {
            switch (value)
            {
                case ShieldPosition.inArm:
                    // inArm restores the local pose captured in Awake, while onBack snaps to the
                    // back anchor's origin.
                    transform.parent = _boneForShieldInArm;
                    transform.localPosition = _initialPosition;
                    transform.localRotation = _initialRotation;
                    _shieldPosition = ShieldPosition.inArm;
                    break;
                case ShieldPosition.onBack:
                    transform.parent = shieldInBack;
                    transform.localPosition = Vector3.zero;
                    transform.localRotation = Quaternion.identity;
                    _shieldPosition = ShieldPosition.onBack;
                    break;
            }
        }
    }

    enum ShieldFlyingStage
    {
        none,
        flyingSomewhere,
        flyingToTarget,
        returning
    }
    /// <summary>
    /// none means held; any other stage makes Thrown true and drives the movement in FixedUpdate.
    /// </summary>
    ShieldFlyingStage _shieldFlyingStage;

    public event Action OnHitSomething;
    public event Action OnHitNPC;
    public event Action OnReturned;

    public bool Thrown { get { return _shieldFlyingStage != ShieldFlyingStage.none; } }

    private void Awake()
    {
        _initialPosition = transform.localPosition;
        _initialRotation = transform.localRotation;
        // The topmost transform is taken as the owner, so the shield must sit inside the
        // character's hierarchy at Awake, and its parent then becomes the arm bone.
        _owner = transform.root;
        _boneForShieldInArm = transform.parent;
        // Starts on the back, whatever its placement in the scene.
        ActualShieldPosition = ShieldPosition.onBack;
    }

    private void FixedUpdate()
    {
        switch (_shieldFlyingStage)
        {
            case ShieldFlyingStage.none:
                break;
            case ShieldFlyingStage.flyingSomewhere:
                // Range is measured from the owner's current position, so a moving owner shifts
                // the point where the shield turns back.
                if ((transform.position - _owner.position).magnitude > _throwingRange)
                {
                    _shieldFlyingStage = ShieldFlyingStage.returning;

                }
                else
                    transform.position += _flyingDirection * _flyingSpeed;
                break;
            case ShieldFlyingStage.flyingToTarget:
                // Each step is a fixed distance per physics tick, so _flyingSpeed means distance
                // per FixedUpdate; the aim point is one unit above the target's pivot.
                transform.position += ((_target.position + Vector3.up) - transform.position).normalized * _flyingSpeed;
                break;
            case ShieldFlyingStage.returning:
                // Homes on the arm bone, which moves with the owner while the shield is
                // unparented.
                transform.position += (_boneForShieldInArm.position - transform.position).normalized * _flyingSpeed;
                break;
        }
        // Accumulates in every stage, including none, until pickup resets it.
        _currentFlyTime += Time.fixedDeltaTime;
    }


    private void OnTriggerEnter(Collider other)
    {
        // Trigger contacts count only after the shield has left the back.
        if(_shieldPosition == ShieldPosition.onBack)
        {
            return;
        }
        // other.transform is compared directly with the root, so only a collider on the owner's
        // root object qualifies here.
        if (other.transform == _owner && _currentFlyTime > _ignorePlayerTime)
        {
            PickUpShied();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Collider other = collision.collider;
        // Any collider in the owner's hierarchy counts as the owner, and contacts within the grace
        // time are ignored rather than treated as hits.
        if (other.transform.root.Equals(_owner))
        {
            if (_currentFlyTime > _ignorePlayerTime)
            {
                PickUpShied();
            }
            return;
        }
        if (other.gameObject.GetComponent<Rigidbody>() != null)
        {
            // Force scales with the distance between centers, so at 2 units apart with
            // _knockBackForce 100 the push has magnitude 200.
            other.gameObject.GetComponent<Rigidbody>().AddForce((other.transform.position - transform.position) * _knockBackForce);
            if (OnHitSomething != null)
                OnHitSomething();
        }
        // Damage needs a CharLife on the hit collider's own object and a GTAThirdPersonCharacter
        // above it; the character is the key for the once-per-throw check.
        if (other.gameObject.GetComponent<CharLife>() != null)
        {
            GTAThirdPersonCharacter tpc = other.GetComponentInParent<GTAThirdPersonCharacter>();
            if (tpc != null && !AlreadyHit(tpc))
            {
                other.gameObject.GetComponent<CharLife>().TakeDamage(_shieldDamage, _owner.gameObject, 1f);
                if (OnHitNPC != null)
                    OnHitNPC();
                _hitTargets.Add(tpc);
            }
        }
        // Every non-owner collision counts toward the hit limit, including walls and characters
        // already hit.
        _currentHitAmount++;
        // Advances the fly time so that an owner contact right after a bounce can pick the shield
        // up.
        _currentFlyTime += _ignorePlayerTime;
        // Choosing a target also sets the flying stage as a side effect.
        _target = ChooseTarget();
    }

    bool AlreadyHit(GTAThirdPersonCharacter tpc)
    {
        if (_hitTargets.Contains(tpc))
        {
            return true;
        }
        return false;
    }

    Transform ChooseTarget()
    {
        // With no hits yet, this call is the throw itself.
        if (_currentHitAmount > 0)
        {
            return ChooseNextTarget();
        }
        return ChooseFirstTarget();
    }

    Transform ChooseNextTarget()
    {
        // At the limit the owner becomes the target and the stage is left unchanged; with
        // _maxHitAmount 3, the third hit sends the shield to the owner.
        if (_currentHitAmount >= _maxHitAmount)
            return _owner;
        // The mask 1 << 4 selects layer 4 only, and the first eligible character in the returned
        // array wins, not necessarily the nearest.
        var neighbours = Physics.OverlapSphere(transform.position, _radius, 1 << 4);
        if (neighbours.Length > 0)
        {
            Transform actualTransform = null;
            for(int i = 0; i < neighbours.Length; i++)
            {
                GTAThirdPersonCharacter enemy = neighbours[i].transform.root.GetComponent<GTAThirdPersonCharacter>();
                // Skips missing, already hit, owner and ragdolled characters; RagdollHelper is
                // read without a null check, so every candidate root must carry one.
                if (enemy != null && !AlreadyHit(enemy) && enemy != _owner.GetComponent<GTAThirdPersonCharacter>() && !enemy.GetComponent<RagdollHelper>().ragdolled)
                {
                    actualTransform = enemy.transform;
                    break;
                }
            }
            if (actualTransform != null)
                _shieldFlyingStage = ShieldFlyingStage.flyingToTarget;
            else
                _shieldFlyingStage = ShieldFlyingStage.returning;
            return actualTransform;
        }
        else
        {
            _shieldFlyingStage = ShieldFlyingStage.returning;
            return null;
        }
    }

    Transform ChooseFirstTarget()
    {
        RaycastHit[] hits = new RaycastHit[0];
        // Sweeps a sphere of radius 5 forward from the owner over the throwing range, on layer 4
        // only.
        hits = Physics.SphereCastAll(_owner.position, 5, _owner.forward, _throwingRange, 1 << 4);
        for(int i = 0; i < hits.Length; i++)
        {
            if (!hits[i].collider.transform.Equals(_owner) && hits[i].transform.root.GetComponent<GTAThirdPersonCharacter>() && !hits[i].transform.root.GetComponent<RagdollHelper>().ragdolled)
            {
                _shieldFlyingStage = ShieldFlyingStage.flyingToTarget;
                // The hit collider's own transform becomes the target, not its root.
                return hits[i].collider.transform;
            }
        }
        // With nothing ahead, the shield flies straight along the owner's facing until it is out
        // of range, then returns.
        _shieldFlyingStage = ShieldFlyingStage.flyingSomewhere;
        _flyingDirection = _owner.transform.forward;
        return null;
    }

    void PickUpShied()
    {
        ActualShieldPosition = ShieldPosition.inArm;
        _currentHitAmount = 0;
        _shieldFlyingStage = ShieldFlyingStage.none;
        _hitTargets.Clear();
        // A kinematic body and a trigger collider stop physics from pushing the shield while it is
        // held; Throw reverses both.
        _rigidbody.isKinematic = true;
        _collider.isTrigger = true;
        _currentFlyTime = 0;
        if(OnReturned != null)
            OnReturned();
    }

    /// <summary>
    /// Remembers the requested placement until the delayed TakeOffShield runs.
    /// </summary>
    bool takeInArmShield;

    public void TakeShied(bool takeInArm)
    {
        takeInArmShield = takeInArm;
        // Cancels a pending delayed throw, so taking the shield overrides an earlier ThrowShield
        // call.
        CancelInvoke("Throw");
        // Invoke finds the method by its name string, so renaming TakeOffShield or Throw stops
        // these calls without a compile error.
        Invoke("TakeOffShield", _takeTimeOffset);
    }
     void TakeOffShield()
    {

        if (takeInArmShield)
        {
            ActualShieldPosition = ShieldPosition.inArm;
        }
        else
        {
            ActualShieldPosition = ShieldPosition.onBack;
        }
    }

    public void ThrowShield()
    {
        Invoke("Throw", _throwTimeOffset);
    }

    void Throw()
    {
        // Unparenting first keeps the flight in world space, detached from the owner's movement.
        transform.parent = null;
        _currentFlyTime = 0;
        // The target is chosen from the owner's current position and facing before the physics
        // components are set up.
        _target = ChooseTarget();
        if (_collider == null)
        {
            _collider = gameObject.AddComponent<MeshCollider>();
            // A MeshCollider must be convex to work with a non-kinematic Rigidbody.
            _collider.convex = true;
            _collider.isTrigger = true;
        }
        if (_rigidbody == null)
        {
            _rigidbody = gameObject.AddComponent<Rigidbody>();
            _rigidbody.useGravity = false;
            // Gravity is off, so the shield moves only by the fixed steps in FixedUpdate.
            _rigidbody.angularDrag = 0;
        }
        _rigidbody.isKinematic = false;
        _collider.isTrigger = false;
        // Sets the world rotation once; nothing here spins the shield in flight.
        transform.rotation = Quaternion.Euler(_flyingRotation);
    }

    private void OnEnable()
    {
        // _owner is set in Awake, which Unity runs before the first OnEnable on the same object.
        _owner.GetComponent<GTAThirdPersonCharacter>().OnDestroyMainCharacter += DestroyShield;
    }
    private void OnDisable()
    {
        _owner.GetComponent<GTAThirdPersonCharacter>().OnDestroyMainCharacter -= DestroyShield;
    }

    /// <summary>
    /// Removes the shield when its owner raises OnDestroyMainCharacter.
    /// </summary>
    void DestroyShield()
    {
        Destroy(gameObject);
    }
}
