using UnityEngine;

/// <summary>
/// A rocket moving 50 units per second along its forward direction. Each physics step it casts a
/// ray as long as that step's travel, explodes at the hit point on contact, and explodes in place
/// after 5 seconds. The explosion inherits Source.
/// </summary>
public class RocketOneShoot : MonoBehaviour {

	[SerializeField]
	private Transform _explosion;
	private const float _speed = 50f;
	private GameObject _source;

	private float _lifeTime = 5f;

	public GameObject Source {
		get{
			return _source;
		}
		set {
			_source = value;
		}
	}

	void Start () {
	}
	
	void FixedUpdate () {

		RaycastHit hit;
		// Because the ray covers the next step, the rocket cannot skip a thin collider. With a
		// 0.02 s step, the ray is 1 unit long.
		if (Physics.Raycast(transform.position, transform.forward, out hit, _speed * Time.fixedDeltaTime)){

			Transform explosion = Instantiate(_explosion, hit.point, Quaternion.identity) as Transform;
			explosion.GetComponent<ExplosionDamage>().Source = Source;
			Destroy(explosion.gameObject, 2);

			Destroy(gameObject);
			// Disabling stops further FixedUpdate calls before the destroy takes effect.
			enabled = false;
			return;
		}

		// Skipped on the step of a hit, because Destroy only takes effect at the end of the
		// frame.
		transform.position += transform.forward * _speed * Time.fixedDeltaTime;
	
		_lifeTime -= Time.fixedDeltaTime;
		// For example, with a 0.02 s step the rocket explodes on about the 251st step, after
		// travelling roughly 250 units.
		if (_lifeTime < 0) {
			Transform explosion = Instantiate(_explosion, transform.position, Quaternion.identity) as Transform;
			explosion.GetComponent<ExplosionDamage>().Source = Source;
			Destroy(explosion.gameObject, 2);

			Destroy(gameObject);
			enabled = false;
			return;
		}
	}

}
