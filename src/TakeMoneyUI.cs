/*
 * Animates a gold counter panel whenever AchievementsManager reports a gold change. A change
 * slides the panel in with LeanTween and tweens the displayed amount from _currentMoney to the new
 * total over 2 s. When the display reaches the target, the panel slides back out after a 1 s
 * delay. The handler is subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakeMoneyUI : MonoBehaviour {
	[SerializeField] private GameObject _takedMoneyPanel;
	[SerializeField] private Text _moneyText;

	private bool _showPanel = false;
	private int _currentMoney = 0;
	private int _targetMoney = 0;
	private LTDescr _ltdescr;

	void Awake(){
		AchievementsManager.onGoldChanged += OnGoldChangeEvent;
	}

	void OnDestroy(){
		AchievementsManager.onGoldChanged -= OnGoldChangeEvent;
	}

	// Use this for initialization
	void Start () {
		_currentMoney = AchievementsManager.CurrentGold; 
		_targetMoney = _currentMoney;
		_moneyText.text = "" + _targetMoney;
	}


	private void OnGoldChangeEvent(){
		TakeNewMoney ();
	}


	private void TakeNewMoney(){
		_targetMoney = AchievementsManager.CurrentGold;
        if (_ltdescr != null) {
			_ltdescr.reset ();
		}
		// While the panel is already showing, only _targetMoney changes; the running chain picks
		// up the new value when ShowTakedMoney re-checks on completion.
		if (_currentMoney != _targetMoney)
			if (!_showPanel) {
				if (_takedMoneyPanel != null) {
					_ltdescr = null;
					_showPanel = true;
					// An x of -120 slides the panel in, and UpdateValueMoney later moves it to 185
					// to slide it out.
					LeanTween.moveX (_takedMoneyPanel.GetComponent<RectTransform>(), -120, 0.3f); 
					ShowTakedMoney ();
				}
			}
	}

	private void UpdateValueMoney(float updateValueMoney){
		// Rounding goes toward the start value, so the shown number reaches the target only at the
		// tween's end. For example, rising from 100 to 150, a value of 149.6 shows 149.
		_currentMoney = _currentMoney > _targetMoney ? Mathf.CeilToInt (updateValueMoney) : Mathf.FloorToInt (updateValueMoney);
		_moneyText.text = _currentMoney.ToString ();
		if (_currentMoney == _targetMoney) {
			if (_takedMoneyPanel != null) {
                _ltdescr = LeanTween.moveX (_takedMoneyPanel.GetComponent<RectTransform>(), 185, 0.3f);
				_ltdescr.setDelay (1f);
				_showPanel = false;
			}
		}
	}
	void ShowTakedMoney(){
		if (_currentMoney != _targetMoney) {
			// The tween chains itself through onComplete, so a target that moved during one 2 s
			// tween starts another tween from the value already reached.
			LeanTween.value(gameObject, UpdateValueMoney, _currentMoney, _targetMoney, 2f).onComplete = ShowTakedMoney;
		}
	}
}
