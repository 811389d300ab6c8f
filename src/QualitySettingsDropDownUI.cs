/*
 * Fills a Dropdown with an Auto entry followed by one entry per Unity quality level, capped at
 * three mobile labels. It writes the player's pick back to GTAQualitySettingsParams, which stores
 * it and notifies listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualitySettingsDropDownUI : MonoBehaviour {

	string[] mobileNames = new string[]{"Fast", "Simple", "Good"};

	void Start () {

		// Adding Auto first makes dropdown index i equal the saved setting: 0 is automatic, and i
		// above 0 is quality level i-1.
		GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(XLocalization.Get("Auto")));
		for(int i = 0; i < QualitySettings.names.Length; i++){
			string optionName = QualitySettings.names[i];
			// Levels past the third get no entry. Shown names come from the mobile labels rather
			// than the project's level names; for example, level 0 shows as "Fast".
			if(i >= mobileNames.Length) break;
			optionName = mobileNames[i];

			GetComponent<Dropdown>().options.Add(new Dropdown.OptionData(XLocalization.Get(optionName)));
		}

		// The listener is attached before the saved value is assigned, so assigning a different
		// index calls ChangeVolue and saves that value again.
		GetComponent<Dropdown>().onValueChanged.AddListener(ChangeVolue);
		GetComponent<Dropdown>().value = GTAQualitySettingsParams.SavedQualitySetting;
		if(GetComponent<Dropdown>().value == 0)
			GetComponent<Dropdown>().captionText.text = XLocalization.Get("Auto");
	}

	public void ChangeVolue(int i)
	{
		GTAQualitySettingsParams.SavedQualitySetting = i;
	}
}
