/*
 * Counts Counter down once per second of unscaled time, so it keeps running while the game is
 * paused. Each remaining value is reported through onUpdateTimer. On reaching zero it fires
 * onTimerOff and destroys its own object. A starting Counter of 0 or less ends on the first tick.
 */
using UnityEngine;

public class TimerCounterInGame : MonoBehaviour
{

    public int Counter;

    public UnityEngine.Events.UnityEvent onTimerOff;

    public class EventUpdateTimer : UnityEngine.Events.UnityEvent<float> { }

    public EventUpdateTimer onUpdateTimer;

    float _lastTime;

    void Update()
    {
        _lastTime += Time.unscaledDeltaTime;
        
        if (_lastTime >= 1)
        {
            // The leftover fraction of a second is dropped rather than carried over.
            _lastTime = 0;
            Counter--;
            if (Counter <= 0)
            {
                onTimerOff.Invoke();
                enabled = false;
                Destroy(gameObject);
            }
            else
            {
                onUpdateTimer.Invoke(Counter);
            }
        }
    }

    /// <summary>
    /// This editor context-menu action fires both events without changing Counter or destroying the
    /// object.
    /// </summary>
    [ContextMenu("ResetTimer")]
    void ResetTimer()
    {
        onUpdateTimer.Invoke(0);
        onTimerOff.Invoke();        
    }

    /// <summary>
    /// Ends the countdown at once: it reports 0, fires onTimerOff, then destroys the object.
    /// </summary>
    public void DeactiveTimer()
    {
        Counter = 0;
        onUpdateTimer.Invoke(Counter);
        onTimerOff.Invoke();
        enabled = false;
        Destroy(gameObject);
    }
}
