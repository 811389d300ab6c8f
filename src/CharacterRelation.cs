using System;

/// <summary>
/// How one faction feels about another (FractionMap). AICharacter compares both values with zero
/// and with each other: positive fear makes it fight, negative fear makes it flee, and a bystander
/// sides with the faction it respects more. A struct, so a missing entry is a neutral 0/0 relation.
/// </summary>
[Serializable]
public struct CharacterRelation
{
    public float fear;
    public float respect;
}
