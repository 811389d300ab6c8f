/*
 * Drives a character's flight as a state. Entering turns off gravity, climbing, shield and weapon,
 * shortens the capsule and sets the animator's fly mode; leaving restores gravity, climbing and
 * the capsule. ExecuteCommand stores the latest inputs, Update eases animation copies of them
 * toward those inputs and feeds the animator, and FixedUpdate turns the eased values into
 * rigidbody velocity and rotation, hovers, bobs and trades stamina. Flight ends, by setting
 * character.TPCState to null, on jump, ragdoll, exhausted stamina or more than three seconds of
 * pushing down near ground.
 */
using UnityEngine;


public class FlyingState : AbstractState
{
    /// <summary>
    /// Raw inputs, each replaced only by the next command of its type, so an axis keeps moving
    /// until a zero value is sent.
    /// </summary>
    private float forward;
    private float up;
    private float strafe;
    private float turn;

    /// <summary>
    /// Rate per second at which each eased value moves toward its input; at 2 a change from 0 to 1
    /// takes about half a second.
    /// </summary>
    private float paramChangeSpeed = 2f;

    /// <summary>
    /// Eased copies of the inputs; they feed both the animator and the rigidbody velocity.
    /// </summary>
    private float forwardAnim;
    private float upAnim;
    private float strafeAnim;
    private float turnAnim;

    /// <summary>
    /// Ground within this distance below the origin lifts an idle character at alignSpeed units per
    /// second.
    /// </summary>
    private float distanceToTheSurface = 2f;
    private float alignSpeed = 4f;

    /// <summary>
    /// The bob adds rollingAmplitude times a sine of the phase as vertical speed; with 0.5 and 2
    /// the offset swings 0.25 units either side.
    /// </summary>
    private float rollingAmplitude = 0.5f;
    private float rollingFrequency = 2f;

    /// <summary>
    /// Units per second at full input, except turnSpeed, which is degrees per second.
    /// </summary>
    private float forwardSpeed = 20f;
    private float turnSpeed = 100f;
    private float strafeSpeed = 12f;
    private float upSpeed = 16f;

    /// <summary>
    /// Stamina per second while idle, or spent at full input on the strongest axis.
    /// </summary>
    private float staminaRestorationSpeed = 0.01f;
    private float staminaConsumptionSpeed = 0.015f;

    /// <summary>
    /// Phase of the bob in seconds, reset to zero while hovering near ground.
    /// </summary>
    private float time = 0f;

    /// <summary>
    /// Seconds of continuous pushing down near ground after which flight ends.
    /// </summary>
    private float maxPushingDownTime = 3f;
    private float pushingDownTime = 0f;

    #region Animator's param
    private const string animatorForward = "Forward";
    private const string animatorTurn = "Turn";
    private const string animatorStrafe = "Strafe";
    private const string animatorUp = "UpAxis";
    private const string animatorFlyModeParam = "FlyMode";

    /// <summary>
    /// Filled by AnimatorStringToHash when the state starts.
    /// </summary>
    private int hashAnimatorForward;
    private int hashAnimatorTurn;
    private int hashAnimatorStrafe;
    private int hashAnimatorUp;
    private int hashFlyModeAnimator;
    #endregion

    /// <summary>
    /// Climbing permission saved on entry and restored on exit.
    /// </summary>
    private bool prevCanClimb;
    private bool isLanding;

    public FlyingState(UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter character) : base(character)
    {
    }

    public override void OnStartState()
    {
        // A character that cannot fly clears its state before any setup is done.
        if (!character.canFly)
        {
            character.TPCState = null;
            return;
        }
        if (character.IsClimbing)
        {
            character.mClimbing = false;
        }
        character.M_IsGrounded = false;
        character.M_Rigidbody.useGravity = false;
        // Zeroing velocity drops any fall or jump momentum carried into flight.
        character.M_Rigidbody.velocity = Vector3.zero;
        character.HideShield(true);
        character.TakeWeapon(Weapon.WeaponID.noWeapon);
        AnimatorStringToHash();
        character.M_Animator.SetBool(hashFlyModeAnimator, true);

        prevCanClimb = character.canClimbing;
        character.canClimbing = false;

        character.m_Capsule.height = 1.7f;
        character.m_Capsule.center = Vector3.up * 0.8f;

        // Ragdolling ends flight; OnEndState removes this handler again.
        character.OnRagdolled += EndState;
    }

    public override void OnEndState()
    {
        character.M_Rigidbody.useGravity = true;
        ClearAnimator();

        character.canClimbing = prevCanClimb;
        character.PrevRotationY = character.transform.rotation;

        character.RenewCapsule();

         character.OnRagdolled -= EndState;
    }

    public void EndState()
    {
       character.TPCState = null;
    }
    
