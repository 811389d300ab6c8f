/*
 * The screen of the older 2D interface: viewArea is the area it draws in, in screen pixels, and
 * worldViewArea the same area in world units through the main camera. scaleFactor is the screen
 * height over the height the layout was made for, which scales paddings given in pixels.
 */
using UnityEngine;

public class MApplication : MonoBehaviour
{
    public static MApplication instance;

    public float designHeight = 768f;

    public float scaleFactor = 1f;
    public Rect viewArea;
    public Rect worldViewArea;

    void Awake()
    {
        instance = this;

        viewArea = new Rect(0, 0, Screen.width, Screen.height);
        scaleFactor = viewArea.height / designHeight;

        Vector3 min = Camera.main.ScreenToWorldPoint(new Vector3(viewArea.xMin, viewArea.yMin, 0));
        Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(viewArea.xMax, viewArea.yMax, 0));
        worldViewArea = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
    }
}
