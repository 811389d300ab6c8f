// Stand-in for Standard Assets' ImageEffects helper (global namespace): the distortion only copies
// the frame with Graphics.Blit.
using UnityEngine;

public static class ImageEffects
{
    public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
    {
        Graphics.Blit(source, destination, material);
    }
}
