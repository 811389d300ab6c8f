/*
 * Serializable group of integer settings edited in the inspector; fields with initializers start
 * at those values and the rest start at zero.
 */
using UnityEngine;

[System.Serializable]
public class PlayerLevelsInfo
{

    public int levelCMod;
    public int levelZMod;
    public int goldCMod;
    public int goldZMod;

    public int levelAMod = 100;
    public int levelBMod = 500;
    public int levelExpA;
    public int levelPow = 2;
    public int goldAMod = 10;
    public int goldBMod = 50;
    public int goldPow = 2;

}
