/*
 * Drives the quest HUD from static GTAQuestSystem events. Start localises the messages, subscribes
 * the handlers and hides every button and text, and OnDestroy removes the same handlers. The
 * availability events show the main or sub quest button and record _subQuestMode, which
 * OnQuestStarted reads to pick the matching info button. Update refreshes the enemy count and
 * countdowns, toggles the wait button and hides the begin or ending text after a reading time.
 * Completion shows a notification, may show an interstitial, and on success shows the ending text
 * saved when the quest dialog was opened.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestUI : MonoBehaviour
{
	public Button questButton, infoButton, waitButton;
	public Text waitTimerText;
	[SerializeField] private Button _subQuestButton;
	[SerializeField] private Button _subInfoButton;
	public Text enemyText, timeText, doneText;

	/// <summary>
	/// True after a sub quest is offered and false after a main quest; it decides which info button
	/// OnQuestStarted shows.
	/// </summary>
	private bool _subQuestMode = false;

	/// <summary>
	/// sTamplate1 formats both "label : value" and "mm : ss", and sTamplate3 zero-pads a number to
	/// two digits.
	/// </summary>
	const string sTamplate1 = "{0} : {1}";
	const string sTamplate2 = "{0} : {1} : {2}";
	const string sTamplate3 = "00";

	/// <summary>
	/// Caches of the last shown values, so text is rebuilt only when a displayed number changes.
	/// The -1 starting values force the first refresh.
	/// </summary>
	private int _lastCurrentEnemes = 0;
	private int _lastMinuts = -1;
	private int _lastSeconds = -1;

    private int _lastMinuts2 = -1;
    private int _lastSeconds2 = -1;
    //Notifications
    string completeMsg = "Quest completed";
    string failedMsg = "Quest failed";
    string enemiesLeft = "Enemies left";
    string timeLeft = "Time left";

    private string _endingText = string.Empty;
    /// <summary>
    /// Characters read per second, used to set how long doneText stays visible. For example, a
    /// 35-character text stays 5 s.
    /// </summary>
    private const float _readingSpeed = 7f;

    private bool _disableDone = false;
    private float _lastTimeHidding = 0f;
    private float _hideTime = 1f;
    
    /// <summary>
    /// Passed as the bonus flag to the dialog opened by the quest button.
    /// </summary>
    public bool EnableIsBonus;

    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one exposed.
    /// </summary>
    public static QuestUI Inst;
    
    private bool _showNotificationQuestComplite = true;

    /// <summary>
    /// Counts completions that pass the quest-type filter; see CheckAllowAdverts.
    /// </summary>
    private int _countInterstitial = 0;

    public bool ShowNotificationQuestComplite
    {
        get{ return _showNotificationQuestComplite;}
        set{ _showNotificationQuestComplite = value;}
    }
    
	void Awake(){
		Inst = this;
	}

    void LocalizeStrings()
    {
        completeMsg = XLocalization.Get(completeMsg);
        failedMsg = XLocalization.Get(failedMsg);
        enemiesLeft = XLocalization.Get(enemiesLeft);
        timeLeft = XLocalization.Get(timeLeft);
    }
	// Use this for initialization
	void Start (){
        // Localisation runs before subscribing, so every later notification uses translated text.
        LocalizeStrings();
		GTAQuestSystem.OnQuestAvaibaile += OnQuestAvailable;
		GTAQuestSystem.OnSubQuestAvaibaile += OnSubQuestAvailable;
		GTAQuestSystem.OnSubQuestHide += OnSubQuestHide;

		GTAQuestSystem.OnQuestStarted += OnQuestStarted;
		GTAQuestSystem.OnQuestCompleted += OnQuestCompleted;


		questButton.gameObject.SetActive (false);
		infoButton.gameObject.SetActive (false);

		_subQuestButton.gameObject.SetActive (false);
		_subInfoButton.gameObject.SetActive (false);

		enemyText.gameObject.SetActive (false);
		timeText.gameObject.SetActive (false);
		doneText.gameObject.SetActive (false);
	}

	void OnDestroy(){
		GTAQuestSystem.OnQuestAvaibaile -= OnQuestAvailable;
		GTAQuestSystem.OnSubQuestAvaibaile -= OnSubQuestAvailable;
		GTAQuestSystem.OnSubQuestHide -= OnSubQuestHide;

		GTAQuestSystem.OnQuestStarted -= OnQuestStarted;
		GTAQuestSystem.OnQuestCompleted -= OnQuestCompleted;
	}

	void OnQuestAvailable(){
		_subQuestMode = false;

		questButton.gameObject.SetActive (true);
		if (GTAQuestSystem.curQuestIcon != null) {
			questButton.GetComponent<Image> ().sprite = GTAQuestSystem.curQuestIcon;
		}

		timeText.gameObject.SetActive (false);
		enemyText.gameObject.SetActive (false);
	}

	void OnSubQuestAvailable(){
		_subQuestMode = true;
		_subQuestButton.gameObject.SetActive (true);
		if (GTAQuestSystem.curQuestIcon != null) {
			_subQuestButton.GetComponent<Image> ().sprite = GTAQuestSystem.curQuestIcon;
		}
		timeText.gameObject.SetActive (false);
		enemyText.gameObject.SetActive (false);
	}

	void OnSubQuestHide(){
		_subQuestButton.gameObject.SetActive (false);
		_subInfoButton.gameObject.SetActive (false);
	}

	void Update(){
		// Hide timer: elapsed time accumulates while armed, and doneText is hidden once it reaches
		// _hideTime.
		if (_disableDone) {
			_lastTimeHidding += Time.deltaTime;
			if( _lastTimeHidding >= _hideTime){
				_disableDone = false;
				doneText.gameObject.SetActive (false);
			}
		}
		if (enemyText.gameObject.activeSelf) {
			// The count is polled every frame, but the string is rebuilt only when it differs from
			// the cached value.
			int curE = GTAQuestSystem.GetCountEnemies ();
			if (_lastCurrentEnemes != curE) {
				_lastCurrentEnemes = curE;
			    enemyText.text = string.Format (sTamplate1, enemiesLeft,curE.ToString());
			}
		}
		if (timeText.gameObject.activeSelf) {
            // TimeSpan.Minutes is the 0–59 minutes component. For example, 125 s shows "02 : 05",
            // while whole hours are not displayed.
            TimeSpan t = TimeSpan.FromSeconds(GTAQuestSystem.curQuestTime);
            bool needReload = false;
            if (_lastMinuts != t.Minutes) {
                _lastMinuts = t.Minutes;
                needReload = true;
            }
            else if (_lastSeconds != t.Seconds) {
                _lastSeconds = t.Seconds;
                needReload = true;
            }
            if (needReload) timeText.text = string.Format (sTamplate1, t.Minutes.ToString (sTamplate3), t.Seconds.ToString (sTamplate3));
		}

        // GTAQuestSystem.inst must exist on every frame. The wait button is shown only while the
        // timeout is positive, and SetActive runs only when that state changes.
        double time = GTAQuestSystem.inst.GetTimeOut();
        if (time <= 0 && waitButton.gameObject.activeSelf){
            waitButton.gameObject.SetActive(false);
        }
        else if (time > 0 && !waitButton.gameObject.activeSelf){
            waitButton.gameObject.SetActive(true);
        }

        // Uses its own caches, so the wait countdown and the quest countdown refresh
        // independently.
        if(waitTimerText.gameObject.activeSelf && time > 0) {
            TimeSpan t = TimeSpan.FromSeconds(time);
            bool needReload = false;
            if (_lastMinuts2 != t.Minutes) {
                _lastMinuts2 = t.Minutes;
                needReload = true;
            }
            else if (_lastSeconds2 != t.Seconds) {
                _lastSeconds2 = t.Seconds;
                needReload = true;
            }
            if (needReload) waitTimerText.text = string.Format(sTamplate1, t.Minutes.ToString(sTamplate3), t.Seconds.ToString(sTamplate3));
        }
	}

	void OnQuestStarted(){
		questButton.gameObject.SetActive (false); 
		_subQuestButton.gameObject.SetActive (false); 
		if (!_subQuestMode){
			infoButton.gameObject.SetActive (true);
		}
		else{
			_subInfoButton.gameObject.SetActive (true);
		}

		// The countdown and enemy count appear only if the quest starts with a time limit or with
		// enemies left.
		timeText.gameObject.SetActive (GTAQuestSystem.curQuestTime > 0);
		enemyText.gameObject.SetActive (GTAQuestSystem.GetCountEnemies() > 0);
	}

    /// <summary>
    /// Eatery and cinema quests, and quests carrying either job component, return false without
    /// counting. Every other call, including one with no current quest, advances the counter. Every
    /// third counted call returns true and resets it, so the pattern is false, false, true.
    /// </summary>
    public bool CheckAllowAdverts()
    {
        BaseQuest bq = GTAQuestSystem.inst.CurrentQuest;
        if (bq)
        {
            if (bq.questType == BaseQuest.QuestType.goto_eatery || bq.questType == BaseQuest.QuestType.goto_cinema)
            {
                return false;
            }
            if (bq.GetComponent<EateryJob>() || bq.GetComponent<CinimaJob>())
            {
                return false;
            }
        }

        _countInterstitial++;
        if (_countInterstitial < 3)
        {
            return false;
        }

        _countInterstitial = 0;
        return true;
    }

	void OnQuestCompleted(bool success){

        string s;
        if (success)
        {
            s = completeMsg;
        }
        else
        {
            s = failedMsg;
        }
        // ShowNotificationQuestComplite lets other code suppress this toast; the rest of the
        // completion handling still runs.
        if (_showNotificationQuestComplite)
        {
            UINotification.ShowNotification(GTAQuestSystem.curQuestIcon, s, 3, false, null, UINotificationParameters.TopSmall);
        }

		timeText.gameObject.SetActive (false);
		enemyText.gameObject.SetActive (false);
		infoButton.gameObject.SetActive (false);
		_subInfoButton.gameObject.SetActive (false);

        // CheckAllowAdverts runs first, so the counter advances even when no AdsManager exists.
        if (CheckAllowAdverts() && AdsManager.Instance)
        {
            if (GameMenu.Instance)
            {
                // Toggling the menu off and on makes Unity run its OnDisable and OnEnable before
                // the interstitial.
                GameMenu.Instance.gameObject.SetActive(false);
                GameMenu.Instance.gameObject.SetActive(true);
            }
            AdsManager.Instance.ShowInterstitial();
        }

		if (success == true) {
			ShowDoneText ();
		} 
	}

	public void QuestButton_OnClick(){
        MediatorUnityAnalytics.ClickButton("open_quest_panel");

		GTADialogWindow.Show (XLocalization.Get(GTAQuestSystem.curQuestName),
			XLocalization.Get(GTAQuestSystem.curQuestDescr),
			GTAQuestSystem.curGoldAd, 
			GTAQuestSystem.curXPAd, 
            EnableIsBonus,
			AcceptQuestButton_OnClick, DoubleBonusQuestButton_OnClick);

		// Saved here because ShowDoneText reads it when the quest completes.
		_endingText = GTAQuestSystem.curQuestEndingText;

	}

	/// <summary>
	/// Opens the same dialog for viewing only: the bonus is off, the accept callback only prints,
	/// and no second callback is given.
	/// </summary>
	public void InfoButton_OnClick(){
		GTADialogWindow.Show (XLocalization.Get(GTAQuestSystem.curQuestName), 
			XLocalization.Get(GTAQuestSystem.curQuestDescr),
			GTAQuestSystem.curGoldAd, 
			GTAQuestSystem.curXPAd,
            false,
			()=>{
				print ("info_button");
            }, null );
	}
	
	/// <summary>
	/// Starts the current quest without a dialog, saving the ending text just as
	/// QuestButton_OnClick does.
	/// </summary>
	public void AutoStartQuest(){
		_endingText = GTAQuestSystem.curQuestEndingText;
		AcceptQuestButton_OnClick ();
		
		
	}
    
	void AcceptQuestButton_OnClick(){
        MediatorUnityAnalytics.ClickButton("quest_accept");
        GTAQuestSystem.AcceptQuest ();
        ShowBeginText();
	}

	void DoubleBonusQuestButton_OnClick(){
        MediatorUnityAnalytics.ClickButton("quest_accept_double_quest");
        // The quest is accepted only inside the reward callback, so it starts with DoubleBonus set
        // only if AdsManager invokes that callback.
        AdsManager.Instance.ShowRewardedVideo (()=>{
			MediatorUnityAnalytics.ClickButton("RV_double_bonus");
            MediatorUnityAnalytics.ShowRewardedVideo();
            GTAQuestSystem.inst.DoubleBonus = true;
			GTAQuestSystem.AcceptQuest ();
			ShowBeginText();
		});
	}

	void DeclineQuestButton_OnClick(){
        MediatorUnityAnalytics.ClickButton("quest_decline");
        GTAQuestSystem.DeclineQuest ();
	}

	void ShowDoneText(){
		// Zeroing the timer restarts the hide countdown, so text that replaces an earlier message
		// still gets its full reading time. For example, 21 characters give 3 s.
		_lastTimeHidding = 0;
        _disableDone = false;
        doneText.gameObject.SetActive (true);
        doneText.text =  XLocalization.Get(_endingText);
        _hideTime = doneText.text.Length / _readingSpeed;
        _disableDone = true;
	}

	/// <summary>
	/// Same display and timing as ShowDoneText, but with the current quest's begin text.
	/// </summary>
	void ShowBeginText(){
        _lastTimeHidding = 0;
        _disableDone = false;

        doneText.gameObject.SetActive (true);
        doneText.text = XLocalization.Get(GTAQuestSystem.curQuestBeginText);
        _hideTime = doneText.text.Length / _readingSpeed;
        _disableDone = true;
	}
}
