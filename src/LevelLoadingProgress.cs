/*
 * Shows scene-loading progress: Awake picks the first Text in the scene that reads exactly
 * "Loading...", and Update rewrites it from the shared async operation, so progress 0.45 shows
 * "Loading 45%".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelLoadingProgress : MonoBehaviour {

	private Text txtLoading;
	public static AsyncOperation async;

	void Awake () {
		txtLoading = null;
		foreach (Text text in FindObjectsOfType<Text>()) {
			if (text.text == "Loading...") {
				txtLoading = text;
				return;
			}
		}
	}

	void Update () {

		if (async != null && !async.isDone && txtLoading != null) {
			txtLoading.text = "Loading " + (int)(async.progress * 100f) + "%";
		}
	}
}
