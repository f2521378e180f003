// Stand-in for FFImageLoading.Forms.CachedImage (Xamarin.FFImageLoading.Forms): a Forms Image whose Source takes the
// strings of FFImageLoading's ImageSourceConverter (XAML, bindings to string properties, triggers' setters), with the
// bindable properties the app's XAML sets: DownsampleToViewSize, DownsampleUseDipUnits, Transformations.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>
        /// The image's own Source (what the app binds and sets). Forms' Image.Source, what is shown, follows it as
        /// <see cref="Prepare"/> makes it. Its value is always an ImageSource or null; it is declared as object so that a
        /// binding to a string property hands the string itself to ImageSourceConverter, not to Forms' UriImageSource.
        /// </summary>
        public static new readonly BindableProperty SourceProperty = BindableProperty.Create(
            nameof(Source), typeof(object), typeof(CachedImage), null,
            coerceValue: (bindable, value) => ImageSourceConverter.Normalize(value),
            propertyChanged: (bindable, oldValue, newValue) => ((CachedImage)bindable).ShowSource());

        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(
            nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty DownsampleUseDipUnitsProperty = BindableProperty.Create(
            nameof(DownsampleUseDipUnits), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty TransformationsProperty = BindableProperty.Create(
            nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage), null,
            defaultValueCreator: bindable => new List<ITransformation>());

        [TypeConverter(typeof(ImageSourceConverter))]
        public new ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        public bool DownsampleUseDipUnits
        {
            get => (bool)GetValue(DownsampleUseDipUnitsProperty);
            set => SetValue(DownsampleUseDipUnitsProperty, value);
        }

        public List<ITransformation> Transformations
        {
            get => (List<ITransformation>)GetValue(TransformationsProperty);
            set => SetValue(TransformationsProperty, value);
        }

        /// <summary>What Image.Source shows for a given Source; subclasses (SvgCachedImage) rewrite it.</summary>
        protected virtual ImageSource Prepare(ImageSource source) => source;

        /// <summary>Shows Source again, prepared anew (after Source or a setting that Prepare reads changed).</summary>
        protected void ShowSource() => base.Source = Prepare(Source);
    }
}
