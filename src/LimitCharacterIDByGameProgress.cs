/*
 * Enables the character at _characterID only while quest progress lies between _startEnebleQuest
 * and _endEnebleQuest, both inclusive. This is checked once at Start and again after every
 * successful quest completion.
 */
using UnityEngine;

public class LimitCharacterIDByGameProgress : MonoBehaviour {

	public MainCharactersCollectionBasedNPCAsset Characters;

    [SerializeField]
    private int _characterID = 1;

    [SerializeField]
    private int _startEnebleQuest = 3;
    [SerializeField]
    private int _endEnebleQuest = 5;

    private void Start()
    {
        GTAQuestSystem.OnQuestCompleted += OnProgressChange;

		OnProgressChange(true);
    }

    private void OnDestroy()
    {
		GTAQuestSystem.OnQuestCompleted -= OnProgressChange;
    }

	private void OnProgressChange(bool result)
	{
		if (Characters == null || result == false)
			return;
		
		int progress = GTAQuestSystem.inst.GetProgress();
		
		bool vol = false;
		
		if (progress >= _startEnebleQuest && progress <= _endEnebleQuest)
			vol = true;
		
		// Setting Enable raises onChangeCollection, so listeners refresh. For example, with bounds
		// 3 and 5, progress 6 disables the character.
		Characters._characters[_characterID].Enable = vol;

		Debug.Log (vol+"  "+_characterID);
	}
}
