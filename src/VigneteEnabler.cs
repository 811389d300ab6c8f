/*
 * Fades the camera's vignette, blur and chromatic aberration in while FightningController has
 * enemies, and out to zero otherwise. The values found on Awake are the full-strength targets.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class VigneteEnabler : MonoBehaviour
{


    VignetteAndChromaticAberration _vignette;
    [SerializeField] float _lerpSpeed = 1;

    float _intensity;
    float _chromaticAberration;
    float _blur;

    void Awake()
    {
        _vignette = GetComponent<VignetteAndChromaticAberration>();

        // These values are captured once, so later edits to the effect's settings are overwritten
        // by the fade.
        _intensity = _vignette.intensity;
        _blur = _vignette.blur;
        _chromaticAberration = _vignette.chromaticAberration;
    }

    void Update()
    {
        if (FightningController.Instance.Enemies.Count > 0)
        {
            // MoveTowards changes the value at a steady rate and stops at the target: with speed
            // 1, intensity goes from 0 to 0.4 in 0.4 seconds.
            _vignette.intensity = Mathf.MoveTowards(_vignette.intensity, _intensity, _lerpSpeed * Time.deltaTime);
            _vignette.blur = Mathf.MoveTowards(_vignette.blur, _blur, _lerpSpeed * Time.deltaTime);
            _vignette.chromaticAberration = Mathf.MoveTowards(_vignette.chromaticAberration, _chromaticAberration, _lerpSpeed * Time.deltaTime);
        }
        else
        {
            _vignette.intensity = Mathf.MoveTowards(_vignette.intensity, 0, _lerpSpeed * Time.deltaTime);
            _vignette.blur = Mathf.MoveTowards(_vignette.blur, 0, _lerpSpeed * Time.deltaTime);
            _vignette.chromaticAberration = Mathf.MoveTowards(_vignette.chromaticAberration, 0, _lerpSpeed * Time.deltaTime);
        }
    }
}
