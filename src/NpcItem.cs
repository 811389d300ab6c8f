using System;
using UnityEngine;

/// <summary>
/// Компонент npc.
/// </summary>
[Serializable]
public class NpcItem {
	/// <summary>
	/// тип npc.
	/// </summary>
	public NpcTypes.NpcType npcType;
	/// <summary>
	/// Префаб.
	/// </summary>
	public Transform npcPrefab;
}
