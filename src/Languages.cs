/*
 * Picks the interface language once per session. It uses the app's default language if it is in
 * the supported list, else the device language if supported, else English, and then hands the list
 * index and name to XLocalization.
 */
using System;
using System.Collections.Generic;

public class Languages
{
    static List<string> langMap = new List<string>
    {
        "English",
        "Russian",
		"Spanish",
		"Chinese",
		"Japanese"
    };
		
	static bool _wasInit = false;

	public static void Init()
    {
        if (!_wasInit)
        {
			_wasInit = true;
			string result = "English";
			if(CheckLanguage(AppInfo.Instance.DefaultLanguage.ToString()))
			{
				result = AppInfo.Instance.DefaultLanguage.ToString();
			}
			else if(CheckLanguage(UnityEngine.Application.systemLanguage.ToString()))
			{
				result = UnityEngine.Application.systemLanguage.ToString();
			}
					
			// The index must be set before the name, because setting the language reloads the
			// table and uses langIndex to choose the column.
			XLocalization.langIndex = langMap.IndexOf(result);
			XLocalization.language = result;

			UnityEngine.Debug.Log("[Languages] Language set to: " + XLocalization.language);
		}
    }

	static bool CheckLanguage(string lang)
	{
		string found = langMap.Find(x => (x == lang));
		return (found != null);
	}
}
