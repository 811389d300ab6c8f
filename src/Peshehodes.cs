/*
 * Spawns pedestrian prefabs at this object's child markers near the main camera and destroys them
 * once they are far away. Start turns the children into invisible markers. Update runs on an
 * intr-second timer and either spawns one pedestrian or, on ticks without a spawn, culls destroyed
 * or distant entries from chars.
 */
using UnityEngine;
using System.Collections.Generic;

public class Peshehodes : MonoBehaviour {

	public Transform[] chars_prefs;
	private Transform[] marks;
	private List<Transform> chars;
	private float t1;

	private int limit = 5;
	private float dist = 50f;
	private float intr = 1.3f;


	void Start () {
		// A random first phase spreads the first tick over 0 to 1.3 seconds.
		t1 = intr * Random.value;
		chars = new List<Transform>();
		marks = new Transform[transform.childCount];
		for(int i = 0; i < transform.childCount; i++){
			marks[i] = transform.GetChild(i);
			Destroy(marks[i].GetComponent<Renderer>());
		}
	
	}
	

	void Update () {
		t1 += Time.deltaTime;
		if(t1 < intr) return;

		if(Camera.main == null) return;

		t1 = 0f;
		if(chars.Count < limit){
			foreach(Transform mark in marks){
				float d = Vector3.Distance(mark.position, Camera.main.transform.position);
				// Only markers in a ring between 25 and 50 units from the camera qualify.
				if(d < dist && d > dist/2f){

					bool fl = false;
					foreach(Collider hit in Physics.OverlapSphere(mark.position, 3f)){
						// A marker is blocked when any collider within 3 units has a root with a
						// Rigidbody.
						if(hit.transform.root.GetComponent<Rigidbody>()) fl = true;
					}

					if(!fl){
						RaycastHit h;
						if(Physics.Raycast(mark.position, Vector3.down, out h, 3f)){
							chars.Add((Transform)Instantiate(chars_prefs[Random.Range(0, chars_prefs.Length)], h.point, mark.rotation));
							return;
						}
					}
				}
			}
		}

		for(int i = 0; i < chars.Count; i++){
			if(chars[i] == null){
				chars.RemoveAt(i);
				i--;
			}else if(Vector3.Distance(chars[i].position, Camera.main.transform.position) > dist){

				if(chars[i] != null)Destroy(chars[i].gameObject);
				chars.RemoveAt(i);
				i--;
			}
		}
	}

}
