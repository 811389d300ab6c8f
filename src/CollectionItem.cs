/*
 * One collection card whose fragment count and state live in PlayerPrefs under keys built from its
 * id, so cards sharing an id share progress. Adding fragments or buying recomputes the state, and
 * once Open is set, that recomputation never changes it.
 */
using UnityEngine;

public enum CollectionItemState
{
	Close,
	Progress,
	Success,
	Open
}

[System.Serializable]
public class CollectionItem
{
	public string id;
	public string name;
	public string description;
	public bool onlyBuy;
	int currentProgress;
	bool inapp;
	public int countFragments;
	public Sprite openSprite;

	private int DependedID;

	public int CurrentCount
	{
		get
		{
			return PlayerPrefs.GetInt("CollectionItemCount_" + id, 0);
		}
		private set
		{
			PlayerPrefs.SetInt("CollectionItemCount_" + id, value);
		}
	}

	public CollectionItemState CurrentItemState
	{
		get{return (CollectionItemState)PlayerPrefs.GetInt("CollectionItemState_" + id, 0);}
		set{PlayerPrefs.SetInt("CollectionItemState_" + id, (int)value);}
	}

	public void AddProgress(int countFragments = 1)
	{
		CurrentCount+= countFragments;

		if (countFragments > 0)
		{
			// Only positive additions are clamped: adding 3 fragments to 4 of 5 gives 7, which is
			// stored as 5, and the state becomes Success.
			CurrentCount = Mathf.Clamp(CurrentCount, 0, this.countFragments);
		}	

		CalculateState();
	}

	public void BuyItem()
	{
		CurrentCount = countFragments;
		CalculateState();
	}

	public bool HasMaxCount
	{
		get
		{
			return countFragments > 0 && CurrentCount >= countFragments;
		}
	}

	public void CalculateState()
	{
		if (CurrentItemState == CollectionItemState.Open)
			return;

		if (CurrentCount >= countFragments)
		{
			CurrentItemState = CollectionItemState.Success;
		}
		else if (CurrentCount == 0)
		{
			CurrentItemState = CollectionItemState.Close;
		}
		else
		{
			CurrentItemState = CollectionItemState.Progress;
		}
	}
}
