/*
 * Creates minimap marks on request, at most one per frame. Callers queue a callback; each Update
 * instantiates a mark under this object, initializes it, hands it to the oldest callback and
 * removes that request.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniMapMarksController : MonoBehaviour {

	[SerializeField]
	Transform _baseMiniMapMark;

	static List<System.Action<MiniMapMark>> _markCreateRequestes = new List<System.Action<MiniMapMark>>();

	public static void RequestMark(System.Action<MiniMapMark> eventOnMarkCreated)
	{
		// The same delegate is queued only once while it is pending.
		if(!_markCreateRequestes.Contains(eventOnMarkCreated))
			_markCreateRequestes.Add(eventOnMarkCreated);
	}


	void Update () {
		if(_markCreateRequestes.Count == 0)
			return;

		// destroyed
		if(_markCreateRequestes[0] == null)
		{
			_markCreateRequestes.RemoveAt (0);
			return;
		}

		// The request is removed whether the callback succeeds or throws, so a failing callback
		// cannot block the queue.
		try {
			_markCreateRequestes [0] (CreateMark ());
			_markCreateRequestes.RemoveAt (0);
		} catch{
			_markCreateRequestes.RemoveAt(0);
		}
	}

	MiniMapMark CreateMark()
	{
		Transform createMark = (Transform)Instantiate(_baseMiniMapMark);
		// The scale is saved before reparenting and restored after, because SetParent keeps world
		// scale by default and would alter the local scale.
		Vector3  markScale = createMark.localScale;
		createMark.SetParent (transform);
		createMark.GetComponent<MiniMapMark> ().Init ();
		createMark.localScale = markScale;

		return createMark.GetComponent<MiniMapMark>();
	}
}
