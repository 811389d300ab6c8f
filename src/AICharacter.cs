/*
 * Runs one NPC's AI. The NPC is in one state at a time, and ChangeState pairs each state with a
 * new behaviour object. Each physics step, FixedUpdate first keeps the DrivingCar state in line
 * with whether the character sits in a vehicle. It then stops the character when stamina is low.
 * Otherwise it lets the behaviour update and steers toward FollowPoint along a NavMeshAgent path.
 * Damage events are weighed with FractionMap relations to choose between attacking and fleeing.
 * Car enter and exit events move the NPC from pulling a driver out to attacking them.
 */
using UnityEngine;
using UnityEngine.AI;
using CharacterAIBehaviour.OnFixedUpdate;
using UnityStandardAssets.Characters.ThirdPerson;

public class AICharacter : MonoBehaviour
{
    /// <summary>
    /// previousState changes only when ChangeState moves to a different state, so re-entering the
    /// current state keeps it.
    /// </summary>
    private AICharacterState currentState;
    private AICharacterState previousState;
    private GTAThirdPersonCharacter tpc;
    private CharLife charLife;
    private RagdollHelper ragdoll;
    private Transform attackTarget;
    private Transform _followTarget;
    private Vector3 _followPoint;
    private Transform tform;
    private Transform[] patrolPoints;
    private bool _preperingMeleeAttackNow;

    private AIBehaviour _currentAIBehaviour;
    private NavMeshAgent _navMeshAgent;

    /// <summary>
    /// Entered twice: once in Awake and again in Start, after the components are fetched.
    /// </summary>
    [SerializeField]
    private AICharacterState startingState = AICharacterState.Neutral;

    [Header("Base Parameters")] 
    private float _currentSpeed = 0.5f;
    public float runSpeed = 0.95f;
    public float walkSpeed = 0.5f;
    public float visionRadius = 20;
    public float escapeDistance = 30;
    [SerializeField]
    private float _preperingMeleeAttackTime = 2f;
    public AICharacterState PreviousState { get => previousState;}
    public GTAThirdPersonCharacter TPC { get => tpc;}
    public RagdollHelper CurrentRagdollHelper { get => ragdoll;}
    public float CurrentSpeed { get => _currentSpeed; set => _currentSpeed = value; }
    public Transform FollowTarget { get => _followTarget; }
    public Vector3 FollowPoint { get => _followPoint; set => _followPoint = value; }
    public float PreperingMeleeAttackTime { get => _preperingMeleeAttackTime; }
    public bool PreperingMeleeAttackNow { get => _preperingMeleeAttackNow; set => _preperingMeleeAttackNow = value; }
    public AICharacterState CurrentState { get => currentState;}

    public Transform AttackTarget { get => attackTarget; }

    /// <summary>
    /// True only when the character's current weapon is a RangedWeapon. It fetches tpc itself,
    /// which lets it work even before InitComponents has run.
    /// </summary>
    private bool RangedWeapon
    {
        get
        {
            if (!tpc)
            {
                tpc = GetComponent<GTAThirdPersonCharacter>();
            }
            if (!tpc || tpc && !tpc.currentWeapon)
            {
                return false;
            }
            return tpc.currentWeapon as RangedWeapon != null;
        }
    }
    

    #region Engine events
    private void Awake()
    {
        // This runs before InitComponents. For starting states other than Attack, Escape and
        // GetOutFromCar, ChangeState reads RangedWeapon first, and that fetches tpc before the
        // Neutral branch reads its faction.
        ChangeState(startingState);
        InitComponents();
    }

    private void Start()
    {
        SubscribeOnEvents();
        // Rebuilds the starting behaviour now that every component is cached. The state is
        // unchanged, so previousState is left as it is.
        ChangeState(startingState);
    }

    private void OnDestroy()
    {
        UnsubscribeFromEvents();
    }

