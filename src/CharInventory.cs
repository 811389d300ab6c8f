/*
 * Keeps the player's weapons, bullet counts and three consumable counts in PlayerPrefs so they
 * persist between sessions. Awake loads everything. After the base Inventory changes a weapon or
 * bullet count, the whole list or dictionary is written as JSON and flushed with PlayerPrefs.Save.
 * The consumable setters only call SetInt, and PlayerPrefs.Save runs for them only through
 * SaveConsumables or SaveInventory.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharInventory : Inventory
{
    /// <summary>
    /// These are the PlayerPrefs keys for the weapon list and the bullet dictionary. If they are
    /// renamed, old saves are not found and loading falls back to the defaults.
    /// </summary>
    string weaponPath = "CharInventoryWeapon";
    string bulletsPath = "CharInventoryBullets";

    int energyDrink;
    int aidKit;
    int armor;

    public int EnergyDrink
    {
        get
        {
            return energyDrink;
        }
        set
        {
            energyDrink = value;
            SaveEnergetic();
        }
    }

    public int AidKit
    {
        get
        {
            return aidKit;
        }
        set
        {
            aidKit = value;
            SaveAidKits();
        }
    }

    public int Armor
    {
        get
        {
            return armor;
        }
        set
        {
            armor = value;
            SaveArmor();
        }
    }

    /// <summary>
    /// Replaces the base Awake, which would add noWeapon before loading. Here noWeapon is added
    /// only when the save held no weapons, and that AddWeapon call also saves.
    /// </summary>
    protected override void Awake()
    {
        LoadInventory();
        if (availableWeapons.Count < 1)
            AddWeapon(Weapon.WeaponID.noWeapon);
    }

    public override int TakeBullets(Weapon.WeaponID weaponID, int amountNeeded)
    {
        int bullets = base.TakeBullets(weaponID, amountNeeded);
        // The counts are saved whenever a nonzero amount is asked for.
        if (amountNeeded != 0)
        {
            SaveBullets();
        }
        return bullets;
    }

    public override Weapon GiveWeapon(Weapon.WeaponID weaponID)
    {
      return  base.GiveWeapon(weaponID);
    
    }

    public override void AddWeapon(Weapon.WeaponID weaponID)
    {
        base.AddWeapon(weaponID);
        SaveWeapon();
    }

    public override void RemoveWeapon(Weapon.WeaponID weaponID)
    {
        base.RemoveWeapon(weaponID);
        SaveWeapon();
    }

    public override void AddBullets(Weapon.WeaponID weaponID, int amount)
    {
        base.AddBullets(weaponID, amount);
        SaveBullets();
    }

    public override void RemoveBullets(Weapon.WeaponID weaponID, int amount)
    {
        base.RemoveBullets(weaponID, amount);
        SaveBullets();
    }

    void SaveWeapon()
    {
        List<int> wepList = new List<int>();
        
        // Enum values are stored as ints, so MiniJSON writes a plain number array such as [0,2,4].
        for (int i = 0; i < availableWeapons.Count; i++)
        {
            wepList.Add((int)(availableWeapons[i]));
        }

        string str = MiniJSON.Json.Serialize(wepList);
        PlayerPrefs.SetString(weaponPath, str);
        PlayerPrefs.Save();
    }

    void SaveBullets()
    {
        Dictionary<int, int> bulletsDict = new Dictionary<int, int>();
        // The int keys become JSON object keys, which come back as strings and are parsed in
        // LoadBullets.
        foreach (Weapon.WeaponID id in availableBullets.Keys)
        {
            int ii = (int)(id);
            int jj = availableBullets[id];
            bulletsDict.Add(ii, jj);
        }

        string str = MiniJSON.Json.Serialize(bulletsDict);
        PlayerPrefs.SetString(bulletsPath, str);
        PlayerPrefs.Save();
    }

    void SaveConsumables()
    {
        SaveEnergetic();
        SaveAidKits();
        SaveArmor();
        PlayerPrefs.Save();
    }

    void SaveEnergetic()
    {
        PlayerPrefs.SetInt("EnergyDrinks", EnergyDrink);
    }

    void SaveAidKits()
    {
        PlayerPrefs.SetInt("AidKits", AidKit);
    }

    void SaveArmor()
    {
        PlayerPrefs.SetInt("Armor", Armor);
    }

    public void SaveInventory()
    {
        SaveWeapon();
        SaveBullets();
        SaveConsumables();
    }

    void LoadWeapon()
    {
        // The default "[0]" gives a fresh player the noWeapon entry, which is enum value 0. Each
        // element is cast through long before int, as MiniJSON's integers are unboxed here.
        string str = PlayerPrefs.GetString(weaponPath, "[0]");
        List<object> wepList = MiniJSON.Json.Deserialize(str) as List<object>;
        for (int i = 0; i < wepList.Count; i++)
        {
            availableWeapons.Add((Weapon.WeaponID)((int)((long)wepList[i])));
        }
    }

    void LoadBullets()
    {
        // The default gives noWeapon zero bullets. Dictionary.Add throws on a key already present,
        // so this expects availableBullets to start empty, as it is on the first Awake.
        string str = PlayerPrefs.GetString(bulletsPath, "{\"0\": 0}");
        Dictionary<string, object> bouDict = MiniJSON.Json.Deserialize(str) as Dictionary<string, object>;
        foreach(string key in bouDict.Keys)
        {
            Weapon.WeaponID weap = (Weapon.WeaponID)(int.Parse(key));
            int amount = (int)((long)bouDict[key]);
            availableBullets.Add(weap, amount);
        }
    }

    void LoadConsumables()
    {
        // Assigns through the properties, so each loaded value is written straight back with
        // SetInt. A missing key loads as 0.
        EnergyDrink = PlayerPrefs.GetInt("EnergyDrinks", 0);
        AidKit = PlayerPrefs.GetInt("AidKits", 0);
        Armor = PlayerPrefs.GetInt("Armor", 0);
    }

    public void LoadInventory()
    {
        // Both loads append to the current collections rather than replacing them.
        LoadWeapon();
        LoadBullets();
        LoadConsumables();
    }


}
