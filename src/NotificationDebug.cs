/*
 * Test button handlers: the six layout methods each show the same "Test notification" with the
 * inspector-assigned icon and identical remaining arguments. They vary only the
 * UINotificationParameters preset, so top, middle and bottom placements can be compared in small
 * and big sizes. OpenShop just opens the shop through ShopUI.Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationDebug : MonoBehaviour
{

    public Sprite icon;

    public void TopSmall()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true,null, UINotificationParameters.TopSmall);
    }

    public void TopBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true,null, UINotificationParameters.TopBig);
    }

    public void MiddleSmall()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null,UINotificationParameters.MiddleSmall);
    }

    public void MiddleBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null,UINotificationParameters.MiddleBig);
    }

    public void BottomSmall()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null,UINotificationParameters.BottomSmall);
    }

    public void BottomBig()
    {
        UINotification.ShowNotification(icon, "Test notification", 0f, true, null,UINotificationParameters.BottomBig);
    }

    public void OpenShop()
    {
        ShopUI.Show();
    }

}
