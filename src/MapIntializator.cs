/*
 * Populates the full map each time it is enabled: it shows the minimap's rendered texture and
 * places an icon for every registered MiniMapMark plus a blue icon for the main camera. It then
 * passes the icon list to the configured receiver and scrolls to the player. Icons are destroyed
 * on disable, so each opening rebuilds them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapIntializator : MonoBehaviour {

	[SerializeField]
	Transform _iconPrefub;

	[SerializeField]
	Transform _sendMessegeOnInitComplite;

	List<Transform> _iconsList = new List<Transform>();


	void OnEnable()
	{
		GetComponent<RawImage>().texture = MiniMapSpriteController.inst.MiniMapTexture;
		foreach(MiniMapMark mark in MiniMapMark.AllMarks){
			// The mark's z angle is negated here and again in AddIcon, so the icon ends up with
			// the mark's own z angle.
			AddIcon(mark.Target.position, mark.Def_color, -mark.transform.localEulerAngles.z , mark.Img.sprite);
		}
		// The player icon comes last in the list, and its z rotation is the negated camera yaw.
		Transform mainPlayer = AddIcon(Camera.main.transform.position, Color.blue, Camera.main.transform.eulerAngles.y);
		if(_sendMessegeOnInitComplite != null){
			_sendMessegeOnInitComplite.SendMessage("OnMapMarksInitComplite", _iconsList.ToArray());
		}
		// This maps local positions from -500 to 500 onto the 0 to 1 scroll range. For example, a
		// player at local x 250 gives 750/1000 = 0.75.
		GetComponentInParent<ScrollRect> ().normalizedPosition = new Vector2(
			mainPlayer.localPosition.x + 500,
			mainPlayer.localPosition.y + 500) /
			1000;
	}


	Transform AddIcon(Vector3 worldPos, Color iconColor, float upRotation = 0, Sprite icon = null){
		Transform createdIcon = (Transform)Instantiate (_iconPrefub, transform);
		createdIcon.localScale = Vector3.one;
		// World x and z, measured from the snapshot offset, become local x and y at one world unit
		// per local unit.
		createdIcon.localPosition = new Vector3(worldPos.x - MiniMapSpriteController.inst.snapshotOffset.x, worldPos.z - MiniMapSpriteController.inst.snapshotOffset.z, 0);
		createdIcon.localEulerAngles = new Vector3(0,0, -upRotation);

		if(icon != null)
			createdIcon.GetComponent<Image>().sprite = icon;
		
		createdIcon.GetComponent<Image>().color = iconColor;
		_iconsList.Add (createdIcon);
		return _iconsList[_iconsList.Count - 1];
	}

	void OnDisable()
	{
		foreach(Transform icon in _iconsList){
			Destroy(icon.gameObject);
		}
		_iconsList.Clear ();
	}
}
