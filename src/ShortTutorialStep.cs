/*
 * Base for tutorial steps. It holds an action type, a message that goes through localization, and
 * the tutorial and UI references that subclasses use from Start on.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ShortTutorialStep : MonoBehaviour
{
    [SerializeField] public ShortTutorialStepActionType _actionType;
    [SerializeField] protected string _message = string.Empty;

    public ShortTutorial _tutorial
    { get; set; }
    public ShortTutorialUI _tutorialUI
    { get; set; }
}
