/*
 * Marks a HUD control so GTAUIManager, UIChanger and the short tutorials can find it by its type.
 */
using UnityEngine;

public class UIManagebleElement : MonoBehaviour
{
    public UIElement type;
}
