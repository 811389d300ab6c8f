/*
 * A tutorial step that highlights the listed UI elements and ends once they have been clicked
 * pushCount times in total. Start adds CountUp to the onClick of each listed element whose type is
 * BUTTON. EndTutorialStep removes those listeners, clears the tutorial UI and moves the tutorial
 * on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

public class PushButtonsTutorialStep : ShortTutorialStep
{
    /// <summary>
    /// Counts clicks across all listed buttons together. With pushCount 2, one click on each of two
    /// buttons ends the step, and so do two clicks on one button.
    /// </summary>
    int currentPushCount = 0;
    [SerializeField] public List<UIElement> buttonsToPush = new List<UIElement>();
    [SerializeField] public AllotmentSettings[] allotmentSettings = new AllotmentSettings[0];
    public int pushCount = 1;
    public Vector2 UIMessageBoxPosition = Vector2.zero;

    protected virtual void Start()
    {
        _tutorialUI.SetMessage(_message);
        _tutorialUI.SetTextBarPosition(UIMessageBoxPosition.x, UIMessageBoxPosition.y);

        // allotmentSettings is indexed in parallel with buttonsToPush, so it needs at least as
        // many entries.
        for (int i = 0; i < buttonsToPush.Count; i++)
        {
            var uiButton = UIChanger.Instance.GetButtonByType(buttonsToPush[i]);

            _tutorialUI.AllotUIElement(uiButton,
                allotmentSettings[i].useArrow, allotmentSettings[i].arrowZRotation,
                allotmentSettings[i].useTap, allotmentSettings[i].tapZRotation,
                allotmentSettings[i].useOutline, allotmentSettings[i].outlineColor, allotmentSettings[i].outlineRadius, allotmentSettings[i].animateOutline);

            // Only elements of type BUTTON count toward pushCount; the others are only
            // highlighted.
            if (uiButton.type == UIElement.BUTTON)
            {
                uiButton.GetComponent<Button>().onClick.AddListener(CountUp);
            }
        }
    }

    protected virtual void CountUp()
    {
        currentPushCount++;

        if (currentPushCount >= pushCount)
        {
            EndTutorialStep();
        }
    }

    public virtual void EndTutorialStep()
    {
        _tutorialUI.ClearUI();
        for (int i = 0; i < buttonsToPush.Count; i++)
        {
            var uiButton = UIChanger.Instance.GetButtonByType(buttonsToPush[i]);
            if (uiButton.type == UIElement.BUTTON)
            {
                // The buttons come from UIChanger and remain after the step ends, so CountUp is
                // removed from them here.
                uiButton.GetComponent<Button>().onClick.RemoveListener(CountUp);
            }
        }
        _tutorial.NextStep();
    }
}
