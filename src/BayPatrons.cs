/*
 * Button handler that trades 100 balance for 100 patrons, and does nothing when the balance is
 * below 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class BayPatrons : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void OnClick () {
		if (Balance.balance < 100) {
			return;
		}
		Balance.balance -= 100;
		PatronsText.patronsCount += 100;
	}
}
