/*
 * Replaces the object tagged "Player" with the main-character prefab for the stored character ID
 * whenever that ID changes. It keeps the old position and yaw, and re-targets enemies that were
 * attacking the old object. The prefab is found by counting only mainCharacter entries in
 * NpcAsset, so ID 1 is the second such entry, whatever other types lie between. Health and stamina
 * are saved in fields and written back by SetParams 0.2 seconds later.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using MainCharacter;
using System.Collections.Generic;
public class CharacterReplacer : MonoBehaviour {

    [SerializeField]
    private int _defaultCharacterID = -1;

	private float _rememberedHealth = -1;
    private float _rememberedStamin = -1;

	private void OnEnable()
	{
        // The inspector default is applied only when nothing has been stored yet, because
        // GetCharID returns -1 in that case.
        if (StaticParams.GetCharID() < 0 && _defaultCharacterID >= 0)
        {
            StaticParams.SetCharID(_defaultCharacterID);
        }

		StaticParams.onCharChanged += OnIDChange;
        OnIDChange();
	}

	private void OnDisable()
	{
		StaticParams.onCharChanged -= OnIDChange;
	}

	void OnIDChange()
	{
		int charId = StaticParams.GetCharID();
		
		if (charId < 0)
			return;
		
		Transform playerChar = null;
		Transform replacerChar = null;
		
		GameObject playerObject = GameObject.FindGameObjectWithTag ("Player");
		if (playerObject != null)
			playerChar = playerObject.transform;
		
		int j = 0;
		foreach(NpcItem npc in NpcAsset.Instance.Npcs)
		{
			if (npc.npcType == NpcTypes.NpcType.mainCharacter) {
				if (j == charId)
				{
					replacerChar = npc.npcPrefab;
					break;
				}
				j++;
			}
		}
		
		if (playerChar == null || replacerChar == null)
			return;

        if (playerChar.GetComponent<CharLife>())
        {
            _rememberedHealth = playerChar.GetComponent<CharLife>().CurrentHealth;
            _rememberedStamin = playerChar.GetComponent<GTAThirdPersonCharacter>().staminaParam;
        }

		Vector3 rememberedPosition = playerChar.position;
		Vector3 rememberedRotation = playerChar.eulerAngles;
		// Pitch and roll are cleared so the new character stands upright and keeps only the old
		// yaw.
		rememberedRotation.x = 0;
		rememberedRotation.z = 0;

		// отмечаем Персонажа на которого напали
		List<AICharacter> rememberedEnemies = new List<AICharacter> ();
		foreach (var character in FindObjectsOfType<AICharacter>())
		{
			if (character.AttackTarget == null)
				continue;

			if (character.AttackTarget == playerChar)
			{
				rememberedEnemies.Add(character);
			}
		}

		// Destroy takes effect at the end of the frame, so the lookup in the delayed SetParams can
		// no longer find the old object.
		Destroy (playerChar.gameObject);

		Transform newChar = Instantiate (replacerChar, rememberedPosition, Quaternion.Euler(rememberedRotation)) as Transform;

		// если был на него напали
		foreach (var character in rememberedEnemies)
		{
			character.Attack(newChar.transform);
		}
		
		Invoke ("SetParams", 0.2f);
	}

    void SetParams()
    {
        Transform playerChar = null;

		GameObject playerObject = GameObject.FindGameObjectWithTag ("Player");
		if (playerObject != null)
			playerChar = playerObject.transform;

		if (playerChar == null)
			return;

        // _rememberedHealth stays at -1 until a replaced player had CharLife, so values are
        // restored only after they were actually captured.
        if (playerChar.GetComponent<CharLife>() && _rememberedHealth >= 0)
        {
            playerChar.GetComponent<CharLife>().currentHealth = _rememberedHealth;
            playerChar.GetComponent<GTAThirdPersonCharacter>().staminaParam = _rememberedStamin;
        }
    }
}
