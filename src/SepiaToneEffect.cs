/*
 * Passes each rendered camera frame through the material supplied by ImageEffectBase into the
 * destination target.
 */
using UnityEngine;

// Sepia Tone
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Sepia Tone")]
public class SepiaToneEffect : ImageEffectBase
{
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
