// Stand-in for Android.Graphics (Color, PorterDuff.Mode, Bitmap, BitmapFactory) and Android.Graphics.Drawables
// (Mono.Android). A Bitmap knows its size and the encoded image it came from; decoding reads PNG/JPEG/GIF headers only.
// Compress writes the source image as it is when unchanged, else a plain PNG of the bitmap's size.
using System;
using System.IO;
using System.IO.Compression;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(255, r, g, b) { }
        public Color(int a, int r, int g, int b) { argb = (a << 24) | ((r & 255) << 16) | ((g & 255) << 8) | (b & 255); }
        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;
        public int ToArgb() => argb;
        public static Color Argb(int a, int r, int g, int b) => new Color(a, r, g, b);
        public static Color Rgb(int r, int g, int b) => new Color(r, g, b);
        public static explicit operator int(Color c) => c.argb;
        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF00FF00));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color ForestGreen => new Color(unchecked((int)0xFF228B22));
        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            readonly string name;
            Mode(string name) { this.name = name; }
            public static Mode Clear { get; } = new Mode("CLEAR");
            public static Mode Src { get; } = new Mode("SRC");
            public static Mode Dst { get; } = new Mode("DST");
            public static Mode SrcOver { get; } = new Mode("SRC_OVER");
            public static Mode SrcIn { get; } = new Mode("SRC_IN");
            public static Mode SrcAtop { get; } = new Mode("SRC_ATOP");
            public static Mode Multiply { get; } = new Mode("MULTIPLY");
            public override string ToString() => name;
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, byte[] encoded, string format)
        {
            Width = width; Height = height; Encoded = encoded; Format = format;
        }

        public int Width { get; }
        public int Height { get; }
        internal byte[] Encoded { get; }
        internal string Format { get; }
        public bool IsRecycled { get; private set; }

        /// <summary>
        /// Only marks the bitmap as recycled, which later scale and compress calls reject;
        /// Android's Recycle also frees the pixel memory.
        /// </summary>
        public void Recycle() => IsRecycled = true;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (src == null) throw new ArgumentNullException(nameof(src));
            if (src.IsRecycled) throw new Java.Lang.IllegalStateException("Can't call createScaledBitmap on a recycled bitmap");
            if (dstWidth <= 0 || dstHeight <= 0) throw new Java.Lang.IllegalArgumentException("width and height must be > 0");
            // No pixels are scaled here, and the filter argument is ignored. A bitmap of a new
            // size keeps no encoded image, so compressing it later writes a plain grey PNG,
            // whereas Android resamples the source pixels.
            bool same = dstWidth == src.Width && dstHeight == src.Height;
            return new Bitmap(dstWidth, dstHeight, same ? src.Encoded : null, same ? src.Format : null);
        }

        /// <summary>
        /// The quality argument is ignored and nothing is re-encoded. When the requested format
        /// matches the source, its original bytes are copied; otherwise a grey PNG is written even
        /// if Jpeg or Webp was asked for. Android encodes the pixels in the requested format at
        /// that quality.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (IsRecycled) throw new Java.Lang.IllegalStateException("Can't compress a recycled bitmap");
            if (Encoded != null && (Format == format.Name || format == CompressFormat.Png && Format == "PNG"))
                stream.Write(Encoded, 0, Encoded.Length);
            else
                Png.WritePlain(stream, Width, Height);
            return true;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            CompressFormat(string name) { Name = name; }
            internal string Name { get; }
            public static CompressFormat Png { get; } = new CompressFormat("PNG");
            public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG");
            public static CompressFormat Webp { get; } = new CompressFormat("WEBP");
            public override string ToString() => Name;
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InPurgeable { get; set; }
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        /// <summary>The image file's bitmap, or null when it is missing or not a PNG, JPEG or GIF.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (pathName == null || !File.Exists(pathName)) return null;
            var bytes = File.ReadAllBytes(pathName);
            if (!ImageHeader.TryRead(bytes, out var w, out var h, out var fmt)) return null;
            // InSampleSize is ignored, so the bitmap always has the file's full size; Android with
            // InSampleSize 2 decodes a bitmap half as wide and tall.
            if (opts != null) { opts.OutWidth = w; opts.OutHeight = h; if (opts.InJustDecodeBounds) return null; }
            return new Bitmap(w, h, bytes, fmt);
        }

        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        /// <summary>A drawable or mipmap resource: the app's icon files are not shipped, so a 192x192 blank image.</summary>
        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap(192, 192, null, null);
    }

    static class ImageHeader
    {
        internal static bool TryRead(byte[] b, out int w, out int h, out string format)
        {
            w = h = 0; format = null;
            if (b.Length > 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
            {
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                format = "PNG";
                return w > 0 && h > 0;
            }
            if (b.Length > 10 && b[0] == (byte)'G' && b[1] == (byte)'I' && b[2] == (byte)'F')
            {
                w = b[6] | (b[7] << 8); h = b[8] | (b[9] << 8); format = "GIF";
                return w > 0 && h > 0;
            }
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    int marker = b[i + 1];
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                    int len = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (b[i + 5] << 8) | b[i + 6];
                        w = (b[i + 7] << 8) | b[i + 8];
                        format = "JPEG";
                        return w > 0 && h > 0;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    static class Png
    {
        static readonly uint[] CrcTable = MakeTable();

        static uint[] MakeTable()
        {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
            s.Write(len, 0, 4);
            var typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in typeBytes) crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            foreach (var b in data) crc = CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            crc ^= 0xFFFFFFFF;
            s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
        }

        /// <summary>Writes a light grey w x h PNG (8-bit greyscale).</summary>
        internal static void WritePlain(Stream s, int w, int h)
        {
            s.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            Chunk(s, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 0, 0, 0, 0 });
            using var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[w + 1];
                for (int i = 1; i <= w; i++) row[i] = 0xE0;
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            Chunk(s, "IDAT", raw.ToArray());
            Chunk(s, "IEND", Array.Empty<byte>());
        }
    }
}

namespace Android.Graphics.Drawables
{
    public enum ShapeType
    {
        Rectangle = 0,
        Oval = 1,
        Line = 2,
        Ring = 3,
    }

    public class Drawable : Java.Lang.Object
    {
        public Drawable() { }
        internal Drawable(int resourceId) { ResourceId = resourceId; }
        /// <summary>The app resource it was loaded from (0 when made in code).</summary>
        internal int ResourceId { get; }
        public Color? ColorFilter { get; private set; }
        public PorterDuff.Mode ColorFilterMode { get; private set; }
        /// <summary>
        /// Only records the colour and mode for later reads and tints nothing, whereas Android
        /// applies the filter when the drawable is drawn.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { ColorFilter = color; ColorFilterMode = mode; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public class GradientDrawable : Drawable
    {
        public GradientDrawable() { }
        public ShapeType Shape { get; private set; }
        public int Color { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }
        public float CornerRadius { get; private set; }
        public void SetShape(ShapeType shape) => Shape = shape;
        public void SetColor(int argb) => Color = argb;
        public void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color; }
        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }
}
