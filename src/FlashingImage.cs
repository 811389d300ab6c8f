/*
 * Makes every Image and Text under this object blink by pulsing its alpha between 0 and 1 on a
 * cosine, and puts their starting colors back when the component is disabled. Awake caches the
 * components and their colors in parallel arrays, and OnDisable restores them by the same index.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <para> Мигание картинки. </para>
/// </summary>
public class FlashingImage : MonoBehaviour
{
    Image[] _subImages = new Image[0];

    Text[] _subTexts = new Text[0];

    float _imageFlashingFrequency = 4.5f;

    float _time = 0f;

    Color[] _initialImageColors;

    Color[] _initialTextColors;

    void Awake()
    {
        _subImages = GetComponentsInChildren<Image>();

        _subTexts = GetComponentsInChildren<Text>();

        _initialImageColors = new Color[_subImages.Length];
        for (int i = 0; i < _subImages.Length; i++)
        {
            _initialImageColors[i] = _subImages[i].color;
        }

        _initialTextColors = new Color[_subTexts.Length];
        for (int i = 0; i < _subTexts.Length; i++)
        {
            _initialTextColors[i] = _subTexts[i].color;
        }
    }

    void FixedUpdate()
    {
        foreach (var subimage in _subImages)
        {
            // Alpha is .5 + cos(t·4.5)/2, so it starts at 1, reaches 0 at about 0.7 s, and repeats
            // every 2π/4.5 ≈ 1.4 s of fixed time, while RGB is left as it is.
            subimage.color = new Vector4(subimage.color.r, subimage.color.g, subimage.color.b, .5f + Mathf.Cos(_time * _imageFlashingFrequency) / 2f);
        }

        foreach (var subtext in _subTexts)
        {
            subtext.color = new Vector4(subtext.color.r, subtext.color.g, subtext.color.b, .5f + Mathf.Cos(_time * _imageFlashingFrequency) / 2f);
        }

        // _time only grows and is never reset, so re-enabling resumes the blink mid-cycle instead
        // of starting from full alpha.
        _time += Time.fixedDeltaTime;
    }

    void OnDisable()
    {
        for (int i = 0; i < _subImages.Length; i++)
        {
            _subImages[i].color = _initialImageColors[i];
        }

        for (int i = 0; i < _subTexts.Length; i++)
        {
            _subTexts[i].color = _initialTextColors[i];
        }
    }
}
