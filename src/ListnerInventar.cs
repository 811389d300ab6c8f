/*
 * Completes the current BaseQuest as soon as the player's weapon set differs from a snapshot.
 * FindPlayer records whether the player owns each of five weapons. Update retries FindPlayer until
 * the inventory is found and then compares the live state with the snapshot every frame. Start
 * also grants 100 gold.
 */
using UnityEngine;

public class ListnerInventar : MonoBehaviour {
    CharInventory _characterInventory;

    /// <summary>
    /// One flag per tracked weapon: automatic, pistol, knife, rocketgun and shotgun.
    /// </summary>
    bool ak, pist, knife, rpg, shotg;

	/// <summary>
	/// The snapshot is taken from _characterInventory as soon as the player is found.
	/// </summary>
	void Start () {
        FindPlayer();

		AchievementsManager.AddGold(100);

    }

    void Update ()
    {
        if (_characterInventory == null)
        {
            FindPlayer();
            return;
        }

        // Gaining or losing any weapon counts. The snapshot is never refreshed, so the quest is
        // reported every frame while the difference remains.
        if (ak != _characterInventory.HasWeapon(Weapon.WeaponID.automatic) ||
            pist != _characterInventory.HasWeapon(Weapon.WeaponID.pistol)  ||
            knife != _characterInventory.HasWeapon(Weapon.WeaponID.knife)  ||
            rpg != _characterInventory.HasWeapon(Weapon.WeaponID.rocketgun) ||
            shotg != _characterInventory.HasWeapon(Weapon.WeaponID.shotgun)) {
            FindObjectOfType<BaseQuest>().Completed(true);
        }
    }

    void FindPlayer()
    {
        GameObject g = GameObject.FindGameObjectWithTag("Player");
        // If the player or its CharInventory is missing, the flags keep their previous values and
        // Update tries again next frame.
        if (g != null)
        {
            _characterInventory = g.GetComponent<CharInventory>();
            if (_characterInventory != null)
            {
                ak = _characterInventory.HasWeapon(Weapon.WeaponID.automatic);
                pist = _characterInventory.HasWeapon(Weapon.WeaponID.pistol);
                knife = _characterInventory.HasWeapon(Weapon.WeaponID.knife);
                rpg = _characterInventory.HasWeapon(Weapon.WeaponID.rocketgun);
                shotg = _characterInventory.HasWeapon(Weapon.WeaponID.shotgun);
            }
        }
    }
}
