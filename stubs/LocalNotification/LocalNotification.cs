// Stand-in for the Android local notifications plug-in's LocalNotification (global namespace):
// scheduling a notification is only logged.
using System;
using UnityEngine;

public static class LocalNotification
{
    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        Debug.Log("LocalNotification " + id + " in " + delay + ": " + title + " - " + message);
    }
}
