using UnityEngine;

/// <summary>
/// Gives the sibling Inventory a weapon and ammo when the scene starts; by default a pistol with
/// 100 bullets.
/// </summary>
public class InitWeaponItemOnStart : MonoBehaviour
{
	[SerializeField]
	Weapon.WeaponID _weapon = Weapon.WeaponID.pistol;

	[SerializeField]
	int _bulletCount = 100;

	// Use this for initialization
	void Start ()
	{
		Inventory inv  =GetComponent<Inventory>();
		inv.AddWeapon(_weapon);
		inv.AddBullets(_weapon, _bulletCount);
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
