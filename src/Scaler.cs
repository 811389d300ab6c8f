/*
 * Makes a UI element pulse by moving its uniform scale back and forth between minScale and
 * maxScale each frame, using real time.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scaler : MonoBehaviour
{
    
    private RectTransform rectTransform;
    /// <summary>
    /// The current direction of travel; its Inspector value picks which way the first pulse goes,
    /// and Update flips it at each end.
    /// </summary>
    [SerializeField] private TypeScaling typeScaling;

    [SerializeField] private float _speed = 0.18f;
    [SerializeField] private float maxScale = 1.05f;
    [SerializeField] private float minScale = 1.0f;

    private enum TypeScaling
    {
        Forward,
        Backward
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
        switch (typeScaling)
        {
            case TypeScaling.Backward:
                {
                    // MoveTowards changes each axis by at most _speed per second and stops exactly
                    // on the target. With the defaults, one half-cycle from 1.0 to 1.05 takes
                    // about 0.05 / 0.18 ≈ 0.28 s.
                    rectTransform.localScale = Vector3.MoveTowards(rectTransform.localScale, (minScale * Vector3.one), Time.unscaledDeltaTime * _speed);
                
                    // Only x is compared, since the target is the same on every axis.
                    if (rectTransform.localScale.x <= minScale)
                    {
                        typeScaling = TypeScaling.Forward;
                    }
                }
                break;
            case TypeScaling.Forward:
                {
                    rectTransform.localScale = Vector3.MoveTowards(rectTransform.localScale, (maxScale * Vector3.one), Time.unscaledDeltaTime * _speed);

                    if (rectTransform.localScale.x >= maxScale)
                    {
                        typeScaling = TypeScaling.Backward;
                    }
                }
                break;
        }

    }
}
