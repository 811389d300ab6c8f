// Stand-in for Unity's Texture2D pixel reads that UI callers make (an alpha hit test): data held, sampled for real.
using System;

namespace UnityEngine
{
    public partial class Texture2D
    {
        public int width, height;
        // Rows from the bottom; null for a texture that is not readable.
        public Color32[] pixels;

        public Color32[] GetPixels32()
        {
            if (pixels == null)
                throw new UnityException("Texture '" + name + "' is not readable.");
            return (Color32[])pixels.Clone();
        }

        // Bilinear sample at normalized (u, v), wrapping around the edges.
        public Color GetPixelBilinear(float u, float v)
        {
            GetPixels32();
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(At(x0, y0), At(x0 + 1, y0), fx), Color.Lerp(At(x0, y0 + 1), At(x0 + 1, y0 + 1), fx), fy);
        }

        Color At(int i, int j)
        {
            return pixels[((j % height) + height) % height * width + ((i % width) + width) % width];
        }
    }
}
