/*
 * Moves this UI element between two anchored positions, depending on whether any watched object is
 * active or any watched image is enabled. Update polls this every frame. _isTopPosition makes it
 * write the position only when that state flips.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangePositionTargetGameObject : MonoBehaviour {

	[SerializeField]
	GameObject[] targets;

	[SerializeField]
	Image[] targetsImages;

	[SerializeField]
	float bottomPosition = 15f;

	/// <summary>
	/// Remembers which position was last applied, so the anchored position is written only on a
	/// change.
	/// </summary>
	bool _isTopPosition;
	RectTransform _myRectTransform;

	/// <summary>
	/// When set, the position is rewritten every frame, so edits to the two test vectors show up
	/// live.
	/// </summary>
	public bool isDebug;
	public Vector3 test_anchoredPosition_up;
	public Vector3 test_anchoredPosition_down;


	void Awake () {
		_myRectTransform = GetComponent<RectTransform> ();
	}
	
	
	void Update () {

		if (IsSomeObjectActive ()) {
			if (!_isTopPosition || isDebug) {
				_isTopPosition = true;
				_myRectTransform.anchoredPosition = test_anchoredPosition_up;
			}
		} else {
			if (_isTopPosition || isDebug) {
				_isTopPosition = false;
				_myRectTransform.anchoredPosition = test_anchoredPosition_down;
			}

		}
	}

	/// <summary>
	/// Checks the objects first and then the images, returning on the first match; activeSelf
	/// ignores whether parents are active.
	/// </summary>
	bool IsSomeObjectActive(){

		for (int i = 0; i < targets.Length; i++) {
			if (targets [i].activeSelf)
				return true;
		}

		for (int i = 0; i < targetsImages.Length; i++) {
			if (targetsImages [i].enabled)
				return true;
		}

		return false;
	}
}
