/*
 * Loads a StartApp ad at start and, when Escape is released, lets the SDK handle the back press.
 * If the SDK declines, the application quits.
 */
using StartApp;
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {
	void Start() {
		StartAppWrapper.loadAd();
	}

	void Update(){
		if (Input.GetKeyUp (KeyCode.Escape)){
			if (!StartAppWrapper.onBackPressed(name)) {
				exit ();
			}
		}
	}

	void exit(){
		Application.Quit ();
	}
}
