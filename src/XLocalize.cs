/*
 * Puts the translation of Key into the Text on the same object at Awake, and again each time
 * XLocalization changes language.
 */
using UnityEngine;
using UnityEngine.UI;

public class XLocalize : MonoBehaviour
{
    public string Key;
    [HideInInspector]
    public string filePath;

    private void Awake()
    {
        LoadKey();
    }

    public void LoadKey()
    {
		if(GetComponent<Text>() != null)
		{
			GetComponent<Text>().text = XLocalization.Get(gameObject, Key);
		}
    }
}
