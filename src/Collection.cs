/*
 * Card collection stored as a ScriptableObject loaded from Resources by the name Collection,
 * falling back to an empty instance. Static wrappers forward to that instance. Adding fragments by
 * id, or to the next unfinished card, updates that card's stored count and state and raises
 * OnAddFragment with it. Cards are searched in list order, so that order decides which card
 * receives fragments next.
 */
using System.Collections.Generic;
using UnityEngine;

public class Collection : ScriptableObject
{
	const string CollectionPath = "Resources";
	const string CollectionAssetName = "Collection";
	const string CollectionAssetExtension = ".asset";

	public List<CollectionItem> items = new List<CollectionItem>();
	public Sprite CloseSpite;
	static Collection instance;

	public static Collection Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Resources.Load<Collection>(CollectionAssetName);
			
				if (instance == null)
				{
					instance = CreateInstance<Collection>();
                }
			}

			return instance;
		}
	}

	/// <summary>
	/// Raised after fragments are added, with the affected card as argument.
	/// </summary>
	public static event System.Action<CollectionItem> OnAddFragment;

	public static void AddFragmentNextCardStatic(int countFragment = 1)
	{
		if (Instance != null)
		{
			Instance.AddFragmentNextCard(countFragment);
		}
	}
	public static void AddFragmentStatic(string id, int countFragment = 1)
	{
		if (Instance!=null)
		{
			Instance.AddFragment (id, countFragment);
		}
	}
	public static CollectionItem GetItemByIDStatic(string id)
	{
		if (Instance!=null)
		{
			return Instance.GetItemByID(id);
		}
		return null;
	}

	public static CollectionItem GetNextItemNoSuccessStatic()
	{
		if (Instance != null)
		{
			return Instance.GetNextItemNoSuccess();
		}
		return null;
	}

	public static CollectionItem GetNextOnlyBuyItemNoSuccessStatic()
	{
		if (Instance != null)
		{
			return Instance.GetNextOnlyBuyItemNoSuccess();
		}
		return null;
	}

	public static void BuyItemStatic(string id)
	{
		if (Instance != null)
		{
			Instance.BuyItem(id);
		}
	}

	public void AddFragmentNextCard(int countFragment = 1)
	{
		// Returns null when every card is Success or Open, and then nothing is granted.
		CollectionItem card = GetNextItemNoSuccess();
		if (card == null)
			return;

		card.AddProgress(countFragment);
		if (OnAddFragment != null)
			OnAddFragment(card);

	}

	public void AddFragment(string id, int countFragment = 1)
	{
		CollectionItem card = GetItemByID(id);
		card.AddProgress(countFragment);
		if (OnAddFragment != null)
		{
			// The card is looked up again for the event, which finds the same list entry.
			OnAddFragment(GetItemByID(id));
		}
	}

	public CollectionItem GetItemByID(string id)
	{
		CollectionItem card = items.Find(x => x.id == id);
		if (card == null)
		{
			Debug.LogWarningFormat("[Collection] Collection item with the given id : [{0}] not found", id);
		}
		return card;
	}

	/// <summary>
	/// Returns the first card in list order that is Close or Progress. A complete card counts as
	/// finished here even before it is opened.
	/// </summary>
	public CollectionItem GetNextItemNoSuccess()
	{
		foreach (CollectionItem item in items)
		{
			if (item.CurrentItemState != CollectionItemState.Success
				&& item.CurrentItemState != CollectionItemState.Open)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Same search, limited to cards marked onlyBuy.
	/// </summary>
	public CollectionItem GetNextOnlyBuyItemNoSuccess()
	{
		foreach (CollectionItem item in items)
		{
			if (item.CurrentItemState != CollectionItemState.Success
			    && item.CurrentItemState != CollectionItemState.Open
				&& item.onlyBuy)
			{
				return item;
			}
		}
		return null;
	}

	public void BuyItem(string id)
	{
        CollectionItem item = items.Find(x => x.id == id);
        if (item == null)
		{
			Debug.LogWarningFormat("[Collection] Collection item with the given id : [{0}] not found", id);
            return;
        }

        // Cards not marked onlyBuy are left unchanged by a purchase.
        if (item.onlyBuy)
            item.BuyItem();
    }
}
