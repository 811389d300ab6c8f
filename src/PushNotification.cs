/*
 * Bridges to an Android Java push-notification class through Unity's AndroidJavaClass and
 * AndroidJavaObject wrappers. Every call follows the same order: read the current activity from
 * UnityPlayer, get the Java singleton through its static instance method, pass it the activity
 * with setContext, then make the actual call. The constructor schedules a notification with the
 * given strings and delay in seconds. getSend and currentMessage query the Java object's state.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class PushNotification {

    public string[] strings;


    private AndroidJavaObject playerActivityContext;
    private AndroidJavaObject notificationObject;

    public PushNotification(string[] notstrings, int timeIntervalSeconds){

        

        // On any platform other than Android the constructor does nothing, and no Java objects are
        // stored.
        if(Application.platform == RuntimePlatform.Android){
            string[] notificationStrings = notstrings;
			// The using blocks release the Java class handles, while the activity and singleton
			// objects are kept in fields and replaced on each call.
			using(AndroidJavaClass jc  = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				playerActivityContext = jc.GetStatic<AndroidJavaObject>("currentActivity");
			}
			using (AndroidJavaClass jClass =
				new AndroidJavaClass("com.prilavo.pushnotifications.PushNotifications"))
			{
				if(jClass != null)
				{
                    notificationObject = (AndroidJavaObject)jClass.CallStatic<AndroidJavaObject>("instance");
                    notificationObject.Call("setContext",playerActivityContext);

                    notificationObject.Call("SendNotification",notificationStrings,timeIntervalSeconds);

				}
			}
        }

    }

    /// <summary>
    /// Unlike the constructor, this has no platform check, so it should only run on Android;
    /// currentMessage has the same requirement.
    /// </summary>
    public bool getSend()
    {
        bool result = false;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            playerActivityContext = jc.GetStatic<AndroidJavaObject> ("currentActivity");
        }

        using (AndroidJavaClass jClass = new AndroidJavaClass ("com.prilavo.pushnotifications.PushNotifications")) {
            if (jClass != null) {
                notificationObject = (AndroidJavaObject)jClass.CallStatic<AndroidJavaObject> ("instance");
                notificationObject.Call ("setContext", playerActivityContext);
                result = notificationObject.Call<bool>("getSend");

            }
        }
        return result;
    }
    public string currentMessage()
    {
        string result = String.Empty;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            playerActivityContext = jc.GetStatic<AndroidJavaObject> ("currentActivity");
        }

        using (AndroidJavaClass jClass = new AndroidJavaClass ("com.prilavo.pushnotifications.PushNotifications")) {
            if (jClass != null) {
                notificationObject = (AndroidJavaObject)jClass.CallStatic<AndroidJavaObject> ("instance");
                notificationObject.Call ("setContext", playerActivityContext);
                result = notificationObject.Call<string>("currentMessage");

            }
        }
        return result;
    }

}
