/*
 * Builds the business-hours configuration page and, in code, a day cell whose look follows the
 * bound day's BoolImage flag. A gray or blue circle image and a label share one grid cell, and
 * data triggers swap the image source and text color when BoolImage changes. Tapping the label
 * runs DaysCommand from the named horizontalListView's binding context, passing the tapped day.
 * Resources are looked up first on the page, then on the application.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using CalbeVio.Models;
using static CalbeVio.Models.QuaberiaModels;
using Plugin.ContactService.Shared;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessHoursPage : ContentPage
    {
        public BusinessHoursPage()
        {
            // The binding context is set before InitializeComponent, so bindings declared in the
            // page's XAML resolve against this BaseBusiness instance from the start.
            BindingContext = new BaseBusiness();
            InitializeComponent();
        }

        /// <summary>
        /// Must run after InitializeComponent, because the tap binding looks up the named list view
        /// and the styles and fonts come from resources.
        /// </summary>
        private View CreateDayItemView()
        {
            var grid = new Grid
            {
                RowSpacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var dayImage = new SvgCachedImage
            {
                Style = FindResource("BusinessDayImage") as Style
            };

            // Each trigger pair maps BoolImage to one of the two circle images. When BoolImage is
            // true, the blue circle shows and the label text turns white; when false, gray and
            // black.
            var selectedImageTrigger = new DataTrigger(typeof(SvgCachedImage))
            {
                Binding = new Binding("BoolImage"),
                Value = "True"
            };
            selectedImageTrigger.Setters.Add(new Setter
            {
                Property = FFImageLoading.Forms.CachedImage.SourceProperty,
                Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_blue_circle.svg")
            });
            dayImage.Triggers.Add(selectedImageTrigger);

            var unselectedImageTrigger = new DataTrigger(typeof(SvgCachedImage))
            {
                Binding = new Binding("BoolImage"),
                Value = "False"
            };
            unselectedImageTrigger.Setters.Add(new Setter
            {
                Property = FFImageLoading.Forms.CachedImage.SourceProperty,
                Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_gray_circle.svg")
            });
            dayImage.Triggers.Add(unselectedImageTrigger);

            grid.Children.Add(dayImage);

            // The unboxing cast requires LargeFontSize to resolve to a double; a missing key
            // returns null, and unboxing null throws.
            var dayLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = (double)FindResource("LargeFontSize")
            };
            dayLabel.SetBinding(Label.TextProperty, new Binding("DayInit", BindingMode.OneWay, FindResource("SingleStringConvertor") as IValueConverter));

            var selectedTextTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("BoolImage"),
                Value = "True"
            };
            selectedTextTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = FindResource("White")
            });
            dayLabel.Triggers.Add(selectedTextTrigger);

            var unselectedTextTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("BoolImage"),
                Value = "False"
            };
            unselectedTextTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = FindResource("Black")
            });
            dayLabel.Triggers.Add(unselectedTextTrigger);

            var dayTap = new TapGestureRecognizer();
            // The command comes from the list view's BindingContext, not the cell's own day item,
            // while the parameter "." hands over the cell's day item.
            dayTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DaysCommand", source: FindByName("horizontalListView")));
            dayTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            dayLabel.GestureRecognizers.Add(dayTap);

            grid.Children.Add(dayLabel);

            return grid;
        }

        private object FindResource(string key)
        {
            // Page resources take precedence over application resources with the same key; null
            // comes back only when neither has it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
