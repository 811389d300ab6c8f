/*
 * Moves a character through walking to a car door, getting in, riding and getting out, using a
 * state machine that Work steps each FixedUpdate. In movingToDoor it picks an enter point by the
 * side of the car the character stands on and walks there with MoveCharToPoint. In entering it
 * blends onto the seat; in sitting Update pins it to the seat and later turns the animator off;
 * Exit starts exiting, which finally restores scale and destroys this component. CurrentCar must
 * be set before Start, since Start reads it and its setter caches the car Rigidbody. Every second,
 * a sitting character's renderers are hidden while the main camera is over 20 units away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class CharSitInCarController : MonoBehaviour {
	public enum CharState
	{
		movingToDoor,
		entering,
		sitting,
		exiting,
		exitComplited
	}
	private CarSeatsSystem _currentCar;
	public CarSeatsSystem CurrentCar
	{
		get
		{
			return _currentCar;
		}
		set
		{
			_currentCar = value;
			// This requires a CarLife with a Rigidbody in the car's parents. That body supplies
			// the velocity while exiting and the GTAVehicleAdapter for Vehicle.
			_carRigidbody = _currentCar.GetComponentInParent<CarLife>().GetComponent<Rigidbody>();
		}
	}

	private GTAThirdPersonCharacter _thisCharacter;
	private Transform _pointToMove;
	private Transform _pointToSeat;
	private Rigidbody _carRigidbody;
	private CharState _curState;
	public CharState CurState	
	{
		get
		{
			return _curState;
		}
		set
		{
			// Assigning sitting through the property skips the walk and blend. It resolves the
			// seat, rescales the character, registers it as HumanDriver and hides its cloth. Other
			// states are only stored.
			if (value == CharState.sitting) {
				if (_pointToSeat == null)
					_pointToSeat = CurrentCar.DriverSeatPlace;
				//char scale recalc
				if (defaultCharacterScale == Vector3.zero)
					defaultCharacterScale = transform.localScale;
				RecalcScaleMultiplier();
				transform.localScale = sittingCharacterScale;
				_vehicle = _carRigidbody.transform.GetComponent<GTAVehicleAdapter>();
				CurrentCar.HumanDriver = transform;
				SwitchCloth (false);
			}
			_curState = value;
		}
	}

	private GTAVehicleAdapter _vehicle;
	public GTAVehicleAdapter Vehicle
	{
		get
		{
			return _vehicle;
		}
	}

	private bool _extreamMode;
	private CarInteractiveDoor _doorForEnter;

	/// <summary>
	/// This is the headroom needed per unit of measured body length.
	/// </summary>
	private const float sittingScaleCooficent = 1.6f;
	private Animator _characterAnimator;
	/// <summary>
	/// The number of seconds after sitting before the animator is switched off.
	/// </summary>
	private const float _stabilizationSitAnimationTime = 1;
	private Vector3 defaultCharacterScale = Vector3.zero;
	/// <summary>
	/// This is used as the sitting scale until RecalcScaleMultiplier replaces it.
	/// </summary>
	private Vector3 sittingCharacterScale = Vector3.one * 0.9f;
	// Use this for initialization
	void Start ()
	{
		_characterAnimator = GetComponent<Animator>();
		if (defaultCharacterScale == Vector3.zero)
			defaultCharacterScale = transform.localScale;
		_thisCharacter = GetComponent<GTAThirdPersonCharacter> ();
		// Start raises the get-in event at once, so CurrentCar must already be assigned.
		TrafficEventMaster.Instance.OnGetInTheCar.Invoke(GetComponent<CharLife>(), CurrentCar.transform.root.GetComponent<CarLife>());
		// The first check runs after one second and then repeats every second.
		InvokeRepeating("HideCharacterOnDistance", 1, 1);
	}

	/// <summary>
	/// This is a countdown that drops by 2 per second of fixed time, and blending only happens
	/// below 1. Starting at 3 gives a one-second wait, then half a second of blending.
	/// </summary>
	private float _lerpPosToSeat = 1;


	
	// Update is called once per frame
	private float timeForSwitchOffAnimator = 0;
	void Update () {
		if (_curState == CharState.sitting)
		{
			// Copying the seat pose every frame makes the character follow the moving car.
			transform.position = _pointToSeat.position;
			transform.rotation = _pointToSeat.rotation;

			if (timeForSwitchOffAnimator == 0)
				timeForSwitchOffAnimator = Time.time + _stabilizationSitAnimationTime;
			else if (timeForSwitchOffAnimator > 0 && Time.time > timeForSwitchOffAnimator)
			{
				_characterAnimator.enabled = false;
				timeForSwitchOffAnimator = -1;
			}
		} else
		{
			// Leaving sitting turns the animator back on if a shutdown was scheduled or had
			// already happened.
			if (timeForSwitchOffAnimator != 0)
			{
				_characterAnimator.enabled = true;
				timeForSwitchOffAnimator = 0;
			}
		}

	}

	/// <summary>
	/// The value is squared (400) so it can be compared against sqrMagnitude.
	/// </summary>
	private const float _hideCharacterDistansePov2 = 20f * 20f;
	private bool _rendersEnabled = true;
	private List<Renderer> _charRenders = new List<Renderer>();
	private bool RendersEnabled
	{
		get
		{
			return _rendersEnabled;
		}
		set
		{
			if (_rendersEnabled == value)
				return;
			if (!value) {
				GetComponent<CharLife>().enabled = false;
				// Only renderers that are enabled now are recorded, so any that were already off
				// stay off when the character is shown again.
				var rendersArr = GetComponentsInChildren<Renderer> ();
				foreach (var render in rendersArr) {
					if (render.enabled) {
						render.enabled = false;
						_charRenders.Add (render);
					}	
				}
			} else
			{
				GetComponent<CharLife>().enabled = true;
				foreach (var render in _charRenders) {
					render.enabled = true;	
				}
				_charRenders.Clear();
				// The animator restarts and its shutdown is scheduled one second later, so the
				// pose can settle again before freezing.
				timeForSwitchOffAnimator = Time.time + _stabilizationSitAnimationTime;
				_characterAnimator.enabled = true;
			}
			_rendersEnabled = value;
		}
	}

	void HideCharacterOnDistance()
	{
		if (_curState == CharState.sitting)
		{
			// This needs a camera tagged as main.
			if ((Camera.main.transform.position - transform.position).sqrMagnitude > _hideCharacterDistansePov2)
			{
				RendersEnabled = false;
			} else
			{
				RendersEnabled = true;
			}
		} else
		{
			RendersEnabled = true;
		}
	}
	
	void FixedUpdate()
	{
		Work ();
	}

	public void Exit(bool extreamMode = false)
	{
		// Exit does nothing unless the character is sitting.
		if (CurState != CharState.sitting)
			return;
		// These run only when sitting, so the exit event fires once an exit actually starts.
		RendersEnabled = true;
		if (GetComponent<AICharacter> ())
			FootPassangersGenerator.Instance.AddExternalNPC(transform);
		TrafficEventMaster.Instance.OnGetOutTheCar.Invoke(GetComponent<CharLife>(), CurrentCar.transform.root.GetComponent<CarLife>());
		SwitchCloth (true);
		if (!CurrentCar.IsCharVisible)
			SwitchRenders (true);
		_curState = CharState.exiting;
		_extreamMode = false;
		// A slow car gets 3, which is a one-second pause and then a half-second blend. A car
		// faster than 5 units per second (squared speed above 25) gets 1, which starts blending at
		// once.
		_lerpPosToSeat = 3;
		if (CurrentCar.transform.root.GetComponent<Rigidbody> ().velocity.sqrMagnitude > 5 * 5) {
			_extreamMode = true;
			_lerpPosToSeat = 1;
		}
		// Exiting always opens the driver door, whichever door was used to enter.
		_doorForEnter = CurrentCar.DriverDoor;
		if (_doorForEnter != null)
			_doorForEnter.IsOpened = true;

	}

	private void RecalcScaleMultiplier()
	{
		// The body length is estimated as the sum of bone-to-bone distances from the head down to
		// the left foot. It needs a humanoid Animator that has all these bones.
		var tempCharSize = (GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Head).position - GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Neck).position).magnitude
			+ (GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Neck).position - GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).position).magnitude
			+ (GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).position - GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips).position).magnitude
			+ (GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Hips).position - GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftUpperLeg).position).magnitude
			+ (GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftUpperLeg).position - GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftLowerLeg).position).magnitude
			+ (GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftLowerLeg).position - GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftFoot).position).magnitude;

		// For example, a headroom of 2.2 and a body length of 1.5 give 2.2 / 2.4 ≈ 0.92 of the
		// default scale. A headroom of 0 clamps to half scale.
		var tempScaleMultiplier = Mathf.Clamp(CurrentCar.DistDriverSitPlaseToRoof / (tempCharSize * sittingScaleCooficent), 0.5f, 1);
		sittingCharacterScale = defaultCharacterScale * tempScaleMultiplier;
	}

	private void Work()
	{
		if (CurrentCar != null)
		{
			if (_curState == CharState.movingToDoor)
			{
				if (_pointToMove == null)
				{
					RecalcScaleMultiplier();
					// A negative local x relative to the car root selects the driver side;
					// otherwise the passenger side is used.
					if (CurrentCar.transform.root.InverseTransformPoint(transform.position).x < 0)
					{
						_pointToMove = CurrentCar.DriverEnterPoint;
						_doorForEnter = CurrentCar.DriverDoor;
					}
					else
					{
						_pointToMove = CurrentCar.DriverPassangerEnterPoint;
						_doorForEnter = CurrentCar.DriverPassangerDoor;
					}
				} else
				{
					MoveCharToPoint(_pointToMove);
				}
			}
			if (_curState == CharState.entering)
			{
				if (_pointToSeat == null)
					_pointToSeat = CurrentCar.DriverSeatPlace;
				else
				{
					if (_lerpPosToSeat > 0)
					{
						if (_lerpPosToSeat < 1)
						{
							// Because the seat is the first Lerp argument, t falling from 1 toward
							// 0 moves the character from its current pose onto the seat.
							transform.position = Vector3.Lerp(_pointToSeat.position, transform.position, _lerpPosToSeat);
							transform.rotation = Quaternion.Lerp(_pointToSeat.rotation, transform.rotation, _lerpPosToSeat);
						}
						_lerpPosToSeat -= Time.fixedDeltaTime * 2;
					} else
					{
						if (_doorForEnter != null) {
							_doorForEnter.IsOpened = false;
						}

						// After entering through the passenger door, the driver door is also
						// closed.
						if (_doorForEnter != null)
							if (CurrentCar.DriverPassangerDoor != null && _doorForEnter.GetInstanceID() == CurrentCar.DriverPassangerDoor.GetInstanceID())
								if (CurrentCar.DriverDoor != null)
									CurrentCar.DriverDoor.IsOpened = false;


						transform.position = _pointToSeat.position;
						transform.rotation = _pointToSeat.rotation;
						// The field is set directly, so the CurState setter's steps do not run
						// here; MoveCharToPoint has already registered the driver and set the
						// scale.
						_curState = CharState.sitting;
						SwitchCloth (false);
						if (!CurrentCar.IsCharVisible)
							SwitchRenders (false);

					}
				}
			}

			if (_curState == CharState.exiting)
			{
				if (_pointToSeat == null)
					_pointToSeat = CurrentCar.DriverEnterPoint;
				else
				{ 
					if (_lerpPosToSeat > 0)
					{
						if (_lerpPosToSeat < 1)
						{
							// The rotation blends toward an upright pose that keeps only the yaw.
							transform.rotation = Quaternion.Lerp(Quaternion.Euler(0,transform.eulerAngles.y,0), transform.rotation, _lerpPosToSeat);
						}
						// Adding the car's velocity keeps the character moving with the car while
						// it climbs out.
						transform.position += _carRigidbody.velocity * Time.fixedDeltaTime;
						_lerpPosToSeat -= Time.fixedDeltaTime * 2;
					}
					else
					{
						// The driver is cleared only if it is still this character, so another
						// character that took the seat is not removed.
						if (transform == CurrentCar.HumanDriver)
						{
							CurrentCar.HumanDriver = null;
						}	
						_curState = CharState.exitComplited;
						transform.localScale = defaultCharacterScale;
						transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y,0);
						_thisCharacter.SitInCar (null, false);
						// When the car moves faster than 1 unit per second, the character is
						// pushed one unit out on its side and marked not standable. All of its
						// child rigidbodies get the car's velocity.
						if (_carRigidbody.velocity.sqrMagnitude > 1)
						{
							if (CurrentCar.transform.root.InverseTransformPoint(transform.position).x < 0)
								transform.position -= CurrentCar.transform.root.right;
							else  
								transform.position += CurrentCar.transform.root.right;
							_thisCharacter.SetIsStandable(false);
							var rbs = _thisCharacter.transform.GetComponentsInChildren<Rigidbody>();
							foreach (var rb in rbs)
							{
								rb.velocity = _carRigidbody.velocity;
							}
						}
						else
						if (_doorForEnter != null) {
							_doorForEnter.IsOpened = false;
						}

						// Only this component is removed. Entering again needs a new controller.
						Destroy(this);
					}
				}
			}
		}
	}

	private void SwitchCloth(bool switchOn = true)
	{
		// Inactive children are included, and only Cloth objects that have a SkinnedMeshRenderer
		// on the same object are toggled.
		var clothesAr = transform.GetComponentsInChildren<Cloth>(true);
		foreach (var cloth in clothesAr) {
			if (cloth.transform.GetComponent<SkinnedMeshRenderer> ()) {
				cloth.transform.GetComponent<SkinnedMeshRenderer> ().enabled = switchOn;
				cloth.enabled = switchOn;
			}
		}
	}

	private void SwitchRenders(bool switchOn = true)
	{
		var rendersAr = transform.GetComponentsInChildren<Renderer>(true);
		foreach (var render in rendersAr) {
			render.enabled = switchOn;
		}
	}

	void MoveCharToPoint(Transform point)
	{
		var temp = point.position - transform.position;
		var distance = temp.sqrMagnitude;
		Vector3 dir = Vector3.zero;
		// A squared distance of 0.4 means the character walks straight toward the point until it
		// is within about 0.63 units.
		if (distance > 0.4f)
		{			
			var tempDirVector = temp.normalized;
			dir = tempDirVector;
		}
		else
		{
			dir = point.forward;
			// Once the point's forward direction is within about 37 degrees of the character's
			// forward (local z above 0.8), entering begins.
			if (transform.InverseTransformVector(point.forward).z > 0.8f)
			{
				dir = Vector3.zero;
				// If another character holds the seat but is not yet sitting, this one gives up
				// and removes its controller.
				if (CurrentCar.HumanDriver && CurrentCar.HumanDriver.GetComponent<CharSitInCarController>().CurState != CharState.sitting) {
					Destroy (this);
					return;
				}
				// A seated driver is released through its own SitInCar(null, false) before this
				// character takes the seat.
				if (CurrentCar.HumanDriver)
					CurrentCar.HumanDriver.GetComponent<GTAThirdPersonCharacter> ().SitInCar (null, false);
				CurrentCar.HumanDriver = transform;
				_curState = CharState.entering;
				transform.localScale = sittingCharacterScale;
				// A value of 3 gives a one-second wait at the door before the half-second blend
				// onto the seat.
				_lerpPosToSeat = 3;
				_vehicle = _carRigidbody.transform.GetComponent<GTAVehicleAdapter>();
				if (_doorForEnter != null) {
					_doorForEnter.IsOpened = true;
				}

				Vector3 lookDir = point.forward;
				lookDir.y = 0;
				lookDir.Normalize ();

				if (lookDir.y == 0)
					transform.forward = lookDir;
				
				transform.position = point.position;
				_thisCharacter.SitInCar (CurrentCar.transform.root, false);
			}
		}  
		// Move is called on every step, and a zero direction stops the character.
		_thisCharacter.Move(dir, false, false); 
	}

	void OnAnimatorIK()
	{
		if (_curState != CharState.sitting)
			return;

		// The head looks one unit ahead along the car's forward axis.
		_characterAnimator.SetLookAtPosition (_characterAnimator.GetBoneTransform(HumanBodyBones.Head).position + CurrentCar.transform.root.forward);
		_characterAnimator.SetLookAtWeight(1);
	}

}
