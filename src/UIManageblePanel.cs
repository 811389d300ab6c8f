/*
 * Marks a panel that GTAUIManager shows while its UIType equals panelState and hides otherwise.
 */
using UnityEngine;

public class UIManageblePanel : MonoBehaviour
{
    public UIPanelState panelState;
}
