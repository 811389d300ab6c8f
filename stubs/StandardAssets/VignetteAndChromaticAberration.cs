// Stand-in for Standard Assets' VignetteAndChromaticAberration camera effect: its strengths, held as values.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity;
        public float blur;
        public float chromaticAberration;
    }
}
