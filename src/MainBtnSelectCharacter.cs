/*
 * Drives the character-switch button, which is shown only when more than one character is enabled
 * and the current UI panel allows switching. The driving and fighting panels can each be excluded
 * by their flags. A click within one second of the previous one is ignored. Otherwise the click
 * cycles StaticParams to the next enabled character, or, when more than
 * _dontUseUiForMultiSelectLimit characters are enabled and a selection prefab is set, it
 * instantiates that prefab. Visibility is recomputed when the collection changes and when the
 * panel-based permission flips.
 */
using UnityEngine;
using UnityEngine.UI;
using MainCharacter;

public class MainBtnSelectCharacter : MonoBehaviour {

	[SerializeField]
	private MainCharactersCollectionBasedNPCAsset _characters;

	public MainCharactersCollectionBasedNPCAsset Characters {
		get {
			return _characters;
		} set {
			_characters = value;
		}
	}

	[SerializeField]
	private Transform _uiButton;

	[SerializeField]
	private Transform _UIForSelectCharacterPrefub;

	[SerializeField]
	private bool _activeInFightingMode;

	[SerializeField]
	private bool _activeInDrivingMode;

	[SerializeField]
	private int _dontUseUiForMultiSelectLimit = 2;

	private float _lastClickTime;
	
	private bool _characterAbilityToChange = true;

	void Start () {

		OnUpdateList ();

		MainCharactersCollectionBasedNPCAsset.onChangeCollection += OnUpdateList;
		((Button)_uiButton.GetComponent (typeof(Button))).onClick.AddListener (OnClick);
	}

	private void OnDestroy()
	{
		MainCharactersCollectionBasedNPCAsset.onChangeCollection -= OnUpdateList;
	}

	void OnUpdateList ()
	{
		Show (EnabledCharacterCount() > 1 && _characterAbilityToChange);
	}

	void Update () {
		if (PlayerState.Instance == null)
			return;

		bool vol = true;
				
		if (!_activeInDrivingMode && PlayerState.Instance.neededUIPanel == UIPanelState.inCar)
		{
			vol = false;
		} else if (!_activeInFightingMode && PlayerState.Instance.neededUIPanel == UIPanelState.fight)
		{
			vol = false;
		}
		
		// The refresh runs only when the permission actually changes, so the button is not toggled
		// again every frame.
		if (vol != _characterAbilityToChange)
		{
			_characterAbilityToChange = vol;
			
			OnUpdateList();
		}
	}

	void OnClick () {

		if (_lastClickTime > Time.time - 1f)
			return;
		
		_lastClickTime = Time.time;
		
		if (EnabledCharacterCount () < 2) {
			return;
		}

		// выбор из нескольких
		if (EnabledCharacterCount () <= _dontUseUiForMultiSelectLimit || _UIForSelectCharacterPrefub == null) {
			
			int selected = MainCharacter.StaticParams.GetCharID ();
			
			if (selected < 0)
				selected = 0;
			
			// The search starts after the current ID, skips the current one and wraps to 0. For
			// example, with 3 characters, selected 2 and only 0 enabled besides it, the target
			// wraps to 0 and is chosen. isRepeated limits the search to two passes, so the loop
			// ends even when nothing else is enabled.
			int target = selected + 1;

			if (target >= _characters._characters.Count) 
				target = 0;
			
			bool isRepeated = false;
			
			int i = target;
			while (i < _characters._characters.Count) {
				
				if (target != selected && _characters._characters [i].Enable == true) 
				{
					MainCharacter.StaticParams.SetCharID (target);
					break;
				}
				
				target++;
				i++;
				
				if (target >= _characters._characters.Count)
				{
					target = 0;
					i = 0;

					if (isRepeated)
						break;

					isRepeated = true;
				}
				
			}
		} else 
		{
			// включаем Ui  для выбора
			Instantiate(_UIForSelectCharacterPrefub);
		}
	}

	int EnabledCharacterCount()
	{
		int count = 0;
		
		if (_characters == null)
			return 0;

		foreach(MainCharactersCollectionBasedNPCAsset.MainCharacter character in _characters._characters)
		{
			if (character.Enable == true)
				count++;
		}
		
		return count;
	}

	void Show (bool vol)
	{
		if (_uiButton == null)
			return;
				
		_uiButton.gameObject.SetActive (vol);
	}
}
