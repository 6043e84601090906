// Stand-in for the community TextureScale helper: resizes a texture in place by bilinear filtering.
using UnityEngine;

/// <summary>
/// Resamples the texture in place, blending each new pixel from four source pixels at its
/// centre-aligned, edge-clamped position.
/// </summary>
public static class TextureScale
{
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        int width = tex.width;
        int height = tex.height;
        Color[] pixels = tex.GetPixels();
        Color[] newPixels = new Color[newWidth * newHeight];
        for (int y = 0; y < newHeight; y++)
        {
            float sy = Mathf.Clamp((y + 0.5f) * height / newHeight - 0.5f, 0, height - 1);
            int y0 = (int)sy;
            int y1 = Mathf.Min(y0 + 1, height - 1);
            for (int x = 0; x < newWidth; x++)
            {
                float sx = Mathf.Clamp((x + 0.5f) * width / newWidth - 0.5f, 0, width - 1);
                int x0 = (int)sx;
                int x1 = Mathf.Min(x0 + 1, width - 1);
                Color bottom = Color.Lerp(pixels[y0 * width + x0], pixels[y0 * width + x1], sx - x0);
                Color top = Color.Lerp(pixels[y1 * width + x0], pixels[y1 * width + x1], sx - x0);
                newPixels[y * newWidth + x] = Color.Lerp(bottom, top, sy - y0);
            }
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(newPixels);
        tex.Apply();
    }
}
