using UnityEngine;
using UnityEngine.UI;

public class Balance : MonoBehaviour {

	public static int balance = 1000;

	private Text txt;

	// Use this for initialization
	void Start () {
		// Keeps the 1000 initializer when no value is saved.
		balance = PlayerPrefs.GetInt("balance", balance);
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
