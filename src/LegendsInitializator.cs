/*
 * Builds the map legend from the icons placed on the full map, creating one row per distinct
 * sprite and stacking the rows downward. Each row shows the sprite in its mark's color with a
 * localized label taken from the serialized icon-to-text pairs. It runs when it receives the mark
 * array by message and rebuilds from scratch each time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LegendsInitializator : MonoBehaviour {

	/// <summary>
	/// Pairs a sprite with the localization key of its legend text.
	/// </summary>
	[System.Serializable]
	public class LegendByIcon
	{
		public Sprite icon;
		public string legend;
	}

	[SerializeField]
	Transform _ligendPrefub;
	[SerializeField]
	List<LegendByIcon> _legendsByIcons = new List<LegendByIcon>();

	List<Transform> _legendsTransform = new List<Transform>();

	/// <summary>
	/// This is the vertical distance between rows: the first row sits 80 units down, then 240, then
	/// 400, and so on.
	/// </summary>
	float _step = 160;
	float _offsetY = 80; // offset first ligend after title "Legends"

	public void OnMapMarksInitComplite(Transform[] marks)
	{
		// The offset is reset so a rebuild starts again at the first row position.
		_offsetY = 80;
		foreach (Transform t in _legendsTransform) {
			Destroy (t.gameObject);
		}
		_legendsTransform.Clear ();
		foreach (Transform m in marks) {
			AddLegend (m);
		}
	}

	void AddLegend(Transform tMark)
	{
		Sprite iconM = tMark.GetComponent<Image> ().sprite;
		Color colorM = (tMark.GetComponent<Image>()).color;
		string nameM = string.Empty;

		// check is new icon in legend
		foreach(Transform t in _legendsTransform){
			// The second Image in a row is the icon slot that is filled below. A mark whose sprite
			// already has a row is skipped even if its color differs, so the first mark's color is
			// the one shown.
			if(t.GetComponentsInChildren<Image>()[1].sprite == iconM){
				return;
			}
		}
		// add new legend
		Transform createdL = (Transform) Instantiate (_ligendPrefub, transform);
		createdL.localScale = Vector3.one;
		createdL.GetComponent<RectTransform> ().localPosition = Vector3.zero;
		// The row is moved right by half this container's width.
		createdL.GetComponent<RectTransform> ().localPosition += Vector3.right * (transform.GetComponent<RectTransform> ().rect.width / 2);
		createdL.GetComponent<RectTransform> ().localPosition -= Vector3.up * _offsetY;

		// If no pair matches the sprite, the label stays empty.
		foreach(LegendByIcon l in _legendsByIcons){
			if(l.icon == iconM){
				nameM = XLocalization.Get(l.legend);
				break;
			}
		}
		Image curImage = createdL.GetComponentsInChildren<Image>() [1];
		curImage.sprite = iconM;
		curImage.color =  colorM;
		createdL.GetComponentInChildren<Text>().text = nameM;

		_offsetY += _step;
		_legendsTransform.Add (createdL);
	}
}
