using UnityEngine;

/// <summary>
/// How a tutorial step sets off one HUD control: an arrow, a tap hint and an outline, each
/// optional, handed to ShortTutorialUI.AllotUIElement.
/// </summary>
[System.Serializable]
public class AllotmentSettings
{
    public bool useArrow;
    public float arrowZRotation;
    public bool useTap;
    public float tapZRotation;
    public bool useOutline;
    public Color outlineColor = Color.black;
    public int outlineRadius = 2;
    public bool animateOutline;
}
