/*
 * Builds the contact picker's page in code: header, search row, hint, an empty-list panel and a
 * grouped contacts list, all bound to the view model by name; LoadContactTemplate runs only after
 * lvContacts is created.
 */
using FFImageLoading.Svg.Forms;
using System;
using FFImageLoading.Forms;
using CalbeVio.CustomControls;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlFilePath("Views/ContactsChoosePage.xaml")]
    public partial class ContactsChoosePage : ContentPage, IView
    {
        private ImageEntry sbSearchContacts;
        private Grid isRecordsVisible;
        private ListView lvContacts;

        private static ImageSource SvgResource(string path)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(path);
        }

        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["White"];
            NavigationPage.SetHasBackButton(this, true);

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
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // Header
            var headerGrid = new Grid
            {
                Style = (Style)Application.Current.Resources["HeaderSecondaryMainGrid"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 1);

            var titleGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            titleGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(titleGrid, 0);
            Grid.SetColumn(titleGrid, 1);
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var contactsIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = SvgResource("resource://CalbeVio.Resource.ic_contact_header.svg"),
                Style = (Style)Application.Current.Resources["SVGIconForHeader"]
            };
            Grid.SetColumn(contactsIcon, 0);
            titleGrid.Children.Add(contactsIcon);

            var titleLabel = new Label
            {
                Text = "CONTACTS",
                Style = (Style)Application.Current.Resources["LableForHeader"]
            };
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);
            headerGrid.Children.Add(titleGrid);

            var cancelGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            cancelGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(cancelGrid, 0);
            Grid.SetColumn(cancelGrid, 2);
            cancelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            cancelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var cancelTap = new TapGestureRecognizer();
            cancelTap.Tapped += tbiCancel_Clicked;
            cancelGrid.GestureRecognizers.Add(cancelTap);

            var cancelIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = SvgResource("resource://CalbeVio.Resource.ic_cancel.svg"),
                Style = (Style)Application.Current.Resources["SVGIconForHeader"],
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            cancelIcon.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth6");
            cancelIcon.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth6");
            cancelGrid.Children.Add(cancelIcon);

            var cancelLabel = new Label
            {
                Text = "Cancel",
                TextColor = (Color)Application.Current.Resources["NavigationBarColor"],
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)Application.Current.Resources["LableForHeader"]
            };
            Grid.SetColumn(cancelLabel, 1);
            cancelGrid.Children.Add(cancelLabel);
            headerGrid.Children.Add(cancelGrid);
            mainGrid.Children.Add(headerGrid);

            var topSeparator = new BoxView
            {
                BackgroundColor = (Color)Application.Current.Resources["SeperatorColor"],
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(topSeparator, 1);
            Grid.SetColumnSpan(topSeparator, 4);
            mainGrid.Children.Add(topSeparator);

            // Search
            var searchGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            searchGrid.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth13andHalf");
            Grid.SetRow(searchGrid, 2);
            Grid.SetColumn(searchGrid, 1);
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65, GridUnitType.Star) });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

            var searchIcon = new SvgCachedImage
            {
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.Center,
                Source = SvgResource("resource://CalbeVio.Resource.ic_search.svg"),
                Scale = 1
            };
            Grid.SetColumn(searchIcon, 0);
            searchIcon.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth6");
            searchIcon.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth6");
            searchGrid.Children.Add(searchIcon);

            sbSearchContacts = new ImageEntry
            {
                StyleId = "sbSearchContacts",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontFamily = (string)Application.Current.Resources["RegularFont"]
            };
            sbSearchContacts.TextChanged += SearchBar_OnTextChanged;
            Grid.SetColumn(sbSearchContacts, 1);
            sbSearchContacts.SetBinding(Entry.TextProperty, "StrSearch");
            searchGrid.Children.Add(sbSearchContacts);

            var reloadIcon = new SvgCachedImage
            {
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.Center,
                Source = SvgResource("resource://CalbeVio.Resource.ic_contact_refresh.svg"),
                Scale = 1
            };
            Grid.SetColumn(reloadIcon, 2);
            var reloadTap = new TapGestureRecognizer();
            reloadTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReloadDataCommand");
            reloadTap.Tapped += TbiReloadContacts_Clicked;
            reloadIcon.GestureRecognizers.Add(reloadTap);
            searchGrid.Children.Add(reloadIcon);
            mainGrid.Children.Add(searchGrid);

            var bottomSeparator = new BoxView
            {
                HeightRequest = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["SeperatorColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bottomSeparator, 3);
            Grid.SetColumn(bottomSeparator, 1);
            mainGrid.Children.Add(bottomSeparator);

            var hintLabel = new Label
            {
                TextColor = Color.FromHex("#ADACAC"),
                Text = "Choose a contact to send text message to.",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(hintLabel, 1);
            Grid.SetColumnSpan(hintLabel, 2);
            Grid.SetRow(hintLabel, 4);
            hintLabel.SetDynamicResource(Label.FontSizeProperty, "SmallFontSize");
            mainGrid.Children.Add(hintLabel);

            // Empty list notice
            isRecordsVisible = new Grid
            {
                StyleId = "isRecordsVisible",
                RowSpacing = 0
            };
            Grid.SetColumn(isRecordsVisible, 1);
            isRecordsVisible.SetBinding(VisualElement.IsVisibleProperty, "IsRecordsVisible");
            Grid.SetColumnSpan(isRecordsVisible, 2);
            Grid.SetRow(isRecordsVisible, 5);
            isRecordsVisible.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
            isRecordsVisible.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            isRecordsVisible.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            isRecordsVisible.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
            isRecordsVisible.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            isRecordsVisible.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            isRecordsVisible.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });

            var emptyImage = new SvgCachedImage
            {
                Scale = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(emptyImage, 1);
            Grid.SetColumn(emptyImage, 1);
            emptyImage.SetBinding(CachedImage.SourceProperty, "EmptyListView");
            isRecordsVisible.Children.Add(emptyImage);

            var emptyLabel = new Label
            {
                TextColor = (Color)Application.Current.Resources["CredentialTextBtnColor"],
                Text = "No Contacts Found",
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(emptyLabel, 2);
            Grid.SetColumnSpan(emptyLabel, 3);
            emptyLabel.SetDynamicResource(Label.FontSizeProperty, "LargeFontSize");
            isRecordsVisible.Children.Add(emptyLabel);
            mainGrid.Children.Add(isRecordsVisible);

            // Contacts list
            lvContacts = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                StyleId = "lvContacts",
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                IsGroupingEnabled = true,
                GroupShortNameBinding = new Binding("Key"),
                GroupDisplayBinding = new Binding("Key"),
                IsPullToRefreshEnabled = false,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                GroupHeaderTemplate = GetGroupHeaderTemplate()
            };
            Grid.SetRow(lvContacts, 5);
            Grid.SetColumn(lvContacts, 1);
            Grid.SetColumnSpan(lvContacts, 2);
            lvContacts.ItemTapped += lvContacts_ItemTapped;
            lvContacts.ItemSelected += lvContacts_ItemSelected;
            lvContacts.SetBinding(ListView.ItemsSourceProperty, new Binding("ItemsGrouped", BindingMode.OneTime));
            lvContacts.SetBinding(ListView.IsRefreshingProperty, "IsBusy");
            lvContacts.SetBinding(ListView.RefreshCommandProperty, "RefreshDataCommand");
            mainGrid.Children.Add(lvContacts);
            LoadContactTemplate();

            Content = mainGrid;
        }
    }
}
