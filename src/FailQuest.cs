/*
 * Button handler that reports the first BaseQuest found in the scene as failed via
 * Completed(false); when none exists, the click does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FailQuest : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		GetComponent<Button>().onClick.AddListener(OnClick);     
	}
	
	public void OnClick () {
        BaseQuest ql = FindObjectOfType<BaseQuest>();
        if (ql)
        {
            ql.Completed(false);
        }
	}
}
