/*
 * Button handler that hides the magaz object's GameObject.
 */
using UnityEngine;

public class CloseMagazeBtn : MonoBehaviour {

    public Transform magaz;
	void Start () {

    }
    public void ClickBtn()
    {
        magaz.gameObject.SetActive(false);
    }
}
