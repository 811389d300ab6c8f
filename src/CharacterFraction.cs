/// <summary>
/// A character's faction. FractionMap keeps one relation per pair and indexes it by these values,
/// so they run 0..n-1. The first value is every character's default: an ordinary citizen, whom
/// Enemy-faction criminals pick as victims.
/// </summary>
public enum CharacterFraction
{
    StandartNPC,
    Enemy
}
