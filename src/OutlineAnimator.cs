/*
 * Makes the NicerOutline beside it pulse: its distance swings between the set value and twice
 * that, on unscaled time so it also runs while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class OutlineAnimator : MonoBehaviour
{
    public float speed = 4f;

    NicerOutline outline;
    Vector2 distance;

    void Start()
    {
        outline = GetComponent<NicerOutline>();
        if (outline != null)
            distance = outline.effectDistance;
    }

    void Update()
    {
        if (outline != null)
            outline.effectDistance = distance * (1f + Mathf.Abs(Mathf.Sin(Time.unscaledTime * speed)));
    }
}
