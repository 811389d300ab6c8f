using UnityEngine;

/// <summary>
/// Типы npc.
/// </summary>
public class NpcTypes : MonoBehaviour {
		/// <summary>
		/// The type of the NP.
		/// </summary>
		public enum NpcType
		{
			/// <summary>
			/// Нет
			/// </summary>
			none,
			/// <summary>
			/// основные персонажи
			/// </summary>
			mainCharacter,
			/// <summary>
			/// прохожие
			/// </summary>
			footPassangers,
			/// <summary>
			/// стрелки
			/// </summary>
			shooters,
			/// <summary>
			/// боссы
			/// </summary>
			bosses,
			/// <summary>
			/// преступники
			/// </summary>
			criminals,
			/// <summary>
			/// копы
			/// </summary>
			cops,
            /// <summary>
            /// странные
            /// </summary>
            strange,
            /// <summary>
            /// солдаты
            /// </summary>
            soldier
		};


	}
