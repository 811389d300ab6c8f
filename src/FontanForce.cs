/*
 * Acts as a fountain: it snaps to ground within 1 unit below on start.
 */
using UnityEngine;

public class FontanForce : MonoBehaviour {

	// Use this for initialization
	void Start () {
		 
		RaycastHit hit;
		if (Physics.Raycast (transform.position, Vector3.down, out hit, 1)) {
			transform.position = hit.point;
		}

	}
	
	// Update is called once per frame
	void FixedUpdate () {
		RaycastHit hit;
		// Every physics step, any rigidbody root within 2 units above gets an upward impulse of
		// 1000 at the hit point.
		if (Physics.Raycast (transform.position, Vector3.up, out hit, 2)) {
			if (hit.collider.transform.root.GetComponent<Rigidbody>()) {
				hit.collider.transform.root.GetComponent<Rigidbody>().AddForceAtPosition (Vector3.up * 1000,hit.point,ForceMode.Impulse);  	
			}
		}
	}
}
