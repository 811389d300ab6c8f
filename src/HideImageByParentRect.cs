using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Enables this object's Image only while all four corners lie inside a bounding rect, checked
/// every frame, so items scrolled partly out of view are hidden. That rect is the serialized one,
/// or else the parent's.
/// </summary>
public class HideImageByParentRect : MonoBehaviour {

	RectTransform _thisRect;
	[SerializeField]
	RectTransform _parentRect;

	Image _image;

	// Use this for initialization
	void Start () {
		_thisRect = GetComponent<RectTransform> ();
		if(_parentRect == null)
			_parentRect = transform.parent.GetComponent<RectTransform> ();
		_image = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {

		if(Contain(_parentRect, _thisRect)){
			
			_image.enabled = true;
		}else{
			_image.enabled = false;
		}

	}

	/// <summary>
	/// World corners are tested as screen points with no camera, which matches screen-space overlay
	/// canvases, where the two coincide.
	/// </summary>
	bool Contain(RectTransform rectContains, RectTransform rectContained){
		Vector3[] corners = new Vector3[4];
		rectContained.GetWorldCorners(corners);
		
		foreach(Vector3 corner in corners){
			if(!RectTransformUtility.RectangleContainsScreenPoint(rectContains, corner)){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Containment holds if the bounds compare directly or after each axis is ordered by Min and
	/// Max, so rects with negative width or height still compare correctly.
	/// </summary>
	bool Contain(Rect rectContains, Rect rectContained){
		if (rectContains.xMin <= rectContained.xMin && rectContains.yMin <= rectContained.yMin && rectContains.xMax >= rectContained.xMax && rectContains.yMax >= rectContained.yMax) {
			return true;
		} else if (Mathf.Min(rectContains.xMin, rectContains.xMax) <= Mathf.Min(rectContained.xMin, rectContained.xMax) && 
			Mathf.Min(rectContains.yMin, rectContains.yMax) <= Mathf.Min(rectContained.yMin, rectContained.yMax) && 
			Mathf.Max(rectContains.xMin, rectContains.xMax) >= Mathf.Max(rectContained.xMin, rectContained.xMax) && 
			Mathf.Max(rectContains.yMin, rectContains.yMax) >= Mathf.Max(rectContained.yMin, rectContained.yMax)) {
			return true;
		}
		return false;
	}


}
