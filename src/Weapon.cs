/*
 * The base for every weapon: it holds the stats and magazine count, and drives repeated attacks
 * either through ManualUpdate timing or through the Shooting coroutine. When the magazine is empty
 * it raises OnReloading instead of firing. Each SingleAttack raises OnStaminaConsuming for
 * listeners to charge stamina.
 */
using UnityEngine;
using System.Collections;
using System;

public class Weapon : MonoBehaviour
{
	public event Action OnReloading;
    public event Action OnStaminaConsuming;

	public bool shooting;
	public bool reloading;
    public bool rotateSpine;

    protected int weaponAmmo;

    public int maxWeaponAmmo;

    public enum WeaponID
    {
        /// <summary>
        /// Stored as ints by CharInventory, so reordering these values changes what saved data
        /// means.
        /// </summary>
        noWeapon, knife, pistol, automatic, shotgun, rocketgun, molotov, baseBallRed, baseBallWood, baseBallMetalic, fireBall1, fireBall2, fireBall3, fireBall4, fireBall5
    }
    public WeaponID weaponID;

    public float reloadingTime;

    public float range;
    public float damage;
    public float staminaConsuming;

    public float shootingFrequency = 2;
    public int bulletsConsumedPerShot = 1;
    public int bulletsFiredPerShot = 1;

    protected IEnumerator shootingCoroutine;


    public int WeaponAmmo
    {
        get { return weaponAmmo; }
        set { weaponAmmo = value;}
    }

    public virtual void Start()
    {
    }

    private float nextTimeShoot;

    private float strangth1;


    /// <summary>
    /// For example, with shootingFrequency 2, a shot at time 10 blocks the next until after 12. An
    /// empty magazine raises OnReloading only while reloading is false. When bulletsConsumedPerShot
    /// is 0, the weapon never reloads.
    /// </summary>
    public void ManualUpdate(float timeDelta)
    {
        if (shooting)
        {
            if (weaponAmmo == 0 && bulletsConsumedPerShot != 0)
            {
                if (!reloading)
                    OnReloadMethod();
            }
            else if (Time.time > nextTimeShoot)
            {
                nextTimeShoot = Time.time + shootingFrequency;
                SingleAttack(strangth1);
            }
        }
    }

    void Update()
    {
    }

    public virtual void StartAttack(float strength)
    {
        // The strength is kept for the attacks that ManualUpdate fires later.
        strangth1 = strength;
        shooting = true;
    }

    public virtual void StopAttack()
    {
        shooting = false;
    }

    public virtual void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
    }

    /// <summary>
    /// An empty magazine ends the coroutine if a reload is already under way. Otherwise the
    /// coroutine raises the reload and waits reloadingTime plus shootingFrequency before checking
    /// again.
    /// </summary>
    public virtual IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
			if (weaponAmmo == 0 && bulletsConsumedPerShot != 0) {
				if (reloading)
					yield break;
				OnReloadMethod ();
				yield return new WaitForSeconds (reloadingTime);
			} else {
				SingleAttack (strength);
			}
			yield return new WaitForSeconds (shootingFrequency);
        }
    }

    protected virtual void OnReloadMethod()
    {
        if (OnReloading != null)
            OnReloading();
    }

    protected virtual void OnStaminaConsumingMethod()
    {
        if (OnStaminaConsuming != null)
            OnStaminaConsuming();
    }
}
