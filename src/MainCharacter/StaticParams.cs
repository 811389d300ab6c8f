using UnityEngine;

namespace MainCharacter {
	/// <summary>
	/// The selected character id is stored in PlayerPrefs, so it persists between sessions.
	/// </summary>
	public class StaticParams
		{
			private const string selectedCharacterIDKey = "selectedCharacterID";
			
			public static event System.Action onCharChanged;
			
			/// <summary>
			/// Возвращает сохраняемое значение номера выбранного персонажа в соответствии с порядковым номером по списку
			/// </summary>
			/// <returns>Номер выбранного персонажа</returns>
			public static int GetCharID()
			{
				// -1 means no character has been selected yet.
				return PlayerPrefs.GetInt(selectedCharacterIDKey, -1);
			}
	
			/// <summary>
			/// Сохраняет выбранного персонажа в соответствии с его порядковым номером по списку
			/// </summary>
			/// <param name="i">Номер выбранного персонажа</param>
			public static void SetCharID(int i)
			{
				PlayerPrefs.SetInt(selectedCharacterIDKey, i);
				// Listeners run only after the new id is stored, so a GetCharID call inside a
				// handler sees it.
				if (onCharChanged != null) onCharChanged();
			}
		}
}
