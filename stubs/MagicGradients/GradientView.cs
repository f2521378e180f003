// Stand-in for MagicGradients.GradientView, RadialGradient and GradientStop (MagicGradients): a Forms view whose
// GradientSource, a radial gradient of colour stops, becomes its Background as a Forms RadialGradientBrush (the
// gradient's radius, in units, is made relative to the view's width once the view has one).
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace MagicGradients
{
    public class GradientStop
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    [ContentProperty(nameof(Stops))]
    public class RadialGradient
    {
        public Point Center { get; set; } = new Point(0.5, 0.5);
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public ObservableCollection<GradientStop> Stops { get; } = new ObservableCollection<GradientStop>();
    }

    public class GradientView : View
    {
        public static readonly BindableProperty GradientSourceProperty = BindableProperty.Create(
            nameof(GradientSource), typeof(RadialGradient), typeof(GradientView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((GradientView)bindable).OnGradientSourceChanged(
                (RadialGradient)oldValue, (RadialGradient)newValue));

        public RadialGradient GradientSource
        {
            get => (RadialGradient)GetValue(GradientSourceProperty);
            set => SetValue(GradientSourceProperty, value);
        }

        private void OnGradientSourceChanged(RadialGradient oldValue, RadialGradient newValue)
        {
            if (oldValue != null)
                oldValue.Stops.CollectionChanged -= OnStopsChanged;
            if (newValue != null)
                newValue.Stops.CollectionChanged += OnStopsChanged;
            Paint();
        }

        private void OnStopsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Paint();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            Paint();
        }

        private void Paint()
        {
            var source = GradientSource;
            if (source == null)
            {
                Background = null;
                return;
            }
            var stops = new GradientStopCollection();
            foreach (var stop in source.Stops)
                stops.Add(new Xamarin.Forms.GradientStop(stop.Color, (float)stop.Offset));
            // RadiusY is never read, so this paints a circle where MagicGradients uses both radii;
            // e.g. RadiusX 100 on a 400-wide view gives a relative radius of 0.25, and 0.5 is used
            // while the width is still 0.
            var radius = Width > 0 && source.RadiusX > 0 ? source.RadiusX / Width : 0.5;
            Background = new RadialGradientBrush(stops, source.Center, radius);
        }
    }
}
