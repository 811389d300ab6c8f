/*
 * On Android, schedules three local notifications at delay, twice delay and three times delay
 * seconds, each using title and a random message from AppInfo's list. The last run time is stored
 * in PlayerPrefs as a string, and a run within delay seconds of it returns before scheduling or
 * saving.
 */
using System;
using UnityEngine;

public class Notifications : MonoBehaviour
{
    public int delay;
    public string title;
    public string[] strings;

    private void SetDate(DateTime dateTime)
    {
        PlayerPrefs.SetString("platform_notification_datetime", dateTime.ToString());
    }

    private DateTime GetDate()
    {
        // When nothing is stored, the default parses to the earliest DateTime, so the first launch
        // passes the check.
        return DateTime.Parse(PlayerPrefs.GetString("platform_notification_datetime", "01/01/0001 00:00:00"));
    }

    void Start()
    {
        // For example, with delay = 3600 and a last run 1800 seconds ago, 1800 <= 3600, so the
        // method returns early.
        if ((DateTime.Now - GetDate()).TotalSeconds <= delay)
        {
            Debug.Log("timeout system notification");
            return;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            LocalNotification.SendNotification(1, TimeSpan.FromSeconds(delay), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);
            LocalNotification.SendNotification(2, TimeSpan.FromSeconds(delay * 2), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);
            LocalNotification.SendNotification(3, TimeSpan.FromSeconds(delay * 3), title, AppInfo.Instance.notifications[UnityEngine.Random.Range(0, AppInfo.Instance.notifications.Length)]);
        }
        
        // The time is saved on every run that gets past the check, including runs on other
        // platforms.
        SetDate(DateTime.Now);
    }
}
