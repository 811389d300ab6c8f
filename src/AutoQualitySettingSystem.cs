/*
 * Applies the saved quality choice at start and again whenever GTAQualitySettingsParams raises its
 * change event. Choice 0 means automatic selection from device memory and core count. A choice n
 * above 0 selects Unity quality level n-1.
 */
using UnityEngine;

public class AutoQualitySettingSystem : MonoBehaviour {

	void Start () {
		GTAQualitySettingsParams.OnQualityChanged += OnQualityChanged;
		OnQualityChanged(GTAQualitySettingsParams.SavedQualitySetting);
	}

	/// <summary>
	/// Unsubscribes so the static event stops calling a destroyed component.
	/// </summary>
	void OnDestroy(){
		GTAQualitySettingsParams.OnQualityChanged -= OnQualityChanged;
	}

	void OnQualityChanged(int i)
	{
		// With three quality names, a saved 5 becomes 3 and selects level 2. A negative value
		// becomes 0, which means automatic.
		i = Mathf.Clamp(i, 0, QualitySettings.names.Length);
		if(i > 0){
			QualitySettings.SetQualityLevel(i - 1);
		}else{
			DoAutoQualite();
		}
	}

	void DoAutoQualite(){
		// Under 1500 MB of memory gets level 0, fewer than 6 cores gets level 1, and otherwise
		// level 2. The name-count checks keep the chosen index within the levels that exist.
		if(SystemInfo.systemMemorySize < 1500 || QualitySettings.names.Length == 1){
			QualitySettings.SetQualityLevel(0);
		}else if(SystemInfo.processorCount < 6 || QualitySettings.names.Length <= 2){
			QualitySettings.SetQualityLevel(1);
		}else{
			QualitySettings.SetQualityLevel(2);
		}
	}
}
