/*
 * Builds the row template for the contact-picker list and installs it as lvContacts' item
 * template. Each row is a ViewCell with a proportional grid: a contact icon on the left, the bound
 * Name on the first text row, and a nested grid on the second text row holding Number and
 * SecNumber side by side. A one-unit separator sits below in a two-row outer grid. Colours and
 * fonts are read once from application resources each time a cell is built, while font sizes are
 * dynamic resources.
 */
using FFImageLoading.Svg.Forms;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    public partial class ContactsChoosePage : ContentPage, IView
    {
        /// <summary>
        /// The lambda reads lvContacts each time it builds a cell, so lvContacts must be assigned
        /// before the list creates any rows; InitializeComponent calls this after constructing it.
        /// </summary>
        private void LoadContactTemplate()
        {
            // The factory runs once per cell the list creates, so every row gets its own controls;
            // each row's BindingContext is the contact item itself.
            var lvContactsTemplate = new DataTemplate(() =>
            {
                // Application.Current.Resources is indexed directly, so a missing key throws when
                // a row is built, not at startup.
                var pNumberText = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                    FontFamily = (string)Application.Current.Resources["BoldFont"]
                };
                Grid.SetColumn(pNumberText, 0);
                pNumberText.SetBinding(Label.TextProperty, new Binding("Number"));
                // A dynamic resource lets the font size follow later changes to "SmallFontSize",
                // unlike the colour and font family, which are fixed when the cell is built.
                pNumberText.SetDynamicResource(Label.FontSizeProperty, "SmallFontSize");

                var pNumberExtText = new Label
                {
                    TextColor = (Color)Application.Current.Resources["SecondaryTextColor"],
                    FontFamily = (string)Application.Current.Resources["BoldFont"],
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(pNumberExtText, 1);
                pNumberExtText.SetBinding(Label.TextProperty, new Binding("SecNumber"));
                pNumberExtText.SetDynamicResource(Label.FontSizeProperty, "SmallFontSize");



                // The two Auto columns with zero spacing place SecNumber right after Number, with
                // no gap beyond the labels' own text.
                var numberContainer = new Grid
                {
                    ColumnSpacing = 0,
                    Children =
                        {
                            pNumberText,
                            pNumberExtText,
                        }

                };
                Grid.SetColumn(numberContainer, 2);
                Grid.SetRow(numberContainer, 2);

                numberContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                numberContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Every row shows the same embedded SVG logo; only its size is bound.
                var element = new SvgCachedImage
                {
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_contacts_logo.svg"),
                    Style = (Style)Application.Current.Resources["ContactIcon"],
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                Grid.SetColumn(element, 1);
                Grid.SetRow(element, 1);

                // The binding's source is the list itself, so
                // "BindingContext.ProfileIconWidthHeight" reads the page view model's icon size,
                // not a property of the contact item.
                element.SetBinding(
                    VisualElement.HeightRequestProperty,
                    new Binding("BindingContext.ProfileIconWidthHeight", source: lvContacts));

                element.SetBinding(
                    VisualElement.WidthRequestProperty,
                    new Binding("BindingContext.ProfileIconWidthHeight", source: lvContacts));

                var textContainer = new Label
                {
                    TextColor = (Color)Application.Current.Resources["Black"],
                    FontFamily = (string)Application.Current.Resources["MediumFont"],
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                };
                Grid.SetColumn(textContainer, 2);
                Grid.SetRow(textContainer, 1);
                textContainer.SetBinding(Label.TextProperty, new Binding("Name"));
                textContainer.SetDynamicResource(Label.FontSizeProperty, "MediumFontSize");
                // The icon sits at column 1, row 1 and spans only that row, while the name (row 1)
                // and numbers (row 2) share column 2.
                var container = new Grid
                {
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        element,
                        textContainer,
                        numberContainer,
                    }
                };
                Grid.SetRow(container, 0);

                // The star widths total 100, so each is a percentage of the row: on a
                // 400-unit-wide cell the margins get 12 each, the icon column 40 and the text
                // column 336.
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("3*") });
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("10*") });
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("84*") });
                container.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("3*") });
                // The 0.5* rows act as thin top and bottom padding around the two equal 20* text
                // rows.
                container.RowDefinitions.Add(new RowDefinition { Height = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("0.5*") });
                container.RowDefinitions.Add(new RowDefinition { Height = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("20*") });
                container.RowDefinitions.Add(new RowDefinition { Height = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("20*") });
                container.RowDefinitions.Add(new RowDefinition { Height = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("0.5*") });

                // The separator goes in row 1 of returnContainer, directly below the content grid
                // in row 0.
                var seperator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = (Color)Application.Current.Resources["SeperatorColor"],
                };
                Grid.SetRow(seperator, 1);
                Grid.SetColumn(seperator, 0);

                var returnContainer = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0d,
                    ColumnSpacing = 0d,

                    Children =
                {
                    container,
                    seperator,
                }
                };

                // Both rows are Auto, so the cell's height comes from its content and the 1-unit
                // separator; this relies on the list's uneven row heights.
                returnContainer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                returnContainer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                returnContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)(new GridLengthTypeConverter()).ConvertFromInvariantString("100*") });


                return new ViewCell
                {
                    View = returnContainer,
                };

            });
            // The template takes effect only once assigned here; until then the list has no item
            // template.
            lvContacts.ItemTemplate = lvContactsTemplate;
        }
    }
}
