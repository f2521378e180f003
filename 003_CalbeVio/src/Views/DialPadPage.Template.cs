/*
 * Builds the row template for the dial-pad suggestion list. Each cell is a one-row, three-column
 * grid: a rounded green badge with converted name text, the full name, and the number at the right
 * edge.
 */
using CalbeVio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    public partial class DialPadPage : ContentPage, IView
    {
        #region Data Template
        /// <summary>
        /// Colours and converters are read from Application.Current.Resources only when a cell is
        /// created, so a missing key fails at that point and not when the template is built.
        /// </summary>
        private static DataTemplate CreateDataTemplate()
        {
            var dataTemplate = new DataTemplate(() =>
            {
                var viewcell = new ViewCell();
                #region Header
                // Column 0 sizes itself to the badge, and columns 1 and 2 split the remaining
                // width equally between name and number.
                var grid = new Grid
                {
                    Padding = new Thickness(10, 2, 10, 2),
                    HorizontalOptions = LayoutOptions.Fill,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    }
                };
                    var avatar = new Grid();
                    // The box fills the badge grid behind the label, giving a coloured background
                    // with corners rounded by 20.
                    var square = new BoxView
                    {
                        BackgroundColor = Color.Green,
                        CornerRadius = 20
                    };
                    avatar.Children.Add(square);
                    var lbl = new Label
                    {
                        TextColor = (Color)Application.Current.Resources["White"],
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                    };
                    // Name goes through PrefixValueConverter with parameter "1", and the
                    // converter's result becomes the badge text.
                    lbl.SetBinding(Label.TextProperty, new Binding("Name", converter: (IValueConverter)Application.Current.Resources["PrefixValueConverter"], converterParameter: "1"));
                    avatar.Children.Add(lbl);
                grid.Children.Add(avatar, 0, 0);
                // Long names are cut with an ellipsis so they stay inside column 1.
                var name = new Label
                {
                    TextColor = (Color)Application.Current.Resources["White"],
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                // The size follows the MediumFontSize resource dynamically, so changing that
                // resource restyles existing cells.
                name.SetDynamicResource(Label.FontSizeProperty, "MediumFontSize");
                name.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(name, 1, 0);
                // Bound to Number and pushed to the right edge of column 2.
                var makaut = new Label
                {
                    TextColor = (Color)Application.Current.Resources["White"],
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                makaut.SetDynamicResource(Label.FontSizeProperty, "SmallFontSize");
                makaut.SetBinding(Label.TextProperty, "Number");
                grid.Children.Add(makaut, 2, 0);
                #endregion
                viewcell.View = grid;
                return viewcell;
            });
            return dataTemplate;
        }
        #endregion
    }
}
