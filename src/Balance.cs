using UnityEngine;
using UnityEngine.UI;

public class Balance : MonoBehaviour {

	public static int balance = 1000;

	private Text txt;

	// Use this for initialization
	void Start () {
		// Defaults to 0 when no value is saved, which replaces the 1000 initializer.
		balance = PlayerPrefs.GetInt("balance");
		txt = GetComponent<Text>();
		InvokeRepeating("Work", 0, 0.5f);

	}

	/// <summary>
	/// Every 0.5 s this refreshes the label and saves the balance.
	/// </summary>
	void Work () {
		txt.text = "" + (balance);
		PlayerPrefs.SetInt("balance", balance);
	}
}
