/// <summary>
/// The HUD panel set that fits what the player is doing.
/// </summary>
public enum UIPanelState
{
    character,
    fight,
    inCar,
    missionAccept
}
