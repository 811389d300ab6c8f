/*
 * A melee weapon whose attack methods do nothing, so it deals no damage and consumes no stamina.
 */
using UnityEngine;
using System.Collections;

public class Fist : MeeleeWeapon
{
	public override void SingleAttack(float strength)
	{
	}

	public override void StartAttack(float strength)
	{
	}

	public override void StopAttack()
	{
	}

	public override IEnumerator Shooting(float strength)
	{
		yield break;
	}
}
