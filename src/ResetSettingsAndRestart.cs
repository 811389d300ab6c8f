/*
 * Button handler that makes itself non-interactable, deletes and saves all PlayerPrefs, then loads
 * "Level1" through LevelsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetSettingsAndRestart : MonoBehaviour {

	public void Start () {
		GetComponent<Button>().onClick.AddListener(OnClick);     
	}
	
	public void OnClick () {
		GetComponent<Button>().interactable = false;
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
		LevelsManager.LoadLevel ("Level1");
	}
}
