/*
 * Rewrites XLocalize keys under this object to the key for the selected character whenever
 * StaticParams reports a change. On each run, children whose key still equals findUserLocKey are
 * switched to replaceByLockKey[charId] and remembered in changedComponents. They are remembered
 * because, once switched, their key no longer matches, so later runs reach them through the list
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;
using MainCharacter;
namespace MainCharacter{
public class AutoReplaceUserLocKey : MonoBehaviour {
	
	/// <summary>
	/// Укажите ключи которые нужно заменить в дочерних компонентах XLocalize
	/// </summary>
	[Header("Этот скрипт предназначен для автоматической", order = 0)]
	[Header("замены ключа локализации в дочерних компонентах", order = 1)]
	[Header("(XLocalize) в соответствии с выбранным персонажем", order = 2)]
	[Header("указанным в переменной selectedCharacterID", order = 3)]
	[Space(50f, order = 4)]
	[Tooltip("Укажите ключи которые нужно заменить в дочерних компонентах XLocalize")]
	public string findUserLocKey = "user";
	
	/// <summary>
	/// Заполните список ключей которыми будет заменятся выже указанный ключ. Будет взят ключ соответствующий выбранному персонажу номер которого указан в сохраняемой переменной selectedCharacterIDKey
	/// </summary>
	[Tooltip("Заполните список ключей которыми будет заменятся выже указанный ключ. Будет взят ключ соответствующий выбранному персонажу номер которого указан в сохраняемой переменной selectedCharacterIDKey")]
	[Space(20f)]
	public string[] replaceByLockKey;
	
	private int charId = -1;
	
	private List<Component> changedComponents = new List<Component>();
	
	void Start() {
		StaticParams.onCharChanged += DoReplace;
		DoReplace ();
	}
	
	void OnDestroy () {
		StaticParams.onCharChanged -= DoReplace;
	}
	
	void DoReplace() {
		
		charId = StaticParams.GetCharID ();
		
		// A negative ID (such as -1 before any selection), an ID past the array's end or a null
		// entry leaves all keys unchanged.
		if (charId >= replaceByLockKey.Length || charId < 0 || replaceByLockKey[charId] == null)
			return;
		
		foreach(XLocalize child in transform.GetComponentsInChildren<XLocalize>(true)) {
			if (child.Key.Equals(findUserLocKey)) {
				child.Key = replaceByLockKey[charId];
				child.LoadKey ();
				changedComponents.Add(child);
			}
		}

		foreach (Component com in changedComponents) {
			// Destroyed children compare equal to null in Unity and are skipped.
			if (com != null)
			{
				(com as XLocalize).Key = replaceByLockKey[charId];
				(com as XLocalize).LoadKey ();
			}
		}
		
	}

	public void Refresh()
	{
		DoReplace();
	}
}

}
