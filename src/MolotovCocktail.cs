using UnityEngine;

/// <summary>
/// Uses ThrowingWeapon unchanged.
/// </summary>
public class MolotovCocktail : ThrowingWeapon
{
}
