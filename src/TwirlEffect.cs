/*
 * Distorts each rendered frame by handing the angle, center and radius fields to
 * ImageEffects.RenderDistortion along with the inherited material.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Twirl")]
public class TwirlEffect : ImageEffectBase
{
    public Vector2 radius = new Vector2(0.3f, 0.3f);
    public float angle = 50F;
    public Vector2 center = new Vector2(0.5f, 0.5f);

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
    }
}
