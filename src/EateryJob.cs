using UnityEngine;

/// <summary>
/// Marker component: FindObjectOfType locates it to reach the BaseQuest on the same object.
/// </summary>
public class EateryJob : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
