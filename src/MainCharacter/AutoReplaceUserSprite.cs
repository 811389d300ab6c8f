using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MainCharacter;
namespace MainCharacter{
/// <summary>
/// Swaps matching child Image sprites for the sprite of the selected character, and again each time
/// the selection changes.
/// </summary>
public class AutoReplaceUserSprite : MonoBehaviour {
	
	/// <summary>
	/// Либо укажите спрайты которые необходимо будет заменить в дочерних компонентах (необязательно)
	/// </summary>
	[Tooltip("Либо укажите спрайты которые необходимо будет заменить в дочерних компонентах (необязательно)")]
	public Sprite findUserSprite;

	/// <summary>
	/// Укажите имя спрайтов которые нужно заменить в дочерних компонентах (по умолчанию - user)
	/// </summary>
	[Header("Этот скрипт предназначен для автоматической", order = 0)]
	[Header("замены спрайтов в дочерних компонентах", order = 1)]
	[Header("в соответствии с выбранным персонажем", order = 2)]
	[Header("указанным в переменной selectedCharacterID", order = 3)]
	[Space(50f, order = 4)]
	[Tooltip("Укажите имя спрайтов которые нужно заменить в дочерних компонентах (по умолчанию - user)")]
	public string findUserSpriteName = "user";

	/// <summary>
	/// Заполните список спрайтов которыми будет заменятся выже указанный спрайт. Будет взят спрайт соответствующий выбранному персонажу номер которого указан в сохраняемой переменной selectedCharacterIDKey
	/// </summary>
	[Tooltip("Заполните список спрайтов которыми будет заменятся выже указанный спрайт. Будет взят спрайт соответствующий выбранному персонажу номер которого указан в сохраняемой переменной selectedCharacterIDKey")]
	[Space(20f)]
	public Sprite[] replaceBySprites;
	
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
		
		// A missing, negative or out-of-range character id leaves all sprites as they are.
		if (charId >= replaceBySprites.Length || charId < 0 || replaceBySprites[charId] == null)
			return;

		foreach(Image child in transform.GetComponentsInChildren<Image>(true)) {

			// With no reference sprite set, children are matched by the name of their base sprite;
			// otherwise by the name of their current override sprite.
			if (findUserSprite == null)
			{
				// Children with no override sprite are skipped, even when their base sprite name
				// matches.
				if (child.overrideSprite && child.sprite.name.Equals(findUserSpriteName))
				{
					child.overrideSprite = replaceBySprites[charId];
					changedComponents.Add(child);
				}
			} else
			{
				if (child.overrideSprite && child.overrideSprite.name.Equals(findUserSprite.name))
				{
					child.overrideSprite = replaceBySprites[charId];
					changedComponents.Add(child);
				}
			}
		}
		
		// Once replaced, an override no longer matches the search, so the remembered list is how
		// later character changes reach these images.
		foreach (Component com in changedComponents) {
			if (com != null)
				(com as Image).overrideSprite = replaceBySprites[charId];
		}
	}

	public void Refresh()
	{
		DoReplace();
	}
}

}
