/*
 * Scrolls a ScrollRect's content from top to bottom in an endless loop using LeanTween.
 */
using UnityEngine;

using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class AutoScrollRect : MonoBehaviour
{
    ScrollRect rect;
    public float scrollSpeed;

    private float childSize;
    private float selfSize;

    // Use this for initialization
    void Start()
    {
        rect = GetComponent<ScrollRect>();

        childSize = LayoutUtility.GetPreferredHeight(rect.content);
        selfSize = GetComponent<RectTransform>().rect.size.y;

        LeanTween.init();

        // The duration is content height over view height, divided by scrollSpeed. Each loop
        // restarts at the top and ignores time scale, so it keeps running at a zero time scale.
        LeanTween.value(gameObject, UpdateScrollRect, 1, 0, childSize / selfSize / scrollSpeed).setDelay(0.5f).setLoopClamp().setEase(LeanTweenType.linear).setIgnoreTimeScale(true).setIgnoreTimeScale(true);

    }

    void UpdateScrollRect(float val)
    {
        rect.verticalNormalizedPosition = val;
    }
}
