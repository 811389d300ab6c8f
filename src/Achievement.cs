/*
 * Describes one achievement loaded from XML. Its progress, level and reward-claimed flag are kept
 * in PlayerPrefs under keys built from its id, not in the serialized data. A non-repeated
 * achievement uses the fixed maxProgress, rewardedXP and rewardedGold fields. A repeated one
 * derives its target and rewards from currentLevel, either by indexing achLevels (MANUAL) or by
 * passing the matching mod fields to MathUtils.QuadFunc (FUNCTION). Unlocked compares stored
 * progress with that target.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class Achievement
{
    /// <summary>
    /// Chooses how nextProgress, nextGold and nextXP are found; in XML the values appear as the
    /// strings MANUAL and FUNCTION.
    /// </summary>
    public enum CalculatingMethod
    {
	    [XmlEnum("MANUAL")] MANUAL = 0,
	    [XmlEnum("FUNCTION")] FUNCTION = 1
    }
    
    public string id = "id";
    public string name = "name";
    public string description = "description";
    public int maxProgress = 1;
    public int rewardedXP;
    public int rewardedGold;
    public bool repeated = false;
	public CalculatingMethod calculatingMethod;

    public List<AchievementLevel> achLevels = new List<AchievementLevel>(1);

	/// <summary>
	/// Each group of five values is passed to MathUtils.QuadFunc together with currentLevel + 1,
	/// and only in FUNCTION mode.
	/// </summary>
	public int progressAMod = 1;
	public int progressBMod = 0;
	public int progressCMod = 0;
	public int progressZMod = 1;
	public int progressPow = 2;

	public int goldAMod = 1;
	public int goldBMod = 0;
	public int goldCMod = 0;
	public int goldZMod = 1;
	public int goldPow = 2;

	public int xpAMod = 1;
	public int xpBMod = 0;
	public int xpCMod = 0;
	public int xpZMod = 1;
	public int xpPow = 2;


    public string Description
    {
        get
        {
            return FormattedDescription(description);
        }
    }

    [XmlIgnoreAttribute]
    public int CurrentProgress
    {
        get
        {
            return PlayerPrefs.GetInt("AchProgress_" + id, 0);
        }
        private set
        {
            PlayerPrefs.SetInt("AchProgress_" + id, value);
        }
    }

    [XmlIgnoreAttribute]
    public bool rewardReceived
    {
        get
        {
            return PlayerPrefs.GetInt("AchReward_" + id, 0) == 0 ? false : true;
        }
        set
        {
            PlayerPrefs.SetInt("AchReward_" + id, value == false ? 0 : 1);
        }
    }

    [XmlIgnoreAttribute]
    public int MaxProgress
    {
        get
        {
            return (repeated)? nextProgress : maxProgress;
        }
    }

    public int RewardedXP
    {
        get
        {
            return (repeated) ? nextXP : rewardedXP;
        }
    }

    public int RewardedGold
    {
        get
        {
            return (repeated) ? nextGold : rewardedGold;
        }
    }

    public bool Unlocked
    {
        get
        {
        	// Progress is never reset on a level change, so a repeated achievement's stored count
        	// keeps growing. With targets 5 and 12, a count of 7 unlocks level 0, then stays
        	// locked after NextLevel until it reaches 12.
        	return CurrentProgress >= MaxProgress;
        }
    }

    public void AddProgress(int count)
    {
        CurrentProgress += count;
    }

    public void NextLevel()
    {
        currentLevel++;
    }

    [XmlIgnoreAttribute]
    public int currentLevel
    {
        get
        {
            return PlayerPrefs.GetInt("AchLevel_" + id, 0);
        }
        private set
        {
            PlayerPrefs.SetInt("AchLevel_" + id, value);
        }
    }

    [XmlIgnoreAttribute]
    public int nextProgress
    {
    	get
    	{
    		// In MANUAL mode currentLevel indexes achLevels directly. Once it reaches
    		// achLevels.Count (for example 3 with three entries), the value falls back to 0.
    		return (calculatingMethod == CalculatingMethod.MANUAL) ? (currentLevel < achLevels.Count) ? achLevels[currentLevel].progress : 0 :
    		MathUtils.QuadFunc(progressAMod, progressBMod, progressCMod, currentLevel + 1, progressZMod, progressPow);

		}
    }

    [XmlIgnoreAttribute]
    public int nextGold
    {
    	get
    	{
    		return (calculatingMethod == CalculatingMethod.MANUAL) ? (currentLevel < achLevels.Count) ? achLevels[currentLevel].gold : 0 :
    		MathUtils.QuadFunc(goldAMod, goldBMod, goldCMod, currentLevel + 1, goldZMod, goldPow);

		}
    }

    [XmlIgnoreAttribute]
    public int nextXP
    {
    	get
    	{
    		return (calculatingMethod == CalculatingMethod.MANUAL) ? (currentLevel < achLevels.Count) ? achLevels[currentLevel].xp : 0 :
    		MathUtils.QuadFunc(xpAMod, xpBMod, xpCMod, currentLevel + 1, xpZMod, xpPow);
    	}
    }

    /// <summary>
    /// Looks the text up through XLocalization first, then replaces the *progress placeholder with
    /// the current target, so "Win *progress games" with MaxProgress 10 reads "Win 10 games".
    /// </summary>
    private string FormattedDescription(string text)
    {
        string description = XLocalization.Get(text);

        if (description.Contains("*progress"))
        {
            description = description.Replace("*progress", MaxProgress.ToString());
        }

        return description;
    }

}
