/*
 * Keeps a lifetime death counter as one integer in PlayerPrefs. Every method reads or writes that
 * stored value directly, so no cached copy can go stale.
 */
using UnityEngine;

public class DeadController {

	static string _nameCountDeadPrefs = "count_dead_for_game";

	public DeadController(){}
	/// <summary>
	/// Количество смертей игрока (считается с начала жизни игры у игрока). 
	/// </summary>
	public static int GetCountDead()
	{
		return PlayerPrefs.GetInt(_nameCountDeadPrefs, 0);
	}
	/// <summary>
	/// Добавляет одну смерть к количеству смертей игрока.
	/// </summary>
	public static void AddDead()
	{
		// This is a read-then-write: it fetches the stored count and saves that count plus one.
		SetCountDead(GetCountDead() + 1);
	}

	/// <summary>
	/// Устанавливает кол-во смертей игрока.
	/// </summary>
	public static void SetCountDead(int count)
	{
		PlayerPrefs.SetInt(_nameCountDeadPrefs, count);
	}
}
