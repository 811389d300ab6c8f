/*
 * Locks a skill panel's plus and minus buttons behind a countdown that grows with the skill-point
 * count, and shows the remaining time as minutes and seconds. The countdown runs in a separate
 * TimerCounterInGame object, which calls UpdateTime every second and DeActiveTimer at the end. If
 * this component is destroyed mid-count, the remaining seconds are stored under the game object's
 * name and restored on the next Awake.
 */
using UnityEngine;
using UnityEngine.UI;






public class LimitSkillPointsOnTimer : MonoBehaviour
{
    [SerializeField]
    float _a = 0.1f ;
    [SerializeField]
    float _q = 3f;
    [SerializeField]
    float _b = 5f;
    [SerializeField]
    float _c = 0;
    [SerializeField]
    int _maxSkillPoint = 10;

    [SerializeField]
    string isMessagelimitSkillPoint = "idMaxSkill";

    GameObject _plus;
    GameObject _minus;

    Text _textTime;

    const string sTamplateTime = "{0:00} : {1:00}";
    bool _isWorkingTimer;

    float _deleaySeconds;

    private void Awake()
    {
        _plus = transform.Find("ButtonPlus").gameObject;
        _minus = transform.Find("ButtonMinus").gameObject;
        _textTime = transform.Find("TextTime").GetComponent<Text>();
        // The saved key is deleted after restoring, so a stored countdown resumes once. If the
        // object is destroyed again while running, OnDestroy writes the key anew.
        if (PlayerPrefs.HasKey(gameObject.name + "_timer"))
        {
            int seconds = PlayerPrefs.GetInt(gameObject.name + "_timer");
            SetStateUITimeLimit(true);
            UpdateTime(seconds);

            // Both events are assigned right after AddComponent, before the counter's first
            // Update, which invokes them without a null check.
            var sCounter = new GameObject().AddComponent<TimerCounterInGame>();
            sCounter.Counter = seconds;
            sCounter.onTimerOff = new UnityEngine.Events.UnityEvent();
            sCounter.onTimerOff.AddListener(DeActiveTimer);
            sCounter.onUpdateTimer = new TimerCounterInGame.EventUpdateTimer();
            sCounter.onUpdateTimer.AddListener(UpdateTime);

            PlayerPrefs.DeleteKey(gameObject.name + "_timer");
        }
        else
        {
            SetStateUITimeLimit(false);
        }
    }

    private void OnDestroy()
    {
        if (_isWorkingTimer)
        {
            // _deleaySeconds holds the last value UpdateTime received, so this saves the remaining
            // whole seconds.
            PlayerPrefs.SetInt(gameObject.name + "_timer", (int)_deleaySeconds);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Splits the seconds into minutes and a remainder; 117 gives 1 and 57, shown as "01 : 57".
    /// </summary>
    void UpdateTime(float deleaySeconds)
    {
        _deleaySeconds = deleaySeconds;

        int m = (int)(deleaySeconds / 60);
        int sec = (int)deleaySeconds - (m * 60);
        _textTime.text = string.Format(sTamplateTime, m, sec);

    }

    /// <summary>
    /// true обозначает что есть предупреждение
    /// </summary>
    public bool CheckMaxiMalSkillPoints(int skillPoint)
    {
        if (skillPoint > _maxSkillPoint)
        {
            UINotification.ShowNotification(null, isMessagelimitSkillPoint, 3f, true, null,UINotificationParameters.TopSmall);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Above the maximum it returns false. At exactly the maximum it returns true without starting
    /// a countdown. Below it, it locks the buttons, starts a countdown of GetSeconds seconds and
    /// returns true.
    /// </summary>
    public bool ActiveTimer(int skillPoint)
    {
        if (skillPoint > _maxSkillPoint)
        {
            return false;
        }
        if(skillPoint == _maxSkillPoint)
        {
            return true;
        }

        SetStateUITimeLimit(true);
       
        int seconds = GetSeconds(skillPoint);
        UpdateTime(seconds);

        var sCounter = new GameObject().AddComponent<TimerCounterInGame>();
        sCounter.Counter = GetSeconds(skillPoint);
        sCounter.onTimerOff = new UnityEngine.Events.UnityEvent();
        sCounter.onTimerOff.AddListener(DeActiveTimer);
        sCounter.onUpdateTimer = new TimerCounterInGame.EventUpdateTimer();
        sCounter.onUpdateTimer.AddListener(UpdateTime);

        return true;
    }

    

    public void DeActiveTimer()
    {       
        SetStateUITimeLimit(false);
    }

    /// <summary>
    /// true hides both buttons and shows the time text, and false does the reverse. The flag also
    /// decides whether OnDestroy saves the countdown.
    /// </summary>
    void SetStateUITimeLimit(bool state)
    {
        _isWorkingTimer = state;
        _plus.SetActive(!state);
        _minus.SetActive(!state);
        _textTime.gameObject.SetActive(state);
    }

    /// <summary>
    /// Uses the same shape as the purchase price with other defaults, 0.1 times x cubed plus 5
    /// times x, truncated. So 5 points give 12.5 + 25 = 37 seconds.
    /// </summary>
    int GetSeconds(int x)
    {
        float fX = x;
        return (int)(_a * Mathf.Pow(fX, _q) + _b * fX + _c);
    }
}
