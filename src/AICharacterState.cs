/// <summary>
/// States of AICharacter's state machine; each maps to an AIBehaviour in ChangeState.
/// </summary>
public enum AICharacterState
{
    None,
    Neutral,
    Patrol,
    Follow,
    Attack,
    GetOutFromCar,
    Escape,
    DrivingCar
}