    /// <summary>
    /// Jump is the only command that leaves flight; other types not listed are ignored.
    /// </summary>
    public override void ExecuteCommand(TPCCommand command)
    {
        switch (command.type)
        {
            case TPCCommandType.forward:
                forward = command.value;
                break;

            case TPCCommandType.up:
                up = command.value;
                break;

            case TPCCommandType.strafe:
                strafe = command.value;
                break;

            case TPCCommandType.turn:
                turn = command.value;
                break;

            case TPCCommandType.jump:
                character.TPCState = null;
                break;
        }
    }

    public override void Update(float deltaTime)
    {
        UpdateParams(deltaTime);
        UpdateAnimator();
    }

    /// <summary>
    /// StraightMovement overwrites velocity each step, which is then capped at 20; for example
    /// forward 1 plus strafe 1 gives about 23.3 and is scaled down to 20. The hover lift and bob
    /// then move the transform directly.
    /// </summary>
    public override void FixedUpdate(float deltaTime)
    {
        StraightMovement(deltaTime);
        TurnMovement(deltaTime);
        float maxVelocity = 20f;
        if (character.M_Rigidbody.velocity.magnitude> maxVelocity)
            character.M_Rigidbody.velocity = maxVelocity * character.M_Rigidbody.velocity.normalized;

        // Idle means no forward, up or strafe input; turning alone still counts as idle.
        if (forward == 0 && up == 0 && strafe == 0)
        {
            AlignToTheSurface(deltaTime);
            RestoreStamina(staminaRestorationSpeed * deltaTime);
        }
        else
        {
            // Cost scales with the largest input magnitude: forward 0.5 with up -1 spends 0.015
            // per second.
            ConsumeStamina(staminaConsumptionSpeed * deltaTime * Mathf.Max(Mathf.Abs(forward), Mathf.Abs(up), Mathf.Abs(strafe)));
        }

        isLanding = CheckGroundStatus();
        UpdateLanding(deltaTime, isLanding);

        ApplyExtraRolling(deltaTime);
    }

    /// <summary>
    /// Steps each eased value by paramChangeSpeed times deltaTime toward its input and snaps it
    /// once within two steps. Mathf.Sign returns 1 for zero, so a value already at its input is
    /// pushed up a step and the snap puts it back. With input 1 and step 0.2 the values run 0.2,
    /// 0.4, 0.6, then 1.
    /// </summary>
    private void UpdateParams(float deltaTime)
    {
        forwardAnim += Mathf.Sign(forward - forwardAnim) * paramChangeSpeed * deltaTime;
        if (Mathf.Abs(forward - forwardAnim) < 2f * paramChangeSpeed * deltaTime)
            forwardAnim = forward;

        upAnim += Mathf.Sign(up - upAnim) * paramChangeSpeed * deltaTime;
        if (Mathf.Abs(up - upAnim) < 2f * paramChangeSpeed * deltaTime)
            upAnim = up;

        strafeAnim += Mathf.Sign(strafe - strafeAnim) * paramChangeSpeed * deltaTime;
        if (Mathf.Abs(strafe - strafeAnim) < 2f * paramChangeSpeed * deltaTime)
            strafeAnim = strafe;

        turnAnim += Mathf.Sign(turn - turnAnim) * paramChangeSpeed * deltaTime;
        if (Mathf.Abs(turn - turnAnim) < 2f * paramChangeSpeed * deltaTime)
            turnAnim = turn;
    }

    /// <summary>
    /// Velocity is set from the character's own axes, not added, and vertical speed is dropped
    /// whenever the raw up input is zero even while upAnim is still easing out.
    /// </summary>
    private void StraightMovement(float deltaTime)
    {
        Vector3 forwardVelocity = character.transform.forward * forwardAnim * forwardSpeed;
        Vector3 streifVelocity = character.transform.right * strafeAnim * strafeSpeed;
        Vector3 upVelocity = Vector3.zero;
        if (up != 0)
        {
            upVelocity = character.transform.up * upAnim * upSpeed;
        }
        character.M_Rigidbody.velocity = streifVelocity + upVelocity + forwardVelocity;
    }

    /// <summary>
    /// Above 3 units per second the character pivots about a point 1.5 units ahead along
    /// character.velocity, so it arcs instead of spinning in place. While turning, the capsule
    /// radius is 3.2 times its base.
    /// </summary>
    private void TurnMovement(float deltaTime)
    {
        if (turn != 0)
        {
            if (character.velocity.magnitude > 3)
            {
                character.transform.RotateAround(character.transform.position + character.velocity.normalized * 1.5f, Vector3.up, turn * turnSpeed * deltaTime);
            }
            else
            {
                character.transform.Rotate(0, turn * turnSpeed * Time.fixedDeltaTime, 0);
            }
            character.m_Capsule.radius = character._capsuleColliderRadius * 3.2f;
        }
        else
        {
            ChangeCollider();
        }
    }

