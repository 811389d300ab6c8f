/*
 * Keeps this object at a fixed offset from the target on every physics step and turns it to face
 * the target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;

    private Vector3 offset;

    // Use this for initialization
    void Start()
    {
        // Captured once, so later changes to height or distance have no effect.
        offset = new Vector3(0f, height, distance);
    }

    void FixedUpdate()
    {
        if (!target)
        {
            return;
        }

        transform.position = target.position + offset;
        transform.LookAt(target);
    }
}
