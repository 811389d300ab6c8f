/*
 * Opens URL, then logs analText as a Facebook app event when the SDK is initialized.
 */
using UnityEngine;
using Facebook.Unity;


public class OpenURL : MonoBehaviour
{

	public string analText;
	public string URL = "https://apps.example/";

	public void OnClick ()
	{
		Application.OpenURL (URL);

		if (FB.IsInitialized)
		{
			FB.LogAppEvent (analText);
		}
	}
}
