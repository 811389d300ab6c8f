/*
 * Serializable pair of a level number and the XP value stored with it.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLevel
{
    public int levelID;
    public int XPToNextLevel;
}
