/// <summary>
/// Kinds of TPCCommand that the user control sends to the character's current state.
/// </summary>
public enum TPCCommandType
{
    forward,
    up,
    strafe,
    turn,
    hit,
    jump
}