    private void FixedUpdate()
    {
        if (!tpc)
        {
            return;
        }
        
        // Seating wins over any other state: a character found in a vehicle switches to
        // DrivingCar. Once its SitInCarController is gone, it returns to Neutral.
        if (CurrentState != AICharacterState.DrivingCar)
        {
            if (tpc.SitInCarController && tpc.SitInCarController.Vehicle)
            {
                ChangeState(AICharacterState.DrivingCar);
            }
        }
        else
        {
            if (tpc.SitInCarController == null)
            {
                ChangeState(AICharacterState.Neutral);
            }
        }
        
        // Below 0.1 stamina the character stands still, and the behaviour is not updated on this
        // step.
        if (tpc.staminaParam < 0.1f)
        {
            tpc.Move(Vector3.zero, false, false);
            return;
        }

        // The behaviour runs first so that it can set FollowPoint and CurrentSpeed before this
        // step's movement uses them.
        _currentAIBehaviour.OnFixedUpdate();
        MoveToPoint(FollowPoint, CurrentSpeed);
    }
    #endregion
    
    #region Init Functions
    private void InitComponents()
    {
        _navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
        _navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        // The agent only plans paths. The character controller moves and turns the body, so the
        // agent must not drive the transform.
        _navMeshAgent.updatePosition = false;
        _navMeshAgent.updateRotation = false;
        _navMeshAgent.speed = 1f;
        _navMeshAgent.stoppingDistance = 0.5f;
        tpc = GetComponent<GTAThirdPersonCharacter>();
        charLife = GetComponent<CharLife>();
        tform = transform;
        ragdoll = GetComponent<RagdollHelper>();
    }
    #endregion

    #region Move funcs
    /// <summary>
    /// Returns a point one step along the path: the current position plus the agent's desired
    /// velocity. For example, at (0,0,0) with desiredVelocity (1,0,0) it returns (1,0,0). When the
    /// agent is off the NavMesh or SetDestination fails, it returns the target itself, so the
    /// character heads straight for it.
    /// </summary>
    private Vector3 CalculatePath(Vector3 targetPoint)
    {
        if (_navMeshAgent.isOnNavMesh && _navMeshAgent.SetDestination(targetPoint))
        {
            return tform.position + _navMeshAgent.desiredVelocity;
        }
        
        return targetPoint;
    }

    private void MoveToPoint(Vector3 point, float speed)
    {
        if (tpc && tpc.SitInCarController)
        {
            return;
        }
        
        // A zero point means no target, so the character is told to stop rather than walk to the
        // world origin.
        if (point == Vector3.zero && tpc)
        {
            tpc.Move(Vector3.zero, false, false);
            return;
        }
        
        if (tform == null)
        {
            return;
        }
        
        // Because updatePosition is off, the agent's simulated position is synced to the real
        // transform before each path query.
        _navMeshAgent.nextPosition = tform.position;
        point = CalculatePath(point);
        // Only the direction is used. The move vector is normalized and scaled by speed, so 0.95
        // gives a unit-length direction times 0.95 whatever the distance.
        Vector3 velocity = point - tform.position;
        
        if (tpc)
        {
            // The character is marked standable before moving.
            if (!tpc.GetIsStandable())
            {
                tpc.SetIsStandable(true);
            }
            if (tpc.SitInCarController)
                return;
            
            tpc.Move(velocity.normalized * speed, false, false);
        }
    }
    #endregion

    #region Event Subscibers
    private void SubscribeOnEvents()
    {
        // Every AICharacter gets every damage and car event and filters them in its handlers.
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
        TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
        TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
    }

    private void UnsubscribeFromEvents()
    {
        // Guards against the event masters having been destroyed before this object.
        if (NPCEventMaster.Instance != null)
        {
            NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
            NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        }

        if (TrafficEventMaster.Instance != null)
        {
            TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
            TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
        }
    }

    private void OnNPCDied(CharLife charLife)
    {
        
    }

