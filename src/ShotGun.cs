/*
 * A ranged weapon whose single shot casts 20 jittered rays, each dealing a twentieth of the damage
 * and force. Together the pellets spawn at most five blood or spark effects.
 */
using UnityEngine;

public class ShotGun : RangedWeapon
{
    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        if (weaponAmmo <= 0)
            return;
        weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);
        if (audioSource)
        {
			audioSource.volume = MSound.volume;
            audioSource.Stop();
            audioSource.Play();
        }
        if (fire)
        {
            fire.gameObject.SetActive(true);
            Invoke("FireOff", 0.1f);
        }

        Transform bloodOrSparks = null;


        if (fireSpot)
        {
            RaycastHit hit;
            Vector3 direction = fireSpot.position;
            Debug.DrawRay(direction, fireSpot.forward * 100);
            // The effect limit is shared by all pellets of one shot, which caps the objects
            // spawned per shot at five.
            int bloodOutCount = 5;
            for (int i = 0; i < 20; i++)
            {
                // Each axis gets up to ±0.1 of offset before normalizing, which gives a narrow
                // cone around fireSpot.forward.
                Vector3 localDirection = fireSpot.forward + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));
                localDirection.Normalize();
                // Reset for each pellet so that sparks are judged only by this pellet's own hit.
                bloodOrSparks = null;
                if (Physics.Raycast(direction, localDirection, out hit, range))
                {

                    if (hit.rigidbody != null)
                    {

                        if (hit.rigidbody.transform.root.GetComponent<CharLife>())
                        {
                            // For example, damage 40 gives 2 per pellet, and 40 if all 20 pellets
                            // hit the same character.
                            hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(damage / 20, gameObject, 0.2f);
                            if (bloodOutCount > 0)
                            {
                                bloodOrSparks = Instantiate(blood, hit.point, Quaternion.identity) as Transform;
                                --bloodOutCount;
                                Destroy(bloodOrSparks.gameObject, 0.5f);
                            }
                        }
                        else if (hit.rigidbody.GetComponentInParent<DestroyableObject>())
                        {
                            hit.rigidbody.GetComponentInParent<DestroyableObject>().TakeDamage(damage / 20, gameObject);
                        }

                        if (hit.rigidbody != null)
                            hit.rigidbody.AddForce((fireSpot.forward * 1).normalized * 10000 / 20);
                    }

                    if (bloodOutCount > 0 && bloodOrSparks == null)
                    {
                        bloodOrSparks = Instantiate(sparks, hit.point, Quaternion.identity) as Transform;
                        --bloodOutCount;
                        Destroy(bloodOrSparks.gameObject, 0.3f);
                    }
                }

                // A failed Raycast resets hit, so this sees only the current pellet's result.
                if (hit.collider == null || hit.distance > 10f)
                {
                    // Pellet tracers are half the default size of 0.08.
                    TrasserEffectsController.CreatTrasser(direction + localDirection * 5f, localDirection, 0.04f);
                }

            }
        }
    }
}
