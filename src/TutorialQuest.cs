/*
 * Runs the tutorial as an ordered list of TutorialPoints. Awake spawns the UI, destroys child
 * points that are not in the list, keeps only the first listed point active, and zeroes out the
 * foot-passenger generator after saving its limit. Points report through AddProgress. When
 * progress reaches 1, GoNext is scheduled after _stageDelay; it resets progress and switches to
 * the next point. After the last point, the final message is shown and Complete runs after
 * _completeDelay, which completes the parent BaseQuest and restores the generator limit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// <para> Квест обучения. </para>
/// </summary>
public class TutorialQuest : MonoBehaviour
{
    [SerializeField]
    private GameObject _TutorialUI;

    private GameObject _TutorialUIInstance;

    private int _currentStage;

    private float _progress;

    [SerializeField]
    private float _stageDelay;

    [SerializeField]
    private float _completeDelay;

    private int _passangersCount;

    private bool _finished;

    public enum TutorialStageType
    {
        other,
        lookAround,
        walkAround,
        takeGun,
        shoot,
        jump
    }

    [SerializeField]
    private List<TutorialPoint> _tutorialPoints = new List<TutorialPoint>();

    [SerializeField]
    private string _finalMessage = string.Empty;

    /// <summary>
    /// <para> Создает UI, удаляет точки обучения, не входящие в список, выключает все, кроме первой. </para>
    /// </summary>
    void Awake()
    {
        _TutorialUIInstance = Instantiate(_TutorialUI);

        var tps = GetComponentsInChildren<TutorialPoint>();

        foreach (var t in tps)
        {
            if (!_tutorialPoints.Contains(t))
            {
                Destroy(t.gameObject);
            }
        }

        for (int i = 0; i < _tutorialPoints.Count; i++)
        {
            if (i == 0)
            {
                _tutorialPoints[i].gameObject.SetActive(true);
            }
            else
            {
                _tutorialPoints[i].gameObject.SetActive(false);
            }
        }

        // The saved limit is written back in Complete; a FootPassangersGenerator must exist in the
        // scene.
        _passangersCount = FindObjectOfType<FootPassangersGenerator>().limit;
        FindObjectOfType<FootPassangersGenerator>().limit = -10;
    }

    /// <summary>
    /// <para> Переход к следующей точке обучения. </para>
    /// </summary>
    void GoNext()
    {
        // With 3 points, stages 0 and 1 advance normally, and reaching 1 at stage 2 finishes the
        // tutorial.
        if (_currentStage < _tutorialPoints.Count - 1)
        {
            _progress = 0;
            TutorialUI.Instance.SetProgress(_progress);

            // Unity's null check skips a point that was already destroyed.
            if (_tutorialPoints[_currentStage])
            {
                _tutorialPoints[_currentStage].gameObject.SetActive(false);
            }
            _tutorialPoints[_currentStage + 1].gameObject.SetActive(true);

            _currentStage++;
        }
        else
        {
            _finished = true;
            TutorialUI.Instance.SetMessage(_finalMessage);
            // Invoke and IsInvoking name methods by string, so renaming Complete or GoNext breaks
            // them without any compile error.
            Invoke("Complete", _completeDelay);
        }
    }

    /// <summary>
    /// <para> Добавляет прогресс в игре... При 100% происходит переход к следующей цели. </para>
    /// </summary>
    public void AddProgress(float amount)
    {
        _progress += amount;
        TutorialUI.Instance.SetProgress(_progress);

        // The IsInvoking guard stops a second GoNext from being queued while progress stays at 1
        // or more during the delay, and _finished blocks scheduling after the last stage. Progress
        // can keep rising past 1 in the meantime.
        if (_progress >= 1 && !_finished && !IsInvoking("GoNext"))
        {
            Invoke("GoNext", _stageDelay);
        }
    }

    /// <summary>
    /// <para> Завершение обучения. </para>
    /// </summary>
    void Complete()
    {
        GetComponentInParent<BaseQuest>().Completed(true);
        FindObjectOfType<FootPassangersGenerator>().limit = _passangersCount;
    }

    /// <summary>
    /// <para> Удаление окна обучения. </para>
    /// </summary>
    void OnDestroy()
    {
        // Removes the UI copy spawned in Awake, if it still exists.
        if (_TutorialUIInstance)
        {
            Destroy(_TutorialUIInstance);
        }
    }
}