    /// <summary>
    /// Sorts damage events into three cases: this NPC is the victim, a bystander to a hit by
    /// another character, or hit by something that is not a character. Faction relations are read
    /// from this NPC's faction toward the other party.
    /// </summary>
    private void OnNPCDamaged(CharLife charLife, GameObject source)
    {
        GTAThirdPersonCharacter damageSource = source.GetComponentInParent<GTAThirdPersonCharacter>();
        if (damageSource)
        {
            // Damage dealt by this NPC itself is ignored.
            if (damageSource == TPC)
            {
                return;
            }
            // As victim: attackers of the same faction are ignored. Negative fear toward the
            // attacker makes it flee, and otherwise it fights back.
            if (charLife == this.charLife)
            {
                CharacterRelation selfState = FractionMap.Instance.GetRelation(tpc.characterFraction, damageSource.characterFraction);
                if (tpc.characterFraction == damageSource.characterFraction)
                {
                    return;
                }

                if (selfState.fear < 0)
                {
                    Escape(damageSource.transform);
                }
                else
                {
                    Attack(damageSource.transform);
                }
            }
            else
            {
                CharacterRelation selfState = FractionMap.Instance.GetRelation(tpc.characterFraction, damageSource.characterFraction);
                CharacterRelation victimState = FractionMap.Instance.GetRelation(tpc.characterFraction, charLife.GetComponent<GTAThirdPersonCharacter>().characterFraction);
                // The attacker is an ally. Allied victims are ignored. Otherwise the NPC joins in
                // on the victim when its relation to the victim has fear above 0 and its relation
                // to the attacker has respect above 0.
                if (tpc.characterFraction == damageSource.characterFraction)
                {
                    if (tpc.characterFraction == charLife.GetComponent<GTAThirdPersonCharacter>().characterFraction)
                    {
                        return;
                    }

                    if (victimState.fear > 0 && selfState.respect > 0)
                    {
                        Attack(charLife.transform);
                    }
                    return;
                }
                // The victim is an ally: the NPC defends it when fear toward the attacker is above
                // 0, and otherwise flees from the attacker.
                if (tpc.characterFraction == charLife.GetComponent<GTAThirdPersonCharacter>().characterFraction)
                {
                    if (selfState.fear > 0)
                    {
                        Attack(damageSource.transform);
                    }
                    else
                    {
                        Escape(damageSource.transform);
                    }
                    return;
                }

                // Neither party is an ally. With self respect 1, victim respect 3 and self fear 1,
                // it attacks the attacker. With self respect 3, victim respect 1 and victim fear
                // 1, the next check makes it attack the victim instead.
                if (selfState.respect < victimState.respect && victimState.respect > 0 && selfState.fear > 0)
                {
                    Attack(damageSource.transform);
                    return;
                }

                if (selfState.respect > victimState.respect && selfState.respect > 0 && victimState.fear > 0)
                {
                    Attack(charLife.transform);
                }
            }
        }
        else
        {
            // Damage from a non-character is acted on only by Neutral NPCs, and only when it comes
            // from a vehicle with a human driver. Armed NPCs shoot the vehicle, and others pull
            // the driver out.
            if (CurrentState != AICharacterState.Neutral)
            {
                return;
            }
            CarLife vehicle = source.GetComponentInParent<CarLife>();
            if (vehicle)
            {
                GTAVehicleAdapter vehicleAdapter = vehicle.transform.GetComponent<GTAVehicleAdapter>();
                if (vehicle.transform.GetComponentInChildren<CarSeatsSystem>().HumanDriver == null)
                {
                    return;
                }
                if (RangedWeapon)
                {
                    Attack(vehicle.transform);
                }
                else
                {
                    GetOutFromCar(vehicleAdapter);
                }
            }
        }
    }

