/*
 * What the HUD needs for the player right now: the panel set of the player's mode, which
 * GTAUIManager keeps in step with the panels it shows, and whether the car and pick-up buttons
 * apply, which CarDetecting sets every frame. One lives in each level scene.
 */
using UnityEngine;

public class PlayerState : MonoBehaviour
{
    public static PlayerState Instance;

    public UIPanelState neededUIPanel = UIPanelState.character;
    public bool isCarEnterBtnActive;
    public bool isPickUpObjectBtnActive;

    void Awake()
    {
        Instance = this;
    }
}
