// Stand-in for Android.Util (Log, DisplayMetrics, TypedValue, ComplexUnitType) and Android.Webkit.MimeTypeMap (Mono.Android):
// Log writes logcat-style lines to the console's standard error; the display is a 1080x2340 phone at density 2.625.
using System;
using System.Collections.Generic;

namespace Android.Util
{
    public static class Log
    {
        static int Write(char level, string tag, string msg)
        {
            // A null message prints as empty text here, while Android throws NullPointerException
            // when asked to log a null message.
            var line = level + "/" + tag + ": " + msg;
            Console.Error.WriteLine(line);
            return line.Length;
        }

        public static int Verbose(string tag, string msg) => Write('V', tag, msg);
        public static int Debug(string tag, string msg) => Write('D', tag, msg);
        public static int Info(string tag, string msg) => Write('I', tag, msg);
        public static int Warn(string tag, string msg) => Write('W', tag, msg);
        public static int Error(string tag, string msg) => Write('E', tag, msg);
        public static int Wtf(string tag, string msg) => Write('A', tag, msg);
    }

    public enum DisplayMetricsDensity
    {
        Low = 120,
        Medium = 160,
        High = 240,
        Xhigh = 320,
        D420 = 420,
        Xxhigh = 480,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public DisplayMetrics() { }

        /// <summary>1080x2340 pixels, density 2.625 (420 dpi): a 411x891 dp phone screen.</summary>
        internal static DisplayMetrics Phone() => new DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 2340,
            Density = 2.625f,
            ScaledDensity = 2.625f,
            DensityDpi = DisplayMetricsDensity.D420,
            Xdpi = 420f,
            Ydpi = 420f,
        };

        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
        public DisplayMetricsDensity DensityDpi { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
        Pt = 3,
        In = 4,
        Mm = 5,
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Px: return value;
                case ComplexUnitType.Dip: return value * metrics.Density;
                case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
                case ComplexUnitType.Pt: return value * metrics.Xdpi * (1.0f / 72);
                case ComplexUnitType.In: return value * metrics.Xdpi;
                case ComplexUnitType.Mm: return value * metrics.Xdpi * (1.0f / 25.4f);
                default: return 0;
            }
        }
    }

    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// Only these extensions are known here: any other gives null, and HasExtension gives
        /// false, even where Android's own table has a type for it.
        /// </summary>
        static readonly Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["3gp"] = "video/3gpp", ["aac"] = "audio/aac", ["amr"] = "audio/amr", ["bmp"] = "image/bmp", ["csv"] = "text/comma-separated-values",
            ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["gif"] = "image/gif", ["htm"] = "text/html", ["html"] = "text/html", ["jpeg"] = "image/jpeg", ["jpg"] = "image/jpeg",
            ["json"] = "application/json", ["m4a"] = "audio/mp4", ["mp3"] = "audio/mpeg", ["mp4"] = "video/mp4", ["ogg"] = "audio/ogg",
            ["pdf"] = "application/pdf", ["png"] = "image/png", ["txt"] = "text/plain", ["vcf"] = "text/x-vcard", ["wav"] = "audio/x-wav",
            ["webp"] = "image/webp", ["xls"] = "application/vnd.ms-excel",
            ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ["zip"] = "application/zip",
        };

        MimeTypeMap() { }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension) =>
            extension != null && types.TryGetValue(extension, out var t) ? t : null;

        public bool HasExtension(string extension) => extension != null && types.ContainsKey(extension);

        /// <summary>The extension of the URL's last path segment (before any query or fragment), or "".</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            int cut = url.IndexOfAny(new[] { '#', '?' });
            if (cut >= 0) url = url.Substring(0, cut);
            int slash = url.LastIndexOf('/');
            var name = slash >= 0 ? url.Substring(slash + 1) : url;
            int dot = name.LastIndexOf('.');
            if (dot < 0) return "";
            var ext = name.Substring(dot + 1);
            // Only the extension's characters are tested here, and IsLetterOrDigit also accepts
            // non-ASCII letters. Android tests the whole file name against ASCII letters, digits
            // and _ . - ( ) %, so "my file.png" gives "" there and "png" here.
            foreach (var c in ext) if (!(char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '%' || c == '(' || c == ')' || c == '.')) return "";
            return ext;
        }
    }
}