    /// <summary>
    /// Squared speed over 100, meaning over 10 units per second, doubles the base radius; slower
    /// restores it.
    /// </summary>
    private void ChangeCollider()
    {
        if (character.M_Rigidbody.velocity.sqrMagnitude > 100)
        {
            character.m_Capsule.radius = character._capsuleColliderRadius * 2f;
        }
        else
        {
            character.m_Capsule.radius = character._capsuleColliderRadius;
        }
    }

    /// <summary>
    /// The ray starts one unit above the origin and reaches three units down, so a hit means ground
    /// at most two units below the origin. Every hit therefore lifts the character, and a miss
    /// yields 100, which never does.
    /// </summary>
    private void AlignToTheSurface(float deltaTime)
    {
        int layerMask = LayerMask.GetMask("Default", "Vehicles");
        RaycastHit hit = new RaycastHit();

        float distanceToTheGround = 0f;
        if (Physics.Raycast(character.transform.position + Vector3.up, -Vector3.up, out hit, distanceToTheSurface + 1f, layerMask))
        {
            distanceToTheGround = hit.distance - 1f;
        }
        else
        {
            distanceToTheGround = 100f;
        }
        if (distanceToTheGround < distanceToTheSurface + 1f)
        {
            character.transform.position += Vector3.up * alignSpeed * deltaTime;
            time = 0f;
        }
    }

    /// <summary>
    /// Uses the same probe as AlignToTheSurface but counts as grounded only while the up input is
    /// negative.
    /// </summary>
    private bool CheckGroundStatus()
    {
        bool isGrounded = false;

        int layerMask = LayerMask.GetMask("Default", "Vehicles");
        RaycastHit hit = new RaycastHit();

        float distanceToTheGround = 0f;
        if (Physics.Raycast(character.transform.position + Vector3.up, -Vector3.up, out hit, distanceToTheSurface + 1f, layerMask))
        {
            distanceToTheGround = hit.distance - 1f;
        }
        else
        {
            distanceToTheGround = 100f;
        }
        if (distanceToTheGround < distanceToTheSurface + 1f && up < 0)
        {
            isGrounded = true;
        }
        return isGrounded;
    }

    /// <summary>
    /// Any step that is not grounded resets the timer, so only continuous pushing down ends flight.
    /// </summary>
    private void UpdateLanding(float deltaTime, bool isGrounded)
    {
        if (isGrounded)
        {
            pushingDownTime += deltaTime;
            if (pushingDownTime > maxPushingDownTime)
                character.TPCState = null;
        }
        else
        {
            pushingDownTime = 0f;
        }
    }

    /// <summary>
    /// While hovering near ground the phase was just reset, so sin(0) adds nothing and the bob is
    /// off.
    /// </summary>
    private void ApplyExtraRolling(float deltaTime)
    {
        character.transform.position += Vector3.up * Mathf.Sin(time * rollingFrequency) * rollingAmplitude * deltaTime;
        time +=  deltaTime;
    }

    private void RestoreStamina(float amount)
    {
        character.staminaParam += amount;
        character.staminaParam = Mathf.Clamp(character.staminaParam, 0, character.staminaMaxParam);
    }

    /// <summary>
    /// Flight ends once clamped stamina falls below 0.05.
    /// </summary>
    private void ConsumeStamina(float amount)
    {
        character.staminaParam -= amount;
        character.staminaParam = Mathf.Clamp(character.staminaParam, 0, character.staminaMaxParam);

        if (character.staminaParam < 0.05f)
            EndState();
    }

    private void AnimatorStringToHash()
    {
        hashAnimatorForward = Animator.StringToHash(animatorForward);
        hashAnimatorTurn = Animator.StringToHash(animatorTurn);
        hashAnimatorStrafe = Animator.StringToHash(animatorStrafe);
        hashAnimatorUp = Animator.StringToHash(animatorUp);
        hashFlyModeAnimator = Animator.StringToHash(animatorFlyModeParam);
    }

    private void UpdateAnimator()
    {
        character.M_Animator.SetFloat(hashAnimatorForward, forwardAnim);
        character.M_Animator.SetFloat(hashAnimatorTurn, turnAnim);
        character.M_Animator.SetFloat(hashAnimatorStrafe, strafeAnim);
        character.M_Animator.SetFloat(hashAnimatorUp, upAnim);
    }

    /// <summary>
    /// Zeroes the blend values and turns off fly mode, so the next state does not inherit flight
    /// motion.
    /// </summary>
    private void ClearAnimator()
    {
        character.M_Animator.SetFloat(hashAnimatorForward, 0);
        character.M_Animator.SetFloat(hashAnimatorTurn, 0);
        character.M_Animator.SetFloat(hashAnimatorStrafe, 0);
        character.M_Animator.SetFloat(hashAnimatorUp, 0);
        character.M_Animator.SetBool(hashFlyModeAnimator, false);
    }
}
