/*
 * Shows an mm:ss countdown on its own Text component, ticking down one whole second at a time. At
 * zero it disables itself and reports a failed quest to the first BaseQuest found. OnEnable and
 * ResetTime restore the starting value captured in Awake. DecreaseTime is a coroutine that
 * animates a time penalty in red, and StatusDoneCorutineTimer reads false while it runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimerCloseQuest : MonoBehaviour
{

    Text _text;
    float _lastTime;

    /// <summary>
    /// Captured as timeDefault in Awake, so changes made later by the countdown don't change the
    /// value that resets restore.
    /// </summary>
    public float timeInSeconds = 10f;
    private float timeDefault;

    bool _workingCorutine;

    public bool StatusDoneCorutineTimer
    {
        get
        {
            return isDoneTimer;
        }
    }

    bool isDoneTimer = true;

    private void Awake()
    {
        _text = GetComponent<Text>();
        timeDefault = timeInSeconds;
    }

    private void OnEnable()
    {
        _lastTime = 0f;
        _workingCorutine = false;
        timeInSeconds = timeDefault;
        // Example: 75 seconds gives minutes 1 and seconds 15, shown as "01:15".
        int minunts = (int)(timeInSeconds / 60);
        float seconds = timeInSeconds - minunts * 60;
        _text.text = string.Format("{0:00}:{1:00}", minunts, seconds);
    }

    void Update()
    {
        // Set true when the countdown hits zero; DecreaseTime clears it when it finishes.
        if (_workingCorutine)
        {
            _lastTime = 0;
            return;
        }
        _lastTime += Time.deltaTime;
        // Resetting to 0 instead of subtracting 1 drops the leftover fraction of each second.
        if (_lastTime >= 1f)
        {
            _lastTime = 0;
            timeInSeconds--;
            int minunts = (int)(timeInSeconds / 60);
            float seconds = timeInSeconds - minunts * 60;
            _text.text = string.Format("{0:00}:{1:00}", minunts, seconds);

            if (timeInSeconds <= 0)
            {
                enabled = false;
                _workingCorutine = true;
                CompleteQuest(false);
            }
        }

        void CompleteQuest(bool state)
        {
            BaseQuest quest = FindObjectOfType<BaseQuest>();
            if (quest)
            {
                quest.Completed(state);
            }
        }

    }

    /// <summary>
    /// Does not refresh the label, which shows the restored time at the next tick.
    /// </summary>
    public void ResetTime()
    {
        _lastTime = 0f;
        timeInSeconds = timeDefault;
    }

    /// <summary>
    /// Must be started with StartCoroutine. It moves at 10 seconds of timer per real second,
    /// clamped at 0. Example: from 30 with deltaTime 5, the end value is 25, reached in about 0.5
    /// s. The loop exits once within 0.1 of the end value.
    /// </summary>
    public IEnumerator DecreaseTime(float deltaTime)
    {
        isDoneTimer = false;
        float endValue = timeInSeconds - deltaTime;
        if (endValue < 0)
        {
            endValue = 0f;
        }

        Color lastColor = _text.color;
        _text.color = Color.red;

        while (Mathf.Abs(timeInSeconds - endValue) >= 0.1f)
        {
            timeInSeconds = Mathf.MoveTowards(timeInSeconds, endValue, Time.deltaTime * 10f);

            int minunts = (int)(timeInSeconds / 60);
            float seconds = timeInSeconds - minunts * 60;
            _text.text = string.Format("{0:00}:{1:00}", minunts, seconds);
            yield return new WaitForEndOfFrame();
        }

        _text.color = lastColor;
        _workingCorutine = false;
        isDoneTimer = true;
    }

}
