/*
 * Shows one collection card. Setup binds the item, recomputes its state and draws it, and
 * ClickCard responds according to that state. A card with all fragments stays behind the closed
 * sprite until it is opened, which needs CollectionUI to grant access for its id. OpenCard then
 * stores the Open state and redraws with the card's own sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionItemButton : MonoBehaviour
{
	CollectionItem item;

	public Image card;
	public Image cross;
	public Slider slider;
	public Button openItem;

	public void Setup(CollectionItem item)
	{
		this.item = item;

		card.sprite = item.openSprite;
		slider.value = 0;

		gameObject.SetActive(true);
		item.CalculateState();
		ChangeState();
	}

	private void ChangeState()
	{
		Text textSlider = slider.GetComponentInChildren<Text>();
		// The fill is the fraction found, so 2 of 5 fragments give 0.4.
		slider.value = (float)item.CurrentCount / (float)item.countFragments;

		switch (item.CurrentItemState)
		{
			case CollectionItemState.Close:
				textSlider.text = string.Format("{0}/{1}", item.CurrentCount, item.countFragments);
				slider.gameObject.SetActive(false);
				card.sprite = Collection.Instance.CloseSpite;
				openItem.enabled = false;
				break;

			case CollectionItemState.Progress:
				slider.gameObject.SetActive(true);
				textSlider.text = string.Format("{0}/{1}", item.CurrentCount, item.countFragments);
				card.sprite = Collection.Instance.CloseSpite;
				openItem.enabled = false;
				break;

			case CollectionItemState.Success:
				card.sprite = Collection.Instance.CloseSpite;
				slider.gameObject.SetActive(true);
				textSlider.text = XLocalization.Get("open");
				cross.enabled = false;
				// Only the Success case enables the open button; Close and Progress disable it,
				// and Open leaves it as it was.
				openItem.enabled = true;
				break;

			case CollectionItemState.Open:
				card.sprite = item.openSprite;
				slider.gameObject.SetActive(false);
				cross.enabled = false;
				break;

			default:
				break;
		}
	}

	public void OpenCard()
	{
		item.CurrentItemState = CollectionItemState.Open;
		ChangeState();
	}

	public void ClickCard()
	{
		switch (item.CurrentItemState)
		{
			case CollectionItemState.Close:
				AlertWindow.Show(XLocalization.Get("search_all_fragments"));
				break;

			case CollectionItemState.Progress:
				// Shows how many fragments remain, for example 3 when 2 of 5 are found.
				AlertWindow.Show(string.Format("{0} {1}", XLocalization.Get("left_to_find"), (item.countFragments - item.CurrentCount)));
				break;

			case CollectionItemState.Success:
				if (CollectionUI.Instance.isAccessOpen(item.id))
				{
					OpenCard();
				}
				else
				{
					AlertWindow.Show(XLocalization.Get("open_all_previous_card"));
				}
				break;

			case CollectionItemState.Open:
				break;

			default:
				break;
		}
	}

	public void ShowShop()
	{
		ShopUI.Show();
	}
}
