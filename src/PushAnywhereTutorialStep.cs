/*
 * A tutorial step that shows its message, highlights the listed UI elements and moves the tutorial
 * on at the first left mouse press.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class PushAnywhereTutorialStep : ShortTutorialStep
{
    [SerializeField] public List<UIElement> buttonsToAllot = new List<UIElement>();
    [SerializeField] public AllotmentSettings[] allotmentSettings = new AllotmentSettings[0];
    public Vector2 UIMessageBoxPosition = Vector2.zero;

    protected virtual void Start()
    {
        _tutorialUI.SetMessage(_message);
        _tutorialUI.SetTextBarPosition(UIMessageBoxPosition.x, UIMessageBoxPosition.y);

        // allotmentSettings is read at the same index as buttonsToAllot, so it needs at least as
        // many entries.
        for (int i = 0; i < buttonsToAllot.Count; i++)
        {
            var uiButton = UIChanger.Instance.GetButtonByType(buttonsToAllot[i]);

            _tutorialUI.AllotUIElement(uiButton,
                allotmentSettings[i].useArrow, allotmentSettings[i].arrowZRotation,
                allotmentSettings[i].useTap, allotmentSettings[i].tapZRotation,
                allotmentSettings[i].useOutline, allotmentSettings[i].outlineColor, allotmentSettings[i].outlineRadius, allotmentSettings[i].animateOutline);
        }
    }

    protected virtual void Update()
    {
        // Any press ends the step, whether or not it lands on a highlighted element.
        if (Input.GetMouseButtonDown(0))
        {
            EndTutorialStep();
        }
    }

    public virtual void EndTutorialStep()
    {
        // The step's highlights and message are removed before the tutorial is told to go on.
        _tutorialUI.ClearUI();
        _tutorial.NextStep();
    }
}
