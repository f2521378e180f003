// Stand-in for Android.Net.Uri (Mono.Android): an immutable URI string with Android's parse/encode helpers.
using System;
using System.Text;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        sealed class StringUri : Uri
        {
            readonly string text;
            public StringUri(string text) { this.text = text; }
            public override string ToString() => text;
        }

        public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public static Uri FromFile(Java.IO.File file) => new StringUri("file://" + Encode(file.AbsolutePath, "/"));

        public static Uri WithAppendedPath(Uri baseUri, string pathSegment)
        {
            var b = baseUri.ToString();
            return new StringUri(b + (b.EndsWith("/") ? "" : "/") + Encode(pathSegment));
        }

        public static Uri Empty { get; } = new StringUri("");

        /// <summary>Percent-encodes all but letters, digits and "_-!.~'()*" (and the allowed characters).</summary>
        public static string Encode(string s, string allow = null)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (var b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if (b < 128 && (char.IsLetterOrDigit(c) || "_-!.~'()*".IndexOf(c) >= 0 || (allow != null && allow.IndexOf(c) >= 0)))
                    sb.Append(c);
                else
                    sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s);

        public string Scheme { get { var t = ToString(); int i = t.IndexOf(':'); return i > 0 ? t.Substring(0, i) : null; } }
        /// <summary>
        /// Only text containing "://" has a path here, so "file:/sdcard/a" gives null, while
        /// Android's parser gives "/sdcard/a" for it.
        /// </summary>
        public string Path
        {
            get
            {
                var t = ToString();
                int i = t.IndexOf("://", StringComparison.Ordinal);
                if (i < 0) return null;
                int slash = t.IndexOf('/', i + 3);
                if (slash < 0) return "";
                var p = t.Substring(slash);
                int q = p.IndexOfAny(new[] { '?', '#' });
                return Decode(q >= 0 ? p.Substring(0, q) : p);
            }
        }
        public string LastPathSegment { get { var p = Path; if (string.IsNullOrEmpty(p)) return null; var parts = p.TrimEnd('/').Split('/'); return parts[parts.Length - 1]; } }

        public override bool Equals(object obj) => obj is Uri u && u.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();
    }
}
