/*
 * A hitscan gun: each shot costs ammo, restarts its sound, flashes the muzzle for 0.1 s and casts
 * one ray from fireSpot. A hit deals damage to a CharLife on the root of the hit body, or else to
 * a DestroyableObject above it. A tracer is drawn when the shot misses or the hit is far away.
 */
using UnityEngine;

public class RangedWeapon : Weapon
{
    public Transform fire;
    public Transform sparks;
    public Transform blood;

    public Transform fireSpot;

    protected AudioSource audioSource;
    
    public override void Start()
    {
        base.Start();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns Vector3.zero when fireSpot is not set.
    /// </summary>
    public Vector3 InverseTransformPointByFireSpot(Vector3 point)
    {
        Vector3 result = Vector3.zero;
        if (fireSpot != null)
        {
            result = fireSpot.InverseTransformPoint(point);
        }
        return result;
    }

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        // Firing is blocked when no ammo is left; a shot that costs more than is left empties the
        // magazine, so the reload at zero follows.
        if (weaponAmmo <= 0)
            return;
        // For example, 1 round left with 2 consumed per shot leaves 0, not -1, so the zero check
        // in Weapon triggers a reload.
        weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);
        if (audioSource)
        {
			audioSource.volume = MSound.volume;
            // Stopping first restarts the clip from the beginning on rapid shots.
            audioSource.Stop();
            audioSource.Play();
        }
        if (fire)
        {
            fire.gameObject.SetActive(true);
            // FireOff is found by name through Invoke, so renaming it breaks hiding the flash.
            Invoke("FireOff", 0.1f);
        }

        Transform bloodOrSparks = null;


        if (fireSpot)
        {
            RaycastHit hit;
            Vector3 direction = fireSpot.position;
            Debug.DrawRay(direction, fireSpot.forward*100);
            if (Physics.Raycast(direction, fireSpot.forward, out hit, range))
            {
                
                if (hit.rigidbody != null)
                {

                    if (hit.rigidbody.transform.root.GetComponent<CharLife>())
                    {
                        hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(damage, gameObject, 0.2f);
                        bloodOrSparks = Instantiate(blood, hit.point, Quaternion.identity) as Transform;
                        Destroy(bloodOrSparks.gameObject, 0.5f);
                    }
                    else if (hit.rigidbody.GetComponentInParent<DestroyableObject>())
                    {
                        hit.rigidbody.GetComponentInParent<DestroyableObject>().TakeDamage(damage, gameObject);
                    }

                    if (hit.rigidbody != null)
                        hit.rigidbody.AddForce((fireSpot.forward * 1).normalized * 10000);
                }

                // Sparks appear wherever no blood was spawned, including DestroyableObject hits
                // and bodies without a Rigidbody.
                if (bloodOrSparks == null)
                {
                    bloodOrSparks = Instantiate(sparks, hit.point, Quaternion.identity) as Transform;
                    Destroy(bloodOrSparks.gameObject, 0.3f);
                }
            }

            // When the ray misses, the hit struct stays default, so its collider is null. The
            // tracer starts 5 units ahead of the muzzle, so short or missed shots still show one.
            if (hit.collider == null || hit.distance > 10f)
            {
                TrasserEffectsController.CreatTrasser(direction + fireSpot.forward * 5f, fireSpot.forward);
            }


        }
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
    }

    protected void FireOff()
    {
        if (fire)
        {
            fire.gameObject.SetActive(false);
        }
    }
}
