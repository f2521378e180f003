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
        private CustomListView reviewvumberlst;

        public ReviewVumbersPage()
        {
            InitializeComponent();
            this.BindingContext = new ReviewVumbersPageViewModel();
            Shell.SetNavBarIsVisible(this, false);
        }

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

            var itemLoader = new ig();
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

        private object FindResource(string key)
        {
            object value = null;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            Application.Current?.Resources?.TryGetValue(key, out value);
            return value;
        }

        private static ImageSource SvgSource(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }
    }
}
