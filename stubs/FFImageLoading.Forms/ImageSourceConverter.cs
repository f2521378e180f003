// Stand-in for FFImageLoading.Forms.ImageSourceConverter (Xamarin.FFImageLoading.Forms): turns the strings the app writes
// ("resource://CalbeVio.Resource.x.svg", file names, http(s) URLs) into Forms ImageSources. It is also the XAML type
// converter of CachedImage.Source, and CachedImage uses Normalize for sources Forms made itself from such strings.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            value = value.Trim();
            if (value.StartsWith(EmbeddedResourceImageSource.Scheme, StringComparison.OrdinalIgnoreCase))
                return new EmbeddedResourceImageSource(value);
            if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri))
                return uri.IsFile ? ImageSource.FromFile(uri.LocalPath) : ImageSource.FromUri(uri);
            return ImageSource.FromFile(value);
        }

        /// <summary>
        /// What CachedImage.Source holds for a value given to it: a string is converted as above; Forms turns a string
        /// given where an ImageSource goes (`image.Source = "..."`) into a UriImageSource or a FileImageSource, and a
        /// "resource://" one of those becomes an EmbeddedResourceImageSource; anything else that is no ImageSource is null.
        /// </summary>
        public static ImageSource Normalize(object value)
        {
            if (value is string text)
                return (ImageSource)new ImageSourceConverter().ConvertFromInvariantString(text);
            ImageSource source = value as ImageSource;
            if (source is UriImageSource uriSource && uriSource.Uri != null
                && uriSource.Uri.OriginalString.StartsWith(EmbeddedResourceImageSource.Scheme, StringComparison.OrdinalIgnoreCase))
                return new EmbeddedResourceImageSource(uriSource.Uri.OriginalString);
            if (source is FileImageSource fileSource && fileSource.File != null
                && fileSource.File.StartsWith(EmbeddedResourceImageSource.Scheme, StringComparison.OrdinalIgnoreCase))
                return new EmbeddedResourceImageSource(fileSource.File);
            return source;
        }
    }
}
