/*
 * Deals one burst of damage when spawned to every car and character whose root has a collider
 * within explosionRange, scaled by inverse distance. Cars take four times as much: with damage 100
 * at distance 2 a car takes 200 and a character 50. A root with several colliders in range is
 * damaged once per collider.
 */
using UnityEngine;

public class ExplosionDamage : MonoBehaviour {
	public float explosionRange;
	public float explosionDamage;
	public GameObject Source;


	// Use this for initialization
	void Start () {
        if (Source == null)
        {
            // Without a set source the explosion itself is credited with the damage.
            Source = this.gameObject;
        }
		Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRange);
		foreach (Collider col in colliders) {
			if (col.transform.root.GetComponent<CarLife> ()) {
				col.transform.root.GetComponent<CarLife> ().TakeDamage(explosionDamage * 4 / Vector3.Distance (col.transform.position, transform.position), Source);
			}
			if (col.transform.root.GetComponent<CharLife> ()) {
				col.transform.root.GetComponent<CharLife> ().TakeDamage (explosionDamage / Vector3.Distance (col.transform.position, transform.position), Source, 1f);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
