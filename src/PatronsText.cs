/*
 * Shows the controlled character's current weapon ammo as "ammo/max" in a Text, polling every half
 * second rather than every frame. Until a character is found, it searches for an enabled
 * GTAThirdPersonUserControl. After that, the text is hidden when there is no weapon or its max
 * ammo is 0, and it is rewritten only when the ammo or the max changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class PatronsText : MonoBehaviour {
	
	Text txt;
	public static int patronsCount=100;
	GTAThirdPersonCharacter chara;
	const string mask = "{0}/{1}";

	private int _lastWeaponAmmo;
	private int _lastMaxWeaponAmmo;

	private float _nextTime;
	
	void Start () {
		txt = GetComponent<Text>();
	}
	
	void Update () {

		if (_nextTime < Time.time) 
		{
			_nextTime = Time.time+0.5f;
			Work();
		}

	}

	private void Work()
	{
		if (chara != null) {
			
			if (!chara.currentWeapon || chara.currentWeapon.maxWeaponAmmo == 0) {
				txt.enabled = false;
			} else {
				txt.enabled = true;
			}

			if (chara.currentWeapon && (_lastWeaponAmmo != chara.currentWeapon.WeaponAmmo || _lastMaxWeaponAmmo != chara.currentWeapon.maxWeaponAmmo)) {
				
				_lastWeaponAmmo = chara.currentWeapon.WeaponAmmo;
				_lastMaxWeaponAmmo = chara.currentWeapon.maxWeaponAmmo;
				txt.text = string.Format (mask, chara.currentWeapon.WeaponAmmo, chara.currentWeapon.maxWeaponAmmo);
			}

			
		} else {
			foreach (GTAThirdPersonUserControl t in Object.FindObjectsOfType<GTAThirdPersonUserControl>()) {
				if (t!=null && t.enabled==true)
				chara = t.GetComponent<GTAThirdPersonCharacter>();
				}
		}
	}
}
