// Stand-in for the Unity engine's textures and sprites: Texture2D keeps its pixels, or the bytes it was
// loaded from with the size read from the PNG or JPEG header; RenderTexture and Graphics.Blit copy by
// nearest pixel.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }

        // The colour at a pixel, clamped to the edges.
        internal virtual Color Sample(int x, int y) { return Color.white; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        byte[] encoded;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = Math.Max(0, width); this.height = Math.Max(0, height);
        }

        // Pixels never set read as opaque white (an image loaded from bytes is not decoded).
        Color[] Pixels
        {
            get
            {
                if (pixels == null || pixels.Length != width * height)
                {
                    pixels = new Color[width * height];
                    for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
                }
                return pixels;
            }
        }

        internal override Color Sample(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            return Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        }
        public Color GetPixel(int x, int y) { return Sample(x, y); }
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Pixels[y * width + x] = color;
            encoded = null;
        }
        /// <summary>
        /// Unity's Apply uploads pixel changes to the GPU; here the body is empty, because
        /// SetPixel's writes are read back directly.
        /// </summary>
        public void Apply() { }

        // Copies from RenderTexture.active (what was blitted into it, scaled by nearest pixel).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    SetPixel(destX + x, destY + y, rt == null ? Color.black : rt.Sample(sx, sy));
                }
        }

        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !ReadImageSize(data, out w, out h)) return false;
            width = w; height = h; pixels = null;
            encoded = (byte[])data.Clone();
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // Unity encodes the texture's current pixels. Here, a texture loaded from PNG bytes
            // and not written to since gives back those same bytes.
            if (encoded != null && IsPng(encoded)) return (byte[])encoded.Clone();
            return Png.Encode(width, height, Pixels);
        }

        static bool IsPng(byte[] d) { return d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G'; }

        // The size in a PNG's IHDR or a JPEG's start-of-frame marker.
        static bool ReadImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (IsPng(d))
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return w > 0 && h > 0;
            }
            if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8) return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF) { i++; continue; }
                int marker = d[i + 1];
                if (marker == 0xFF) { i++; continue; }
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                int len = (d[i + 2] << 8) | d[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = (d[i + 5] << 8) | d[i + 6];
                    w = (d[i + 7] << 8) | d[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + len;
            }
            return false;
        }
    }

    // A plain PNG writer (RGBA, 8 bits, no filtering).
    static class Png
    {
        static uint[] crcTable;

        internal static byte[] Encode(int w, int h, Color[] px)
        {
            var raw = new byte[h * (1 + w * 4)];
            int o = 0;
            for (int row = h - 1; row >= 0; row--)
            {
                raw[o++] = 0;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = px[row * w + x];
                    raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)w); BigEndian(ihdr, 4, (uint)h);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (var b in data) crc = Crc(crc, b);
            var tail = new byte[4];
            BigEndian(tail, 0, crc ^ 0xFFFFFFFF);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte b)
        {
            if (crcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                crcTable = t;
            }
            return crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
        }
    }

    public class RenderTexture : Texture
    {
        internal Texture source;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Unity hands out textures from a pool, and ReleaseTemporary returns them for reuse. Here
        /// each call makes a new one, and release only drops its blit source.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null) temp.source = null; }

        internal override Color Sample(int x, int y)
        {
            if (source == null || width == 0 || height == 0) return Color.black;
            int sx = (int)((x + 0.5f) * source.width / width), sy = (int)((y + 0.5f) * source.height / height);
            return source.Sample(sx, sy);
        }
    }

    public class WebCamTexture : Texture
    {
        /// <summary>
        /// Unity's Play starts a camera that delivers frames. Here Play only sets isPlaying, so the
        /// texture stays 16 by 16 and every pixel samples as white.
        /// </summary>
        public WebCamTexture() { width = 16; height = 16; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Graphics
    {
        /// <summary>
        /// Unity copies the pixels at the time of the call. Here dest only keeps a reference to
        /// source, so a later read from dest shows source's pixels as they are then.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { if (dest != null) dest.source = source; }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Unity saves the screen to this file; this stub writes nothing.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException("texture");
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }
}
