/*
 * Keeps AppInfo.Instance.Pause true for as long as this object is enabled, setting it again every
 * frame, and clears it on disable or destroy.
 */
using UnityEngine;

public class SetPause : MonoBehaviour
{
    void OnEnable()
    {
        AppInfo.Instance.Pause = true;
    }
    void Update()
    {
        AppInfo.Instance.Pause = true;
    }
    void OnDisable()
    {
        AppInfo.Instance.Pause = false;
    }
    void OnDestroy()
    {
        if (AppInfo.Instance)
        {
            AppInfo.Instance.Pause = false;
        }
    }
}
