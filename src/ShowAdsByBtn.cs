/*
 * Plays a rewarded video through AdsManager. The success callback adds 1000 money and deactivates
 * the button's parent object.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShowAdsByBtn : MonoBehaviour {

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Click);
    }

    void Click()
    {

        #region UnityAd
        AdsManager.Instance.ShowRewardedVideo(ADHandleReplaySuccess);
        #endregion

    }

    void ADHandleReplaySuccess()
    {
        CharParameters_Kostil.inst.Money += 1000;
        transform.parent.gameObject.SetActive(false);
    }

    void Update () {

	}
}
