/*
 * Singleton component that posts cross-promotion analytics forms. CreateAnalytics spawns a
 * GameObject carrying it. Start keeps the first copy across scene loads, destroys later copies and
 * asks the platform for the advertising ID. When that ID arrives, it is stored, and on first run
 * the install event is sent with CrossPromo's app ID. Each send is a coroutine that posts a form
 * with its own event code to one endpoint.
 */
using UnityEngine;
using System.Collections;
using System;

public class AnalyticsCPS : MonoBehaviour 
{
	private static AnalyticsCPS _instance;

	private string _InstallPlayerPrefsKey = "crosspromo_install";

	public static AnalyticsCPS Instance
	{
		get { return _instance; }
		// Assigned values are ignored, so only Start sets the instance.
		set { }
	}

	private string _advertisingId = string.Empty;

	public static void CreateAnalytics()
	{
		GameObject newObj = new GameObject ();
		newObj.name = "AnalyticsCPS";
		newObj.AddComponent<AnalyticsCPS> ();
	}

	public void LogHW()
	{
		Debug.Log ("Hello World");
	}

	void Start () 
	{
		if (_instance == null) 
		{
			_instance = this;
			DontDestroyOnLoad (gameObject);

			Application.RequestAdvertisingIdentifierAsync (DelegateMethod);
		} 
		else 
		{
			Destroy (gameObject);
		}

	}

	private void CheckFirstInstall()
	{
		// -1 marks a missing key. The flag is written before sending, so the install event is
		// attempted at most once per saved preferences.
		var txt = PlayerPrefs.GetInt (_InstallPlayerPrefsKey, -1);
		if(txt == -1 && !_advertisingId.Equals (string.Empty))
		{
			PlayerPrefs.SetInt(_InstallPlayerPrefsKey, 0);
			InstallAnalyticsCpsStatic( CrossPromo.GetAppIdStatic() );
		}
	}

	private void DelegateMethod(string advertisingId, bool trackingEnabled, string errorMsg)
	{
		_advertisingId = advertisingId;
		CheckFirstInstall ();
	}

	public void RequestAnalyticsCpsStatic( string companyID )
	{
		// A view carries only the company ID, so it is not gated on the advertising ID.
		StartCoroutine(RequestAnalyticsCPS(companyID));
	}

	public void ClickAnalyticsCpsStatic( string companyID, string promoAppID )
	{
		// Clicks made before the advertising ID arrives are dropped, not queued.
		if (_advertisingId.Equals (string.Empty)) 
		{
				return;
		}
		StartCoroutine(ClickAnalyticsCPS(companyID, promoAppID));
	}

	public void InstallAnalyticsCpsStatic( string appID )
	{
		if (_advertisingId.Equals (string.Empty))
		{
			return;
		}
		StartCoroutine(InstallAnalyticsCPS(appID));
	}

	IEnumerator RequestAnalyticsCPS( string companyID )
	{
		WWWForm form = new WWWForm ();
		form.AddField ("event", "1");
		form.AddField ("company_id", companyID);
		WWW www = new WWW ("http://analytics.example/appusers/?method=cross.analytics", form);
		// Waits for the request to finish; the response is never read.
		yield return www;
	}

	IEnumerator ClickAnalyticsCPS(string companyID, string promoAppID)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("event", "2");
		form.AddField ("promo_app_id", promoAppID);
		form.AddField ("company_id", companyID);
		form.AddField ("user_id", _advertisingId );
		WWW www = new WWW ("http://analytics.example/appusers/?method=cross.analytics", form);
		yield return www;
	}


	IEnumerator InstallAnalyticsCPS(string appID)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("event", "3");
		form.AddField ("app_id", appID);
		form.AddField ("user_id", _advertisingId);
		WWW www = new WWW ("http://analytics.example/appusers/?method=cross.analytics", form);
		yield return www;
	}



}
