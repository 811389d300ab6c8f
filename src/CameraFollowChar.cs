/*
 * Third-person camera that runs in FixedUpdate. It eases its distance toward a goal that depends
 * on the mode, then places itself in one of three ways: a blended follow while flying, a follow
 * while climbing, or a yaw/pitch orbit around the target. Fight mode comes from
 * FightningController having enemies and aim mode from TargetImage, and a carried object moves the
 * goal distance by its mass. When there is no active target, it searches for one through
 * SetTarget. Each step ends with WallProtecting, which pulls the camera in front of geometry that
 * lies between it and the target.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

public class CameraFollowChar : MonoBehaviour
{

    private enum CameraMode
    {
        Follow,
        Orbit,
        Battle
    }

    private Rigidbody target;
    private GTAThirdPersonCharacter targetTPC;
    public static CameraFollowChar inst;

    private Transform _rootTrans;

    private const float _minDistance = 0.6f, _maxDistance = 3.0f, _battleDistance = 7.0f;

    [SerializeField]
    private Vector2 offset;
    private float _distance = 2.0f, _lastFOV = 60;

    private const string _mouseY = "Mouse Y";
    [Header("OrbitSettings")]
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;
    public float yMaxLimitNormal = 40f, yMaxLimitBattle = 50f, yMinLimitAim = -45f, yMaxLimitAim = 45f;
    public float yMinLimitNormal, yMinLimitBattle;
    private float yMinLimit = -20f, yMaxLimit = 80f;

    private float x = 0.0f;

    private float y = 0.0f;

    private Vector3 axis;

    private CameraMode cameraMode;

    private float _currentCameraFlyLerp = 0;
    [SerializeField]
    private float _maxCameraFlyLerp = 1.0f;
    [SerializeField]
    private bool _useCustonFlyCamera = true;
    [SerializeField]
    private Vector3 _flyOffset = Vector3.zero;

    public bool Fight
    {
        get
        {
            // With no FightningController instance, fight mode is off.
            if (!FightningController.Instance)
                return false;
            return FightningController.Instance.Enemies.Count > 0;
        }
    }

    private Vector3 _currentCameraOffset = Vector3.zero;
    void Awake()
    {
        inst = this;
        target = null;
        // The child camera's field of view is saved here so that OnEnable can restore it.
        _lastFOV = this.GetComponentInChildren<Camera>().fieldOfView;
    }

    // Use this for initialization
    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        if (target)
        {
            transform.position = target.position - target.transform.forward;
        }

        cameraMode = CameraMode.Follow;
    }

    void OnEnable()
    {
        if(_lastFOV>0)
            GetComponentInChildren<Camera>().fieldOfView = _lastFOV;
    }

    void FixedUpdate()
    {
        if (target && target.gameObject.activeSelf)
        {
            yMinLimit = yMinLimitNormal;
            yMaxLimit = yMaxLimitNormal;

            if (Fight)
            {
                yMinLimit = yMinLimitBattle;
                yMaxLimit = yMaxLimitBattle;
                // Each blend closes a fraction of the gap equal to the step time. With a 0.02 step
                // and a distance of 2 easing toward 7, the next value is 2.1.
                _distance += (_battleDistance - _distance) * Time.fixedDeltaTime;
            }
            else if (TargetImage.IsAimModeOn)
            {
                yMinLimit = yMinLimitAim;
                yMaxLimit = yMaxLimitAim;
                _distance += (_minDistance - _distance) * Time.fixedDeltaTime;
            }
            else
            {
                _distance += (_maxDistance - _distance) * Time.fixedDeltaTime;
            }
            // This runs after the mode blend: with nothing carried it eases toward 3.0 again only
            // in normal play, so the fight and aim targets are kept. The character is
            // looked up on the root.
            CharPickingUpObject pickUpObject = target.transform.root.GetComponent<GTAThirdPersonCharacter>().PickUpObjectController;
            if (pickUpObject != null && pickUpObject.PickedObject != null)
            {

                // The goal grows with the carried mass. A mass of 1650 gives 2 + 3 - 1 = 4, and a
                // mass of 825 gives 3.
                float delta = (pickUpObject.PickedObject.GetComponent<Rigidbody>().mass * 2 / 1650 + _maxDistance - 1);
                _distance += (delta - _distance) * Time.fixedDeltaTime;
                
            }
            else if (!Fight && !TargetImage.IsAimModeOn)
            {
                _distance += (_maxDistance - _distance) * Time.fixedDeltaTime;
            }
            Quaternion rotation = Quaternion.identity;
            Vector3 position = Vector3.zero;

            // Clearing the offset whenever the character isn't flying makes the next flight
            // capture a fresh starting offset.
            if(!targetTPC.IsFlying)
                _currentCameraOffset = Vector3.zero;

            if (targetTPC.IsFlying && _useCustonFlyCamera)
            {
                // A zero offset means none has been captured yet, so this records the camera's
                // current offset from the character and restarts the blend.
                if (_currentCameraOffset == Vector3.zero)
                {
                    _currentCameraOffset = -targetTPC.transform.position + transform.position;
                    _currentCameraFlyLerp = 0;
                }



                // The blend factor grows by one step time per step and clamps at 1. Over about one
                // second of physics time, the camera moves from the captured offset to _flyOffset
                // in the character's local axes, plus one step of velocity lead.
                transform.forward = Vector3.Lerp(transform.forward, targetTPC.transform.forward, Mathf.Clamp01(_currentCameraFlyLerp));
                transform.position =
                        targetTPC.transform.position +
                        (targetTPC.transform.forward * _flyOffset.z + targetTPC.transform.up * _flyOffset.y + targetTPC.transform.right * _flyOffset.x) * Mathf.Clamp01(_currentCameraFlyLerp)
                    + targetTPC.velocity * Time.fixedDeltaTime
                      + _currentCameraOffset * Mathf.Clamp01(1 - _currentCameraFlyLerp);
                _currentCameraFlyLerp += Time.fixedDeltaTime;

            }
            else if (targetTPC.IsClimbing)
            {
                // Turn and move rates scale with climbing speed. At rest the camera holds still,
                // the position reaches full rate at speed 1, and the rotation reaches full rate at
                // speed 10.
                transform.forward = Vector3.Lerp(transform.forward, _rootTrans.transform.forward, Time.fixedDeltaTime * 12 * Mathf.Clamp(targetTPC.velocity.magnitude * 0.1f, 0, 1));

                transform.position = Vector3.Lerp(transform.position, target.position - _rootTrans.transform.forward * _distance + Vector3.up * offset.y + _rootTrans.transform.right * offset.x,
                     Time.fixedDeltaTime * 12 * Mathf.Clamp(targetTPC.velocity.magnitude, 0, 1));
                // Syncing the orbit angles to the current pose lets the orbit branch resume
                // without a jump.
                x = transform.eulerAngles.y;
                y = transform.eulerAngles.x;
            }
            else
            {

                // The player is moving
                if (CrossPlatformInputManager.GetAxis("Horizontal") != 0 || CrossPlatformInputManager.GetAxis("Vertical") != 0 ||
                    targetTPC.M_Rigidbody.velocity.magnitude > 1.0f)
                {
                    // Update the camera to the player's back
                    if (targetTPC.M_IsGrounded)
                    {

                        // When moving on the ground, yaw snaps to the root's heading and pitch to
                        // the middle of the limits. Limits of 0 and 40 give a pitch of 20.
                        x = target.transform.root.eulerAngles.y;
                        y = (yMinLimit + yMaxLimit) / 2.0f;
           

                    }
                    else
                    {
                        // The player is jumping
                    }

                }

                // Orbit around the player
                if (targetTPC.M_Rigidbody.velocity.magnitude < 1.0f && targetTPC.M_IsGrounded)
                {
                    // Manual orbiting happens only when the target is nearly still and grounded.
                    // With xSpeed 250, a mouse X of 1 adds 5 degrees per step, and fight mode
                    // doubles that.
                    float horV = CrossPlatformInputManager.GetAxis("Horizontal")*3 + CrossPlatformInputManager.GetAxis("Mouse X") * xSpeed * 0.02f;
                    if (Fight)
                    {
                        horV *= 2;
                    }
                    x += horV;
                y -= CrossPlatformInputManager.GetAxis(_mouseY) * ySpeed*0.02f;
                y = ClampAngle(y, yMinLimit, yMaxLimit);
                }

                rotation = Quaternion.Euler(y, x, 0);
                // The orbit point lies _distance behind the target along the rotated back axis.
                position = rotation*new Vector3(0.0f, 0.0f, -_distance) + target.position;

                // With a 0.02 step the lerp factor is 0.3, so the camera covers 30% of the
                // remaining gap each step.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 15 * Time.fixedDeltaTime);
                transform.position = Vector3.Lerp(transform.position, position + Vector3.up * offset.y + transform.right * offset.x, 15 * Time.fixedDeltaTime);
            }
        }
        else
        {
            // Each enabled user control with at least two Rigidbodies in its hierarchy offers the
            // second one found as the target. The last match in the loop wins.
            foreach (
                var component in FindObjectsOfType<GTAThirdPersonUserControl>())
            {
                if (component != null && component.enabled)
                {
                    if (component.transform.GetComponentsInChildren<Rigidbody>().Length>1)
                    {
                        SetTarget(component.transform.GetComponentsInChildren<Rigidbody>()[1]);
                    }
                }

            }
        }
		
        WallProtecting();
    }
    #region SetTarget

    /// <summary>
    /// A null target leaves the cached _rootTrans and targetTPC as they were.
    /// </summary>
    public void SetTarget(Rigidbody target)
    {
        this.target = target;
        if (target)
        {
            _rootTrans = target.transform.root;
            targetTPC = target.GetComponentInParent<GTAThirdPersonCharacter>();
        }
    }

    #endregion

    /// <summary>
    /// Wraps the angle by 360 once before clamping. For example, 370 becomes 10, which is then
    /// clamped to the limits.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
	#region WallProcett
	/// <summary>
	/// Casts from the target toward the camera on layer mask 1, out to one unit past the camera. On
	/// a hit, the camera moves to one unit short of the hit (at least 0.3) and is raised by 1.2 ×
	/// (1 - newDist/distance). With the camera 3 away and a hit at 2.5, this gives newDist 1.5 and
	/// a lift of 0.6. A hit within 1.3 gives 0.3 and the full 1.2 lift. With no hit, a camera
	/// closer than 0.3 is pushed out to 0.3.
	/// </summary>
	void WallProtecting()
	{
		if(target == null) return;
		
		RaycastHit hit;
		Vector3 delta = transform.position -target.position;
		if (Physics.Raycast(target.position, delta.normalized, out hit, delta.magnitude +1, 1))
		{
			float newDist = 0.3f;
			if(hit.distance > 1.3f) newDist = hit.distance - 1.0f;
			float adjustY = 1.2f*(1 - newDist/delta.magnitude);
			if(newDist <= 0.3f) adjustY = 1.2f;
			transform.position = target.position + delta.normalized * newDist + target.transform.up * adjustY;
		}
		else if(delta.magnitude < 0.3f)
		{
			transform.position = target.position + delta.normalized * 0.3f;
		}
	}
	#endregion
}
