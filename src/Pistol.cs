using UnityEngine;

/// <summary>
/// Uses RangedWeapon's hitscan unchanged.
/// </summary>
public class Pistol : RangedWeapon
{
}
