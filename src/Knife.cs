/*
 * Declares a melee weapon that adds nothing to the MeeleeWeapon behaviour.
 */
using UnityEngine;

public class Knife : MeeleeWeapon
{
}
