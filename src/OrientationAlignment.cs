/*
 * Each frame, in the editor too, shows one panel for landscape and the other for portrait; a
 * square screen hides both.
 */
using UnityEngine;

[ExecuteInEditMode]
public class OrientationAlignment : MonoBehaviour
{

	public GameObject horizontalPanel;
	public GameObject verticalPanel;


	void Update ()
	{
		horizontalPanel.SetActive (Screen.height < Screen.width);
		verticalPanel.SetActive (Screen.height > Screen.width);
	}
}
