/*
 * Writes one of the player's inventory counts into a UI Text each frame, chosen by the type
 * string. The player's CharInventory is looked up by tag, and nothing is written until it is
 * found.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurKnifeCount_Kostil : MonoBehaviour {

    private Text txt;

    public string type = "knife";

    private CharInventory _characterInventory;

    private void Awake()
    {
        txt = GetComponent<Text>();
    }

    /// <summary>
    /// The player is looked up again on each enable, and in Update until one is tagged Player.
    /// </summary>
    void OnEnable()
    {
        FindPlayer();
    }

    void FindPlayer()
    {
        var playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null)
        {
            _characterInventory = playerObj.GetComponent<CharInventory>();
        }
    }

	void Update ()
    {        
        if (_characterInventory == null)
            FindPlayer();
        if (_characterInventory == null)
            return;
        // Type must match exactly; any other value leaves the text as it was. knife shows 1 or 0
        // for owning one. ammo_armor, aid and energetic show the armor, aid kit and energy drink
        // values, and the rest show bullet counts for their weapon.
        if(type == "knife")
            txt.text = _characterInventory.HasWeapon(Weapon.WeaponID.knife) ? "1" : "0"; 
        else if (type == "gun")
            txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.pistol).ToString();
        else if (type == "shotgun")
            txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.shotgun).ToString();
        else if (type == "ak47")
            txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.automatic).ToString();
        else if (type == "rpg")
            txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.rocketgun).ToString();
        else if (type == "ammo_armor")
            txt.text = _characterInventory.Armor.ToString();
        else if (type == "aid")
            txt.text = _characterInventory.AidKit.ToString();
        else if (type == "energetic")
            txt.text = _characterInventory.EnergyDrink.ToString();
        else if (type == "molotov")
            txt.text = _characterInventory.BulletsCount(Weapon.WeaponID.molotov).ToString();
    }
}