    /// <summary>
    /// When the current attack target gets into a car, the NPC switches to pulling them out of it.
    /// </summary>
    private void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        if (currentState == AICharacterState.Attack &&
            attackTarget && charLife == attackTarget.GetComponent<CharLife>())
        {
            GetOutFromCar(carLife.GetComponent<GTAVehicleAdapter>());
        }
    }

    /// <summary>
    /// Finishes the GetOutFromCar chain: whoever leaves the followed car becomes the attack target.
    /// </summary>
    private void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        if (currentState == AICharacterState.GetOutFromCar &&
            _followTarget && carLife == _followTarget.GetComponent<CarLife>())
        {
            Attack(charLife.transform);
        }
    }
    #endregion

    #region Public commands
    public void Stop()
    {
        ChangeState(AICharacterState.None);
    }

    public void Walk()
    {
        // Clearing FollowPoint leaves the destination to the new Neutral behaviour.
        _followPoint = Vector3.zero;
        ChangeState(AICharacterState.Neutral);
    }

    /// <summary>
    /// Attacking itself is ignored. When the target is player-controlled, this NPC is also
    /// registered in the target's FightningController enemy buffer.
    /// </summary>
    public void Attack(Transform target)
    {
        if (target == transform){
            return;
        }
        if (target.GetComponent<GTAThirdPersonUserControl>()) {
			target.GetComponent<FightningController> ().AddEnemy (tpc);
		}
        attackTarget = target;
        ChangeState(AICharacterState.Attack);
    }

    public void Follow(Transform target)
    {
        _followPoint = Vector3.zero;
        _followTarget = target;
        ChangeState(AICharacterState.Follow);
    }

    public void Follow(Vector3 point)
    {
        _followPoint = point;
        ChangeState(AICharacterState.Follow);
    }

    public void Patrol(Transform[] points)
    {
        _followPoint = Vector3.zero;
        patrolPoints = points;
        ChangeState(AICharacterState.Patrol);
    }

    /// <summary>
    /// Follows the vehicle and targets its current human driver, so OnGetOutTheCar can later switch
    /// to Attack.
    /// </summary>
    public void GetOutFromCar(GTAVehicleAdapter target)
    {
        _followTarget = target.transform;
        attackTarget = target.transform.GetComponentInChildren<CarSeatsSystem>().HumanDriver;
        ChangeState(AICharacterState.GetOutFromCar);
    }

    public void Escape(Transform target)
    {
        _followPoint = Vector3.zero;
        attackTarget = target;
        ChangeState(AICharacterState.Escape);
    }
    #endregion

    /// <summary>
    /// Set new behaviour for NPC
    /// </summary>
    public void ChangeState(AICharacterState state)
    {
        // Leaving a state saves it as previousState and cancels any melee wind-up.
        if (currentState != state)
        {
            previousState = currentState;
            PreperingMeleeAttackNow = false;
        }

        // Only Attack, Escape and GetOutFromCar keep attackTarget. Every other state drops it and
        // stops any ranged fire.
        if (state != AICharacterState.Attack && state != AICharacterState.Escape && state != AICharacterState.GetOutFromCar)
        {
            attackTarget = null;
            if (RangedWeapon)
            {
                if (tpc.currentWeapon)
                {
                    tpc.currentWeapon.StopAttack();
                }
            }
        }

        currentState = state;
        // Each call creates a new behaviour object, even for the same state, so the behaviour's
        // internal progress starts over.
        switch (currentState)
        {
            case AICharacterState.None:
                _currentAIBehaviour = new NothingBehaviour(this);
                break;
            case AICharacterState.Neutral:
                // Neutral NPCs of the Enemy faction get the criminal behaviour, and all others
                // walk the sidewalks.
                if (tpc.characterFraction == CharacterFraction.Enemy)
                {
                    _currentAIBehaviour = new CriminalNeutralStateAIBehaviour(this);
                }
                else
                {
                    _currentAIBehaviour = new WalkingOnSideWalkAIBehaviour(this);
                }

                break;
            case AICharacterState.Patrol:
                _currentAIBehaviour = new NothingBehaviour(this);
                break;
            case AICharacterState.Follow:
                _currentAIBehaviour = new FollowTargetAIBehaviour(this);
                break;
            case AICharacterState.Attack:
                _currentAIBehaviour = new AttackStateAIBehaviour(this);
                break;
            case AICharacterState.GetOutFromCar:
                _currentAIBehaviour = new GetOutFromCarAIBehaviour(this);
                break;
            case AICharacterState.Escape:
                _currentAIBehaviour = new EscapeAIBehaviour(this);
                break;
            case AICharacterState.DrivingCar:
                _currentAIBehaviour = new DrivingByRoadsAIBehaviour(this);
                break;
        }
    }
}
