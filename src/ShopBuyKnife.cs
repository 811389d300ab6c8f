/*
 * A shop button that sells one item, chosen by tovarName, for price money. InitAll refreshes the
 * button's look. It hides the Image when the player cannot afford the item, and it hides and
 * disables the button when a one-time item is already owned. InitAll runs on every enable and
 * again from Start, so the first activation evaluates twice. Click spends money only when the
 * matching condition holds. Weapons and armour then hide the image, while consumables call InitAll
 * so the image hides once the remaining money drops below price.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
///  ШАБЛОН ДЛЯ ПОКУПКИ ОРУЖИЯ + БОЕВКА
/// </summary>
public class ShopBuyKnife : MonoBehaviour {

    /// <summary>
    /// Compared against CharParameters_Kostil.inst.Money; a purchase subtracts it once.
    /// </summary>
    public int price = 100;// цена
    /// <summary>
    /// Must exactly match one of the strings tested in InitAll and Click; any other value makes
    /// Click spend nothing.
    /// </summary>
    public string tovarName = "knife";
    public int pricePremium;//Цена за УЛЬТРАПРЕМИУМ
    public Sprite buttonDisable;
    public Sprite buttonGray;

    private CharInventory _charInventory;

	void Start () {
        GetComponent<Button>().onClick.AddListener(Click);
		InitAll();
	}

	void OnEnable(){
		InitAll();
	}

    void FindPlayer()
    {
		// If no object is tagged Player, _charInventory keeps its previous value and the checks
		// below read it as it stands.
		GameObject player = GameObject.FindGameObjectWithTag("Player");

		if(player != null)
		_charInventory = player.GetComponent<CharInventory>();
    }

	void InitAll(){
		FindPlayer();

		// Equal money keeps the item shown: price 100 with money 100 stays visible.
		if(price > CharParameters_Kostil.inst.Money){
			GetComponent<Image>().enabled = false;
		}else{
			GetComponent<Image>().enabled = true;
		}

		if(tovarName == "knife" && _charInventory.HasWeapon(Weapon.WeaponID.knife))
		{
			GetComponent<Image>().enabled = false;
			GetComponent<Button>().enabled = false;
		}

		if(tovarName == "gun" && _charInventory.HasWeapon(Weapon.WeaponID.pistol))
		{
			GetComponent<Image>().enabled = false;
			GetComponent<Button>().enabled = false;
		}

		if(tovarName == "shotgun" && _charInventory.HasWeapon(Weapon.WeaponID.shotgun))
		{
			GetComponent<Image>().enabled = false;
			GetComponent<Button>().enabled = false;
		}

		if(tovarName == "ak47" && _charInventory.HasWeapon(Weapon.WeaponID.automatic))
		{
			GetComponent<Image>().enabled = false;
			GetComponent<Button>().enabled = false;
		}

		if(tovarName == "rpg" && _charInventory.HasWeapon(Weapon.WeaponID.rocketgun))
		{
			GetComponent<Image>().enabled = false;
			GetComponent<Button>().enabled = false;
		}

		// Armour counts as owned once it is at 100 or more.
		if(tovarName == "ammo_armor" && _charInventory.Armor >= 100)
		{
			GetComponent<Image>().enabled = false;
			GetComponent<Button>().enabled = false;
		}
	}


    void Click()
    {
		// Recorded on every click, before affordability is checked, so failed attempts are logged
		// too.
		MediatorUnityAnalytics.BuyItem(tovarName);

		// Money and ownership are checked again here because an unaffordable button only loses its
		// Image and can still receive clicks.
		if(tovarName == "knife" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.knife))
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AddWeapon(Weapon.WeaponID.knife);
			GetComponent<Image>().enabled = false;
		}

		if(tovarName == "gun" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.pistol))
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AddWeapon(Weapon.WeaponID.pistol);
			GetComponent<Image>().enabled = false;
		}

		if(tovarName == "shotgun" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.shotgun))
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AddWeapon(Weapon.WeaponID.shotgun);
			GetComponent<Image>().enabled = false;
		}

		if(tovarName == "ak47" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.automatic))
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AddWeapon(Weapon.WeaponID.automatic);
			GetComponent<Image>().enabled = false;
		}

		if(tovarName == "rpg" && CharParameters_Kostil.inst.Money >= price && !_charInventory.HasWeapon(Weapon.WeaponID.rocketgun))
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AddWeapon(Weapon.WeaponID.rocketgun);
			GetComponent<Image>().enabled = false;
		}

		// The armour purchase sets armour to 100 rather than adding to it.
		if(tovarName == "ammo_armor" && CharParameters_Kostil.inst.Money >= price && _charInventory.Armor < 100)
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.Armor = 100;
			GetComponent<Image>().enabled = false;
		}

		// Ammo can be bought repeatedly. For example, with money 250 and price 100, two purchases
		// leave 50, and InitAll then hides the image.
		if(tovarName == "ammo_gun_10" && CharParameters_Kostil.inst.Money >= price)
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AddBullets(Weapon.WeaponID.pistol, 10);
			InitAll();
		}

		if(tovarName == "ammo_shotgun_10" && CharParameters_Kostil.inst.Money >= price)
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AddBullets(Weapon.WeaponID.shotgun, 10);
			InitAll();
		}

		if(tovarName == "ammo_ak47_10" && CharParameters_Kostil.inst.Money >= price)
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AddBullets(Weapon.WeaponID.automatic, 10);
			InitAll();
		}

		if(tovarName == "ammo_rpg_rocket" && CharParameters_Kostil.inst.Money >= price)
		{
			CharParameters_Kostil.inst.Money -= price;
			// A rocket purchase adds one round, unlike the packs of 10.
			_charInventory.AddBullets(Weapon.WeaponID.rocketgun, 1);
			InitAll();
		}

		if(tovarName == "aid" && CharParameters_Kostil.inst.Money >= price)
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.AidKit++;
			InitAll();
		}

		if(tovarName == "energetic" && CharParameters_Kostil.inst.Money >= price)
		{
			CharParameters_Kostil.inst.Money -= price;
			_charInventory.EnergyDrink++;
			InitAll();
		}

    }
}
