using UnityEngine;

/// <summary>
/// Базовый класс для квестов по выживанию и т.п, где игроку назначаются различные действия
/// </summary>
public class EventQuestBase : MonoBehaviour {
  //events
  public delegate void OnEndQuestDelegate();
  /// <summary>
  /// Raised once, just before the quest object destroys itself, on success or failure.
  /// </summary>
  public event OnEndQuestDelegate OnEndQuest;

  //event types
  public enum EventQuestType {
    none,
    KillEnemy,
    type2,
    type3
  }
  //reference
  public EventQuestType questType;

  /// <summary>
  /// Список элементов в квесте
  /// </summary>
  [SerializeField]
  private EventQuestItem[] _eventQuestItemList;
  public EventQuestItem[] EventQuestItemList { get {return _eventQuestItemList;} set {_eventQuestItemList = value;} }
  private EventQuestItem _currentQuestItem;
  /// <summary>
  /// Начальное соо при обнаружении квеста
  /// </summary>
  [SerializeField]
  private string _textStart = "Start text";
  /// <summary>
  /// ТУТ не используется. ТОлько у элементов внутри (при их "выполнении" -  например - уничтоежение бомбы)
  /// </summary>
  [SerializeField]
  private string _textEnd = "End text";
  /// <summary>
  /// при уходе д/г или провала операции (по надобности)
  /// </summary>
  [SerializeField]
  private string _textFail = "Fail text";
  /// <summary>
  /// вознаграждение
  /// </summary>
  [SerializeField]
  private int _rewardGold = 100;
  [SerializeField]
  private int _rewardXP = 100;
  /// <summary>
  /// Где находится элемент
  /// </summary>
  private int _currentQuestItemNumber;
  /// <summary>
  /// Радус при его соблюдении - запускается фэйловая ветка квеста
  /// </summary>
  [SerializeField]
  private float _radiusForFail = 200;
  /// <summary>
  /// Игрок - находится т.к. мы вдали от него можем не успеть нужного результата
  /// </summary>
  private GameObject _player;
  // Use this for initialization
  void Start () {
    // Starts the first item, or ends with a reward right away if the list is empty.
    CureItemStartCheck();
  }
	
	void FixedUpdate () {
	  // A Player-tagged object must exist, or the distance check below throws.
	  if (_player == null) {
	    _player = GameObject.FindGameObjectWithTag("Player");
    }
    // Fails the quest when the player is farther than _radiusForFail, 200 units by default.
    if ((transform.position - _player.transform.position).magnitude > _radiusForFail) {
     CureItemEnd(false);
    }

	}

  private void CureItemStartCheck() {
    if (_currentQuestItemNumber < _eventQuestItemList.Length) {
      // Items are created one at a time at the quest position. The start text comes from the item
      // and is localized before display.
      _currentQuestItem = Instantiate(_eventQuestItemList[_currentQuestItemNumber], transform.position, transform.rotation) as EventQuestItem;
      // The handler is removed in CureItemEnd before the item is destroyed.
      _currentQuestItem.OnEndItem += CureItemEnd;
      _currentQuestItem.ParrentBaseQuest = this;
      //show UI
      _textStart = _currentQuestItem.StartText;
      string buf = XLocalization.Get(_textStart);
      if (EventQuestUI.Instance != null) {
        EventQuestUI.Instance.ShowTextUI(buf);
      }
      else {
        Debug.Log("Event Quest UI not found!");
      }
    }
    else {
      OnBaseEnd(true);
    }
  }

  /// <summary>
  /// Success advances to the next item; failure ends the whole quest without a reward.
  /// </summary>
  public void CureItemEnd(bool result) {
    _currentQuestItem.OnEndItem -= CureItemEnd;
    Destroy(_currentQuestItem.gameObject);
    if (result) {
      _currentQuestItemNumber++;
      CureItemStartCheck();
    }
    else {
      OnBaseEnd(result);
    }
  }

  /// <summary>
  /// Gold and XP are given only when every item succeeded.
  /// </summary>
  private void OnBaseEnd(bool completed) {
    if (completed) {
      //reward
      AchievementsManager.AddXP(_rewardXP);
      AchievementsManager.AddGold(_rewardGold);
    }
    if (OnEndQuest != null) {
      OnEndQuest();
    }
    Destroy(gameObject);
  }
}
