/*
 * Turns what happens in the game into analytics events: button clicks, rewarded videos, scene
 * loads, deaths, quests, achievements, level-ups, purchases and cross-promotion clicks. Each call
 * sends one custom event named after it, with its values as parameters.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class MediatorUnityAnalytics
{
    public static void ClickButton(string id)
    {
        Send("click_button", "id", id);
    }

    public static void OfferRewardedVideo()
    {
        Send("offer_rewarded_video");
    }

    public static void ShowRewardedVideo()
    {
        Send("show_rewarded_video");
    }

    public static void LoadGameScene(int level, int gold)
    {
        Send("load_game_scene", "level", level, "gold", gold);
    }

    public static void PlayerDied(int level, int deathCount, int curQuest)
    {
        Send("player_died", "level", level, "death_count", deathCount, "quest", curQuest);
    }

    public static void QuestAccept(string questName)
    {
        Send("quest_accept", "quest", questName);
    }

    public static void QuestComplete(string questName)
    {
        Send("quest_complete", "quest", questName);
    }

    public static void QuestFailed(string questName)
    {
        Send("quest_failed", "quest", questName);
    }

    public static void AchivmentSuccess(string achievementName)
    {
        Send("achievement_success", "achievement", achievementName);
    }

    public static void LevelUp(int level)
    {
        Send("level_up", "level", level);
    }

    public static void BuyItem(string itemName)
    {
        Send("buy_item", "item", itemName);
    }

    public static void CrossPromoClickIcon(string appName)
    {
        Send("cross_promo_click_icon", "app", appName);
    }

    public static void OpenHotdog(int health, int stamina)
    {
        Send("open_hotdog", "health", health, "stamina", stamina);
    }

    public static void OpenIcecream(int health, int stamina)
    {
        Send("open_icecream", "health", health, "stamina", stamina);
    }

    /// <summary>
    /// Values come in name, value pairs.
    /// </summary>
    static void Send(string eventName, params object[] values)
    {
        var data = new Dictionary<string, object>();
        for (int i = 0; i + 1 < values.Length; i += 2)
            data[(string)values[i]] = values[i + 1];

        Analytics.CustomEvent(eventName, data);
    }
}
