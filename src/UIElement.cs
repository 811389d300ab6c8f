/// <summary>
/// Names the HUD controls that other code finds through GTAUIManager and UIChanger.
/// </summary>
public enum UIElement
{
    BUTTON,
    contrAttackButton,
    energy,
    aids
}
