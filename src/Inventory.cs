/*
 * Holds which weapons a character owns and how many bullets each has, keyed by weapon ID. Weapon
 * objects are looked up in the shared WeaponAsset. Awake seeds the noWeapon entry, so NextWeapon
 * always has something to cycle to.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour
{
    protected List<Weapon.WeaponID> availableWeapons = new List<Weapon.WeaponID>();
    protected Dictionary<Weapon.WeaponID, int> availableBullets = new Dictionary<Weapon.WeaponID, int>();

    public Weapon NextWeapon(Weapon.WeaponID currentWeaponID)
    {
        // For example, with [noWeapon, pistol, shotgun] and current shotgun, the index is 2 and
        // (2+1)%3 gives 0, which is noWeapon. An ID not in the list gives -1 and so picks the
        // first entry. This relies on the list being non-empty.
        int index = availableWeapons.FindIndex(x => x == currentWeaponID);
        Weapon.WeaponID nextID = availableWeapons[(index + 1) % availableWeapons.Count];
        return WeaponAsset.Instance.GetWeapon(nextID);
    }

    protected virtual void Awake()
    {
        AddWeapon(Weapon.WeaponID.noWeapon);
    }

    public virtual int TakeBullets(Weapon.WeaponID weaponID, int amountNeeded)
    {
        if (!availableBullets.ContainsKey(weaponID))
            return 0;
        // For example, with 7 stored and 10 needed, 7 are taken and 0 are left.
        int taken = Mathf.Min(availableBullets[weaponID], amountNeeded);
        availableBullets[weaponID] -= taken;
        return taken;
    }

    public virtual Weapon GiveWeapon(Weapon.WeaponID weaponID)
    {
        if (availableWeapons.Contains(weaponID))
            return WeaponAsset.Instance.GetWeapon(weaponID);
        // Falls back to the noWeapon entry. WeaponAsset returns null if that is not in the asset
        // either.
        return WeaponAsset.Instance.GetWeapon(Weapon.WeaponID.noWeapon);
    }

    public bool HasWeapon(Weapon.WeaponID weaponID)
    {
        if (availableWeapons.Contains(weaponID))
        {
            return true;
        }
        return false;
    }

    public int BulletsCount(Weapon.WeaponID weaponID)
    {
        if(availableBullets.ContainsKey(weaponID))
        {
            return availableBullets[weaponID];
        }
        return 0;
    }

    public virtual void AddWeapon(Weapon.WeaponID weaponID)
    {

        // An ID already owned is ignored, so the list holds no duplicates.
        if (availableWeapons.Contains(weaponID))
            return;
        availableWeapons.Add(weaponID);
    }

    public virtual void RemoveWeapon(Weapon.WeaponID weaponID)
    {
        if (!availableWeapons.Contains(weaponID))
            return;
        availableWeapons.Remove(weaponID);
    }

    public virtual void AddBullets(Weapon.WeaponID weaponID, int amount)
    {
        // A negative amount is ignored. An unknown weapon gets a new entry.
        if (amount < 0)
            return;

        if (availableBullets.ContainsKey(weaponID))
            availableBullets[weaponID] += amount;
        else
            availableBullets.Add(weaponID, amount);
    }

    public virtual void RemoveBullets(Weapon.WeaponID weaponID, int amount)
    {
        // A negative amount or an unknown weapon is ignored. The count is clamped at zero, so
        // removing 5 from 3 leaves 0.
        if (amount < 0)
            return;
        if (availableBullets.ContainsKey(weaponID))
        {
            availableBullets[weaponID] -= amount;
            if (availableBullets[weaponID] < 0)
                availableBullets[weaponID] = 0;
        }
    }
}
