/*
 * Drives a humanoid character built on a Rigidbody, a CapsuleCollider and an Animator. Movement
 * input stored by Move is consumed in FixedUpdate, either by the built-in MovePrivate path or,
 * when a state object is assigned, by that state's FixedUpdate. LateUpdate then runs aiming and
 * weapon updates at most once per physics step, and places any carried object on the hand every
 * frame. Awake adds the physics, ragdoll and life components if they are missing, and Start hashes
 * the animator parameter names and equips the starting weapon, so the trigger hashes are zero
 * until Start has run. Car seating and object picking use controller components that are added on
 * demand and replaced once their interaction has finished; melee, shields and weapons are driven
 * through animator parameters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Awake reads the Animator directly and builds the aim controller from it, while the collider,
    /// Rigidbody and helper components are added at run time if they are absent.
    /// </summary>
    [RequireComponent(typeof (Animator))]
    public class GTAThirdPersonCharacter : MonoBehaviour {
        /// <summary>
        /// Name of the base-layer animator state that HandleGroundedMovement requires before it
        /// lets a jump start.
        /// </summary>
        const string grounded = "Grounded";
        /// <summary>
        /// Position at the previous MovePrivate call, used to derive the public velocity by finite
        /// difference.
        /// </summary>
        private Vector3 last_pos = Vector3.zero;
        private bool isSuperAttake = false;
        /// <summary>
        /// Raised from OnDestroy, after the weapon event handlers have been removed.
        /// </summary>
        public event System.Action OnDestroyMainCharacter;
		private Rigidbody      m_Rigidbody;
        private Animator       m_Animator;
        /// <summary>
        /// Inspector value of m_GroundCheckDistance captured in Awake; HandleAirborneMovement
        /// restores it while falling.
        /// </summary>
        private float          m_OrigGroundCheckDistance;
        private const float    k_Half = 0.5f;
        /// <summary>
        /// Local-space x and z of the ground-projected move; they drive the Turn and Forward
        /// animator floats and pick the turn speed in the lerp.
        /// </summary>
        private float          m_TurnAmount;
        private float          m_ForwardAmount;
        /// <summary>
        /// Surface normal from the last grounded raycast; it is Vector3.up while airborne, so the
        /// move projection then leaves the input unchanged.
        /// </summary>
        private Vector3        m_GroundNormal;
        /// <summary>
        /// Standing height and centre recorded by RenewCapsule; ScaleCapsuleForCrouching writes
        /// them back when the character stands up.
        /// </summary>
        private float          m_CapsuleHeight;
        private Vector3        m_CapsuleCenter;
         [HideInInspector]
        public CapsuleCollider m_Capsule;
        private bool           m_Crouching;
        /// <summary>
        /// When non-null and active, AddDamageToTransform triples the hit coefficient.
        /// </summary>
        private GameObject knife = null;
        /// <summary>
        /// Parent for every instantiated weapon; Awake falls back to the right-hand bone when none
        /// is assigned.
        /// </summary>
        public UnityEngine.Transform boneForWeapons;
        /// <summary>
        /// Instantiated copy of the inventory weapon; SetCurrentWeapon returns its ammo to the
        /// inventory and destroys it on each switch.
        /// </summary>
        public Weapon currentWeapon;
        private Inventory m_Inventory;
        /// <summary>
        /// True for the whole wait inside ReloadWeapon.
        /// </summary>
        private bool reloading = false;
        private Transform spine;
        private Transform _myTransform;
		/// <summary>
		/// When non-null, this state receives the Update, FixedUpdate and LateUpdate calls instead
		/// of the built-in movement and ManualLateUpdate.
		/// </summary>
		private AbstractState _state;
        private RagdollHelper m_ragdolThis;
        
        /// <summary>
        /// Requested from the inventory in Start, so it has effect only when an Inventory exists.
        /// </summary>
        public Weapon.WeaponID startingWeapon;

        /// <summary>
        /// Allows hovering: while airborne with jump held and stamina above zero, extra gravity is
        /// skipped, and above 3 m/s turning orbits a point ahead of the motion.
        /// </summary>
        public bool canFly = false;
        /// <summary>
        /// Extra gravity equals gravity times (multiplier − 1): at 1 nothing is added, at 2 one
        /// extra gravity vector.
        /// </summary>
        [SerializeField] [Range(1, 4)] private float m_GravityMultiplier = 1;
        /// <summary>
        /// Degrees per second at full turn input; the applied rate is lerped from the stationary
        /// value to this one by forward amount, e.g. 480 × 0.02 s gives 9.6° per physics step.
        /// </summary>
        [SerializeField] private float m_MovingTurnSpeed = 480;
        [SerializeField] private float m_StationaryTurnSpeed = 480;
        /// <summary>
        /// Degrees per second used while orbiting in flight.
        /// </summary>
        [SerializeField] private float m_FlyTurnSpeed = 90;
        /// <summary>
        /// Vertical velocity set at take-off, scaled by strangthParam: 5 × 1 gives 5 m/s.
        /// </summary>
        [SerializeField] private float m_JumpPower = 5;
        /// <summary>
        /// Added to the base layer's normalized time before choosing which leg trails in the jump.
        /// </summary>
        [SerializeField] private float m_RunCycleLegOffset = 0.2f;
        /// <summary>
        /// Scales root-motion displacement before it is turned into Rigidbody velocity in
        /// OnAnimatorMove.
        /// </summary>
        [SerializeField] private float m_MoveSpeedMultiplier = 1f;
        /// <summary>
        /// Sent to the animator's FightingMultiplier only in Start; the property setter changes
        /// just this field.
        /// </summary>
        [SerializeField] private float _fightingSpeedMultiplier = 1f;
        /// <summary>
        /// Animator playback speed while grounded with nonzero move; otherwise speed is reset to 1.
        /// </summary>
        [SerializeField] public float m_AnimSpeedMultiplier = 1f;
        /// <summary>
        /// Set to 0.1 at take-off, to 0.01 while rising and back to the original value while
        /// falling.
        /// </summary>
        [SerializeField] private float m_GroundCheckDistance = 0.3f;
        [HideInInspector]
        [SerializeField] public Vector3 velocity = Vector3.zero;

        #region distRule
        /// <summary>
        /// Written by CheckGroundStatus each step (unless ragdolled) and cleared at jump take-off.
        /// </summary>
        private bool m_IsGrounded=true;
        #region parameters
        /// <summary>
        /// Scales jump height, melee damage and the knockback force.
        /// </summary>
        public float strangthParam = 1.0f;
        /// <summary>
        /// Kept within 0..staminaMaxParam by MovePrivate; melee costs 0.025, being ragdolled 0.1,
        /// weapons their staminaConsuming, and hitting zero ragdolls the character.
        /// </summary>
        public float staminaParam = 1.0f;
        public float staminaMaxParam = 1.0f;

        [SerializeField]
        private bool _canPickUpObjects = false;
        #endregion
        /// <summary>
        /// World-space point to aim at; ManualLateUpdate converts it relative to the weapon's fire
        /// spot.
        /// </summary>
        Vector3 _aimTargetPos = Vector3.zero;
        public Vector3 AimTargetPos
        {
            get
            {
                return _aimTargetPos;
            }
            set
            {
                _aimTargetPos = value;
            }
        }

        /// <summary>
        /// Aim target in fire-spot space; ManualLateUpdate hands the previous value to the aim
        /// controller and then recomputes it, so aiming trails by one physics step.
        /// </summary>
        Vector3 _aimTargetPosByFireSpot = Vector3.zero;

        /// <summary>
        /// Built in Awake from the Animator and this transform.
        /// </summary>
        ThirdPersonalAimController _aimController;

        public float FightingSpeedMultiplier
        {
            get
            {
                return _fightingSpeedMultiplier;
            }
            set
            {
                _fightingSpeedMultiplier = value;
            }
        }

        public Rigidbody M_Rigidbody
        {
            get
            {
                return m_Rigidbody;
            }
        }

        public Animator M_Animator
        {
            get
            {
                return m_Animator;
            }
        }

        /// <summary>
        /// The setter allows outside overrides, but CheckGroundStatus overwrites the value next
        /// physics step unless the character is ragdolled.
        /// </summary>
        public bool M_IsGrounded
        {
            get
            {
                return m_IsGrounded;
            }
            set
            {
                m_IsGrounded = value;
            }
        }
        /// <summary>
        /// −1 marks the mask as not yet looked up; CheckGroundStatus replaces it with the Default
        /// and Vehicles layers on its first call.
        /// </summary>
        private int groundMask = -1;
        #endregion
		/// <summary>
		/// Switching state always ends the old state before starting the new one; assigning the
		/// same object again ends and restarts it, and null returns control to the built-in
		/// movement.
		/// </summary>
		public AbstractState TPCState{
            get {
                return _state;
            }
            set {

                if (_state != null) {
                    _state.OnEndState ();
                }

                _state = value;
                if (_state != null) {
                    _state.OnStartState ();
                }
            }
        }

        public bool CanPickUpObjects {
            get {
                return _canPickUpObjects;
            }
            set {
                _canPickUpObjects = value;
            }
        }


        public Quaternion PrevRotationY { get => prevRotationY; set => prevRotationY = value; }
		/// <summary>
		/// Reflects mClimbing, which MovePrivate recomputes on every step that climbing is allowed.
		/// </summary>
		public bool IsClimbing{
			get{ return mClimbing; }
		}

		/// <summary>
		/// Flying is defined solely by the current state being a FlyState.
		/// </summary>
		public bool IsFlying{
			get{ return TPCState is FlyState; }
		}

        [SerializeField]
        CarrybleObject _objectInHand = null;
        /// <summary>
        /// Carried object in a hand; it stays subscribed to its destroy event only while held.
        /// </summary>
        public CarrybleObject ObjectInHand
        {
            get {
                return _objectInHand;
            }
            set {
                // A take is refused while ragdolled, while a car or pick-up controller exists, or
                // while any real weapon is equipped; the Carrying float is zeroed and the previous
                // object stays held.
                if (value) {
                    if (!GetIsStandable () || _sitInCarController || _pickUpObjectController || (currentWeapon && currentWeapon.weaponID != Weapon.WeaponID.noWeapon))
                    {
                        m_Animator.SetFloat ("Carrying", 0);
                        return;
                    }
                }


                // The new object's OnTake runs before the old object's OnDrop, and the destroy
                // subscription moves to the new object.
                if (value) {
                    m_Animator.SetFloat ("Carrying", value.CarryingAnimation);
                    value.OnTake ();
                    if (_objectInHand) {
                        _objectInHand.OnDrop ();
                        _objectInHand.OnDestroyObject -= OnCarryObjectDestroy;
                    }
                    value.OnDestroyObject += OnCarryObjectDestroy;
                } else {
                    m_Animator.SetFloat ("Carrying", 0);
                    if (_objectInHand) {
                        _objectInHand.OnDrop ();
                        _objectInHand.OnDestroyObject -= OnCarryObjectDestroy;
                    }
                }
                _objectInHand = value;
            }
        }

        /// <summary>
        /// Goes through the setter so the animator float and event subscription are cleaned up
        /// along with the field.
        /// </summary>
        void OnCarryObjectDestroy(){
            ObjectInHand = null;
        }

        /// <summary>
        /// Builds any missing required components before caching references, so the later
        /// GetComponent calls find them.
        /// </summary>
        void Awake(){
            _myTransform = transform;
            _aimController = new ThirdPersonalAimController (GetComponent<Animator>(), _myTransform);
            // Sizes are divided by local scale so the world-space capsule stays 1.8 m tall: with
            // scale 2 the local height is 0.9 and the centre 0.45.
            if (GetComponent<CapsuleCollider> () == null) {
                CapsuleCollider capsWrattios = this.gameObject.AddComponent<CapsuleCollider> ();
                capsWrattios.center = new Vector3 (0, 0.9f, 0) / transform.localScale.y;
                capsWrattios.radius = 0.3f / _myTransform.localScale.y;
                capsWrattios.height = 1.8f / _myTransform.localScale.y;
                capsWrattios.direction = 1;
            }
            // Continuous dynamic detection is forced whether or not the Rigidbody already existed.
            if (GetComponent<Rigidbody> () == null) {
                Rigidbody rigidWerattios = this.gameObject.AddComponent<Rigidbody> ();
                rigidWerattios.mass = 80;
                rigidWerattios.drag = 0;
                rigidWerattios.angularDrag = 0.05f;
                rigidWerattios.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            } else {
                GetComponent<Rigidbody> ().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            }

            if (GetComponent<RagdollHelper>() == null) {
                this.gameObject.AddComponent<RagdollHelper>();
            }
            if (GetComponent<CharLife> () == null) {
                _charLife = this.gameObject.AddComponent<CharLife> ();
            } else {
                _charLife = this.gameObject.GetComponent<CharLife> ();
            }
            // Inventory and the helper components are added only for characters with an enabled
            // user-control component, so m_Inventory may be null for others, which Start and
            // TakeWeapon check.
            if (GetComponent<GTAThirdPersonUserControl>() && GetComponent<GTAThirdPersonUserControl>().enabled)
			{
				if (GetComponent<Inventory>() == null) {
					this.gameObject.AddComponent<Inventory>();
				}

				if (GetComponent<CharParameters_Kostil>() == null) {
					this.gameObject.AddComponent<CharParameters_Kostil>();
				}

				if (GetComponent<CarDetecting>() == null) {
					this.gameObject.AddComponent<CarDetecting>();
				}
			}

            // Seeds the rotation that MovePrivate restores on every step and the position used for
            // the first velocity estimate.
            prevRotationY = _myTransform.rotation;
			last_pos = _myTransform.position;
            m_ragdolThis = GetComponent<RagdollHelper>();
            m_Animator = GetComponent<Animator>();
            // Evaluating the animator in the physics loop matches OnAnimatorMove, which divides
            // root motion by fixedDeltaTime.
            m_Animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
            m_Rigidbody = GetComponent<Rigidbody>();
            // Gravity is left on for the body, and this script adds extra gravity in
            // HandleAirborneMovement. Climbing also switches gravity on and off.
            m_Rigidbody.useGravity = true;
            m_Capsule = GetComponent<CapsuleCollider>();
            m_Inventory = GetComponent<Inventory>();
            // Runs before the radius is read; RenewCapsule changes only height and centre.
            RenewCapsule();
            _capsuleColliderRadius = m_Capsule.radius;
            // All rotation axes are frozen, so turning happens only through the script's transform
            // writes.
            m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
            m_OrigGroundCheckDistance = m_GroundCheckDistance;

            // Humanoid bone lookups return null on a non-humanoid avatar.
            spine = m_Animator.GetBoneTransform(HumanBodyBones.Spine);
            if (boneForWeapons == null) {
                //Пытаемся установить трансформ оружия на кисть.
                boneForWeapons = m_Animator.GetBoneTransform(HumanBodyBones.RightHand);
            }
        }

        [HideInInspector]
        public float _capsuleColliderRadius = 0.3f;

        /// <summary>
        /// Shrinks the capsule to 80% height and lifts its centre by a fifth of the new height; a
        /// 1.8 capsule centred at 0.9 becomes 1.44 centred at 1.188, bottom 0.468 and top 1.908
        /// above the feet. Each call compounds, and the result is stored as the standing size.
        /// </summary>
        public void RenewCapsule()
        {
            m_Capsule.height *= 0.8f;
            m_Capsule.center += Vector3.up * m_Capsule.height * 0.2f;
            m_CapsuleHeight = m_Capsule.height;
            m_CapsuleCenter = m_Capsule.center;
        }
        
        #region animationHashes

        /// <summary>
        /// Animator parameter hashes filled in Start; all stay zero before it, which SitInCar
        /// relies on to detect an early call.
        /// </summary>
        private int _hashAttack;
        private int _hashJumpLeg;
        private int _hashJump;
        private int _hashCrouch;
        private int _hashOnGround;
        private int _hashTurn;
        private int _hashForward;
        private int _hashReload;
        private int _hashWeaponID;
        private int _hashFlyMode;
        private int _hashKikFootType1;
        private int _hashKikFootType2;
        private int _hashClimbing;
		private int _hashClimbingUp;
		private int _enterCarTrigger;
        private int _enterCarTriggerMirror;
        private int _enterCarTriggerForced;
        private int _exitCarTrigger;
        private int _pickUpObject;
        private int _throwObject;
        private int _pickedUpObject;
        private int _hashFightingMultiplier;
        private int _throwShield;
        private int _takeShied;
        private int _hashKickingLeftLeg;
        private int _hashKickingRightLeg;
        private int _hashBackward;
        private int _hashStepLeft;
        private int _hashStepRight;

        /// <summary>
        /// Rotation restored at the start of every MovePrivate, so rotation changes from physics or
        /// animation between steps are discarded; every script rotation updates it.
        /// </summary>
        Quaternion prevRotationY;
        float angleFly = 0;
        bool isJumpPressed = false;
        float turnXInFly = 0;
        float velAngle = 0;
        Transform hips;
        Quaternion rotHips;
        Quaternion rotHipsNew;

        #endregion
        #region MonoBehaviour

        /// <summary>
        /// Hashing here rather than in Awake means the forced-seat trigger is unavailable to calls
        /// made before Start.
        /// </summary>
        void Start() {
            UpdateAnimatorStringToHash();
            m_Animator.SetFloat(_hashFightingMultiplier, _fightingSpeedMultiplier);
            if (m_Inventory)
            {
                Weapon _wp = m_Inventory.GiveWeapon(startingWeapon);
                SetCurrentWeapon(_wp);
            }
            // Created here, so OnAnimatorIK checks it for null in case IK runs first.
            _ikFootPlacer = new IKFootPlacer(GetComponent<Animator>());
        }

        /// <summary>
        /// Runs a car seat deferred by SitInCar now that Start has filled the hashes, then clears
        /// it so it runs once.
        /// </summary>
        void Update () {
            #region forceSitting
            if (forcedSitInCarOnStart)
            {
                SitInCar(forcedSitInCarOnStart, true);
                forcedSitInCarOnStart = null;
            }
            #endregion
            // Counts up to resetComboDelay (3 s) after each melee start or stop; ResetAttack falls
            // from 3 toward zero, e.g. 1 s after an attack it is 2, and the last increment can
            // push it slightly negative.
            if (resetComboTimer< resetComboDelay) {
                resetComboTimer += Time.deltaTime;
            }
           
            m_Animator.SetFloat("ResetAttack", resetComboDelay - resetComboTimer);
            if (TPCState != null) {
                TPCState.Update (Time.deltaTime);
            }
        }

        /// <summary>
        /// Draws the Rigidbody velocity from a point one unit above the origin, plus the last
        /// climbing rays.
        /// </summary>
        void OnDrawGizmos () {
            if (m_Rigidbody == null) {
                m_Rigidbody = GetComponent<Rigidbody> ();
            }
            Gizmos.color = Color.red;
            Gizmos.DrawLine (transform.position + transform.up, transform.position + transform.up + m_Rigidbody.velocity);
            

            Gizmos.DrawRay (upperRay);
            Gizmos.DrawRay (centerRay);
        }

        /// <summary>
        /// A dead character does no movement, steering or melee timing.
        /// </summary>
        void FixedUpdate() {
            if (_charLife.CurrentHealth <= 0) {
                return;
            }

            #region AttackTarget
            // Steers toward a melee target in local space: the angle divided by 40 is passed to
            // Rotate, so 80° to the right at 480°/s and 0.02 s turns 19.2° this step. Beyond one
            // local unit it also closes 5 × fixedDeltaTime of the gap, 10% per step at 0.02 s.
            if (_meleeAttackTarget)
            {
                Vector3 diff = transform.InverseTransformPoint(_meleeAttackTarget.position);
                float angleStep = Vector3.Angle(Vector3.forward, diff.normalized) / 40;
                if (diff.x > 0)
                {
                    Rotate(angleStep);
                }
                else
                {
                    Rotate(-angleStep);
                }
                if (diff.sqrMagnitude > 1) {
                    _myTransform.position += (_meleeAttackTarget.position - _myTransform.position) * Time.fixedDeltaTime * 5.0f;
                }
            }
            #endregion
            #region forceBreakeMelleeAttackState
            // Melee ends when the 2 s limit set in MeleeAttack passes. When no attack is running
            // the time is -1, so nothing is stopped.
            if (_meleeAttackBreakeTime > 0 && _meleeAttackBreakeTime < Time.time) {
                StopMeleeAttack();
            }
            #endregion
            #region GTAController
            // Without a state the stored Move input drives the built-in controller; with one the
            // state handles the whole step.
            if (TPCState == null) {
                MovePrivate(mMove, mCrouch, mJump);
            }
            else {
                TPCState.FixedUpdate(Time.fixedDeltaTime);
            }
            #endregion

        }
        float lastFixedTime;
        #region managedUpdate
        /// <summary>
        /// Runs the late logic at most once per physics step, so extra rendered frames between
        /// steps do not repeat weapon and aim updates; it is skipped while ragdolled.
        /// </summary>
        void LateUpdate () {
            if (Time.fixedTime > lastFixedTime)
            {
                lastFixedTime = Time.fixedTime;
                if (!m_ragdolThis.ragdolled)
                {
                    if (TPCState == null)
                    {
                        ManualLateUpdate();
                    }
                    else
                    {
                        TPCState.LateUpdate();
                    }
                }
            }
            #region Object in hand
            // Rotation is set first so the pivot's world position is read with its final
            // orientation; the object is then shifted by hand minus pivot. Hand (0,1,0), pivot
            // (0.2,1,0), object (0.1,1,0) gives object (−0.1,1,0).
            if (_objectInHand) {
                if (_objectInHand.PivotPoint != _objectInHand.transform) {
                    Quaternion _tempIkRot = m_Animator.GetIKRotation (_objectInHand.BodyPartForConnect);
                    _objectInHand.transform.rotation = _tempIkRot;
                    _objectInHand.transform.rotation *= _objectInHand.PivotPoint.localRotation;
                } else {
                    _objectInHand.transform.rotation = m_Animator.GetIKRotation (_objectInHand.BodyPartForConnect);
                }

                Vector3 _targetPos;
                if (_objectInHand.BodyPartForConnect == AvatarIKGoal.RightHand) {
                    _targetPos = m_Animator.GetBoneTransform (HumanBodyBones.RightHand).position;
                } else {
                    _targetPos = m_Animator.GetBoneTransform (HumanBodyBones.LeftHand).position;
                }

                _objectInHand.transform.position = _targetPos - _objectInHand.PivotPoint.position + _objectInHand.transform.position;



            }
            #endregion
        }
        #endregion

        /// <summary>
        /// Releases any grabbed object held by the pick-up controller.
        /// </summary>
        private void OnDisable () {
            // Если включен режим подъема цели и существует захваченый объект
            if (_pickUpObjectController != null && _pickUpObjectController.PickedObject != null) {
                //Освобождаем его
                _pickUpObjectController.GetDropped ();
            }
        }

        /// <summary>
        /// Handlers are removed from the weapon that is still current before listeners of
        /// OnDestroyMainCharacter are told.
        /// </summary>
        private void OnDestroy()
        {
            if (currentWeapon)
            {
                currentWeapon.OnReloading -= new System.Action(ReloadHandler);
                currentWeapon.OnStaminaConsuming -= new System.Action(ConsumeStamina);
                
            }
            if (OnDestroyMainCharacter != null)
            {
                OnDestroyMainCharacter();
            }
        }

        IKFootPlacer _ikFootPlacer ;
        CharLife _charLife;
        
        /// <summary>
        /// Foot placement is applied only when grounded, not ragdolled and with no car controller
        /// attached.
        /// </summary>
        void OnAnimatorIK(){
            if (_ikFootPlacer != null && m_IsGrounded && GetIsStandable() && SitInCarController == null ) {
                _ikFootPlacer.OnAnimatorIK ();
            }
        }

        /// <summary>
        /// Kinematic bodies, such as while seated, take the animation delta directly on the
        /// transform; grounded dynamic bodies get it as velocity, e.g. 0.03 m over 0.02 s is 1.5
        /// m/s, replacing vertical speed too. Airborne dynamic bodies keep their physics velocity.
        /// </summary>
        public void OnAnimatorMove(){
            // we implement this function to override the default root motion.
            // this allows us to modify the positional speed before it's applied.
            if (m_Rigidbody.isKinematic)
            {
                transform.position += m_Animator.deltaPosition;
                transform.rotation *= m_Animator.deltaRotation;
            }
            else {
                if (m_IsGrounded && Time.fixedDeltaTime > 0)
                {
                    Vector3 v = (m_Animator.deltaPosition * m_MoveSpeedMultiplier) / Time.fixedDeltaTime;

                    m_Rigidbody.velocity = v;
                }
            }
        }

        /// <summary>
        /// Standable means no ragdoll helper, or one that is not ragdolled.
        /// </summary>
        public bool GetIsStandable() {
            //Если есть ссылка на компонент Ragdoll & тот находится в состоянии активного Ragdoll, то False иначе True
            if (m_ragdolThis && m_ragdolThis.ragdolled) {
                return false;
            }
            return true;
        }

        float lastTimeRagdoled;
        public event System.Action OnRagdolled;

        /// <summary>
        /// Standing up is refused while a child Rigidbody (index 1, with more than two bodies)
        /// moves faster than 0.3 m/s, or within 2 s of the last fall. Falling always proceeds: it
        /// costs 0.1 stamina, drops the carried object and raises OnRagdolled.
        /// </summary>
        public void SetIsStandable(bool isSt) {
            if (isSt && m_ragdolThis.ragdolled && GetComponentsInChildren<Rigidbody>().Length > 2)
            {
                if (GetComponentsInChildren<Rigidbody>()[1].velocity.magnitude > 0.3f)
                {
                    return;
                }
            }

            if (!isSt)
            {
                lastTimeRagdoled = Time.time;
                staminaParam -= 0.1f;
                ObjectInHand = null;
            } else if (Time.time < lastTimeRagdoled + 2.0f)
            {
                return;
            }
            if (GetComponent<RagdollHelper>())
            {
                GetComponent<RagdollHelper>().ragdolled = !isSt;
            }

            if (!isSt && OnRagdolled != null) {
                OnRagdolled();
            }
        }

        /// <summary>
        /// Puts an in-arm shield on the back without animation, then equips the inventory's next
        /// weapon.
        /// </summary>
        public void TakeGun(){
            HideShield (false);
            NextWeapon ();
        }

        /// <summary>
        /// Added by SitInCar and never created elsewhere; its existence alone blocks carrying and
        /// foot IK.
        /// </summary>
        CharSitInCarController _sitInCarController;
        public CharSitInCarController SitInCarController {
            get {
                return _sitInCarController;
            }
        }

        CharPickingUpObject _pickUpObjectController;
        public CharPickingUpObject PickUpObjectController {
            get {
                return _pickUpObjectController;
            }
        }

        /// <summary>
        /// Last shield found by ThrowShield.
        /// </summary>
        ShieldController _shield;
        /// <summary>
        /// Searches inactive children too; an in-arm shield is thrown, while one on the back is
        /// taken into the arm after unequipping the weapon. Other positions do nothing.
        /// </summary>
        public void ThrowShield(){
            ShieldController _sheild = GetComponentInChildren<ShieldController> (true);
            if (_sheild == null) {
                return;
            }
            _shield = _sheild;
            switch (_sheild.ActualShieldPosition) {
            case ShieldController.ShieldPosition.inArm:
                m_Animator.SetTrigger (_throwShield);
                _sheild.ThrowShield ();
                break;
            case ShieldController.ShieldPosition.onBack:
                m_Animator.SetTrigger (_takeShied);
                TakeWeapon (Weapon.WeaponID.noWeapon);
                _sheild.TakeShied (true);
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Only an in-arm shield moves to the back; the trigger plays only when asked.
        /// </summary>
        public void HideShield(bool withAnimation){
            ShieldController _sheild = GetComponentInChildren<ShieldController> (true);
            if (_sheild == null) {
                return;
            }

            switch (_sheild.ActualShieldPosition) {
            case ShieldController.ShieldPosition.inArm:
                if (withAnimation) {
                    m_Animator.SetTrigger (_takeShied);
                }
                _sheild.TakeShied (false);
                break;
            case ShieldController.ShieldPosition.onBack:
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Returns null while something is carried or when obj has no PickableObject. A null obj
        /// throws a held object; a finished controller is replaced, a lifting one grabs, and any
        /// other stage just retargets.
        /// </summary>
        public CharPickingUpObject PickUpObject(Transform obj){
            // если в руках какой либо объект
            if (ObjectInHand != null) {
                return null;
            }
            // если уже нечего не поднимаем
            if (obj == null) {
                if (_pickUpObjectController != null && _pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.holding) {
                    _pickUpObjectController.ThrowObject ();
                    m_Animator.SetTrigger (_throwObject);
                }
                return _pickUpObjectController;
            }

            PickableObject _temp = obj.GetComponentInChildren<PickableObject> ();
            if (_temp != null) {
                if (_pickUpObjectController != null) {
                    if (_pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.none)
                    {
                        // A controller in the none stage is destroyed and replaced below with a
                        // fresh one. Destroy takes effect at the end of the frame, so the field
                        // is cleared for the null check.
                        Destroy(_pickUpObjectController);
                        _pickUpObjectController = null;
                    }
                    else
                    {
                        if (_pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.lifting) {
                            
                            if (obj.InverseTransformPoint (transform.position).x < 0) {
                                m_Animator.SetTrigger(_pickUpObject);
                            } else {
                                m_Animator.SetTrigger(_pickUpObject);
                            }

                            // Hands are emptied before the controller attaches the object to the
                            // right-hand bone; the main camera needs a PickingUpObjectCamera in
                            // its parents.
                            TakeWeapon (Weapon.WeaponID.noWeapon);
                            _pickUpObjectController.GetPicked(m_Animator.GetBoneTransform (HumanBodyBones.RightHand));
                            Camera.main.GetComponentInParent<PickingUpObjectCamera> ().enabled = true;
                            return _pickUpObjectController;
                        }
                    }
                }
                if (_pickUpObjectController == null) {
                    _pickUpObjectController= this.gameObject.AddComponent<CharPickingUpObject> ();
                }
                _pickUpObjectController.CurrentObject = _temp;
                return _pickUpObjectController;
            }
            return null;
        }

        /// <summary>
        /// Re-enabling a seated character replays the forced entry so the animator returns to the
        /// seat.
        /// </summary>
        private void OnEnable() {
            // Если мы сидели в машине, вернуть нас в обратно в нее.
            if (_sitInCarController !=null && _sitInCarController.CurState == CharSitInCarController.CharState.sitting) {
                m_Animator.SetTrigger (_enterCarTriggerForced);
            }
        }

        /// <summary>
        /// Null car asks to leave, a car with a CarSeatsSystem asks to enter, and the returned
        /// controller lets callers follow the stage. forcedInit seats or ejects at once.
        /// </summary>
        public CharSitInCarController SitInCar(Transform car, bool forcedInit = false) {
            #region игнорирование старта принудительно посаженного в машину по умолчанию перса
            // Before Start the hash is still zero, so a forced seat is stored for Update and
            // nothing else happens.
            if (_enterCarTriggerForced == 0 && forcedInit) {
                forcedSitInCarOnStart = car;
                return null;
            }
            #endregion

            // если уже нечего не садимся
            if (car == null) {
                if (_sitInCarController != null) {
                    // принудительное выталкивание из машины
                    if (forcedInit) {
                        // Forced ejection removes the controller immediately and restores physics
                        // without waiting for an exit stage.
                        Destroy (_sitInCarController);
                        m_Animator.SetTrigger (_exitCarTrigger);
                        SwitchPhysic (true);
                        return null;
                    }

                    // A normal exit starts from sitting; physics is re-enabled only once the
                    // controller reports the exit as completed, so callers repeat this call until
                    // then.
                    if (_sitInCarController.CurState == CharSitInCarController.CharState.sitting) {
                        _sitInCarController.Exit (false);
                        m_Animator.SetTrigger (_exitCarTrigger);
                    }
                    if (_sitInCarController.CurState == CharSitInCarController.CharState.exitComplited) {
                        // Здесь ре ейблится физика
                        SwitchPhysic (true);
                    }
                }
                return _sitInCarController;
            }

            CarSeatsSystem _carSS = car.GetComponentInChildren<CarSeatsSystem>();
            if (_carSS != null) {
                if (_sitInCarController != null) {
                    // A finished controller is destroyed and cleared; Destroy is deferred, and
                    // clearing the field makes the null check below create a fresh one.
                    if (_sitInCarController.CurState == CharSitInCarController.CharState.exitComplited)
                    {
                        // Destroy is deferred, so the field is cleared and the null check below
                        // creates a fresh controller.
                        Destroy (_sitInCarController);
                        _sitInCarController = null;
                    }
                    else
                    {
                        if (_sitInCarController.CurState == CharSitInCarController.CharState.entering) {

                            // The car-local x sign picks the animation: x < 0 uses EnterInCar,
                            // otherwise the mirrored one.
                            if (car.InverseTransformPoint (transform.position).x < 0) {
                                m_Animator.SetTrigger (_enterCarTrigger);
                            } else {
                                m_Animator.SetTrigger (_enterCarTriggerMirror);
                            }
                            // Weapon and shield are put away and the body made kinematic before
                            // the entry animation moves it.
                            TakeWeapon (Weapon.WeaponID.noWeapon);
                            HideShield(false);
                            SwitchPhysic (false);
                            return _sitInCarController;
                        }
                    }
                }
                if (_sitInCarController == null) {
                    _sitInCarController = this.gameObject.AddComponent<CharSitInCarController> ();
                }
                _sitInCarController.CurrentCar = _carSS;
                
                // следующая инструкция - принудительное посаживание
                if (forcedInit) {
                    m_Animator.SetTrigger (_enterCarTriggerForced);
                    _sitInCarController.CurState = CharSitInCarController.CharState.sitting;
                    TakeWeapon (Weapon.WeaponID.noWeapon);
                    HideShield (false);
                    SwitchPhysic (false);
                }
                return _sitInCarController;
            }
            return null;
        }


        // выключение физики
        void SwitchPhysic(bool switchOn){
            if (m_ragdolThis.ragdolled) {
                return;
            }

            if (switchOn) {
                m_Rigidbody.isKinematic = false;
                m_Capsule.enabled = true;
            } else {
                m_Rigidbody.isKinematic = true;
                m_Capsule.enabled = false;
            }

        }

        /// <summary>
        /// Set by any collision enter and cleared by any exit, so leaving one of two contacts
        /// clears it.
        /// </summary>
        bool _hasContactWithAnyColliders;

        /// <summary>
        /// Ignores hits within its own hierarchy and does nothing if it lacks a ragdoll helper, is
        /// already ragdolled or has AccessPushNPC true. It falls only when hit by a ragdolled
        /// character whose AccessPushNPC is true and its own summed velocity exceeds the threshold
        /// on any axis.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            Transform _Human_2 = collision.transform.root;

            // Проверка: столкнулся ли он с собой (вторая часть формулы)
            if (_Human_2 == transform)
                return;

            _hasContactWithAnyColliders = true;

            // Проверки:
            // Если нет ссылки на компонент Ragdoll или персонаж находится в состоянии Ragdoll, то выходим из метода.
            // Если персонаж не находится в состоянии столкновения тел, без возможности наращивания скорости, то выходим из метода.
            if (!(GetComponent<RagdollHelper>())
               || GetComponent<RagdollHelper>().ragdolled
               || GetComponent<RagdollHelper>().AccessPushNPC())
                return;

            // Получаем компонент по ссылке на GameObject, точнее на его root элемент.
            GTAThirdPersonCharacter _character_2 = _Human_2.GetComponent<GTAThirdPersonCharacter>();

            // Проверки:
            // Если в ссылке есть компонент GTAThirdPersonCharacter, с которым мы столкнулись,
            // то продолжаем - иначе выходим из метода.

            // Проверка standup. и Ragdoll. включен ли у него РагдоллХелперс?
            // Если персонаж активирован и находится в состоянии только столкновений тел
            // (без возможности наращивания скорости),
            // то продолжаем - иначе выходим из метода.
            if (_character_2 
                && _character_2.GetComponent<RagdollHelper>() 
                && _character_2.GetComponent<RagdollHelper>().ragdolled 
                && _character_2.GetComponent<RagdollHelper>().AccessPushNPC())
            {
                // Если есть хотя бы один процент скорости - то продолжаем - иначе выходим из метода.
                Vector3 _forceCollideSumm = GetSummVeolocity();
                // Last summed velocity kept for inspection; (0.4, −1.3, 0.2) against threshold 1
                // ragdolls because |−1.3| > 1.
                testRagdole = _forceCollideSumm;
                if (System.Math.Abs(_forceCollideSumm.x) > _forceRagdolled ||
                    System.Math.Abs(_forceCollideSumm.y) > _forceRagdolled ||
                    System.Math.Abs(_forceCollideSumm.z) > _forceRagdolled)
                {

                    SetIsStandable(false);
                    ResetAnimationWithRagDolled();
                }
            }
        }

        void OnCollisionExit(Collision collisionInfo)
        {
            _hasContactWithAnyColliders = false;
        }

        [SerializeField]
        float _forceRagdolled = 1f;
        public Vector3 testRagdole;
        /// <summary>
        /// Includes the root Rigidbody as well as every ragdoll part, so the sum grows with the
        /// number of moving bodies.
        /// </summary>
        Vector3 GetSummVeolocity()
        {
            Vector3 _summ = Vector3.zero;
            Rigidbody[] _rigidbodys = GetComponentsInChildren<Rigidbody>();
            foreach (var component in _rigidbodys)
            {
                _summ += component.velocity;
            }
            return _summ;
        }

        const float _meleeAttackMaxDuration = 2;
        Transform _meleeAttackTarget;
        /// <summary>
        /// −1 means no attack is running; otherwise the Time.time deadline after which FixedUpdate
        /// stops the attack.
        /// </summary>
        float _meleeAttackBreakeTime = -1;
        float _meleeMultiplier = 1;

        /// <summary>
        /// Refused while an attack runs, when stamina is below 0.025, or when the last animator
        /// layer plays any clip. Ranged weapons get a random kick; others set Attack. Stamina is
        /// spent later in MakeUdar.
        /// </summary>
        public void MeleeAttack(float multiplier = 1.0f, Transform target = null) {
            if (_meleeAttackBreakeTime > 0 || staminaParam - 0.025f < 0 || m_Animator.GetCurrentAnimatorClipInfo (m_Animator.layerCount - 1).Length > 0) {
                return;
            }
            _meleeMultiplier = multiplier;
            _meleeAttackTarget = target;
            _meleeAttackBreakeTime = Time.time + 2;
            if (currentWeapon && currentWeapon is RangedWeapon)
            {
                
                if (UnityEngine.Random.value > 0.5f)
                {
                    KickingRightLeg();
                }
                else
                {
                    KickingLeftLeg();
                }
            }
            else
            {
                m_Animator.SetBool(_hashAttack, true);
            }
            resetComboTimer = 0;
        }
        /// <summary>
        /// Sets no target or deadline; MakeUdar clears the SuperAttack flag and uses the
        /// multiplier.
        /// </summary>
        public void SuperAttack(float multiplier) {
            m_Animator.SetBool("SuperAttack", true);
            _meleeMultiplier = multiplier;
        }

        /// <summary>
        /// Clears target and deadline and restarts the combo timer, so ResetAttack counts down from
        /// 3 again.
        /// </summary>
        void StopMeleeAttack() {
            _meleeAttackTarget = null;
            _meleeAttackBreakeTime = -1;
            m_Animator.SetBool(_hashAttack, false);
            resetComboTimer = 0;
        }

        /// <summary>
        /// Damage is 20 × strangthParam × multiplier, tripled with an active knife: strength 1,
        /// multiplier 1.5 and a knife give 90. Player-tagged targets get 0 instead of 0.2 as the
        /// third argument.
        /// </summary>
        private void AddDamageToTransform(Transform target, float multiplier ) {
            Transform _damageTarget = null;
            if (target.GetComponent<CharLife>())
            {
                float coefXUdar = 1 * multiplier;
                if (knife != null && knife.activeSelf) {
                    coefXUdar *= 3.0f;
                }
                float midRand = 0.2f;
                if (target.gameObject.CompareTag("Player")) {
                    midRand = 0.0f;
                }
                target.GetComponent<CharLife>().TakeDamage(20 * strangthParam * coefXUdar, this.gameObject, midRand);
                _damageTarget = target;
            }
            // Knockback needs a hit within 1 m forward at 1 m height whose root has the target's
            // instance ID and a Rigidbody; force is 15000 × strangthParam / 2, i.e. 7500 at
            // strength 1, along forward plus up.
            if (_damageTarget != null)
            {

                foreach (RaycastHit hit in Physics.RaycastAll(base.transform.position + Vector3.up * 1.0f, base.transform.forward, 1.0f))
                {
                    if (hit.transform.root.GetInstanceID() == _damageTarget.GetInstanceID())
                    {
                        if (hit.rigidbody)
                        {
                            hit.rigidbody.AddForce((_myTransform.forward + Vector3.up * 1f).normalized * 15000 * (strangthParam / 2.0f));
                            break;
                        }
                    }
                }
            }
        }
         
        /// <summary>
        /// Resolves a melee hit: the stored target is read before StopMeleeAttack clears it.
        /// </summary>
        public void MakeUdar()
        {
            m_Animator.SetBool("SuperAttack", false);
            Transform targerHited = this._meleeAttackTarget;
            StopMeleeAttack();
            staminaParam -= 0.025f; // ударил => стамина--
            if (targerHited) {
                AddDamageToTransform(targerHited, this._meleeMultiplier);
                // FightingFX.Instance must exist whenever a hit lands.
                FightingFX.Instance.CreateHitFX (targerHited.position + Vector3.up * 1.3f);
            } else {
                // Without a target the nearest non-self ray hit decides: it takes damage if its
                // root has a Rigidbody, and the loop stops at it either way, so a nearer wall
                // absorbs the blow.
                RaycastHit[] hits = Physics.RaycastAll(_myTransform.position + Vector3.up * 1.0f,
                    _myTransform.forward, 1.0f);
                System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
                foreach (RaycastHit hit in hits) {

                    if (hit.transform.root.GetInstanceID() != _myTransform.GetInstanceID())
                    {
                        if (hit.transform.root.GetComponent<Rigidbody>() != null
                            && hit.transform.root.GetInstanceID() != _myTransform.GetInstanceID()) {

                            AddDamageToTransform(hit.transform.root, this._meleeMultiplier);
                            FightingFX.Instance.CreateHitFX(hit.transform.root.position);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Raised at the end of each ManualLateUpdate, after the weapon update.
        /// </summary>
        public event System.Action charManualLateUpdateEvent;
        /// <summary>
        /// Aims at zero unless a ranged weapon is equipped and not reloading. The capsule radius
        /// doubles above 10 m/s (squared speed over 100). The weapon is advanced by fixedDeltaTime
        /// because LateUpdate calls this at most once per physics step.
        /// </summary>
        void ManualLateUpdate(){
            if (!m_ragdolThis.ragdolled)
            {
                if (currentWeapon == null || !(currentWeapon is RangedWeapon) || currentWeapon.reloading)
                {
                    _aimController.ManualUpdate(Vector3.zero);
                }
                else
                {
                    _aimController.ManualUpdate(_aimTargetPosByFireSpot);
                    _aimTargetPosByFireSpot = (currentWeapon as RangedWeapon).InverseTransformPointByFireSpot(_aimTargetPos);
                }
            }

            if (m_Rigidbody.velocity.sqrMagnitude > 100)
            {
                m_Capsule.radius = _capsuleColliderRadius * 2;
            }
            else
            {
                m_Capsule.radius = _capsuleColliderRadius;
            }

            if (currentWeapon) {
                currentWeapon.ManualUpdate(Time.fixedDeltaTime);
            }


            // Custom Event
            if (charManualLateUpdateEvent != null) {
                charManualLateUpdateEvent ();
            }
        }
        #endregion
        #region charactermanagement


        /// <summary>
        /// Latest Move input; it persists and is reused every physics step until Move is called
        /// again.
        /// </summary>
        Vector3 mMove = Vector3.zero;
        bool mCrouch = false;
        bool mJump = false;

        /// <summary>
        /// Cleared at the start of each climbing check and set again only while a climbable surface
        /// is in front.
        /// </summary>
        [HideInInspector]
        public bool mClimbing;
        /// <summary>
        /// Distance from feet to ground; negative when the hit is above the origin.
        /// </summary>
        float distToGround;
        public bool canClimbing;
        bool climbingUp;
        RaycastHit climbingHit;
        RaycastHit upperClimbingHit;
        /// <summary>
        /// Kept as fields so OnDrawGizmos can show the last climbing rays.
        /// </summary>
        Ray upperRay;
        Ray centerRay;
        /// <summary>
        /// Range of both climbing rays and the wall offset factor in HandleClimbingMovement.
        /// </summary>
        public float climbRadius = 1;
        public float climbSpeed = 1;
        public float upperRaycastHeight = 1.7f;
        public float centerRaycastHeight = 1;
        /// <summary>
        /// Elapsed seconds since the last melee start or stop, compared with resetComboDelay.
        /// </summary>
        float resetComboTimer;
        float resetComboDelay = 3;
        /// <summary>
        /// Car stored by an early forced SitInCar, seated on the next Update.
        /// </summary>
        Transform forcedSitInCarOnStart;
        public CharacterFraction characterFraction;

		/// <summary>
		/// Expects a world-space direction; the values are only stored and applied by MovePrivate
		/// on the next physics step.
		/// </summary>
		public void Move(Vector3 move, bool crouch, bool jump){
            mMove = move;
            mCrouch = crouch ;
            mJump = jump;
		}

		/// <summary>
		/// Does nothing while seated in a vehicle or while kinematic and not ragdolled; a ragdolled
		/// character still passes so its helper gets the fixed update.
		/// </summary>
		private void MovePrivate(Vector3 move, bool crouch, bool jump){
            if (_sitInCarController != null && _sitInCarController.Vehicle != null) {
                return;
            }
            if (m_Rigidbody.isKinematic && !m_ragdolThis.ragdolled) {
                return;
            }
            m_ragdolThis.ManualFixedUpdate();
			isJumpPressed = jump;
            // Restores the stored rotation before anything measures direction, undoing drift since
            // the last step.
            _myTransform.rotation = prevRotationY;
            // Moving 0.1 m in a 0.02 s step gives 5 m/s.
            velocity = (_myTransform.position - last_pos) / Time.fixedDeltaTime;
			last_pos = _myTransform.position;
            move = _myTransform.InverseTransformDirection(move);
            
            // Pushing forward past 0.2 asks to stand up, still subject to SetIsStandable's speed
            // and 2 s checks.
            if (Mathf.Abs(move.z) > 0.2f) {
                SetIsStandable(true);
            }
            if (m_ragdolThis.ragdolled) {
                move = Vector3.zero;
            }

            // Per second, stamina gains 0.01 × max and loses 0.01 × |forward|; at max 1 and
            // forward 0.5 it rises 0.005/s, and full forward breaks even.
            staminaParam+=  Time.fixedDeltaTime * 0.01f * staminaMaxParam; // прибавляет выносоивость в минуту
            staminaParam-= Time.fixedDeltaTime * 0.01f * Mathf.Abs(move.z); // убавляет выносоивость при ходьбе
            staminaParam = Mathf.Clamp(staminaParam,0, staminaMaxParam);
            if (staminaParam <= 0) {
                SetIsStandable(false);
                staminaParam = 0;
            }

            #region climbing
            // Only airborne characters climb: a centre-ray hit on a surface without a parent
            // Rigidbody turns gravity off; an upper-ray hit keeps climbing, a miss means the ledge
            // top is reached and ClimbUp fires.
            if (canClimbing) {
                mClimbing = false;
                if (!m_IsGrounded) {
                    centerRay = new Ray(_myTransform.position + Vector3.up * centerRaycastHeight,
                        _myTransform.forward);
                    if (Physics.Raycast(centerRay, out climbingHit, climbRadius)){
                        Rigidbody zalupaRock = climbingHit.collider.GetComponentInParent<Rigidbody>();
                        if (zalupaRock == null)
                        {
                            mClimbing = true;
                            m_Rigidbody.useGravity = false;
                            upperRay = new Ray(_myTransform.position + Vector3.up * upperRaycastHeight,
                                _myTransform.forward);
                            if (Physics.Raycast(upperRay, out upperClimbingHit, climbRadius))
                            {
                                HandleClimbingMovement(jump);
                            }
                            else
                            {
                                ClimbUp();
                            }
                        }
                    } else {
                        m_Rigidbody.useGravity = true;
                    }
                }
            }
            #endregion climbing

            // Runs after climbing so grounding, normal and root motion reflect the current
            // position.
            CheckGroundStatus ();

            // Projecting onto the ground plane makes slope movement follow the surface.
            move = Vector3.ProjectOnPlane(move, m_GroundNormal);
            m_TurnAmount = move.x;
            m_ForwardAmount = move.z;

			// While climbing, HandleClimbingMovement sets the facing, so input turning is skipped.
			if (!mClimbing)
			{
				ApplyExtraTurnRotation ();
			}

            // Only grounded steps store the new rotation here; airborne steps keep the one set by
            // ApplyExtraTurnRotation.
            if (m_IsGrounded) {
                HandleGroundedMovement(crouch, jump);
                prevRotationY = _myTransform.rotation;
            }
            else {
                HandleAirborneMovement();
            }
            
            UpdateAnimator(move);
        }
        // Method for climbing up.

        void ClimbUp(){
            m_Rigidbody.AddForce(base.transform.up * 50, ForceMode.Impulse);
            Invoke("AddForce", 0.3f);

        }

        /// <summary>
        /// Called by name from ClimbUp's Invoke, so renaming it breaks the delayed push.
        /// </summary>
        void AddForce()
        {
            m_Rigidbody.AddForce(base.transform.forward * 50, ForceMode.Impulse);
        }

        /// <summary>
        /// Grounded crouch sets the flag once; otherwise an upward sphere cast of half radius over
        /// the standing height keeps crouching on any hit, and clear headroom restores the stored
        /// standing size.
        /// </summary>
        void ScaleCapsuleForCrouching(bool crouch)
        {
            if (m_IsGrounded && crouch)
            {
                if (m_Crouching) return;
                m_Capsule.height = m_Capsule.height;
                m_Capsule.center = m_Capsule.center;
                m_Crouching = true;
            }
            else
            {
                Ray crouchRay = new Ray(m_Rigidbody.position + Vector3.up * m_Capsule.radius * k_Half, Vector3.up);
                float crouchRayLength = m_CapsuleHeight - m_Capsule.radius * k_Half;
                if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength, 0))
                {
                    m_Crouching = true;
                    return;
                }
                m_Capsule.height = m_CapsuleHeight;
                m_Capsule.center = m_CapsuleCenter;
                m_Crouching = false;
            }
        }

        /// <summary>
        /// Same upward sphere cast from half a radius below the body; layer mask 1 selects only
        /// layer 0.
        /// </summary>
        void PreventStandingInLowHeadroom() {
            if (!m_Crouching) {
                Ray crouchRay = new Ray(m_Rigidbody.position + Vector3.down * m_Capsule.radius * k_Half, Vector3.up);
                float crouchRayLength = m_CapsuleHeight - m_Capsule.radius * k_Half;
                if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength, 1)) {
                    m_Crouching = true;
                }
            }
        }

        /// <summary>
        /// Pushes weapon, movement and climbing state to the animator; SetCurrentWeapon also calls
        /// it with zero move to refresh the weapon ID at once.
        /// </summary>
        void UpdateAnimator(Vector3 move)
        {
            if (currentWeapon != null) {
                m_Animator.SetFloat(_hashWeaponID, (float)currentWeapon.weaponID);
                if (currentWeapon.reloading) {
                    m_Animator.SetBool(_hashReload, true);
                } else {
                    m_Animator.SetBool(_hashReload, false);
                }
            }

            // Forward and Turn are damped over 0.1 s; Turn is fed only while forward is within
            // ±0.1, otherwise it is damped toward zero.
            m_Animator.SetFloat (_hashForward, m_ForwardAmount, 0.1f, Time.fixedDeltaTime);
            if (m_ForwardAmount < 0.1f && m_ForwardAmount > -0.1f) {
                m_Animator.SetFloat (_hashTurn, m_TurnAmount, 0.1f, Time.fixedDeltaTime);
            } else {
                m_Animator.SetFloat (_hashTurn, 0, 0.1f, Time.fixedDeltaTime);
            }

            // Crouch is always sent as false regardless of input.
            m_Animator.SetBool(_hashCrouch, false);
            m_Animator.SetBool(_hashOnGround, m_IsGrounded);
            m_Animator.SetBool(_hashClimbing, mClimbing);

            if (!m_IsGrounded) {
                m_Animator.SetFloat(_hashJump, m_Rigidbody.velocity.y);
            }

            // calculate which leg is behind, so as to leave that leg trailing in the jump animation
            // (This code is reliant on the specific run cycle offset in our animations,
            // and assumes one leg passes the other at the normalized clip times of 0.0 and 0.5)

            float runCycle =
                Mathf.Repeat(
                    m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime + m_RunCycleLegOffset, 1);
            // Normalized time 3.4 plus offset 0.2 repeats to 0.6, not below 0.5, so the value is
            // −1 × forward.
            float jumpLeg = (runCycle < k_Half ? 1 : -1) * m_ForwardAmount;
            if (m_IsGrounded) {
                m_Animator.SetFloat(_hashJumpLeg, jumpLeg);
            }

            // the anim speed multiplier allows the overall speed of walking/running to be tweaked in the inspector,
            // which affects the movement speed because of the root motion.
            if (m_IsGrounded && move.magnitude > 0) {
                m_Animator.speed = m_AnimSpeedMultiplier;
            } else {
                m_Animator.speed = 1;
            }


            // On a wall the climbing clip plays at input magnitude × climbSpeed, so with no input
            // it freezes.
            if (mClimbing)
            {
                if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Climbing")) {
                    if (m_Animator.GetCurrentAnimatorStateInfo(1).IsName("New State"))
                    {
                        m_Animator.speed = move.magnitude * climbSpeed;
                    }
                }
            }

            if (climbingUp)
            {
                m_Animator.speed = 1;
            }
        }

        /// <summary>
        /// Skipped when grounded or hovering. The extra gravity is added as a plain force, so
        /// acceleration is divided by mass: multiplier 2 on 80 kg gives about 0.12 m/s² more
        /// downward pull.
        /// </summary>
        void HandleAirborneMovement() {
            if (m_IsGrounded || (canFly && isJumpPressed && staminaParam > 0)) {
                return;
            }
            // apply extra gravity from multiplier:
            Vector3 extraGravityForce = (Physics.gravity * m_GravityMultiplier) - Physics.gravity;
            m_Rigidbody.AddForce(extraGravityForce);

            m_GroundCheckDistance = m_Rigidbody.velocity.y < 0 ? m_OrigGroundCheckDistance : 0.01f;
        }


        /// <summary>
        /// Take-off needs the base layer in the Grounded state; it keeps horizontal velocity, and
        /// disabling root motion and clearing the grounded flag keeps OnAnimatorMove from
        /// overwriting the jump.
        /// </summary>
        void HandleGroundedMovement(bool crouch, bool jump) {
            // check whether conditions are right to allow a jump:
            if (jump && !crouch) {
                // jump!
                if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(grounded)) {
                    m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, m_JumpPower * strangthParam, m_Rigidbody.velocity.z);
                    m_IsGrounded = false;
                    m_Animator.applyRootMotion = false;
                    m_GroundCheckDistance = 0.1f;
                }
            }
        }

        /// <summary>
        /// Sticks the character to the wall, moves it with input, faces the wall and handles the
        /// jump-off.
        /// </summary>
        void HandleClimbingMovement(bool jump) {
            
            
            // The snap is skipped only when the normal points exactly against the ray; with
            // climbRadius 1 the body is held 0.7 m out, ray origin level with the hit.
            if (Vector3.Dot (centerRay.direction, climbingHit.normal) > -1) {
                transform.position = climbingHit.point + climbingHit.normal * climbRadius * 0.7f - transform.up * centerRaycastHeight;
            }
            HideShield (false);

            // Local forward input is turned into vertical motion, so pushing forward climbs at 3 ×
            // climbSpeed m/s.
            Vector3 move = transform.InverseTransformDirection (mMove);
            move.y = move.z;
            move.z = 0;
            move = transform.TransformDirection(move);
            m_Rigidbody.velocity = move.normalized * 3 * climbSpeed;

            // rotate on the edge
            Vector3 lookRotation = new Vector3 (climbingHit.point.x, _myTransform.position.y, climbingHit.point.z);
            _myTransform.LookAt (lookRotation);
            prevRotationY = transform.rotation;

            // Jump while moving down faces the wall-reflected direction, applies an impulse of 200
            // up and forward, and ends climbing.
            if (jump)
            {
                if (move.y < 0)
                {
                    _myTransform.LookAt(_myTransform.position + Vector3.Reflect(_myTransform.forward, climbingHit.normal));
                    m_Rigidbody.AddForce((_myTransform.up + _myTransform.forward) * 200, ForceMode.Impulse);
                    mClimbing = false;
                }
            }

        }

        /// <summary>
        /// Forward amount 0 uses the stationary speed and 1 the moving speed. Flying faster than 3
        /// m/s orbits a point 1.5 m ahead along velocity at m_FlyTurnSpeed; otherwise it yaws in
        /// place. The result is stored as the rotation to keep.
        /// </summary>
        void ApplyExtraTurnRotation() {
            // help the character turn faster (this is in addition to root rotation in the animation)
            float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
            if (canFly && !m_IsGrounded && velocity.magnitude > 3)
            {
                _myTransform.RotateAround(_myTransform.position + velocity.normalized * 1.5f, Vector3.up, m_TurnAmount * m_FlyTurnSpeed * Time.fixedDeltaTime);
            }
            else {
                _myTransform.Rotate (0, m_TurnAmount * turnSpeed * Time.fixedDeltaTime, 0);
            }
            prevRotationY = _myTransform.rotation;
        }

        /// <summary>
        /// The angle is scaled like turn input, so 1 turns at the full lerped speed in degrees per
        /// second; nothing happens in the air or while ragdolled.
        /// </summary>
        public void Rotate(float angle) {
            if (m_IsGrounded && !m_ragdolThis.ragdolled) {
                float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
                _myTransform.Rotate(0, angle * turnSpeed * Time.fixedDeltaTime, 0);
                prevRotationY = _myTransform.rotation;
            }
        }


        /// <summary>
        /// Casts 1 m above the origin downward, grounded when the hit is under 0.35 m below the
        /// feet or any amount above them. Falling past 10 m/s allows 3.6 m rays and 1.75 m, while
        /// rising rays stop at the origin.
        /// </summary>
        void CheckGroundStatus()
        {
            if (m_ragdolThis.ragdolled) {
                return; // сначало всегда нужно отключать на активном начало скрипта - иначе скрипт будет наблюдать за персонажом
                         //висящим в воздухе, и в самый неподходящий момент активирует нужные анимации.
            }
            RaycastHit hitInfo = new RaycastHit();
            float maxDist = 1.2f;
            float minDist = 0.35f;
            if (velocity.y < -10)
            {
                maxDist *= 3;
                minDist *= 5;
            }
            else if (velocity.y > 0)
            {
                maxDist = 1;
            }
            if (groundMask == -1)
            {
                groundMask = LayerMask.GetMask(new string[] { "Default", "Vehicles" });
            }
            // A miss counts as minDist, which is never below minDist, so the character becomes
            // airborne.
            if (Physics.Raycast(transform.position + Vector3.up * 1, Vector3.down, out hitInfo, maxDist, groundMask))
            {
                distToGround = hitInfo.distance - 1;
            }
            else {
                distToGround = minDist;
            }
            if (distToGround < minDist)
            {
                m_GroundNormal = hitInfo.normal;
                m_IsGrounded = true;
                m_Animator.applyRootMotion = true;
            }
            else
            {
                m_IsGrounded = false;
                m_GroundNormal = Vector3.up;
                m_Animator.applyRootMotion = false;
            }
            // Grounded bodies are pulled to the hit point at 3 × speed (at least 3 m/s): moving at
            // 4 m/s gives 12 m/s, 0.24 m per 0.02 s step.
            if (m_IsGrounded && distToGround != 0) {
                _myTransform.position = Vector3.MoveTowards (_myTransform.position, hitInfo.point, Time.fixedDeltaTime * 3*Mathf.Clamp(velocity.magnitude,1,1000));
            }
        }

        /// <summary>
        /// Needs an inventory and a current weapon, since it dereferences both.
        /// </summary>
        public void NextWeapon () {
            Weapon _currentWeapon = m_Inventory.NextWeapon(currentWeapon.weaponID);
            SetCurrentWeapon(_currentWeapon);

        }

        public Weapon GetNextWeaponType()
        {
            return m_Inventory.NextWeapon(currentWeapon.weaponID);
        }
        /// <summary>
        /// Does nothing when the character has no inventory.
        /// </summary>
        public void TakeWeapon(Weapon.WeaponID weaponID) {
            // Если существует экземпляр класса Инвентарь у игрока.
            if (m_Inventory) {
                // то использует его метод дающий оружие (по ID оружия), записывая в параметры информацию о оружии.
                SetCurrentWeapon(m_Inventory.GiveWeapon(weaponID));
            }
        }

        /// <summary>
        /// Refused while carrying an object or for a null weapon. The old weapon's ammo goes back
        /// to the inventory before it is destroyed, and the new one draws up to its maximum from
        /// the inventory.
        /// </summary>
        private void SetCurrentWeapon(Weapon weapon)
        {
            if (ObjectInHand) {
                return;
            }
            if (weapon == null)
            {
                return;
            }
            // если текущее оружие имеется у персонажа
            if (currentWeapon != null)
            {
                //записать все имеющие патроны персонажа
                m_Inventory.AddBullets(currentWeapon.weaponID, currentWeapon.WeaponAmmo);
                currentWeapon.OnReloading -= new System.Action(ReloadHandler);
                Destroy(currentWeapon.gameObject);
            }
            // A copy is instantiated so the inventory's own weapon object is never parented or
            // destroyed.
            GameObject currWeaponObj = UnityEngine.Object.Instantiate(weapon.gameObject);
            //Присваиваем на объект модели именно типа Weapon (т.к. писали каждую модельку с компонентом Weapon)
            currentWeapon = currWeaponObj.GetComponent<Weapon>();
            currentWeapon.OnReloading += new System.Action(ReloadHandler);
            currentWeapon.OnStaminaConsuming += new System.Action(ConsumeStamina);
            //делаем активным дочерним к правой кисти.
            currentWeapon.transform.SetParent(boneForWeapons);
            // делаем его позицию на нулевой.
            currentWeapon.transform.localPosition = Vector3.zero;
            // делаем его ротацию на нулевую.
            currentWeapon.transform.localRotation = new Quaternion();
            int bullets = m_Inventory.TakeBullets(currentWeapon.weaponID, currentWeapon.maxWeaponAmmo);
            // оружия значение из списка имеющихся зарядов.
            currentWeapon.WeaponAmmo = bullets;
            //обновляем анимацию.
            UpdateAnimator(Vector3.zero);
        }

        /// <summary>
        /// Handler for the weapon's stamina event; stamina may go negative until MovePrivate clamps
        /// it.
        /// </summary>
        private void ConsumeStamina()
        {
            staminaParam -= currentWeapon.staminaConsuming;
        }

        private void ReloadHandler()
        {
            StartCoroutine(ReloadWeapon());
        }

        /// <summary>
        /// Waits reloadingTime and refills from the inventory only if the same weapon is still
        /// current; a switch during the wait ends the coroutine without refilling.
        /// </summary>
        public IEnumerator ReloadWeapon() {
            Weapon reloadingWeapon = currentWeapon;
            reloading = true;
            currentWeapon.reloading = true;
            yield return new WaitForSeconds(currentWeapon.reloadingTime);
            if (currentWeapon != reloadingWeapon) {
                reloading = false;
                yield break;
            }
            int bullets = m_Inventory.TakeBullets(currentWeapon.weaponID, currentWeapon.maxWeaponAmmo);
            currentWeapon.WeaponAmmo = bullets;
            reloading = false;
            currentWeapon.reloading = false;
        }

        /// <summary>
        /// Must run before any trigger is set, since every hash field is zero until then.
        /// </summary>
        void UpdateAnimatorStringToHash() {
            _hashAttack = Animator.StringToHash("Attack");
            _hashJumpLeg = Animator.StringToHash("JumpLeg");
            _hashJump = Animator.StringToHash("Jump");
            _hashCrouch = Animator.StringToHash("Crouch");
            _hashOnGround = Animator.StringToHash("OnGround");
            _hashTurn = Animator.StringToHash("Turn");
            _hashForward = Animator.StringToHash("Forward");
            _hashReload = Animator.StringToHash("Reload");
            _hashWeaponID = Animator.StringToHash("WeaponID");
            _hashFlyMode = Animator.StringToHash("FlyMode");
            _hashClimbing = Animator.StringToHash("Climbing");
            _enterCarTrigger = Animator.StringToHash("EnterInCar");
            _enterCarTriggerMirror = Animator.StringToHash("EnterInCarMirror");
            _enterCarTriggerForced = Animator.StringToHash("EnterInCarForced");
            _exitCarTrigger = Animator.StringToHash("ExitFromCar");
            _pickUpObject = Animator.StringToHash("PickUpObject");
            _throwObject = Animator.StringToHash("ThrowObject");
            _pickedUpObject = Animator.StringToHash("PickedUpObject");
            _throwShield= Animator.StringToHash("ThrowShield");
            _takeShied = Animator.StringToHash("TakeShield");
            _hashKickingLeftLeg = Animator.StringToHash("KickingLeftLeg");
            _hashKickingRightLeg = Animator.StringToHash("KickingRightLeg");
            _hashBackward = Animator.StringToHash("Backward");
            _hashStepLeft = Animator.StringToHash("StepLeft");
            _hashStepRight = Animator.StringToHash("StepRight");
            _hashFightingMultiplier = Animator.StringToHash("FightingMultiplier");

        }

        /// <summary>
        /// создание шара магии
        /// </summary>
        private void OnCreateMagicBall()
        {
            // Requires an AICharacter on the same object; a ball is created only when a caster and
            // an attack target both exist.
            Transform _target = GetComponent<AICharacter>().AttackTarget; // цель, которую схочет заатаковать шаром магии
            MagicAttack _ma = GetComponentInChildren<MagicAttack>(); // его кастер
            if (_ma && _target) // если существуют, то вызываем метод создания шарика
            {
                _ma.OnCreateMagicBall();
            }
        }

        /// <summary>
        /// бросание шара магии
        /// </summary>
        private void OnThrowMagicBall()
        {
            // The target's CharLife is handed to the caster, which may be null if the target has
            // none.
            Transform _target = GetComponent<AICharacter>().AttackTarget;
            if (_target == null) {
                return;
            }
            MagicAttack _ma = GetComponentInChildren<MagicAttack>();
            if (_ma) // если существуют, то вызываем метод создания шарика
            {
                _ma.OnThrowMagicBall(_target.GetComponent<CharLife>());
            }
        }

        /// <summary>
        /// Clears pending kick and dodge triggers so they do not fire once the character stands up
        /// again.
        /// </summary>
        public void ResetAnimationWithRagDolled() {

            m_Animator.ResetTrigger(_hashKickingLeftLeg);
            m_Animator.ResetTrigger(_hashKickingRightLeg);
            m_Animator.ResetTrigger(_hashBackward);
            m_Animator.ResetTrigger(_hashStepLeft);
            m_Animator.ResetTrigger(_hashStepRight);

        }

        /// <summary>
        /// Chosen at random by MeleeAttack when a ranged weapon is equipped.
        /// </summary>
        private void KickingLeftLeg()
        {
            m_Animator.SetTrigger(_hashKickingLeftLeg);
        }

        private void KickingRightLeg()
        {
            m_Animator.SetTrigger(_hashKickingRightLeg);
        }

        public void Backward()
        {
            m_Animator.SetTrigger(_hashBackward);
        }

        public void StepLeft()
        {
            m_Animator.SetTrigger(_hashStepLeft);
        }

        public void StepRight()
        {
            m_Animator.SetTrigger(_hashStepRight);
        }
        #endregion

    }
}
