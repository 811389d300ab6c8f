/*
 * Editor command that recolours UI Text to _textColor when the text sits over a background image
 * whose sprite name is listed. It walks the root objects of every loaded scene, then the listed
 * prefabs. For each Text, ChangeColor climbs the RectTransform parents to the first one whose rect
 * fully contains the text and has an enabled Image; it recolours only if that Image's sprite is
 * named in _spritePanelNames. Texts in _alwaysRepaintPrefabList are recoloured unconditionally
 * before the same check.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TextRepainter : MonoBehaviour {
    [SerializeField]
    private Color _textColor = new Color(1,1,1,1);
    [SerializeField]
    private List<GameObject> _prefabPanelList = new List<GameObject>();
    [SerializeField]
    private List<GameObject> _alwaysRepaintPrefabList = new List<GameObject>();
    [SerializeField]
    private List<string> _spritePanelNames = new List<string>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	[ContextMenu("Repaint")]
	void ReplaceText () {
		List<GameObject> scene = new List<GameObject>();
		for(int i = 0; i < SceneManager.sceneCount; i++){
			GameObject[] gos = SceneManager.GetSceneAt (i).GetRootGameObjects ();
			foreach (var item in gos) {
				scene.Add (item);
			}
		}
		foreach (var item in scene) {
			RepaintTexts (item.transform);
		}
		foreach (var item in _prefabPanelList) {
			RepaintTexts (item.transform);
        }
        foreach (var item in _alwaysRepaintPrefabList)
        {
            RepaintTexts(item.transform, true);
        }
	}

	bool Contain(Rect rectContains, Rect rectContained){
		if ( rectContains.xMin <= rectContained.xMin && rectContains.yMin <= rectContained.yMin &&
			 rectContains.xMax >= rectContained.xMax && rectContains.yMax >= rectContained.yMax) {
			return true;
		}

		// This repeats the test using per-axis minima and maxima, so a rect with negative width or
		// height is still compared by its true extents.
		if ( Mathf.Min (rectContains.xMin , rectContains.xMax) <= Mathf.Min (rectContained.xMin , rectContained.xMax) && Mathf.Min (rectContains.yMin , rectContains.yMax) <= Mathf.Min (rectContained.yMin , rectContained.yMax) &&
			Mathf.Max (rectContains.xMin , rectContains.xMax) >= Mathf.Max (rectContained.xMin , rectContained.xMax) && Mathf.Max (rectContains.yMin , rectContains.yMax) >= Mathf.Max (rectContained.yMin , rectContained.yMax)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// A null parent ends the climb; this is reached after the top of the hierarchy is passed.
	/// </summary>
	void ChangeColor(Text text, RectTransform parent){
		if (parent != null) {
			Vector2 res;
			res = new Vector2 ();
			RectTransform curRT = text.rectTransform;
			// Sums local positions from the text up to, but not including, parent, giving the
			// text's offset in parent space while ignoring rotation and scale. For example, a text
			// at (10,5) inside a panel at (20,0) gives (30,5).
			do {
				res += new Vector2 (curRT.localPosition.x, curRT.localPosition.y);
				curRT = curRT.parent.GetComponent<RectTransform> ();
			} while	(curRT != parent);
			
			Rect rectParent = parent.rect;
			Rect rectText = new Rect (
				text.rectTransform.rect.xMin + res.x,
				text.rectTransform.rect.yMin + res.y,
                text.rectTransform.rect.width,
                text.rectTransform.rect.height
			);
			bool isContain = Contain (rectParent, rectText);
			if (isContain) {
				// The first containing ancestor with an enabled Image decides the outcome: a
				// listed sprite recolours the text, and anything else stops the search.
				if (parent.GetComponent<UnityEngine.UI.Image> () != null && parent.GetComponent<Image> ().enabled) {
					if (parent.GetComponent<Image> ().sprite != null && IsInNamelist (parent.GetComponent<Image> ().sprite.name)) {
						text.color = _textColor;
					} else {
						return;
					}
				} else {
					// An ancestor without an enabled Image passes the decision to its own parent.
					ChangeColor (text, parent.parent as RectTransform);
				}
			} else {
				ChangeColor (text, parent.parent as RectTransform);
			}
		}
	}

	void RepaintTexts(Transform trns, bool alwaysRepaint = false){
        List<Text> txts = FindAllComponents<Text>(trns);
		foreach (var text in txts) {
            if (alwaysRepaint)
            {
                text.color = _textColor;
            }
			// The search starts at the text's direct parent; a text at the top of a hierarchy has
			// none and is left as is.
			RectTransform rectTransform = text.rectTransform.parent as RectTransform;
			ChangeColor (text,rectTransform);
		}
	}

    /// <summary>
    /// Recursively gathers components of type T from trns and its descendants, taking only the
    /// first T on each object.
    /// </summary>
    List<T> FindAllComponents<T>(Transform trns){
        var retCollection = new List<T>();
        if (trns.GetComponent<T>() != null)
        {
            retCollection.Add(trns.GetComponent<T>());
        }
        for (int i = 0; i < trns.childCount; i++)
        {
            Transform child = trns.GetChild(i);
            if (child.GetComponent<T>() != null)
            {
                retCollection.Add(child.GetComponent<T>());
            }
            var cs = FindAllComponents<T>(child);
            foreach (var item in cs)
            {
                retCollection.Add(item);
            }
        }

        return retCollection;
    }

	/// <summary>
	/// Matches sprite names exactly and case-sensitively; Find returns null when no entry matches.
	/// </summary>
	bool IsInNamelist(string name){
		if (_spritePanelNames.Find (x => x == name) != null) {
			return true;
		}
		return false;
	}
}
