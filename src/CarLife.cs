/*
 * Lets collisions wear down a car's health and, at zero, marks it wrecked, adds smoke, ejects the
 * human driver and later spawns an explosion. Once pozhar is set, disabling the car destroys it,
 * and OnDestroy spawns the explosion when health is still at or below zero.
 */
using UnityEngine;

public class CarLife : DestroyableObject {

	public Transform explosion;
	public Transform sparks;
	public Transform smoke;

	bool pozhar;

    protected override void Start()
    {
        base.Start();
    }

    public override void RestoreHealth()
    {
        base.RestoreHealth();
    }

	public override void RestoreHealth (float count)
	{
		base.RestoreHealth (count);
	}

    public override void RestoreHealthPercentage(float p)
    {
        base.RestoreHealthPercentage(p);
    }

    public override void TakeDamage(float damage)
    {
        base.TakeDamage(damage);
        if (CurrentHealth <= 0)
            pozhar = true;
        // Runs once, since smoke is nulled afterwards.
        if(CurrentHealth <= 0 && smoke)
        {
            Transform newSmoke = (Transform)Instantiate(smoke, transform.position + transform.forward, transform.rotation);
            newSmoke.SetParent(transform);
            smoke = null;

            // The driver leaves with SitInCar(null, false), and the seats component is destroyed
            // two seconds later.
            var seatsSystem = this.GetComponentInChildren<CarSeatsSystem>();
            if (seatsSystem && seatsSystem.HumanDriver)
            {
                seatsSystem.HumanDriver.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SitInCar(null, false);
            }
            Destroy(seatsSystem, 2);
        }
    }

	void OnDisable(){
		if (pozhar) {
			Destroy (gameObject);
		} 
	}

    public override void DestroyObject()
    {
        base.DestroyObject();
    }

	/// <summary>
	/// Only the first contact is used. Against a rigidbody, damage is relative speed times its mass
	/// over 1000, so 1500 kg closing at 10 m/s deals 15; otherwise it is this car's speed over 2,
	/// so 20 m/s deals 10.
	/// </summary>
	void OnCollisionEnter(Collision c){
		foreach (var col in c.contacts) {
			float dam = 0;
            if (col.otherCollider.GetComponent<Rigidbody>()) {
				dam = (col.otherCollider.GetComponent<Rigidbody>().velocity - GetComponent<Rigidbody>().velocity).magnitude * col.otherCollider.GetComponent<Rigidbody>().mass / 1000;
			} else {
				dam = GetComponent<Rigidbody>().velocity.magnitude / 2;
			}
			TakeDamage (dam);
			// Sparks need more than 5 damage and last half a second.
			if (dam > 5 && sparks) {
				Destroy (((Transform)Instantiate (sparks, col.point, sparks.rotation)).gameObject, 0.5f);
			}
			break;
		}
	}

    protected override void OnDestroy()
    {
        if(CurrentHealth <= 0 && explosion)
        {
            var seatsSystem = this.GetComponentInChildren<CarSeatsSystem>();
            if (seatsSystem && seatsSystem.HumanDriver)
            {
                seatsSystem.HumanDriver.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SitInCar(null, true);
            }

            Transform explosionInstance = (Transform)Instantiate(explosion, transform.position, transform.rotation);
            Destroy(explosionInstance.gameObject, 2);
        }
    }

}
