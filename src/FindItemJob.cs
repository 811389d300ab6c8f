/*
 * Quest step trigger: when a collider with CharInventory enters, it grants molotovs if so
 * configured, then hands over to next_obj or completes the parent quest.
 */
using UnityEngine;

public class FindItemJob : MonoBehaviour 
{
	public enum TYPE_ITEM
	{
		NONE,
		MOLOTOV,
		GRENADES
	}

    public int itemCount = 10;

	public TYPE_ITEM typeItem;

	public GameObject next_obj;

	void OnTriggerEnter(Collider c)
	{
		CharInventory inv = c.GetComponent<CharInventory>();
		if(inv != null)
		{
		    if (typeItem == TYPE_ITEM.GRENADES)
            {
            }
		    else if (typeItem == TYPE_ITEM.MOLOTOV)
            {
                inv.AddWeapon(Weapon.WeaponID.molotov);
                inv.AddBullets(Weapon.WeaponID.molotov, itemCount);
            }

			// Disabling this object and enabling next_obj chains pickups, and only a step without
			// next_obj completes the quest.
			if(next_obj)
			{
				gameObject.SetActive(false);
				next_obj.SetActive(true);
			}
			else
			{
				GetComponentInParent<BaseQuest>().Completed(true);
			}

		}
	}
}
