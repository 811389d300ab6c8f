/*
 * Reads player input and turns it into actions on the character on the same object. With no
 * TPCState active, Update handles button presses (car entry, pickup, shield throw, jump or flight
 * start, attacks, weapon swap) and aims ranged weapons. FixedUpdate moves the character, drives a
 * car it sits in, or walks it toward a melee target through a NavMeshAgent that only steers. With
 * a TPCState active, input is packed into commands for that state instead. Auto-aim and the melee
 * target search pick the nearest fitting object by scanning the scene.
 */
using UnityEngine;
using System;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Random = UnityEngine.Random;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class GTAThirdPersonUserControl : MonoBehaviour
    {
        private GTAThirdPersonCharacter m_Character; // A reference to the GTAThirdPersonCharacter on the object
        private Transform m_Cam; // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward; // The current forward direction of the camera
        private Vector3 m_Move;
        private bool m_Jump;
        private bool _attackButtonPressed;
        private CharPickingUpObject _pickUpObjectController;
        private ShieldController _shieldController;
        private TPCCommandSender _commandSender;
        private NavMeshAgent _navMeshAgent;
        /// <summary>
        /// t1 counts up to interval. Each time it passes, last_pos records the current position.
        /// </summary>
        private float t1 = 0;
        private float interval = 1.0f;
        private Vector3 last_pos;

        private const string _jump = "Jump";
        private const string _fire1 = "Fire1";
        private const string _fire2 = "Fire2";
        private const string _contrAttackBtn = "Fire3";
        private const string _nextWeapon = "NextWeapon";
        private const string _horizontal = "Horizontal";
        private const string _vertical = "Vertical";
        private const string _up = "Up";
        private const string _strafe = "Strafe";
        private const string _mouseX = "Mouse X";
        private const string _enterBtn = "Submit";
        private const string _pickUpObjectBtn = "PickUpObject";
        private const string _throwShieldBtn = "ThrowShield";
        private Transform _contrAttackTarget;
        private Transform _preperingAttackMe;
        private int groundMask;

        /// <summary>
        /// Takes the first entry of the shared counter-attack list as the enemy preparing to hit
        /// the player, or clears it when the list is empty. Update refreshes it each frame before
        /// it reads the counter-attack button.
        /// </summary>
        void CheckContrAttack()
        {
            if (ContrAttackTargetManager.ContrAttackTargets.Count > 0)
            {
                _preperingAttackMe = ContrAttackTargetManager.ContrAttackTargets[0];
            }
            else
            {
                _preperingAttackMe = null;
            }
        }

        private void Start()
        {
            // Start builds the command sender, caches the camera, makes sure a character exists
            // and sets up the agent. Update and FixedUpdate rely on all of these.
            _commandSender = new TPCCommandSender();          
            if (Camera.main != null)
            {
                m_Cam = Camera.main.transform;                
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            }
                        
            m_Character = GetComponent<GTAThirdPersonCharacter>();
            if (m_Character == null)
            {
                // If the object has no character, one is added and given a faster fighting speed.
                m_Character = gameObject.AddComponent<GTAThirdPersonCharacter>();
                m_Character.FightingSpeedMultiplier = 1.6f;
            }
            last_pos = Vector3.zero;
            // The agent is added here and never moves the transform, because position and rotation
            // updates are off. It only supplies paths and desired velocity for MoveToPoint, and
            // FixedUpdate warps it back to the character after free movement.
            _navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
            _navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
            _navMeshAgent.updatePosition = false;
            _navMeshAgent.updateRotation = false;
            _navMeshAgent.speed = 1;
            _navMeshAgent.stoppingDistance = 1f;          
        }

        void OnEnable()
        {
            last_pos = Vector3.zero;
        }

        void OnDisable()
        {
            
        }

        void OnPressCarEnterBtn()
        {
            // Enter toggles cars. While the seat controller is sitting, it calls SitInCar with no
            // car. Otherwise it looks for a car within 3.5 units that moves slower than 1 unit per
            // second and has a seat system at its root, and seats the character there.
            if (m_Character.SitInCarController != null)
            {
                if(m_Character.SitInCarController.CurState == CharSitInCarController.CharState.sitting)
                    m_Character.SitInCar(null, false);
            }
            else
            {
                Transform _sitInCarTarget = RCC_CarControllerV3.CompareDistanceToCar(transform.position, 3.5f);
                if (_sitInCarTarget)
                {
                    if (_sitInCarTarget.GetComponentInParent<Rigidbody>().velocity.magnitude < 1f &&
                        _sitInCarTarget.transform.root.GetComponentInChildren<CarSeatsSystem>())
                    {
                        m_Character.SitInCar(_sitInCarTarget.transform.root, false);
                    }
                }
            }
        }

        void OnPressThrowShieldBtn()
        {
            m_Character.ThrowShield();
        }

        void OnPressPickUpObjectBtn()
        {
            // Pickup toggles. While holding, it calls PickUpObject with null. With no controller,
            // it looks for a pickable object within 3.5 units that moves slower than 1 unit per
            // second, and keeps the controller PickUpObject returns for FixedUpdate to drive.
            if (_pickUpObjectController != null)
            {
                if (_pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.holding)
                    m_Character.PickUpObject(null);
            }
            else
            {
                Transform objectPickUpTarget = PickableObject.CompareDistanceToPickableObjects(transform.position, 3.5f);
                if (objectPickUpTarget)
                {
                    if (objectPickUpTarget.GetComponentInParent<Rigidbody>().velocity.magnitude < 1f)
                    {
                        _pickUpObjectController = m_Character.PickUpObject(objectPickUpTarget);
                    }
                }
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.M))
            {
                // M grants 5000 gold through the achievements manager.
                AchievementsManager.AddGold(5000);
            }
            
            // This branch is on-foot control. When a TPCState such as flying is active, only jump
            // is turned into a command for that state.
            if (m_Character.TPCState == null)
            {
                UpdateAimTargetPos();
                t1 += Time.deltaTime;
                if (t1 > interval)
                {
                    t1 = 0;
                    last_pos = transform.position;
                }

                if (CrossPlatformInputManager.GetButtonDown(_enterBtn))
                {
                    OnPressCarEnterBtn();
                }
                if (CrossPlatformInputManager.GetButtonDown(_pickUpObjectBtn))
                {
                    OnPressPickUpObjectBtn();
                }
                if (CrossPlatformInputManager.GetButtonDown(_throwShieldBtn))
                {
                    OnPressThrowShieldBtn();
                }
                // Jump needs the character not ragdolled and stamina above 0.05. A character that
                // can fly starts flight instead of jumping.
                if (CrossPlatformInputManager.GetButtonDown(_jump) && !GetComponent<RagdollHelper>().ragdolled &&
                    m_Character.staminaParam > 0.05)
                {
                    if (m_Character.canFly)
                    {
                        FlyState flyState = new FlyState(m_Character);
                        m_Character.TPCState = flyState;

                        // Flight starts facing the camera's horizontal forward. The y part is
                        // dropped and the vector normalized, so a camera pitched down 45 degrees
                        // still gives a level heading.
                        m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                        transform.forward = m_CamForward;
                        m_Character.PrevRotationY = transform.rotation;
                    }
                    else
                        m_Jump = true;
                }

                // m_Jump stays true while the button is held. It falls when stamina drops under
                // 0.05 or the button is released, and FixedUpdate passes it to Move.
                if (m_Character.staminaParam < 0.05)
                {
                    m_Jump = false;
                }
                else if(CrossPlatformInputManager.GetButtonUp(_jump))
                {
                    m_Jump = false;
                }

                if (Input.GetKeyDown(KeyCode.E))
                {
                    m_Character.SetIsStandable(!m_Character.GetIsStandable());
                }

                CheckContrAttack();
                // The counter-attack target is latched on the press. FixedUpdate consumes it by
                // approaching and striking once within stopping distance.
                if (_preperingAttackMe != null && CrossPlatformInputManager.GetButtonDown(_contrAttackBtn))
                {
                    _contrAttackTarget = _preperingAttackMe;
                }
                
                if (CrossPlatformInputManager.GetButtonDown(_fire1))
                {
                    // While an object is held, Fire1 acts as the pickup toggle instead of
                    // attacking.
                    // A weapon that is not melee (a gun, the rocket gun, the molotov) attacks at
                    // once, aimed as UpdateAimTargetPos set it.
                    if (_pickUpObjectController == null && m_Character.currentWeapon && !(m_Character.currentWeapon is MeeleeWeapon))
                    {
                        m_Character.currentWeapon.StartAttack(m_Character.strangthParam);
                    }
                    else if (_pickUpObjectController == null)
                    {
                        _attackButtonPressed = true;
                        SearchTargetFightingMode();
                        // A melee attack at once needs a fighting target within the agent's stopping
                        // distance. Otherwise _attackButtonPressed makes FixedUpdate approach the
                        // current enemy first.
                        if (_fightingMode && Vector3.Distance(transform.position, _targetFightingMode.position) <= _navMeshAgent.stoppingDistance)
                        {
                            _attackButtonPressed = false;
                            if (FightningController.Instance.CurrentEnemy)
                            {
                                m_Character.MeleeAttack(1f, FightningController.Instance.CurrentEnemy.transform);
                            }
                            else
                                m_Character.MeleeAttack(1f, null);
                        }
                    }
                    else
                    {
                        OnPressPickUpObjectBtn();
                    }
                }
                if (CrossPlatformInputManager.GetButtonDown(_fire2))
                {
                    // Fire2 restarts the combo before a super attack.
                    FightningController.Instance.ResetComboIndex();
                    m_Character.SuperAttack(1.5f);
                }
                // Releasing Fire1 ends whatever StartAttack began on the weapon.
                if (CrossPlatformInputManager.GetButtonUp(_fire1))
                {
                    if(m_Character.currentWeapon)
                        m_Character.currentWeapon.StopAttack();
                }
                if (CrossPlatformInputManager.GetButtonDown(_nextWeapon))
                {
                    NextWeapon();
                }
            }
            else
            {
                if (CrossPlatformInputManager.GetButtonDown(_jump))
                {
                    var command = _commandSender.CreateCommand(TPCCommandType.jump, 1);
                    m_Character.TPCState.ExecuteCommand(command);
                }
            }
        }

        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            // On foot, input goes one of three ways: to the car the character sits in, to movement
            // while carrying an object, or to free or combat movement.
            if (m_Character.TPCState == null)
            {
                // read inputs
                float h = CrossPlatformInputManager.GetAxis(_horizontal);
                float v = CrossPlatformInputManager.GetAxis(_vertical);
                bool crouch = false;
                
                if (m_Character.SitInCarController != null)
                {

                    // Forward or backward input after getting out destroys the seat controller. The
                    // null check on the next line relies on the destroyed component comparing
                    // equal to null.
                    if (v != 0 && m_Character.SitInCarController.CurState == CharSitInCarController.CharState.exitComplited)
                    {
                        Destroy(m_Character.SitInCarController);
                    }

                    if (m_Character.SitInCarController && m_Character.SitInCarController.Vehicle)
                    {
                        m_Character.SitInCarController.Vehicle.HorizontalAxis = h;

                        // Forward input is throttle and backward input becomes brake strength. For
                        // example, v = -0.6 gives VerticalAxis 0 and BrakeAxis 0.6.
                        if (v > 0)
                        {
                            m_Character.SitInCarController.Vehicle.VerticalAxis = v;
                            m_Character.SitInCarController.Vehicle.BrakeAxis = 0f;
                        }
                        else
                        {
                            m_Character.SitInCarController.Vehicle.VerticalAxis = 0f;
                            m_Character.SitInCarController.Vehicle.BrakeAxis = -v;
                        }
                    }
                    
                }
                else if (_pickUpObjectController != null)
                {
                    // Moving while the controller is holding but has no object destroys it.
                    // Destroy is deferred until after the current update, so the next check still
                    // reads the controller this step, and later frames see the field as null.
                    if (v != 0 && _pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.holding && _pickUpObjectController.PickedObject == null)
                    {
                        
                        Destroy(_pickUpObjectController);
                    }
                    if (_pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.holding)
                    {
                        
                        // Movement is relative to the character while climbing or flying, and
                        // otherwise to the camera's horizontal axes.
                        m_Move = v * transform.forward + h * transform.right;
                        if (!m_Character.IsClimbing && !m_Character.IsFlying)
                        {
                            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                            m_Move = v * m_CamForward + h * m_Cam.right;
                        }

                        m_Character.Move(m_Move, crouch, m_Jump);
                    }
                }
                else
                {
                    // Pulling back drops the melee target and leaves fighting mode.
                    if (v < 0)
                    {
                        _targetFightingMode = null;
                        _fightingMode = false;
                    }

                    h = Mathf.Clamp(h, -1f, 1f);
                    // With both axes under 0.1, the character turns toward its fighting target or
                    // aim direction instead.
                    if (Mathf.Abs(h) < 0.1f && Mathf.Abs(v) < 0.1f)
                    {
                        m_Character.Rotate(TurnToFightingTarget());
                    }
                    m_Move = v * transform.forward + h * transform.right;
                    if (!m_Character.IsClimbing && !m_Character.IsFlying)
                    {
                        m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                        // Sideways input counts half here, unlike the carrying branch. For
                        // example, h = 1 and v = 0 give a move of half the camera's right vector.
                        m_Move = v * m_CamForward + h * m_Cam.right / 2;
                    }

                    var enemy = FightningController.Instance.GetNearEnemy();
                    // With a current enemy and the nearest enemy within 10 units, combat replaces
                    // the free move. A latched counter-attack comes first, then a pending melee
                    // press, and otherwise the character stops.
                    if (FightningController.Instance.CurrentEnemy && enemy && Vector3.Distance(transform.position, enemy.transform.position) <= 10)
                    {
                        if (_contrAttackTarget)
                        {
                            if (Vector3.Distance(transform.position, _contrAttackTarget.position) <=
                                _navMeshAgent.stoppingDistance)
                            {
                                // Within the agent's stopping distance of 1, the character halts
                                // and strikes. The latch is cleared so that it strikes only once.
                                m_Character.Move(Vector3.zero, false, false);
                                m_Character.MeleeAttack(1f, _contrAttackTarget);
                                _contrAttackTarget = null;
                            }
                            else
                            {
                                // Otherwise it walks toward the target at speed 1, steered along
                                // the nav mesh path.
                                MoveToPoint(_contrAttackTarget.position, 1);
                            }
                        }
                        else if (_attackButtonPressed)
                        {
                            if (Vector3.Distance(transform.position,
                                    FightningController.Instance.CurrentEnemy.transform.position) <=
                                _navMeshAgent.stoppingDistance)
                            {
                                m_Character.Move(Vector3.zero, false, false);
                                m_Character.MeleeAttack(1f, FightningController.Instance.CurrentEnemy.transform);
                                _attackButtonPressed = false;
                            }
                            else
                            {
                                MoveToPoint(FightningController.Instance.CurrentEnemy.transform.position, 1);
                            }

                            if (!m_Character.GetIsStandable())
                            {
                                m_Character.SetIsStandable(true);
                            }
                        }
                        else
                        {
                            if (m_Character.velocity.magnitude > 0)
                            {
                                m_Character.Move(Vector3.zero, false, false);
                            }

                            if (!m_Character.GetIsStandable())
                            {
                                m_Character.SetIsStandable(true);
                            }
                        }
                    }
                    else
                    {
                        m_Character.Move(m_Move, crouch, m_Jump);
                        // Warp keeps the agent on the character, so a later path starts from
                        // wherever free movement left it.
                        _navMeshAgent.Warp(transform.position);
                    }
                    
                }
            }
            else
            {
                // read inputs
                float h = CrossPlatformInputManager.GetAxis(_horizontal);
                float v = CrossPlatformInputManager.GetAxis(_vertical);
                float up = CrossPlatformInputManager.GetAxis(_up);
                float strafe = CrossPlatformInputManager.GetAxis(_strafe);

                // Forward, turn and up axes become three commands on every physics step.
                var command = _commandSender.CreateCommand(TPCCommandType.forward, v);
                var command1 = _commandSender.CreateCommand(TPCCommandType.turn, h);
                var command2 = _commandSender.CreateCommand(TPCCommandType.up, up);

                m_Character.TPCState.ExecuteCommand(command);
                m_Character.TPCState.ExecuteCommand(command1);
                m_Character.TPCState.ExecuteCommand(command2);
            }
        }

        public void NextWeapon()
        {
            m_Character.TakeGun();
        }

        /// <summary>
        /// Aims for ranged weapons. An auto target wins. Otherwise the aim is the point hit by a
        /// ray starting 3 units ahead of the camera and reaching 100 units, or a point 1000 units
        /// along the camera's forward when nothing is hit. Without a ranged weapon, or with the
        /// character inactive, the auto target is dropped.
        /// </summary>
        private void UpdateAimTargetPos()
        {
            if (!m_Character.currentWeapon || !(m_Character.currentWeapon is RangedWeapon) || !m_Character.isActiveAndEnabled)
            {
                _aimAutoTarget = null;
                return;
            }

            if (AimAutoSearchTarget())
                return;
            
            if (groundMask == -1)
            {
                groundMask = LayerMask.GetMask("Default", "Vehicles", "Water");
            }

            RaycastHit hit;
            var transform = Camera.main.transform;
            if (Physics.Raycast(transform.position + transform.forward * 3, transform.forward, out hit, 100))
            {                
                m_Character.AimTargetPos = hit.point;
            }
            else
            {
                m_Character.AimTargetPos = transform.position + transform.forward * 1000;
            }
        }

        /// <summary>
        /// Null when no auto-aim target is held. The outline component polls this.
        /// </summary>
        public Transform BattleTarget
        {
            get
            {
                return _aimAutoTarget != null ? _aimAutoTarget.transform : null;
            }
        }

        private TargetableObject _aimAutoTarget;
        private float _aimAutoNextSearchTime;

        private const float _aimAutoSearchInterval = 1f;

        private const float _aimAutoNormalZLimit = 0.8f;
        
        /// <summary>
        /// At most once per second, scans every TargetableObject and keeps the nearest one that
        /// passes the visibility test. It compares against any target already held, so a closer one
        /// replaces it. The held target is rechecked on each call and dropped if it fails. Returns
        /// true, with AimTargetPos set to the target's position, when a target remains.
        /// </summary>
        private bool AimAutoSearchTarget()
        {
            if (Time.time > _aimAutoNextSearchTime)
            {
                var items = FindObjectsOfType<TargetableObject>();

                foreach (var item in items)
                {
                    if(AimAutoCheckWalls(item.transform))
                        continue;
                    
                    if (_aimAutoTarget == null)
                    {
                        _aimAutoTarget = item;
                    }
                    else if (Vector3.Distance(transform.position, _aimAutoTarget.transform.position) >
                             Vector3.Distance(transform.position, item.transform.position))
                    {
                        _aimAutoTarget = item;
                    }
                }

                _aimAutoNextSearchTime = Time.time + _aimAutoSearchInterval;
            }

            if (_aimAutoTarget != null && AimAutoCheckWalls(_aimAutoTarget.transform))
            {
                _aimAutoTarget = null;
            }
            
            if (_aimAutoTarget != null)
            {
                m_Character.AimTargetPos = _aimAutoTarget.transform.position;
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Returns true when the target should be skipped. Its local forward distance must lie
        /// between 2 and 150, and its normalized local z must exceed 0.8, a cone of about 37
        /// degrees. A ray must also find no hit along the line toward it. The ray starts 2 units
        /// out and stops 1 unit short, so a target 10 units ahead is tested from 2 to 9.
        /// </summary>
        private bool AimAutoCheckWalls(Transform targetPosition)
        {
            var direction = transform.InverseTransformPoint(targetPosition.position);

            if (direction.z > 2 && direction.z < 150)
            {
                if (direction.normalized.z > _aimAutoNormalZLimit)
                {
                    var worldDirection = targetPosition.position - transform.position;
                    if (Physics.Raycast(transform.position + worldDirection.normalized * 2, worldDirection.normalized, worldDirection.magnitude - 3))
                    {
                        return true;
                    }
                    return false;
                }
            }
            
            return true;
        }
        
        /// <summary>
        /// Set by SearchTargetFightingMode when a melee target is found. Cleared by backward input,
        /// or when TurnToFightingTarget finds the target over 2 units away.
        /// </summary>
        private bool _fightingMode = false;
        public bool FightingMode
        {
            get { return _fightingMode; }
        }
        private Transform _targetFightingMode = null;
        public Transform TargetFightingMode
        {
            get { return _targetFightingMode; }
        }
        private GTAThirdPersonCharacter _targetFightingModeTPC = null;

        /// <summary>
        /// Runs only with no weapon or a melee weapon. It finds characters within 4 units and in
        /// front (local z &gt; 0) and keeps the nearest as the fighting target; the player's own
        /// character sits at local z 0 and is never picked. Each candidate that becomes the nearest
        /// so far is added to the fighting controller, and becomes its current enemy if it has
        /// none. Characters found at 3 and then 2 units are both added, but in the reverse order
        /// only the one at 2 is added.
        /// </summary>
        private void SearchTargetFightingMode()
        {
            if(m_Character.currentWeapon != null)
                if(!(m_Character.currentWeapon is MeeleeWeapon) || !m_Character.isActiveAndEnabled)
                    return;
            
            GTAThirdPersonCharacter[] characters = FindObjectsOfType<GTAThirdPersonCharacter>();
            _targetFightingMode = null;
            foreach (var character in characters)
            {
                if (Vector3.Distance(transform.position, character.transform.position) < 4)
                {
                    if (transform.InverseTransformPoint(character.transform.position).z > 0)
                    {
                        if (_targetFightingMode == null)
                        {
                            _targetFightingMode = character.transform;
                            _targetFightingModeTPC = character;
                            FightningController.Instance.AddEnemy(character);
                            if(FightningController.Instance.CurrentEnemy == null)
                                FightningController.Instance.SetCurrentEnemy(character);
                        }
                        else if (Vector3.Distance(transform.position, character.transform.position) <
                                 Vector3.Distance(transform.position, _targetFightingMode.position))
                        {
                            _targetFightingMode = character.transform;
                            _targetFightingModeTPC = character;
                            FightningController.Instance.AddEnemy(character);
                            if(FightningController.Instance.CurrentEnemy == null)
                                FightningController.Instance.SetCurrentEnemy(character);
                        }
                    }
                }
            }

            if (_targetFightingMode != null)
            {
                _fightingMode = true;
            }
            else
            {
                _fightingMode = false;             
            }
        }

        /// <summary>
        /// Returns the turn input for a standing character. In aim mode this is the camera
        /// forward's local x. Otherwise it is the fighting target's local x while that target stays
        /// within 2 units. A ranged weapon, no target, or a target past 2 units gives 0, and the
        /// last case also leaves fighting mode.
        /// </summary>
        private float TurnToFightingTarget()
        { 
            if (TargetImage.IsAimModeOn)
            {
                return transform.InverseTransformPoint(transform.position + m_CamForward).x;
            }
            
            
            if (m_Character.currentWeapon != null)
                if(!(m_Character.currentWeapon is MeeleeWeapon) || !m_Character.isActiveAndEnabled)
                    return 0;
            
            if (!_fightingMode || _targetFightingMode == null)
                return 0;

            if (Vector3.Distance(transform.position, _targetFightingMode.position) > 2 || _targetFightingModeTPC == null)
            {              
                _fightingMode = false;
                _targetFightingMode = null;
                return 0;
            }
            else
            {
                return transform.InverseTransformPoint(_targetFightingMode.position).x;
            }
        }
        
        /// <summary>
        /// Returns a point one desired-velocity step from the character along the nav mesh path. It
        /// returns the target itself when the agent is off the mesh or the destination can't be
        /// set.
        /// </summary>
        private Vector3 CalculatePath(Vector3 targetPoint)
        {
            if (_navMeshAgent.isOnNavMesh && _navMeshAgent.SetDestination(targetPoint))
            {
                
                    return transform.position + _navMeshAgent.desiredVelocity;
            }
            else
                return targetPoint;
        }

        /// <summary>
        /// Steers toward point through the agent rather than in a straight line. The character
        /// moves along the direction from CalculatePath, normalized and scaled by speed. Nothing
        /// happens while a seat controller exists, and a zero point just stops the character.
        /// </summary>
        private void MoveToPoint(Vector3 point, float speed)
        {
        

            if (m_Character && m_Character.SitInCarController)
                return;

            if (point == Vector3.zero && m_Character)
            {
                m_Character.Move(Vector3.zero, false, false);
                return;
            }
            
            // Syncing nextPosition first makes the path start where the character really is,
            // because the agent never moves the transform.
            _navMeshAgent.nextPosition = transform.position;
                        
            point = CalculatePath(point);
            
            var path = point - transform.position;
            if (m_Character)
            {
                
                if (!m_Character.GetIsStandable())
                {
                    m_Character.SetIsStandable(true);
                }
                
                if (m_Character.SitInCarController)
                    return;
                
                m_Character.Move(path.normalized * speed, false, false);
            }
        }
    }
}
