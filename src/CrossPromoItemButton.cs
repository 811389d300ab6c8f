/*
 * One promotion button. Start colours the title from CrossPromo and picks a contrasting outline.
 * UpData fills in the icon, name and link, stores the IDs, reports a view and then shows the
 * button. ClickIcon reports the click and opens the link. Caught analytics exceptions cannot block
 * showing the button or opening the link.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CrossPromoItemButton : MonoBehaviour 
{
	public Image icon;		
	public Text appName;
	private string urlApp;
	private string _companyID;
	private string _promoAppID;
	float center;

	void Start()
	{
		appName.color = CrossPromo.GetColorTitleName ();
		center = Screen.height / 2 + 10;
		var outline = appName.gameObject.GetComponent<Outline> ();
		if (outline != null) 
		{
			// Near-black titles, with every channel under 0.1 as with the default black, get a
			// white outline; all others get a black one.
			if (appName.color.r < 0.1f && appName.color.g < 0.1f && appName.color.b < 0.1f) 
			{
				outline.effectColor = Color.white;
			} else 
			{
				outline.effectColor = Color.black;
			}
		}
	}

	/// <summary>
	/// Sets only the icon, name and link; it stores no IDs and reports no view.
	/// </summary>
	[System.Obsolete]
	public void UpData(Sprite item, string url, string appName)
	{
		icon.sprite = item;
		this.appName.text = appName;
		this.urlApp = url;
		this.gameObject.SetActive (true);
	}

	public void UpData(Sprite item, string url, string appName, string companyID, string promoAppID)
	{
		icon.sprite = item;
		this.appName.text = appName;
		this.urlApp = url;
		this._companyID = companyID;
		this._promoAppID = promoAppID;
		try 
		{
			// Unity's bool conversion treats a missing or destroyed instance as false.
			if(AnalyticsCPS.Instance)
				AnalyticsCPS.Instance.RequestAnalyticsCpsStatic(_companyID);
		} 
		catch (System.Exception){

		}
		this.gameObject.SetActive (true);
	}

	private void ChangeState()
	{
	}

	public void ClickIcon()
	{
		MediatorUnityAnalytics.CrossPromoClickIcon (appName.text);
		try 
		{
			if(AnalyticsCPS.Instance)
				AnalyticsCPS.Instance.ClickAnalyticsCpsStatic(_companyID, _promoAppID);
		} 
		catch (System.Exception){
			
		}
		Application.OpenURL(urlApp);
	}
}
