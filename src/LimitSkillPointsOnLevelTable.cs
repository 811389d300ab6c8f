/*
 * Gates certain skill-point counts behind a minimum player level, and shows a localized notice
 * naming the required level when the player is below it.
 */
using UnityEngine;


public static class LimitSkillPointsOnLevelTable
{
    const string idMessage = "idSkillpointsLevelLimit";

    /// <summary>
    /// Returns true when blocked. The level is counted as CurrentLvl + 1, matching the level label:
    /// skillPoint 5 at CurrentLvl 3 gives 4, which is below 5, so the notice shows 5 and true is
    /// returned. Values other than 2, 5, 7 and 10 are never blocked.
    /// </summary>
    public static bool CheckLevel(int skillPoint)
    {
        int lvl = AchievementsManager.CurrentLvl + 1;
        if ( skillPoint == 2)
        {
            if (lvl >= 3) return false;
            ShowUIMessage(3);
            return true;
        }
        if (skillPoint == 5)
        {
            if (lvl >= 5) return false;
            ShowUIMessage(5);
            return true;
        }
        if (skillPoint == 7)
        {
            if (lvl >= 10) return false;
            ShowUIMessage(10);
            return true;
        }
        if (skillPoint == 10)
        {
            if (lvl >= 18) return false;
            ShowUIMessage(18);
            return true;
        }
        return false;
    }

    static void ShowUIMessage(int level)
    {      
        string msg = XLocalization.Get(idMessage);
        string obj = msg.Replace("X", level.ToString());

        UINotification.ShowNotification(null, obj, 3f, true, null, UINotificationParameters.TopSmall);

    }
}
