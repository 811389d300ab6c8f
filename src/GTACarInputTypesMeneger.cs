/*
 * Keeps a static car-input type index shared through PlayerPrefs. Switching increments it, shows
 * the in-car UI panel and saves the new value.
 */
using UnityEngine;

public class GTACarInputTypesMeneger : MonoBehaviour {

	public static int inputType = 0;
	private const string _carInputType = "CarInputType";

	void Start()
	{
		LoadInputType ();
	}

	public void SwitchInputType()
	{
		inputType ++;
		GTAUIManager.Instance.UIType = UIPanelState.inCar;
		SaveInputType ();
	}

	private void SaveInputType()
	{
		PlayerPrefs.SetInt (_carInputType, inputType);
	}

	private void LoadInputType()
	{
		inputType = PlayerPrefs.GetInt (_carInputType, 0);
	}
}
