/*
 * OnClick toggles the magaz object and shows an interstitial ad whenever that makes it visible.
 */
using UnityEngine;

public class MagazBtn : MonoBehaviour {

    public Transform magaz;
	void Start () {
		
	}
    public void OnClick() {
        magaz.gameObject.SetActive(!magaz.gameObject.activeSelf);

        if (magaz.gameObject.activeSelf)
        {
            AdsManager.Instance.ShowInterstitial();
        }
    }
}
