/*
 * Copies HorizontalAxis, VerticalAxis and BrakeAxis, which other code sets, into the
 * RCC_CarControllerV3 on the same object each frame as steer, gas and brake, unless _noActive is
 * set. At Start it adds a child "Car" object with a CarSeatsSystem when none exists below it.
 */
using UnityEngine;

public class GTAVehicleAdapter : MonoBehaviour
{
	[SerializeField]
	private float _horizontalAxis = 0;
	public float HorizontalAxis
	{
		get {return _horizontalAxis;}
		set{ _horizontalAxis = value;}
	}

	[SerializeField]
	public bool _noActive = false;

	[SerializeField]
	private float _verticalAxis = 0;
	public float VerticalAxis
	{
		get{return _verticalAxis;}
		set{_verticalAxis = value;}
	}

	[SerializeField]
	private float _brakeAxis = 0;
	public float BrakeAxis
	{
		get{return _brakeAxis;}
		set{_brakeAxis = value;}
	}

	private RCC_CarControllerV3 _rcc_CarController;
	private bool _engineStarted = false;
	
	private void Start()
	{
		_rcc_CarController = GetComponent<RCC_CarControllerV3>();
		if (GetComponentInChildren<CarSeatsSystem>() == null) {
			var seatsMenager = new GameObject ("Car");
			seatsMenager.transform.SetParent (transform);
			seatsMenager.transform.localPosition = Vector3.zero;
			seatsMenager.transform.localEulerAngles = Vector3.zero;
			var seat = seatsMenager.AddComponent<CarSeatsSystem>();
		}
	}
	
	private void Update()
	{
		if (!_noActive && _rcc_CarController != null) {
			// The check reads the inputs written on the previous frame, so the engine starts once,
			// on the first frame after any positive gas or brake input.
			if (_rcc_CarController.gasInput > 0 || _rcc_CarController.brakeInput > 0) {
				if (!_engineStarted) {
					_engineStarted = true;
					_rcc_CarController.StartCoroutine (_rcc_CarController.StartEngine ());
					_rcc_CarController.sleepingRigid = false;
				}
			}
			_rcc_CarController.gasInput = VerticalAxis;
			_rcc_CarController.steerInput = HorizontalAxis;
			_rcc_CarController.brakeInput = BrakeAxis;
		}
	}
}
