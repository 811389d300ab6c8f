/*
 * Declares a ranged weapon that adds nothing to the RangedWeapon behaviour.
 */
using UnityEngine;

public class Automatic : RangedWeapon
{
}
