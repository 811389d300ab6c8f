/*
 * Shows or hides its own GameObject every 0.75 seconds from Start, depending on whether the object
 * tagged Player can attack. The first passes only look up the player's CharInventory. Later passes
 * show the object when CheckWeapon passes.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class HideWeaponBtn : MonoBehaviour {

	private CharInventory _characterInventory;

	void Start()
	{
		InvokeRepeating ("Work",0,0.75f);
	}

	void Work()
	{
		if (_characterInventory == null) {
			FindPlayer ();
		} else {
			if (CheckWeapon ()) {
				gameObject.SetActive (true);
			} else {
				// When the inventory check fails, a ranged current weapon that still has ammo
				// leaves the visibility unchanged instead of hiding the object.
				var tempmainChar = GameObject.FindWithTag ("Player").GetComponent<GTAThirdPersonCharacter> ();
				if (tempmainChar.currentWeapon && tempmainChar.currentWeapon is RangedWeapon && tempmainChar.currentWeapon.WeaponAmmo > 0) 
				{
					return;
				}
				gameObject.SetActive (false);
			}
		}
	}

	private void FindPlayer()
	{
		var player = GameObject.FindGameObjectWithTag ("Player");
		if (player != null) {
			_characterInventory = player.GetComponent<CharInventory> ();
		}
	}

	void OnDisable () {
		var player = GameObject.FindWithTag ("Player");
		if (player == null)
		return;
		var mainChar = player.GetComponent<GTAThirdPersonCharacter> ();
		if (mainChar == null)
			return;
	}

	private bool CheckWeapon()
	{
		// A knife needs no ammo, and molotovs count by their amount alone. The guns need to be
		// owned and also have bullets.
		if (_characterInventory.HasWeapon (Weapon.WeaponID.knife))
			return true;
		if (_characterInventory.BulletsCount (Weapon.WeaponID.molotov) > 0)
			return true;
		if (_characterInventory.HasWeapon (Weapon.WeaponID.pistol) && _characterInventory.BulletsCount (Weapon.WeaponID.pistol) > 0)
			return true;
		if (_characterInventory.HasWeapon (Weapon.WeaponID.automatic) && _characterInventory.BulletsCount (Weapon.WeaponID.automatic) > 0)
			return true;
		if (_characterInventory.HasWeapon (Weapon.WeaponID.shotgun) && _characterInventory.BulletsCount (Weapon.WeaponID.shotgun) > 0)
			return true;
		if (_characterInventory.HasWeapon (Weapon.WeaponID.rocketgun) && _characterInventory.BulletsCount (Weapon.WeaponID.rocketgun) > 0)
			return true;
		return false;
	}
}
