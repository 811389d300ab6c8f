/*
 * Holds the player's quality choice as a static value backed by PlayerPrefs. It loads the value
 * lazily on first read and broadcasts each assignment through a static event.
 */
using UnityEngine;
using System;

public class GTAQualitySettingsParams {

	/// <summary>
	/// -1 marks the value as not yet loaded; the first read replaces it with the stored value,
	/// which defaults to 0 (automatic).
	/// </summary>
	private static int _savedQualitySetting = -1;

    private const string savedParamName = "QualitySettings";

	public static int SavedQualitySetting {

		get{
			if(_savedQualitySetting < 0)
				_savedQualitySetting = PlayerPrefs.GetInt(savedParamName, 0);
			return _savedQualitySetting;

		}

		set
		{
			PlayerPrefs.SetInt(savedParamName, value);
			_savedQualitySetting = value;
			// The event is raised on every assignment, even when the value is unchanged.
			if(OnQualityChanged != null){
				OnQualityChanged(value);
			}
		}
	}

	public static event Action<int> OnQualityChanged;

}
