/*
 * Saves a screenshot with a numbered file name on the Backslash key or from the context menu, in
 * edit mode as well as in play.
 */
using System.IO;
using UnityEngine;

[ExecuteInEditMode]
public class TakeScreenshot : MonoBehaviour
{
    public int supersize = 4;

    private int screenshotIndex = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backslash))
        {
            Take();
        }
    }

    //делает скриншот
    [ContextMenu("Take screenshot")]
    public void Take()
    {

        // supersize multiplies the resolution, so 4 on a 1920x1080 screen gives 7680x4320; the
        // index moves on to the first number whose file does not exist yet.
        while (File.Exists("Screenshot_" + screenshotIndex + ".png"))
        {
            screenshotIndex++;
        }
        Application.CaptureScreenshot("Screenshot_" + screenshotIndex++ + ".png", supersize);

        Debug.Log("Screenshot saved: Screenshot_" + (screenshotIndex - 1));

    }
}
