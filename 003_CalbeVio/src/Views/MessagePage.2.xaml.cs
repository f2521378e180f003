/*
 * Builds the messages tab in code: a header with a tappable NEW area, a separator, an empty-state
 * image and a pull-to-refresh message list bound to the page's BindingContext. The constructor
 * subscribes to "ScrollToLastSms" and then builds the layout. Selecting a list item runs
 * ReadSMSCommand on an SMSListViewModel and then clears the selection.
 */
using CalbeVio.CustomControls;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using FFImageLoading.Svg.Forms;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : ContentPage,IView
    {
        private ListScrollEvent lvSMSList;

        #region ... Constructor ...

        public MessagePage()
        {
            // The handler reads lvSMSList, which InitializeComponent assigns below.
            MessagingCenter.Subscribe<object>(this, "ScrollToLastSms", (sender) =>
            {
                // A null or empty list skips the scroll, because Last() would throw on an empty
                // sequence.
                if (lvSMSList.ItemsSource != null && lvSMSList.ItemsSource.Cast<object>().Any())
                    Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                    {
                        lvSMSList.ScrollTo(lvSMSList.ItemsSource.Cast<object>().Last(), ScrollToPosition.End, true);
                        // Returning false makes the timer fire only once.
                        return false;
                    });
            });

            InitializeComponent();
        }

        #endregion

        #region ... Layout ...

        private static T FindResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, true);
            BackgroundColor = FindResource<Color>("White");
            Title = "Message";
            IconImageSource = "ic_tab_message.png";

            var tbiEdit = new ToolbarItem
            {
                Name = "tbiEdit",
                Text = "Edit",
                Order = ToolbarItemOrder.Primary,
                Priority = 1
            };
            tbiEdit.SetBinding(MenuItem.CommandProperty, "EditCommand");
            ToolbarItems.Add(tbiEdit);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = FindResource<Color>("White")
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(92, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // Header
            var headerGrid = new Grid
            {
                Style = FindResource<Style>("HeaderSecondaryMainGrid"),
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

            var titleIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_message_square_tab.svg"),
                Style = FindResource<Style>("SVGIconForHeader")
            };
            Grid.SetColumn(titleIcon, 0);
            titleGrid.Children.Add(titleIcon);

            var titleLabel = new Label
            {
                Text = "MESSAGES",
                Style = FindResource<Style>("LableForHeader")
            };
            Grid.SetColumn(titleLabel, 1);
            titleGrid.Children.Add(titleLabel);

            headerGrid.Children.Add(titleGrid);

            var newGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            newGrid.SetDynamicResource(VisualElement.StyleProperty, "HeaderGrid");
            Grid.SetRow(newGrid, 0);
            Grid.SetColumn(newGrid, 2);
            var newTap = new TapGestureRecognizer();
            newTap.Tapped += tbiNew_Clicked;
            newGrid.GestureRecognizers.Add(newTap);
            newGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            newGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var newIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_add_blue.svg"),
                Style = FindResource<Style>("SVGIconForHeader"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            newGrid.Children.Add(newIcon);

            var newLabel = new Label
            {
                Text = "NEW",
                TextColor = FindResource<Color>("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = FindResource<Style>("LableForHeader")
            };
            Grid.SetColumn(newLabel, 1);
            newGrid.Children.Add(newLabel);

            headerGrid.Children.Add(newGrid);
            mainGrid.Children.Add(headerGrid);

            // Separator
            var separator = new BoxView
            {
                BackgroundColor = FindResource<Color>("SeperatorColor"),
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 3);
            mainGrid.Children.Add(separator);

            // Empty list placeholder
            var emptyGrid = new Grid { RowSpacing = 0 };
            Grid.SetRow(emptyGrid, 2);
            Grid.SetColumn(emptyGrid, 0);
            Grid.SetColumnSpan(emptyGrid, 3);
            emptyGrid.SetBinding(VisualElement.IsVisibleProperty, "IsEmptyVisible");
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });

            var emptyImage = new SvgCachedImage
            {
                Scale = 0.7,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(emptyImage, 1);
            Grid.SetColumn(emptyImage, 1);
            emptyImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "EmptyListView");
            emptyGrid.Children.Add(emptyImage);

            mainGrid.Children.Add(emptyGrid);

            // Message list
            lvSMSList = new ListScrollEvent
            {
                StyleId = "lvSMSList",
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = true,
                RefreshControlColor = FindResource<Color>("NavigationBarColor"),
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(lvSMSList, 2);
            Grid.SetColumn(lvSMSList, 0);
            Grid.SetColumnSpan(lvSMSList, 3);
            lvSMSList.SetBinding(ListView.ItemsSourceProperty, new Binding("Items", BindingMode.OneWay));
            lvSMSList.SetBinding(ListView.IsRefreshingProperty, "IsBusy");
            lvSMSList.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.ListView.RowAnimationsEnabledProperty, false);
            lvSMSList.ItemSelected += lvSMSList_ItemSelected;
            lvSMSList.SetBinding(ListView.RefreshCommandProperty, "RefreshDataCommand");
            lvSMSList.ItemTemplate = new DataTemplate(LoadDataTemplate);
            mainGrid.Children.Add(lvSMSList);

            Content = mainGrid;
        }

        #endregion

        #region ... Public Methods ...
        void tbiNew_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new CreateMessagePage());
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false lets the default back navigation run.
            return false;
        }

        void lvSMSList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;
            ((SMSListViewModel)BindingContext).ReadSMSCommand.Execute(e.SelectedItem);
            // Clearing the selection lets a second tap on the same item raise ItemSelected again,
            // and the null selection this raises is ignored by the early return.
            lvSMSList.SelectedItem = null;
        }

        #endregion
    }
}
