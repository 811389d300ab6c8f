/*
 * The bomb's countdown on the "CanvasSimonGame" window, shown as mm:ss on its own Text. BombDemining
 * sets it to the quest's remaining time, so it runs out together with the quest's timer; the quest
 * then fails and BombDemining closes the window and sets the bomb off. At zero it only stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerBomb : MonoBehaviour
{
    Text _text;
    float _time;

    private void Awake()
    {
        _text = GetComponent<Text>();
    }

    public void SetNewTime(float seconds)
    {
        _time = seconds;
        ShowTime();
    }

    void Update()
    {
        if (_time > 0f)
        {
            _time = Mathf.Max(0f, _time - Time.deltaTime);
            ShowTime();
        }
    }

    void ShowTime()
    {
        // Example: 75.4 seconds gives "01:15".
        int minutes = (int)(_time / 60);
        int seconds = (int)_time - minutes * 60;
        _text.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
