/*
 * Holds the ordered list of selectable main characters. Changing an entry's Enable through the
 * property raises the static onChangeCollection event for listeners such as the select button.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainCharactersCollectionBasedNPCAsset : MonoBehaviour {

	[System.Serializable]
    public class MainCharacter
	{
		public string nameInNPCAsset;

		[SerializeField]
		private bool _enable = true;

		public bool Enable
		{
			get {
				return _enable;
			} set {
				_enable = value;

				if (onChangeCollection != null)
					onChangeCollection();
			}
		}
	}

	public List<MainCharacter> _characters;

	public static event System.Action onChangeCollection;

	void Start () {
	
	}

	void Update () {
	
	}
}
