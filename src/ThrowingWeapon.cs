/*
 * A weapon that throws a prefab with a set velocity. Its Shooting coroutine waits
 * throwingTimeOffset before each throw, then hides the held mesh for shootingFrequency. StopAttack
 * shows the mesh again in case the coroutine was stopped while it was hidden.
 */
using UnityEngine;
using System.Collections;

public class ThrowingWeapon : Weapon
{
    public GameObject itemPrefab;
    public GameObject itemMesh;
    public float throwingTimeOffset;

    public Vector3 missileDirection;
    public float missileVelocityMagnitude;

    AudioSource audioSource;

    public override void Start()
    {
        base.Start();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        // Same ammo check as the ranged weapons.
        if (weaponAmmo <= 0)
            return;
        weaponAmmo = Mathf.Max(0, weaponAmmo - bulletsConsumedPerShot);
        audioSource.Stop();
        audioSource.Play();
        Vector3 throwingStartPos = transform.position;
        // Spawned 0.3 units ahead of the weapon along the root's forward, so the missile starts
        // clear of the holder.
        GameObject missile = Instantiate(itemPrefab, throwingStartPos + transform.root.forward * 0.3f, Quaternion.identity) as GameObject;
        // The x, y and z components scale the root's forward, up and right. For example, (1,1,0)
        // with magnitude 10 throws forward and upward at about 14.1 units per second.
        missile.GetComponent<Rigidbody>().velocity =
            (missileDirection.x * transform.root.forward +
             missileDirection.y * transform.root.up +
             missileDirection.z * transform.root.right) * missileVelocityMagnitude;
    }

    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    public override void StopAttack()
    {
        base.StopAttack();
        ShowWeapon();
    }


    public override IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
            // When a reload is raised, the mesh is still hidden for a cycle with no throw.
            if (weaponAmmo == 0 && bulletsConsumedPerShot != 0)
            {
                OnReloadMethod();
            }
            else
            {
                yield return new WaitForSeconds(throwingTimeOffset);
                SingleAttack(strength);
            }
            HideWeapon();
            yield return new WaitForSeconds(shootingFrequency);
            ShowWeapon();
        }
    }

    protected void HideWeapon()
    {
        itemMesh.SetActive(false);
    }

    protected void ShowWeapon()
    {
        itemMesh.SetActive(true);
    }

}
