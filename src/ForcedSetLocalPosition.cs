using UnityEngine;

/** Всегда принудительно устанавливает локальню позицию и локальный поворот начальной позции и начального поворота */
public class ForcedSetLocalPosition : MonoBehaviour {

    private Quaternion rot;
    private Vector3 pos = Vector3.zero;

    void Start ()
    {
        // The initial pose is captured once. A local position of exactly zero counts as not
        // captured, so it is read again.
        if (pos == Vector3.zero)
        {
            pos = transform.localPosition;
            rot = transform.localRotation;
        }
    }

    private void OnDisable()
    {
        // Calling Start again on disable re-reads the pose only while the stored position is still
        // zero.
        Start();
    }

    void FixedUpdate ()
    {
        // Resets the pose every physics step, overriding any other movement of the local
        // transform.
        transform.localPosition = pos;
        transform.localRotation = rot;
    }
}
