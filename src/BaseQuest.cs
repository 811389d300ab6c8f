/*
 * A quest component that counts its time limit down each frame, reports the outcome and then
 * destroys its own game object. The outcome goes to an assigned QuestList, to GTAQuestSystem or to
 * OnEndBaseQuest subscribers. startTime holds a copy of the starting time and acts as the running
 * flag: Update ticks only while it is positive, PauseTimer zeroes it and ContinueTimer restores it
 * from _lastStartTime. On success, Completed also shows an ending comic panel and plays an ending
 * cutscene. Autostarting quests set DoubleBonus in Start.
 */
using CinemaDirector;
using UnityEngine;
using Object = UnityEngine.Object;

public class BaseQuest : MonoBehaviour
{
	public enum QuestType
	{
		none,
		complex,
		custom,
		taxi,
		kill_man,
		buy_item,
		racing,
		save_from_fire,
		goto_eatery,
		goto_cinema,
		hold_position,
		find_item,
		stop_car,
		steal_car,
		escape,
		burn,
		goto_point,
		talking,
		tutroial,
	    bomb_demining
	}

	public delegate void OnEndBaseQuestDelegate(bool result);

	public QuestType questType;

	public string name = "test";
	public string begin_text = "test";
	public string descr = "test";
	public string ending_text = "test";

	public float time = 100f;
	[SerializeField] private bool _AutostartQuest;
	[SerializeField] private float _startDelayTime = 5.0f;
	private QuestList _parentQuestList;

	[HideInInspector]
	public bool DoubleBonus;

	public int gold;
	public int xp;

	public Sprite icon;

	public Transform endingComix;
	public Cutscene endingCutscene;


	private float startTime;
	private float _lastStartTime;

	public bool AutostartQuest { get { return _AutostartQuest; } }
	public float StartDelayTime { get { return _startDelayTime; } }

	public event OnEndBaseQuestDelegate OnEndBaseQuest;

	private void Start()
	{
       
        // A quest whose time starts at 0 or below leaves startTime non-positive, so its countdown
        // never runs.
        startTime = this.time;
		if (AutostartQuest)
		{
			DoubleBonus = true;
		}
	}

	private void Update()
	{
		if (startTime > 0)
		{
			time -= Time.deltaTime;
			if (time < 0f)
			{
				// On timeout a failure goes to the QuestList if one was set, otherwise straight to
				// GTAQuestSystem with growProgress true, and OnEndBaseQuest is not raised.
				if (_parentQuestList != null)
				{
					_parentQuestList.QuestCompleted(false);
				}
				else
				{
					GTAQuestSystem.inst.QuestCompletedInter(false, true);
				}
				Destroy (gameObject);
			}
		}
	}

	public void SetParentQuestList(QuestList questList)
	{
		_parentQuestList = questList;
	}

	public void Completed(bool vol)
	{
		// A parent list takes precedence, and when one is set the OnEndBaseQuest subscribers are
		// not notified.
		if (_parentQuestList != null)
		{
			_parentQuestList.QuestCompleted(vol);
		}
		else if (OnEndBaseQuest != null)
		{
			OnEndBaseQuest(vol);
		}
		if (vol)
		{
			if (endingComix)
			{
				Transform t = Instantiate<Transform>(endingComix);
				t.SetParent(GameMenu.Instance.userPanel.transform);
				t.GetComponent<RectTransform>().localScale = Vector3.one;
				// Zero offsets on both corners size the comic to its anchors inside the user
				// panel.
				t.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                t.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            }
			if (this.endingCutscene != null)
			{
				CutsceneController.Instance.PlayCutscene(this.endingCutscene);
			}
		}
		Destroy (this.gameObject);
	}

	public void DecreasedTime(float deltaTime)
	{
		// Subtracts time directly and stores the current startTime, so a later ContinueTimer can
		// resume from it.
		time -= deltaTime;
		if (startTime > 0)
		{
			_lastStartTime = startTime;
		}
	}

	public void PauseTimer()
	{
		if (startTime > 0)
		{
			this._lastStartTime = startTime;
			startTime = 0f;
		}
	}

	public void ContinueTimer()
	{
		// _lastStartTime stays 0 until PauseTimer or DecreasedTime stores a value, so
		// ContinueTimer before either does nothing.
		if (_lastStartTime > 0)
		{
			startTime = _lastStartTime;
		}
	}
}
