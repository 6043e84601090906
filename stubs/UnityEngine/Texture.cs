// Stand-in for Unity's engine: Texture, Texture2D (keeps its pixels, PNG through BigGustave) and Sprite.
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal Color32[] pixels = new Color32[0];
        public int width { get; protected set; }
        public int height { get; protected set; }

        int Wrap(int v, int size)
        {
            return ((v % size) + size) % size;
        }

        internal Color32 Pixel(int x, int y)
        {
            return pixels[Wrap(y, height) * width + Wrap(x, width)];
        }

        public Color32[] GetPixels32(int x, int y, int blockWidth, int blockHeight)
        {
            Color32[] block = new Color32[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    block[j * blockWidth + i] = Pixel(x + i, y + j);
            return block;
        }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Resize(width, height, format, mipmap);
        }

        public bool Resize(int width, int height)
        {
            return Resize(width, height, format, false);
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
            pixels = new Color32[width * height];
            if (format == TextureFormat.RGB24)
                SetPixels32(pixels);
            return true;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height)
                pixels[y * width + x] = Store(color);
        }

        Color32 Store(Color32 c)
        {
            if (format == TextureFormat.RGB24)
                c.a = 255;
            return c;
        }

        public Color[] GetPixels()
        {
            Color[] colors = new Color[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
                colors[i] = pixels[i];
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = Store(colors[i]);
        }

        public Color32[] GetPixels32()
        {
            return (Color32[])pixels.Clone();
        }

        public void SetPixels32(Color32[] colors)
        {
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = Store(colors[i]);
        }

        /// <summary>
        /// Empty, because pixel writes already take effect here, whereas Unity's Apply uploads the
        /// changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        // The screen is never drawn: what it shows is plain black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, Color.black);
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder png = PngBuilder.Create(width, height, format != TextureFormat.RGB24);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[y * width + x];
                    png.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
                }
            return png.Save();
        }

        public bool LoadImage(byte[] data)
        {
            Png png;
            try
            {
                // Only PNG data is decoded, whereas Unity's LoadImage also accepts JPG.
                png = Png.Open(data);
            }
            catch (System.Exception)
            {
                return false;
            }
            Resize(png.Width, png.Height, png.HasAlphaChannel ? TextureFormat.RGBA32 : TextureFormat.RGB24, false);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Pixel p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// Rect and pivot are dropped and the sprite keeps only its texture, unlike Unity's Sprite,
        /// which stores both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            return s;
        }
    }
}
