using UnityEngine;

/// <summary>
/// One step of an event quest. Subclasses call OnEnd with the result, and the parent quest listens
/// on OnEndItem.
/// </summary>
public class EventQuestItem : MonoBehaviour {
  public delegate void OnEndItemDelegate(bool result);
  public event OnEndItemDelegate OnEndItem;

  /// <summary>
  /// событие= ссылка на родительскую базу квеста
  /// </summary>
  protected EventQuestBase _parrentBaseQuest;
  public EventQuestBase ParrentBaseQuest { get { return _parrentBaseQuest; } set { _parrentBaseQuest = value; } }
  /// <summary>
  /// текст при старте
  /// </summary>
  [SerializeField]
  protected string _startText = "Start text in event quest";
  public string StartText { get {return _startText;} }
  /// <summary>
  /// текст при завершении ключевыг о условия - например занутие точки
  /// </summary>
  [SerializeField]
  protected string _endingText = "Ending text in event quest";
  public string EndingText { get {return _endingText;}  }
  /// <summary>
  /// текст при провале нужного результата
  /// </summary>
  [SerializeField]
  protected string _failText = "Fail text in event quest";
  public string FailText { get {return _failText;} }
  // Use this for initialization
  void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Does nothing when no one is subscribed.
  /// </summary>
  protected void OnEnd(bool result) {
    if (OnEndItem != null) {
      OnEndItem(result);
    }
  }
}
