/*
 * Every frame, in the editor as well, forces the image to cover its parent without distortion.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AspectRatioFitter))]
[RequireComponent(typeof(Image))]
[ExecuteInEditMode]
public class AutoStretchImage : MonoBehaviour
{
    AspectRatioFitter fitter;
    Image img;

    void Awake()
    {
        fitter = GetComponent<AspectRatioFitter>();
        img = GetComponent<Image>();
    }

    private void Update()
    {
        img.preserveAspect = true;

        fitter.aspectMode = AspectRatioFitter.AspectMode.EnvelopeParent;

        // Portrait screens use ratio 0.1 and landscape screens 2.0; EnvelopeParent then grows the
        // rect to cover the parent at that ratio.
        if (Screen.width < Screen.height)
            fitter.aspectRatio = 0.1f;
        else
            fitter.aspectRatio = 2.0f;
    }
}
