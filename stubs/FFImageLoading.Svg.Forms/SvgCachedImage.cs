// Stand-in for FFImageLoading.Svg.Forms.SvgCachedImage (Xamarin.FFImageLoading.Svg.Forms): the CachedImage the app uses
// for its SVG icons, with ReplaceStringMap (DialPadPage.xaml binds it): each key found in the SVG text is replaced by
// its value before the image is shown.
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
        public static readonly BindableProperty ReplaceStringMapProperty = BindableProperty.Create(
            nameof(ReplaceStringMap), typeof(Dictionary<string, string>), typeof(SvgCachedImage), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SvgCachedImage)bindable).ShowSource());

        public Dictionary<string, string> ReplaceStringMap
        {
            get => (Dictionary<string, string>)GetValue(ReplaceStringMapProperty);
            set => SetValue(ReplaceStringMapProperty, value);
        }

        protected override ImageSource Prepare(ImageSource source)
        {
            Dictionary<string, string> map = ReplaceStringMap;
            if (source == null || map == null || map.Count == 0)
                return source;
            return new ReplacedSvgImageSource(source, new Dictionary<string, string>(map));
        }
    }
}
