/*
 * Clicking asks, in a localized dialog, whether the user liked the app; accepting opens AppUrl and
 * declining does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RateButton : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick (PointerEventData eventData)
	{
		DialogWindow.Show (
			XLocalization.Get ("Did you like our app?"), 
			Accept, 
			Discard
		);
	}

	void Accept ()
	{
		Application.OpenURL (AppInfo.Instance.AppUrl);
	}

	void Discard ()
	{

	}

}
