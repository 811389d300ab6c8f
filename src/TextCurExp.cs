/*
 * Shows the current XP over the XP entry for the next level when enabled, with the index capped at
 * 98.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

public class TextCurExp : MonoBehaviour
{

    void Start()
    {
    }

	void OnEnable()
    {
        GetComponent<Text>().text = string.Empty + CharParameters_Kostil.inst.Expirence + "/" +
            AchievementsManager.PlayerLevels[Math.Min(1 + AchievementsManager.CurrentLvl, 98)];
    }
}
