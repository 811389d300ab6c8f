/// <summary>
/// What the player does to finish a short tutorial step.
/// </summary>
public enum ShortTutorialStepActionType
{
    pushAnywhere,
    pushButtons
}
