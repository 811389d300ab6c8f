/*
 * Start destroys the object as soon as play begins. AddWeapon is reached only through the
 * component's context menu, and it gives the Player-tagged object's Inventory the chosen weapon
 * and 10000 bullets.
 */
using UnityEngine;

public class Armory : MonoBehaviour {

    [SerializeField]
    Weapon.WeaponID _weaponID;

    [ContextMenu("AddWeapon")]
    void AddWeapon()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if(player)
        {
            Inventory inv = player.GetComponent<Inventory>();
            inv.AddWeapon(_weaponID);
            inv.AddBullets(_weaponID,10000);
        }
    }

    void Start()
    {
        Destroy(gameObject);
    }
}
