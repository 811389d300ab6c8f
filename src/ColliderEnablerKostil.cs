/*
 * Turns the collider found in Start back on every frame, undoing anything that disables it.
 */
using UnityEngine;

public class ColliderEnablerKostil : MonoBehaviour {

    Collider _collider;
    void Start ()
    {
        _collider = GetComponent<Collider>();
    }
	void Update ()
    {
        _collider.enabled = true;
	}
}
