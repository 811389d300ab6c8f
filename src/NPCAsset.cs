using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Ассет npc (вариантов).
/// </summary>
public class NpcAsset : ScriptableObject {

	/// <summary>
	/// Событие возникающее после загрузки ассета.
	/// </summary>
	public static Action OnNPCAssetLoad;

	/// <summary>
	/// Resources.Load takes the name alone, so the path and extension constants are not used in
	/// loading.
	/// </summary>
	private const string NPCAssetPath = "Resources";

	private const string NPCAssetName = "NpcAsset";

	private const string NPCAssetExtension = ".asset";

	private static NpcAsset instance;	

	/// <summary>
	/// Список npc.
	/// </summary>
	public List<NpcItem> Npcs = new List<NpcItem>();
	
	/// <summary>
	/// Возвращает или задает синглтон данного ассета.
	/// </summary>
	public static NpcAsset Instance {
		// Loaded lazily from a Resources asset named NpcAsset; if none exists an empty instance is
		// created, so this never returns null.
		get {
			if (instance == null) {
				instance =Resources.Load<NpcAsset>(NPCAssetName);
				if (instance == null) {
					instance = CreateInstance<NpcAsset>();
				}

				// OnNPCAssetLoad fires once per creation of the instance, including an empty
				// fallback.
				if(OnNPCAssetLoad != null)
					OnNPCAssetLoad.Invoke();
			}
			return instance;
		}
	
	}
	/// <summary>
	/// Получает npc по имени.
	/// </summary>
	/// <returns>The exact npc.</returns>
	/// <param name="npcName">Npc name.</param>
	public Transform GetExactNpc(string npcName)
	{
		// Matches on prefab name; an entry with a null prefab would throw here.
		Transform[] npcTransform = Npcs.Where(npc => npc.npcPrefab.name.Equals(npcName)).Select(npc=>npc.npcPrefab).ToArray();
		if (npcTransform.Count() < 1) {
			Debug.LogError("There is no Npc with such name.");
			return null;
		}

		// With duplicate names the first in list order is returned, after an error is logged.
		if(npcTransform.Count()>1)
			Debug.LogError("There are too many Npcs with such name. Returning the first one.");

		return npcTransform[0];
	}

	/// <summary>
	/// Получает случайный npc.
	/// </summary>
	/// <returns>The random npc.</returns>
	/// <param name="requiredType">Required type.</param>
	public Transform GetRandomNpc(NpcTypes.NpcType requiredType = NpcTypes.NpcType.none)
	{
		Transform result;

		// none means any type; an empty list or an absent type throws instead of returning null.
		if (requiredType == NpcTypes.NpcType.none) {
			if (Npcs.Count < 1) {
				throw new Exception("There is no Npc.");
			}
			// Random.Range with integer arguments excludes the maximum, so the index stays in
			// range.
			result = Npcs[UnityEngine.Random.Range(0,Npcs.Count)].npcPrefab;
		} else {
			Transform[] npcItems = Npcs.Where(npc => npc.npcType.Equals(requiredType)).Select(npc=>npc.npcPrefab).ToArray();
			if (npcItems.Count() < 1) {
				throw new Exception("There is no Npc with such type.");
			}

			result = npcItems[UnityEngine.Random.Range(0,npcItems.Count())];
		}

		return result;
	}

	/// <summary>
	/// Получает тип npc.
	/// </summary>
	/// <returns>The NP ctype.</returns>
	/// <param name="gameObjectName">Game object name.</param>
	public NpcTypes.NpcType GetNPCType(string gameObjectName)
	{
		NpcItem curNpc = Npcs.Find (x => x.npcPrefab.name == gameObjectName);
		if (curNpc != null) {
			return curNpc.npcType;
		} else {
			return NpcTypes.NpcType.none;
		}
	}

	/// <summary>
	/// Добавление или замена npc.
	/// </summary>
	/// <param name="gameObject">Game object.</param>
	/// <param name="npcType">Npc type.</param>
	public void AddOrReplaceNPC(GameObject gameObject, NpcTypes.NpcType npcType = NpcTypes.NpcType.none)
	{


		// Entries whose prefab was deleted are removed first so the name lookup below doesn't hit
		// a null prefab.
		NpcItem[] nullNpcs = Npcs.FindAll (x => x.npcPrefab == null).ToArray ();
		if (nullNpcs.Length > 0) {
			foreach(NpcItem nullNpc  in nullNpcs) 
			{
				Npcs.Remove(nullNpc);
			}
		}

		// Matching is by object name: an existing entry with the same name is overwritten, type
		// included.
		NpcItem curNpc = Npcs.Find (x => x.npcPrefab.name == gameObject.name);

		if (curNpc != null) {
			curNpc.npcPrefab = gameObject.transform;
			curNpc.npcType = npcType;
		} else {
			curNpc = new NpcItem();
			curNpc.npcPrefab = gameObject.transform;
			curNpc.npcType = npcType;
			Npcs.Add(curNpc);
		}
	}

}
