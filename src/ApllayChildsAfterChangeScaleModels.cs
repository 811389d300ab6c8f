/*
 * Editor context-menu commands that rescale a hierarchy by the ratio newScale/lastScale. One
 * command multiplies the local position of every descendant (but not the root). The other two
 * multiply box collider sizes and wheel collider radii found anywhere under this object.
 */
using UnityEngine;
	
public class ApllayChildsAfterChangeScaleModels : MonoBehaviour {
	public float newScale = 1f;
	public float lastScale = 1f;

	[ContextMenu("Applay Transform")]
	void Applay(){
		Transform[] ts = transform.GetComponentsInChildren<Transform> ();
		foreach (var item in ts) {
			if (item != transform) {
				// With newScale 2 and lastScale 1, every offset doubles. lastScale is never
				// updated here, so running a command twice applies the ratio twice.
				item.localPosition *= newScale/lastScale;
			}
		}
	}

	[ContextMenu("Box Clolliders")]
	void ApplayBoxClolliders(){
		BoxCollider[] ts = transform.GetComponentsInChildren<BoxCollider> ();
		foreach (var item in ts) {
			item.size *= newScale/lastScale;
		}
	}


	[ContextMenu("Whell Clolliders")]
	void ApplayWhellClolliders(){
		WheelCollider[] ts = transform.GetComponentsInChildren<WheelCollider> ();
		foreach (var item in ts) {
			item.radius *= newScale/lastScale;
		}
	}
}
