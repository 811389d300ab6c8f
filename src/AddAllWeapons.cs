/*
 * Finds the first CharInventory in the scene on start, grants it four weapons and adds 100000
 * bullets for each of them.
 */
using UnityEngine;

public class AddAllWeapons : MonoBehaviour
{

    void Start()
    {
        CharInventory inv = FindObjectOfType<CharInventory>();
        inv.AddWeapon(Weapon.WeaponID.automatic);
        inv.AddWeapon(Weapon.WeaponID.pistol);
        inv.AddWeapon(Weapon.WeaponID.shotgun);
        inv.AddWeapon(Weapon.WeaponID.rocketgun);

        inv.AddBullets(Weapon.WeaponID.automatic, 100000);
        inv.AddBullets(Weapon.WeaponID.pistol, 100000);
        inv.AddBullets(Weapon.WeaponID.shotgun, 100000);
        inv.AddBullets(Weapon.WeaponID.rocketgun, 100000);
    }

    void Update()
    {
    }
}
