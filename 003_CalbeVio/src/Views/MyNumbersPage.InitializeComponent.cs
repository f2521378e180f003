/*
 * Builds the page in code: a header with a count and an add tap, a search entry, and a list that
 * swaps with an empty panel on IsListVisible.
 */
using FFImageLoading.Svg.Forms;
using CalbeVio.Controls;
using CalbeVio.CustomControls;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class MyNumbersPage : Xamarin.Forms.ContentPage
    {
        private MyNumbersPage myNumberPage;
        private ListScrollEvent myNumbersList;

        private void InitializeComponent() {
            var resources = Application.Current.Resources;
            var imageSourceConverter = new FFImageLoading.Forms.ImageSourceConverter();

            this.myNumberPage = this;
            BackgroundColor = Color.White;

            var mainGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)resources["White"],
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(92, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };

            // Header
            var headerGrid = new Grid
            {
                Style = (Style)resources["HeaderSecondaryMainGrid"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);

            var headerContentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            headerContentGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(headerContentGrid, 0);
            Grid.SetColumn(headerContentGrid, 1);

            var headerIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("resource://CalbeVio.Resource.ic_menu_mynumbers.svg"),
                Style = (Style)resources["SVGIconForHeader"]
            };
            Grid.SetColumn(headerIcon, 0);
            headerContentGrid.Children.Add(headerIcon);

            var countLabel = new Label
            {
                Style = (Style)resources["LableForHeader"]
            };
            countLabel.SetBinding(Label.TextProperty, new Binding("MyNumbersCount"));
            Grid.SetColumn(countLabel, 1);
            headerContentGrid.Children.Add(countLabel);

            var titleLabel = new Label
            {
                Text = "ACTIVE NUMBERS",
                Style = (Style)resources["LableForHeader"]
            };
            Grid.SetColumn(titleLabel, 2);
            headerContentGrid.Children.Add(titleLabel);

            headerGrid.Children.Add(headerContentGrid);

            var addGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            addGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(addGrid, 0);
            Grid.SetColumn(addGrid, 2);

            var addIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("resource://CalbeVio.Resource.ic_add_filled.svg"),
                Style = (Style)resources["SVGIconForHeader"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            var addTap = new TapGestureRecognizer();
            addTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CmdaddActive"));
            addIcon.GestureRecognizers.Add(addTap);
            addGrid.Children.Add(addIcon);
            headerGrid.Children.Add(addGrid);
            mainGrid.Children.Add(headerGrid);

            var headerSeparator = new BoxView
            {
                BackgroundColor = (Color)resources["SeperatorColor"],
                HeightRequest = 2d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(headerSeparator, 1);
            Grid.SetColumnSpan(headerSeparator, 3);
            mainGrid.Children.Add(headerSeparator);

            // Search
            var searchGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(65, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };
            searchGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "InnerHeaderHeight");
            Grid.SetRow(searchGrid, 2);
            Grid.SetColumn(searchGrid, 1);

            var searchIcon = new SvgCachedImage
            {
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.Center,
                Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("resource://CalbeVio.Resource.ic_search.svg"),
                Scale = 1d
            };
            Grid.SetColumn(searchIcon, 1);
            searchGrid.Children.Add(searchIcon);

            var searchEntry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontFamily = (string)resources["RegularFont"]
            };
            Grid.SetColumn(searchEntry, 2);
            searchEntry.TextChanged += SearchBar_OnTextChanged;
            searchGrid.Children.Add(searchEntry);

            mainGrid.Children.Add(searchGrid);

            var searchSeparator = new BoxView
            {
                HeightRequest = 1d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = (Color)resources["SeperatorColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(searchSeparator, 3);
            Grid.SetColumn(searchSeparator, 1);
            mainGrid.Children.Add(searchSeparator);

            // Content
            var contentGrid = new Grid
            {
                RowSpacing = 0d,
                BackgroundColor = Color.White
            };
            Grid.SetRow(contentGrid, 4);
            Grid.SetColumn(contentGrid, 1);

            var emptyGrid = new Grid
            {
                RowSpacing = 0d,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) }
                }
            };
            emptyGrid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsListVisible", converter: (IValueConverter)resources["InverseBoolConverter"]));

            var alertImage = new SvgCachedImage
            {
                Scale = 1d,
                Source = (ImageSource)imageSourceConverter.ConvertFromInvariantString("resource://CalbeVio.Resource.ic_alert_img.svg"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(alertImage, 1);
            Grid.SetColumn(alertImage, 1);
            emptyGrid.Children.Add(alertImage);

            var emptyLabel = new Label
            {
                TextColor = (Color)resources["CredentialTextBtnColor"],
                Text = "No Active Number Found",
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyLabel.SetDynamicResource(Label.FontSizeProperty, "LargeFontSize");
            Grid.SetRow(emptyLabel, 2);
            Grid.SetColumnSpan(emptyLabel, 3);
            emptyGrid.Children.Add(emptyLabel);

            contentGrid.Children.Add(emptyGrid);

            this.myNumbersList = new ListScrollEvent
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = true,
                RefreshControlColor = (Color)resources["NavigationBarColor"],
                SelectionMode = ListViewSelectionMode.None
            };
            this.myNumbersList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsListVisible"));
            this.myNumbersList.SetBinding(ListView.ItemsSourceProperty, new Binding("LstActiveNumbers"));
            this.myNumbersList.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            this.myNumbersList.SetBinding(ListView.RefreshCommandProperty, new Binding("CmdRefreshData"));

            var numberTemplate = CreateNumberItemTemplate();
            this.myNumbersList.ItemTemplate = numberTemplate;

            contentGrid.Children.Add(this.myNumbersList);
            mainGrid.Children.Add(contentGrid);

            Content = mainGrid;
        }
    }
}
