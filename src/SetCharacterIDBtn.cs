using UnityEngine;
using UnityEngine.UI;
using MainCharacter;

/// <summary>
/// Selects a fixed character when the Button on the same object is clicked; without a Button it
/// does nothing.
/// </summary>
public class SetCharacterIDBtn : MonoBehaviour {

	/// <summary>
	/// Указывает на ID выбранного персонажа. (по умолчанию всегда 0 - первый по списку данных персонаж)
	/// </summary>
	public int charID = 0;

	void Start () {
		if (GetComponent<Button>())
		{
			GetComponent<Button>().onClick.AddListener(Set);
		}
	}
	
	void Set () {
		StaticParams.SetCharID (charID);
	}
}
