/*
 * A launcher that spends ammo like other ranged weapons but spawns a rocket at fireSpot instead of
 * casting a ray.
 */
using UnityEngine;

public class RocketGun : RangedWeapon
{
    public Transform explosion;

	[SerializeField]
	RocketOneShoot _rocketPrefub;

    /// <summary>
    /// Unlike RangedWeapon, there are no null checks here, so audioSource, fire and fireSpot must
    /// all be set.
    /// </summary>
    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        if (weaponAmmo <= 0)
            return;
        weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);
        audioSource.Stop();
        audioSource.Play();
        fire.gameObject.SetActive(true);
        Invoke("FireOff", 0.1f);

		Transform rocketTransform =  Instantiate(_rocketPrefub.transform, fireSpot.position, fireSpot.rotation) as Transform;
		// Source travels to the explosion so that its damage is credited to this weapon.
		rocketTransform.GetComponent<RocketOneShoot>().Source = gameObject;
    }
}
