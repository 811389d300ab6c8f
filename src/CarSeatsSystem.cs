/*
 * Holds a car's driver seat, its two enter points and its two doors, which a character uses to get
 * in and out, and at Start it creates child transforms for any seat or enter point left
 * unassigned. It also measures the headroom above the seat from the largest renderer bounds in the
 * whole vehicle hierarchy, which CharSitInCarController reads to shrink a sitting character.
 * Setting HumanDriver to null zeroes the steering, throttle and brake axes of the parent
 * GTAVehicleAdapter. Enabling, disabling or destroying this component shows, hides or destroys the
 * current driver along with it.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class CarSeatsSystem : MonoBehaviour {
	[SerializeField]
	private Transform _driverEnterPoint;
	public Transform DriverEnterPoint
	{
		get
		{
			return _driverEnterPoint;
		}
	}

	[SerializeField]
	private Transform _driverPassangerEnterPoint;
	public Transform DriverPassangerEnterPoint
	{
		get
		{
			return _driverPassangerEnterPoint;
		}
	}

	[SerializeField]
	private Transform _driverSeatPlace;
	public Transform DriverSeatPlace
	{
		get
		{
			return _driverSeatPlace;
		}
	}

	[SerializeField]
	private CarInteractiveDoor _driverDoor;
	public CarInteractiveDoor DriverDoor
	{
		get
		{
			return _driverDoor;
		}
	}

	[SerializeField]
	private CarInteractiveDoor _driverPassangerDoor;
	public CarInteractiveDoor DriverPassangerDoor
	{
		get
		{
			return _driverPassangerDoor;
		}
	}

	private bool _isCharVisible = true;
	public bool IsCharVisible
	{
		get
		{
			return _isCharVisible;
		}
	}

	private float _distDriverSitPlaseToRoof;
	public float DistDriverSitPlaseToRoof
	{
		get
		{
			return _distDriverSitPlaseToRoof;
		}
	}

	private float GetBoundsVolume(Bounds bounds)
	{
		// The product is only used to compare renderers by size. A flat renderer with any zero
		// side counts as zero.
		return bounds.size.x * bounds.size.y * bounds.size.z;
	}

	private Transform _humanDriver;
	public Transform HumanDriver
	{
		get
		{
			return _humanDriver;
		}
		set
		{
			_humanDriver = value;
			// Clearing the driver zeroes the adapter's inputs, so the car stops steering and
			// throttling. This needs a GTAVehicleAdapter on this object or a parent.
			if (_humanDriver == null)
			{
				GetComponentInParent<GTAVehicleAdapter>().HorizontalAxis = 0;
				GetComponentInParent<GTAVehicleAdapter>().VerticalAxis = 0;
				GetComponentInParent<GTAVehicleAdapter>().BrakeAxis = 0;
			}
		}
	}

	private void RecalcDistDriverSitPlaseToRoof(Bounds bounds)
	{
		// This is the height of the bounds centre above the seat plus the full bounds height. For
		// example, a centre at y 1.2, a seat at y 0.5 and a height of 1.5 give 0.7 + 1.5 = 2.2.
		_distDriverSitPlaseToRoof = (bounds.center - DriverSeatPlace.position).y + bounds.size.y;
	}

	void OnDestroy () 
	{
		if (HumanDriver) 
			Destroy(HumanDriver.gameObject);
	}

	void OnDisable ()
	{
		if (HumanDriver)
			HumanDriver.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		if (HumanDriver)
			HumanDriver.gameObject.SetActive(true);
	}
	// Use this for initialization
	void Start ()
	{
		// A generated seat marks the character as not visible, and it is placed half a unit below
		// this transform along its up axis.
		if (_driverSeatPlace == null) {
			_isCharVisible = false;
			var seat = new GameObject ("point");
			seat.transform.SetParent (transform);
			seat.transform.localPosition = Vector3.zero;
			// The offset is applied in world space after zeroing the local position, so it follows
			// the car's own up direction.
			seat.transform.position -= transform.up * 0.5f;
			seat.transform.localEulerAngles = Vector3.zero;
			_driverSeatPlace = seat.transform;
		}

		// Zero-sized start bounds have zero volume, so the first renderer with positive volume
		// replaces them. If there is none, the headroom stays 0.
		var maxVolumeBounds = new Bounds(Vector3.zero, Vector3.zero);

		// The search starts from the root and includes inactive renderers, so the body mesh is
		// found even from a nested seat object.
		foreach (var rend in transform.root.GetComponentsInChildren<Renderer>(true))
		{
			if (GetBoundsVolume(maxVolumeBounds) < GetBoundsVolume(rend.bounds))
			{
				maxVolumeBounds = rend.bounds;
				RecalcDistDriverSitPlaseToRoof(rend.bounds);
			}
		}
		
		// A default driver enter point sits 1.5 units to the car's left (negative right axis) and
		// is turned to face the seat.
		if (_driverEnterPoint == null) {
			var driverPoint = new GameObject ("point");
			driverPoint.transform.SetParent (transform);
			driverPoint.transform.localPosition = Vector3.zero;
			driverPoint.transform.position -= transform.right * 1.5f;
			driverPoint.transform.localEulerAngles = Vector3.zero;
			driverPoint.transform.LookAt(_driverSeatPlace);
			_driverEnterPoint = driverPoint.transform;
		}

		// The passenger-side point mirrors the driver point, 1.5 units to the right.
		if (_driverPassangerEnterPoint == null) {
			var driverPoint = new GameObject ("point");
			driverPoint.transform.SetParent (transform);
			driverPoint.transform.localPosition = Vector3.zero;
			driverPoint.transform.position += transform.right * 1.5f;
			driverPoint.transform.localEulerAngles = Vector3.zero;
			driverPoint.transform.LookAt(_driverSeatPlace);
			_driverPassangerEnterPoint = driverPoint.transform;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
