/*
 * Builds the review screen entirely in code and binds it to a fresh ReviewVumbersPageViewModel.
 * InitializeComponent lays out a header with a back icon, a list of reviewed numbers and a footer
 * confirm button. Commands, the list source and the selected count all come from the view model by
 * binding name. Each list row is produced by ItemTemplateLoader, which reaches back to the page
 * for resources and to the list for the page-level forward command. FindResource must find the
 * style, color and font keys, first in the page's dictionary and then in the application's.
 */
using FFImageLoading.Svg.Forms;
using CalbeVio.Converters;
using CalbeVio.CustomControls;
using CalbeVio.Models;
using CalbeVio.ViewModels.AddBraveto;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.AddBraveto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReviewVumbersPage : ContentPage
    {
        /// <summary>
        /// Kept as a field so the list instance can be handed to the item template loader, which
        /// binds each row's forward command through it.
        /// </summary>
        private CustomListView reviewvumberlst;

        public ReviewVumbersPage()
        {
            // Layout and bindings are created first and stay unresolved until the binding context
            // below is assigned.
            InitializeComponent();
            // Child views, including the list, inherit this context, which is what lets rows reach
            // BindingContext.CmdForwardNumberPopupTap through the list.
            this.BindingContext = new ReviewVumbersPageViewModel();
            // The Shell bar is hidden because the page draws its own header with a back icon.
            Shell.SetNavBarIsVisible(this, false);
        }

        /// <summary>
        /// Column stars 3/94/3 give 3% side margins: on a 400-unit width the columns are 12, 376
        /// and 12. Only the star row holding the list absorbs spare height. Values read with
        /// FindResource are copied once, while SetDynamicResource keys follow later changes.
        /// </summary>
        private void InitializeComponent()
        {
            var converterGroup = new ValueConverterGroup();
            converterGroup.Add(new ConditionalTextConverter());
            converterGroup.Add(new StringToPhoneConverter());
            Resources = new ResourceDictionary();
            Resources.Add("ValueConverterGroup", converterGroup);

            NavigationPage.SetHasBackButton(this, false);
            BackgroundColor = Color.White;

            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // Header
            var headerContainer = new Grid();
            Grid.SetRow(headerContainer, 0);
            Grid.SetColumn(headerContainer, 1);
            headerContainer.Style = (Style)FindResource("HeaderSecondaryMainGrid");

            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);
            Grid.SetColumnSpan(headerGrid, 2);
            headerGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var backIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = SvgSource("resource://CalbeVio.Resource.ic_arrow_left.svg")
            };
            Grid.SetColumn(backIcon, 0);
            backIcon.Style = (Style)FindResource("SVGIconForHeader");
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdBackTapped");
            backIcon.GestureRecognizers.Add(backTap);
            headerGrid.Children.Add(backIcon);

            var titleLabel = new Label { Text = "REVIEW VUMBERS" };
            Grid.SetColumn(titleLabel, 2);
            titleLabel.Style = (Style)FindResource("LableForHeader");
            headerGrid.Children.Add(titleLabel);

            headerContainer.Children.Add(headerGrid);
            mainGrid.Children.Add(headerContainer);

            var topSeparator = new BoxView
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 2
            };
            Grid.SetRow(topSeparator, 1);
            Grid.SetColumnSpan(topSeparator, 3);
            topSeparator.BackgroundColor = (Color)FindResource("SeperatorColor");
            mainGrid.Children.Add(topSeparator);

            // Review list
            var listGrid = new Grid { Padding = new Thickness(0) };
            Grid.SetRow(listGrid, 2);
            Grid.SetColumnSpan(listGrid, 3);

            reviewvumberlst = new CustomListView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None
            };
            reviewvumberlst.SetBinding(ListView.ItemsSourceProperty, "LstReviews");
            reviewvumberlst.SetDynamicResource(ListView.RowHeightProperty, "PercentageWithScreenWidth40");

            var itemLoader = new ItemTemplateLoader();
            var itemTemplate = new DataTemplate(itemLoader.LoadDataTemplate);
            itemLoader.parentValues = new object[] { itemTemplate, reviewvumberlst, listGrid, mainGrid, this };
            itemLoader.root = this;
            reviewvumberlst.ItemTemplate = itemTemplate;

            var listFooter = new StackLayout();
            listFooter.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth6");
            reviewvumberlst.Footer = listFooter;

            listGrid.Children.Add(reviewvumberlst);
            mainGrid.Children.Add(listGrid);

            var bottomSeparator = new BoxView
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(bottomSeparator, 3);
            Grid.SetColumnSpan(bottomSeparator, 3);
            bottomSeparator.BackgroundColor = (Color)FindResource("SeperatorColor");
            bottomSeparator.HeightRequest = 2;
            mainGrid.Children.Add(bottomSeparator);

            // Footer with the confirmation button
            var footerGrid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };
            Grid.SetRow(footerGrid, 4);
            Grid.SetColumnSpan(footerGrid, 3);
            footerGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth19");
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var confirmFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HasShadow = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                CornerRadius = 5f,
                BackgroundColor = Color.FromHex("#004C84")
            };
            Grid.SetColumn(confirmFrame, 1);
            confirmFrame.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth11");
            confirmFrame.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth42");
            var confirmTap = new TapGestureRecognizer();
            confirmTap.SetBinding(TapGestureRecognizer.CommandProperty, "CmdConfirmation");
            confirmFrame.GestureRecognizers.Add(confirmTap);

            var frameGrid = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                BackgroundColor = Color.Transparent
            };
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var cartIcon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Source = SvgSource("resource://CalbeVio.Resource.ic_viewcart_svg.svg"),
                IsOpaque = true
            };
            Grid.SetColumn(cartIcon, 0);
            cartIcon.SetDynamicResource(View.MarginProperty, "Thickness3221");
            cartIcon.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth9");
            frameGrid.Children.Add(cartIcon);

            var countGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetColumn(countGrid, 0);
            countGrid.SetDynamicResource(View.MarginProperty, "Thickness0100");

            var countCircle = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = SvgSource("resource://CalbeVio.Resource.ic_viewcartcircle.svg"),
                IsOpaque = true
            };
            countCircle.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth5");
            countCircle.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth5");
            countGrid.Children.Add(countCircle);

            var countLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            countLabel.SetBinding(Label.TextProperty, "Selectedcount");
            countLabel.SetDynamicResource(Label.FontSizeProperty, "WarningFontSize");
            countGrid.Children.Add(countLabel);

            frameGrid.Children.Add(countGrid);

            var orderLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetColumn(orderLabel, 1);
            orderLabel.SetDynamicResource(View.MarginProperty, "Thickness1000");
            orderLabel.SetDynamicResource(Label.FontSizeProperty, "MediumFontSize");
            orderLabel.FontFamily = (string)FindResource("RegularFont");
            orderLabel.Text = "Order Number";
            orderLabel.TextColor = Color.White;
            frameGrid.Children.Add(orderLabel);

            confirmFrame.Content = frameGrid;
            footerGrid.Children.Add(confirmFrame);
            mainGrid.Children.Add(footerGrid);

            Content = mainGrid;
        }

        /// <summary>
        /// Looks a key up in the page dictionary first, then the application dictionary, and
        /// returns null if neither has it.
        /// </summary>
        private object FindResource(string key)
        {
            object value = null;
            // The page dictionary holds only the converter group, so style, color and font keys
            // fall through to the application lookup.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // A failed TryGetValue above already reset value to null, so a missing application or
            // key still yields null.
            Application.Current?.Resources?.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// Turns a resource path string into an ImageSource through FFImageLoading's converter, as
        /// a string Source would be converted.
        /// </summary>
        private static ImageSource SvgSource(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        /// <summary>
        /// The review list's item template (the DataTemplate of ReviewVumbersPage.xaml): a number's card with its
        /// monthly price and the forwarding number, which opens the forwarding number popup when tapped.
        /// </summary>
        private sealed class ItemTemplateLoader
        {
            /// <summary>
            /// Index 1 must be the list view; LoadDataTemplate reads it by position.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Used only for FindResource lookups from inside each row.
            /// </summary>
            internal ReviewVumbersPage root;

            /// <summary>
            /// Runs once per cell the list creates, so every row gets its own view tree.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var list = (ListView)parentValues[1];
                var grey = Color.FromHex("#747474");

                // A non-null binding path wins; text is used only when binding is null.
                Label CardLabel(int row, int column, string text, string binding, Color color, string font, TextAlignment vertical)
                {
                    var label = new Label
                    {
                        VerticalTextAlignment = vertical,
                        HorizontalTextAlignment = TextAlignment.Start,
                        TextColor = color,
                        FontFamily = (string)root.FindResource(font)
                    };
                    label.SetDynamicResource(Label.FontSizeProperty, "FontSizeMedium");
                    if (binding != null)
                        label.SetBinding(Label.TextProperty, binding);
                    else
                        label.Text = text;
                    Grid.SetRow(label, row);
                    Grid.SetColumn(label, column);
                    return label;
                }

                // Three equal star rows share the height left after the auto-sized fourth row,
                // which holds the forward frame.
                var cardGrid = new Grid { Padding = new Thickness(1) };
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.Children.Add(CardLabel(0, 0, "Number", null, grey, "RegularFont", TextAlignment.Start));
                cardGrid.Children.Add(CardLabel(0, 1, "Monthly Price", null, grey, "RegularFont", TextAlignment.Start));
                cardGrid.Children.Add(CardLabel(1, 0, null, "formattedNumber", Color.Black, "MediumFont", TextAlignment.Start));
                cardGrid.Children.Add(CardLabel(1, 1, null, "monthlyPrice", Color.Black, "MediumFont", TextAlignment.Start));
                cardGrid.Children.Add(CardLabel(2, 0, "Forwarded To", null, grey, "RegularFont", TextAlignment.End));

                var forwardTap = new TapGestureRecognizer();
                // Because the source is the list, the command comes from the page view model
                // rather than the row item.
                forwardTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CmdForwardNumberPopupTap", source: list));
                // The path "." passes the row's own item to the popup command.
                forwardTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                var forwardLabel = new Label
                {
                    FontFamily = (string)root.FindResource("MediumFont"),
                    TextColor = Color.Black,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                forwardLabel.SetDynamicResource(View.MarginProperty, "Thickness2000");
                forwardLabel.SetDynamicResource(Label.FontSizeProperty, "FontSizeMedium");
                // The forwarding number passes through the converter group registered in
                // InitializeComponent, with ConditionalTextConverter added before
                // StringToPhoneConverter.
                forwardLabel.SetBinding(Label.TextProperty, new Binding("privateNumber", converter: (IValueConverter)root.FindResource("ValueConverterGroup")));

                var dropDown = new SvgCachedImage
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    IsOpaque = true,
                    Source = SvgSource("resource://CalbeVio.Resource.ic_arrow_drop_down.svg"),
                    Aspect = Aspect.AspectFit
                };
                // The label takes the auto column 0 and the arrow fills the star column, pushed to
                // its end.
                Grid.SetColumn(dropDown, 1);
                dropDown.SetDynamicResource(View.MarginProperty, "DropdownMargin");
                dropDown.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth3andHalf");
                dropDown.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth3andHalf");

                var forwardGrid = new Grid();
                forwardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                forwardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                forwardGrid.Children.Add(forwardLabel);
                forwardGrid.Children.Add(dropDown);

                var forwardFrame = new Frame
                {
                    Padding = new Thickness(0),
                    CornerRadius = 10,
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    BorderColor = Color.FromHex("#C4C4C4"),
                    Content = forwardGrid
                };
                Grid.SetRow(forwardFrame, 3);
                Grid.SetColumnSpan(forwardFrame, 2);
                forwardFrame.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth10");
                forwardFrame.GestureRecognizers.Add(forwardTap);
                cardGrid.Children.Add(forwardFrame);

                var card = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.FromHex("#E9E9E9"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = Color.FromHex("#F6F6F6"),
                    CornerRadius = 10,
                    Content = cardGrid
                };
                card.SetDynamicResource(View.MarginProperty, "Thickness33Width30");
                card.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth38");

                var stack = new StackLayout { BackgroundColor = Color.White };
                stack.Children.Add(card);

                // Disabling cell selection matches the list's selection mode of None, so taps act
                // only through the forward frame.
                return new ExtendedViewCell { IsSelectionEnabled = false, View = stack };
            }
        }
    }
}
