/*
 * Polls every half second, starting at once, and shows the contrAttackButton UI element while
 * ContrAttackTargets has any entry, hiding it otherwise.
 */
using UnityEngine;

public class AutoHideContrAttackBtn : MonoBehaviour
{
	void Start ()
    {
        InvokeRepeating("Work", 0f, 0.5f);
	}

    void Work()
    {
        if (ContrAttackTargetManager.ContrAttackTargets.Count > 0)
        {
            GTAUIManager.Instance.ShowUIElement(UIElement.contrAttackButton);
        }
        else
        {
            GTAUIManager.Instance.HideUIElement(UIElement.contrAttackButton);
        }
    }
}
