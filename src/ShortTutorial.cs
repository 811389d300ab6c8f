/*
 * Plays a short tutorial: its steps, each on its own object, run one after another. A step is
 * given this tutorial and the overlay before its object is switched on, and calls NextStep when
 * the player has done what it asks. After the last step the overlay and the tutorial switch off,
 * and a later NextStep (a step's listener left on a button) does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShortTutorial : MonoBehaviour
{
    [SerializeField]
    List<ShortTutorialStep> _steps = new List<ShortTutorialStep>();
    [SerializeField]
    ShortTutorialUI _tutorialUI = null;

    int _currentStep = -1;

    void Awake()
    {
        // Steps start switched off, so none runs its Start before it is set up.
        foreach (var step in _steps)
            step.gameObject.SetActive(false);
    }

    void Start()
    {
        _tutorialUI.gameObject.SetActive(true);
        NextStep();
    }

    public void NextStep()
    {
        if (_currentStep >= _steps.Count)
            return;

        if (_currentStep >= 0)
            _steps[_currentStep].gameObject.SetActive(false);

        _currentStep++;
        if (_currentStep < _steps.Count)
        {
            ShortTutorialStep step = _steps[_currentStep];
            step._tutorial = this;
            step._tutorialUI = _tutorialUI;
            step.gameObject.SetActive(true);
        }
        else
        {
            _tutorialUI.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
