/*
 * Bundles the size, screen anchor and entry slide that UINotification.Setup applies to a new
 * panel, and offers six ready-made presets. Each preset getter builds a fresh object, so a caller
 * can change the one it gets without affecting later calls or other notifications.
 */
using UnityEngine;

public class UINotificationParameters
{
    public enum NotificationAchor // kuda privyazivaetsya uvedomlenie
    {
        TOP,
        MIDDLE,
        BOTTOM
    };

    public enum AnimationType // viehodit animciey
    {
        NONE,
        FROMTOP,
        FROMLEFT,
        FROMRIGHT,
        FROMBOTTOM,
        /// <summary>
        /// Setup treats ALPHA the same as NONE and applies no offset.
        /// </summary>
        ALPHA
    }

    public NotificationAchor anchoredTo;
    public AnimationType startAnim;
    /// <summary>
    /// Written straight to the panel's sizeDelta, so this is its width and height in the canvas's
    /// units.
    /// </summary>
    public Vector2 size;

    public UINotificationParameters(Vector2 size, NotificationAchor anchoredTo, AnimationType startAnim)
    {
        this.size = size;
        this.anchoredTo = anchoredTo;
        this.startAnim = startAnim;
    }

    /// <summary>
    /// Small presets are 400 by 100 and Big ones 400 by 200; the top and bottom presets slide in
    /// from their own edge, while the middle ones appear in place.
    /// </summary>
    public static UINotificationParameters TopSmall
    {
        get
        {
            return new UINotificationParameters(new Vector2(400f, 100f), NotificationAchor.TOP, AnimationType.FROMTOP);
        }
    }

    public static UINotificationParameters TopBig
    {
        get
        {
            return new UINotificationParameters(new Vector2(400f, 200f), NotificationAchor.TOP, AnimationType.FROMTOP);
        }
    }

    public static UINotificationParameters BottomSmall
    {
        get
        {
            return new UINotificationParameters(new Vector2(400f, 100f), NotificationAchor.BOTTOM, AnimationType.FROMBOTTOM);
        }
    }

    public static UINotificationParameters BottomBig
    {
        get
        {
            return new UINotificationParameters(new Vector2(400f, 200f), NotificationAchor.BOTTOM, AnimationType.FROMBOTTOM);
        }
    }

    public static UINotificationParameters MiddleSmall
    {
        get
        {
            return new UINotificationParameters(new Vector2(400f, 100f), NotificationAchor.MIDDLE, AnimationType.NONE);
        }
    }

    public static UINotificationParameters MiddleBig
    {
        get
        {
            return new UINotificationParameters(new Vector2(400f, 200f), NotificationAchor.MIDDLE, AnimationType.NONE);
        }
    }
}
