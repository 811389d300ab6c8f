/*
 * Static store for the achievement list and the player's XP, level and gold. LoadAchievements
 * reads achievements and the level curve from XML and must run before PlayerLevels holds real
 * thresholds; Save writes both back. XP, level and gold live in PlayerPrefs. AddProgress ties
 * these together: crossing an achievement's target raises OnUnlock and grants its XP through
 * AddXP, which may raise OnLevelUp one or more times.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Facebook.Unity;
using UnityEngine;

public class AchievementsManager {
    
    [XmlElement("Achievements")]
    public static List<Achievement> achs = new List<Achievement>();

    public delegate void UnlockHandler(Achievement ach);
    public static event UnlockHandler OnUnlock;

    public delegate void LevelUpHandler(int level);
    public static event LevelUpHandler OnLevelUp;

    private static string achXmlPath = "xml/ach";

    private static string levelsXmlPath = "xml/levels";
    public static PlayerLevelsInfo levelsInfo;

    /// <summary>
    /// Cumulative XP threshold per zero-based level; the display adds one, so index 0 is shown as
    /// level 1.
    /// </summary>
    public static int[] PlayerLevels = new int[99];

    public static Achievement GetAchievementByID(string id)
    {
        return achs.Find(x => x.id == id);
    }

    public static int CurrentXP
    {
        get
        {
            return PlayerPrefs.GetInt("PlayerXP", 0);
        }
        private set
        {
            PlayerPrefs.SetInt("PlayerXP", value);
            if (OnXPChanged != null)
                OnXPChanged();
        }
    }

    public static event System.Action OnXPChanged;
    public static event System.Action onGoldChanged;

    public static int CurrentGold
    {
        get { return PlayerPrefs.GetInt("PlayerGold", 0); }
        private set
        {
            PlayerPrefs.SetInt("PlayerGold", value);
            if (onGoldChanged != null)
                onGoldChanged();
        }
    }

    public static int CurrentLvl
    {
        get { return PlayerPrefs.GetInt("PlayerLevel", 0); }
        private set { PlayerPrefs.SetInt("PlayerLevel", value); }
    }
   
    public static int XPToNextLevel
    {
        get
        {
            // Below the last index this is the next level's threshold; at index 98 it stays at
            // PlayerLevels[98].
            return (((CurrentLvl < PlayerLevels.Length - 1)) ? PlayerLevels[CurrentLvl + 1] : PlayerLevels[CurrentLvl]);
        }
    }

    public static int CurrentXPFloor
    {
        get
        {
            return (CurrentLvl > 0 ? PlayerLevels[CurrentLvl] : 0);
        }
    }

    public static void AddXP(int count)
    {
        if (CurrentLvl < PlayerLevels.Length)
        {
            CurrentXP += count;
            // Example with thresholds 0, 100, 400, 900: at level 0 with 50 XP, adding 400 gives
            // 450. That passes 100 and then 400, so decrementing i reruns the single-pass loop.
            // The player ends at level 2 (shown as 3), with OnLevelUp raised twice.
            if (CurrentXP >= XPToNextLevel)
            {
                for (int i = 0; i < 1; i++)
                {
                    if (CurrentLvl < PlayerLevels.Length - 1)
                    {
                        CurrentLvl++;
                        if (OnLevelUp != null)
                            OnLevelUp(CurrentLvl);
                        if (FB.IsInitialized)
                            FB.LogAppEvent("fb_mobile_level_achieved: " + (CurrentLvl + 1).ToString() + " lvl.");

                        if (CurrentLvl < PlayerLevels.Length && CurrentXP >= XPToNextLevel)
                            i--;
                    }
                    else
                    {
                        // At the last level the XP is held at the final threshold.
                        CurrentXP = XPToNextLevel;
                    }
                }
            }
        }
    }

    public static void AddProgress(string id, int count)
    {
        var ach = GetAchievementByID(id);
        if (ach == null)
        {
            UnityEngine.Debug.Log("Achievement with given id not found.");
            return;
        }

        // Progress only counts while locked, so the unlock events and XP reward fire once, on the
        // call that crosses the target.
        if (!ach.Unlocked)
        {
            ach.AddProgress(count);
            if (ach.Unlocked)
            {
                MediatorUnityAnalytics.AchivmentSuccess(ach.name);
                if (OnUnlock != null)
                    OnUnlock(ach);
                AddXP(ach.RewardedXP);
                if (FB.IsInitialized) FB.LogAppEvent("AchievementObtained: " + ach.name + "[" + ach.id + "]");
            }
        }
    }

    public static void RemoveGold(int count)
    {
        // With too little gold the balance stays unchanged and nothing is reported.
        if (CurrentGold >= count)
        {
            CurrentGold -= count;
            if (FB.IsInitialized) FB.LogAppEvent("fb_mobile_spent_credits" + count.ToString() + " gold.");
        }
    }
    public static void AddGold(int count)
    {
        CurrentGold += count;
    }

    public static void AddAchievement()
    {
        achs.Add(new Achievement());
    }

    public static void DeleteAchievement( Achievement ach)
    {
        achs.Remove(ach);
    }

    public static void LoadAchievements()
    {
        XmlParse XmlFile = new XmlParse(achXmlPath);
        achs = XmlFile.Load<List<Achievement>>();

        XmlFile = new XmlParse(levelsXmlPath);
        levelsInfo = XmlFile.Load<PlayerLevelsInfo>();

        for (int i = 0; i < PlayerLevels.Length; i++)
        {
            // Threshold i is levelAMod * (i + levelZMod)^levelPow + levelBMod * i + levelCMod,
            // truncated. With A 100, Z 0, pow 2 and B, C 0, index 3 needs 900 XP.
            PlayerLevels[i] = (int)(levelsInfo.levelAMod * UnityEngine.Mathf.Pow(i + levelsInfo.levelZMod, levelsInfo.levelPow) + levelsInfo.levelBMod * i + levelsInfo.levelCMod);
        }
    }

    public static void Save()
    {
        XmlParse XmlFile = new XmlParse(achXmlPath);
        XmlFile.Save<List<Achievement>>(achs);

        XmlFile = new XmlParse(levelsXmlPath);
        XmlFile.Save<PlayerLevelsInfo>(levelsInfo);
    }

}
