/*
 * Holds only an Inspector-assigned reference to a target GameObject; no behaviour is defined here.
 */
using UnityEngine;

public class CloneComponents : MonoBehaviour {
	public GameObject goTarget;
}
