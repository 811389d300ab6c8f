/*
 * Holds the list of weapon prefabs, loaded once from a Resources asset and shared through a static
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponAsset : ScriptableObject
{
    public List<Weapon> weapons = new List<Weapon>();

    private const string WeaponAssetPath = "Resources";
    private const string WeaponAssetName = "WeaponAsset";
    private const string WeaponAssetExtension = ".asset";

    static private WeaponAsset instance;
    static public WeaponAsset Instance
    {
        get
        {
            // The asset is loaded lazily from Resources by the name WeaponAsset. If it is absent,
            // an empty instance is created, so every lookup then returns null.
            if (instance == null)
            {
                instance = Resources.Load<WeaponAsset>(WeaponAssetName);
                if (instance == null)
                {
                    instance = ScriptableObject.CreateInstance<WeaponAsset>();
                }
            }
            return instance;
        }
    }

    public Weapon GetWeapon(Weapon.WeaponID weaponID)
    {
        // Returns the first weapon with a matching ID, or null if there is none.
        return weapons.Find(x => x.weaponID == weaponID);
    }
}
