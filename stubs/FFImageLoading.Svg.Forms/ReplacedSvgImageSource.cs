// Part of the stand-in for FFImageLoading.Svg.Forms (Xamarin.FFImageLoading.Svg.Forms): the SVG that SvgCachedImage shows
// when it has a ReplaceStringMap: the text of its Source's SVG with the map's replacements made.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    internal sealed class ReplacedSvgImageSource : StreamImageSource
    {
        readonly ImageSource original;
        readonly Dictionary<string, string> map;

        public ReplacedSvgImageSource(ImageSource original, Dictionary<string, string> map)
        {
            this.original = original;
            this.map = map;
            Stream = OpenAsync;
        }

        async Task<Stream> OpenAsync(CancellationToken token)
        {
            // Only stream and file sources are read; a UriImageSource gives null, so no image,
            // while FFImageLoading applies ReplaceStringMap to SVGs from URLs too.
            Stream svg = original switch
            {
                StreamImageSource stream when stream.Stream != null => await stream.Stream(token),
                FileImageSource file when File.Exists(file.File) => File.OpenRead(file.File),
                _ => null,
            };
            if (svg == null)
                return null;
            string text;
            using (var reader = new StreamReader(svg))
                text = await reader.ReadToEndAsync(token);
            foreach (KeyValuePair<string, string> pair in map)
                if (!string.IsNullOrEmpty(pair.Key))
                    text = text.Replace(pair.Key, pair.Value ?? string.Empty);
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        public override string ToString() => original.ToString();
    }
}
