/*
 * Builds the contacts tab in code as a five-row grid: header, separator, search row, thin
 * separator, and a final row where an empty-state image and a grouped contact list overlap. Typing
 * in the search entry goes to SearchBar_OnTextChanged, and tapping the refresh icon runs both
 * ReloadDataCommand and TbiReloadContacts_Clicked.
 */
using Plugin.ContactService.Shared;
using System;
using FFImageLoading.Svg.Forms;
using CalbeVio.CustomControls;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    public partial class ContactsPage : ContentPage, IView
    {
        bool isLaunched;
        string _selectedCountryCode, search;

        public ImageEntry sbSearchContacts;
        Grid isRecordsVisible;
        ListScrollEvent lvContacts;

        public string SelectedCountryCode
        {
            get { return _selectedCountryCode; }
            set
            {
                // The value is stored only when it differs, and no change notification is raised
                // either way.
                if (_selectedCountryCode != value)
                {
                    _selectedCountryCode = value;
                }
            }
        }

        static object GetStaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        static ImageSource SvgSource(string uri)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(uri);
        }

        void InitializeComponent()
        {
            BackgroundColor = (Color)GetStaticResource("White");
            NavigationPage.SetHasNavigationBar(this, true);
            Title = "Contacts";
            IconImageSource = "ic_tab_contact.png";

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0, GridUnitType.Star) });

            // Header
            var headerContainer = new Grid
            {
                Style = (Style)GetStaticResource("HeaderSecondaryMainGrid")
            };
            Grid.SetRow(headerContainer, 0);
            Grid.SetColumn(headerContainer, 1);
            headerContainer.HorizontalOptions = LayoutOptions.FillAndExpand;

            var headerGrid = new Grid();
            headerGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);
            headerGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            headerGrid.HorizontalOptions = LayoutOptions.StartAndExpand;
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            var headerIcon = new SvgCachedImage();
            Grid.SetColumn(headerIcon, 1);
            headerIcon.IsOpaque = true;
            headerIcon.Source = SvgSource("resource://CalbeVio.Resource.ic_contact_header.svg");
            headerIcon.Style = (Style)GetStaticResource("SVGIconForHeader");
            headerGrid.Children.Add(headerIcon);

            var headerLabel = new Label();
            Grid.SetColumn(headerLabel, 2);
            headerLabel.Text = "CONTACTS";
            headerLabel.Style = (Style)GetStaticResource("LableForHeader");
            headerGrid.Children.Add(headerLabel);

            headerContainer.Children.Add(headerGrid);
            mainGrid.Children.Add(headerContainer);

            var headerSeparator = new BoxView();
            Grid.SetRow(headerSeparator, 1);
            Grid.SetColumnSpan(headerSeparator, 4);
            headerSeparator.BackgroundColor = (Color)GetStaticResource("SeperatorColor");
            headerSeparator.HeightRequest = 2;
            headerSeparator.VerticalOptions = LayoutOptions.CenterAndExpand;
            mainGrid.Children.Add(headerSeparator);

            // Search bar
            var searchGrid = new Grid();
            Grid.SetRow(searchGrid, 2);
            searchGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth13andHalf");
            Grid.SetColumn(searchGrid, 1);
            searchGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            searchGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            var searchIcon = new SvgCachedImage();
            searchIcon.IsOpaque = true;
            searchIcon.HorizontalOptions = LayoutOptions.Center;
            Grid.SetColumn(searchIcon, 1);
            searchIcon.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.SearchIconWidthHeight", source: this));
            searchIcon.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.SearchIconWidthHeight", source: this));
            searchIcon.Source = SvgSource("resource://CalbeVio.Resource.ic_search.svg");
            searchIcon.Scale = 1;
            searchGrid.Children.Add(searchIcon);

            sbSearchContacts = new ImageEntry();
            Grid.SetColumn(sbSearchContacts, 2);
            sbSearchContacts.SetBinding(Entry.TextProperty, "StrSearch");
            sbSearchContacts.TextChanged += SearchBar_OnTextChanged;
            sbSearchContacts.HorizontalOptions = LayoutOptions.FillAndExpand;
            sbSearchContacts.FontFamily = (string)GetStaticResource("RegularFont");
            searchGrid.Children.Add(sbSearchContacts);

            var refreshIcon = new SvgCachedImage();
            refreshIcon.IsOpaque = true;
            refreshIcon.HorizontalOptions = LayoutOptions.Center;
            Grid.SetColumn(refreshIcon, 3);
            refreshIcon.SetBinding(VisualElement.HeightRequestProperty, new Binding("BindingContext.RefreshIconWidthHeight", source: this));
            refreshIcon.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.RefreshIconWidthHeight", source: this));
            refreshIcon.Source = SvgSource("resource://CalbeVio.Resource.ic_contact_refresh.svg");
            refreshIcon.Scale = 1;
            var refreshTap = new TapGestureRecognizer();
            refreshTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReloadDataCommand");
            refreshTap.Tapped += TbiReloadContacts_Clicked;
            refreshIcon.GestureRecognizers.Add(refreshTap);
            searchGrid.Children.Add(refreshIcon);

            mainGrid.Children.Add(searchGrid);

            var searchSeparator = new BoxView();
            searchSeparator.HeightRequest = 1;
            searchSeparator.VerticalOptions = LayoutOptions.CenterAndExpand;
            Grid.SetRow(searchSeparator, 3);
            Grid.SetColumn(searchSeparator, 1);
            searchSeparator.BackgroundColor = (Color)GetStaticResource("SeperatorColor");
            searchSeparator.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainGrid.Children.Add(searchSeparator);

            // Empty list placeholder
            isRecordsVisible = new Grid { RowSpacing = 0 };
            Grid.SetColumn(isRecordsVisible, 1);
            isRecordsVisible.SetBinding(VisualElement.IsVisibleProperty, "IsRecordsVisible");
            Grid.SetColumnSpan(isRecordsVisible, 2);
            Grid.SetRow(isRecordsVisible, 4);
            isRecordsVisible.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
            isRecordsVisible.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            isRecordsVisible.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
            isRecordsVisible.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            isRecordsVisible.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(86, GridUnitType.Star) });
            isRecordsVisible.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });

            var emptyListImage = new SvgCachedImage();
            Grid.SetRow(emptyListImage, 1);
            Grid.SetColumn(emptyListImage, 1);
            emptyListImage.Scale = 1;
            emptyListImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "EmptyListView");
            emptyListImage.HorizontalOptions = LayoutOptions.FillAndExpand;
            emptyListImage.VerticalOptions = LayoutOptions.FillAndExpand;
            isRecordsVisible.Children.Add(emptyListImage);

            mainGrid.Children.Add(isRecordsVisible);

            // Contacts list
            lvContacts = new ListScrollEvent();
            lvContacts.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            Grid.SetRow(lvContacts, 4);
            Grid.SetColumn(lvContacts, 1);
            Grid.SetColumnSpan(lvContacts, 2);
            lvContacts.SetBinding(ListView.ItemsSourceProperty, new Binding("ItemsGrouped", BindingMode.OneTime));
            lvContacts.HasUnevenRows = true;
            lvContacts.IsGroupingEnabled = true;
            lvContacts.SeparatorVisibility = SeparatorVisibility.None;
            lvContacts.ItemSelected += lvContacts_ItemSelected;
            lvContacts.GroupShortNameBinding = new Binding("Key");
            lvContacts.GroupDisplayBinding = new Binding("Key");
            lvContacts.IsPullToRefreshEnabled = false;
            lvContacts.VerticalOptions = LayoutOptions.FillAndExpand;
            lvContacts.HorizontalOptions = LayoutOptions.FillAndExpand;
            lvContacts.SetBinding(ListView.IsRefreshingProperty, "IsBusy");
            lvContacts.BackgroundColor = Color.Transparent;
            lvContacts.SetBinding(ListView.RefreshCommandProperty, "RefreshDataCommand");
            lvContacts.GroupHeaderTemplate = ContactsGroupHeaderTemplate;
            lvContacts.ItemTemplate = new DataTemplate(CreateContactCell);
            mainGrid.Children.Add(lvContacts);

            Content = mainGrid;
        }
    }
}
