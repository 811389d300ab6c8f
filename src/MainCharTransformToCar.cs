using UnityEngine;

public class MainCharTransformToCar : MonoBehaviour {

	[SerializeField]
	private Transform _car;
	[SerializeField]
	private Transform _effectPrefub;
	[SerializeField]
	private int _setMainCharacterIDONExit;

	private CharSitInCarController _carController;
	// Use this for initialization
	private Transform _carTransform;

	void Start () 
	{
		// The spawned car keeps only this object's yaw so it stands level.
		var carTemp = (Transform)Instantiate (_car, transform.position, Quaternion.Euler(0,transform.eulerAngles.y,0));
		_carController = GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SitInCar(carTemp, true);
		_carTransform = carTemp;
		Instantiate (_effectPrefub, transform.position, transform.rotation);
	}

	void FixedUpdate()
	{
		// Once the character is no longer sitting the character id is switched and the car
		// removed; this runs once, after which the component disables itself.
		if (_carController == null || _carController.CurState != CharSitInCarController.CharState.sitting) {
			MainCharacter.StaticParams.SetCharID (_setMainCharacterIDONExit);
			if (_carTransform)
				Destroy (_carTransform.gameObject);
			Instantiate (_effectPrefub, transform.position, transform.rotation);
			enabled = false;
		}
	}

	void OnDestroy()
	{
		if (_carTransform)
			Destroy (_carTransform.gameObject);
		Instantiate (_effectPrefub, transform.position, transform.rotation);
	}
}
