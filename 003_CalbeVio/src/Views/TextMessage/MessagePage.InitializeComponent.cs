/*
 * Builds the whole message page in code. The page has an Edit toolbar item, a header with a title
 * and a tappable NEW control, a separator, an empty-state image and a pull-to-refresh thread list,
 * laid out in a three-row grid. Page-level controls bind by name to the page's BindingContext
 * (Items, IsBusy, RefreshDataCommand, IsEmptyVisible, EmptyListView, EditCommand). Each row comes
 * from CreateThreadCell: its labels bind to the row's own item, while swipe state, delete
 * visibility and the delete command come from the list's context through ListBinding. Styles and
 * colors come through GetStaticResource.
 */
using System;
using CalbeVio.CustomControls;
using CalbeVio.ViewModels;
using Plugin.PushNotification;
using Rg.Plugins.Popup.Services;
using CalbeVio.Models;
using CalbeVio.Interfaces;
using FFImageLoading.Svg.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.TextMessage
{
    public partial class MessagePage : ContentPage,IView
    {
        /// <summary>
        /// Kept in a field because ListBinding uses it as the binding source for every cell, so it
        /// is assigned before ItemTemplate is set.
        /// </summary>
        private ListScrollEvent lvSMSList;

        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, true);
            BackgroundColor = (Color)GetStaticResource("White");
            Title = "Message";
            IconImageSource = ImageSource.FromFile("ic_tab_message.png");

            var tbiEdit = new ToolbarItem
            {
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
                BackgroundColor = (Color)GetStaticResource("White")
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
                Style = (Style)GetStaticResource("HeaderSecondaryMainGrid"),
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
                Style = (Style)GetStaticResource("SVGIconForHeader")
            };
            Grid.SetColumn(titleIcon, 0);
            titleGrid.Children.Add(titleIcon);

            var titleLabel = new Label
            {
                Text = "MESSAGES",
                Style = (Style)GetStaticResource("LableForHeader")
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
            newTap.Tapped += NewMessageButtonClicked;
            newGrid.GestureRecognizers.Add(newTap);
            newGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            newGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var newIcon = new SvgCachedImage
            {
                IsOpaque = true,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_add_blue.svg"),
                Style = (Style)GetStaticResource("SVGIconForHeader"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End
            };
            newGrid.Children.Add(newIcon);

            var newLabel = new Label
            {
                Text = "NEW",
                TextColor = (Color)GetStaticResource("NavigationBarColor"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)GetStaticResource("LableForHeader")
            };
            Grid.SetColumn(newLabel, 1);
            newGrid.Children.Add(newLabel);

            headerGrid.Children.Add(newGrid);
            mainGrid.Children.Add(headerGrid);

            // Separator
            var separator = new BoxView
            {
                BackgroundColor = (Color)GetStaticResource("SeperatorColor"),
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 3);
            mainGrid.Children.Add(separator);

            // Empty list
            var emptyGrid = new Grid
            {
                RowSpacing = 0
            };
            Grid.SetRow(emptyGrid, 2);
            Grid.SetColumn(emptyGrid, 0);
            Grid.SetColumnSpan(emptyGrid, 3);
            emptyGrid.SetBinding(VisualElement.IsVisibleProperty, "IsEmptyVisible");
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            emptyGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(92, GridUnitType.Star) });
            emptyGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

            var emptyImage = new SvgCachedImage
            {
                Scale = 1,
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
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.Single,
                SeparatorVisibility = SeparatorVisibility.None,
                IsPullToRefreshEnabled = true,
                RefreshControlColor = (Color)GetStaticResource("NavigationBarColor"),
                BackgroundColor = Color.Transparent,
                StyleId = "lvSMSList"
            };
            Grid.SetRow(lvSMSList, 2);
            Grid.SetColumn(lvSMSList, 0);
            Grid.SetColumnSpan(lvSMSList, 3);
            lvSMSList.SetBinding(ListView.ItemsSourceProperty, new Binding("Items", BindingMode.OneWay));
            lvSMSList.SetBinding(ListView.IsRefreshingProperty, "IsBusy");
            lvSMSList.SetBinding(ListView.RefreshCommandProperty, "RefreshDataCommand");
            lvSMSList.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.ListView.RowAnimationsEnabledProperty, false);
            lvSMSList.ItemTemplate = new DataTemplate(CreateThreadCell);
            lvSMSList.ItemSelected += lvSMSList_ItemSelected;
            mainGrid.Children.Add(lvSMSList);

            Content = mainGrid;
        }

        private ViewCell CreateThreadCell()
        {
            var rowGrid = new Grid { RowSpacing = 0 };
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var swipeGrid = new Grid { Style = (Style)GetStaticResource("GridListSwipeView") };
            Grid.SetColumnSpan(swipeGrid, 3);
            // The star column holds the swipeable details. The auto column holds the edit-mode
            // delete button and shrinks to nothing while HasDelete hides it.
            swipeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            swipeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var swipeView = new SwipeView { Style = (Style)GetStaticResource("ListSwipeView") };
            // The cell's own BindingContext is the thread item, so page-level flags like
            // IsSwipeEnabled are read through ListBinding; false disables swiping.
            swipeView.SetBinding(VisualElement.IsEnabledProperty, ListBinding("IsSwipeEnabled", BindingMode.OneWay));
            swipeView.SwipeStarted += Messages_SwipeView_SwipeStarted;
            swipeView.SwipeEnded += Messages_SwipeView_SwipeEnded;

            // Close slides the row back once the delete item has been invoked.
            var rightItems = new SwipeItems { SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close };
            var deleteItem = new SwipeItemView { BackgroundColor = (Color)GetStaticResource("White"), Content = CreateDeleteIcon() };
            deleteItem.SetBinding(VisualElement.IsVisibleProperty, ListBinding("IsSwipeEnabled", BindingMode.OneWay));
            deleteItem.SetBinding(SwipeItemView.CommandProperty, ListBinding("CmdDelete"));
            // The "." path passes the row's own item, so CmdDelete receives the thread that was
            // swiped.
            deleteItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
            rightItems.Add(deleteItem);
            swipeView.RightItems = rightItems;

            var detailsGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0, 8), BackgroundColor = (Color)GetStaticResource("White") };
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Column 0 sizes to the unread dot; the rest splits 55/45 between the name and number
            // on the left and the date and alias on the right.
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(55, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });

            // An 8x8 box with corner radius 4 draws a round dot, shown while the item's
            // HasNewMessage is true.
            var newDot = new BoxView { WidthRequest = 8, HeightRequest = 8, CornerRadius = 4, VerticalOptions = LayoutOptions.Center, Color = (Color)GetStaticResource("NavigationBarColor") };
            newDot.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasNewMessage"));
            detailsGrid.Children.Add(newDot, 0, 0);
            detailsGrid.Children.Add(CreateCellLabel("callerIdName", "CallerText"), 1, 0);
            var dateLabel = CreateCellLabel("lastMessageDate", "CallDateAndTime");
            dateLabel.HorizontalTextAlignment = TextAlignment.End;
            detailsGrid.Children.Add(dateLabel, 2, 0);
            detailsGrid.Children.Add(CreateCellLabel("destinationNumber", "CallDuration"), 1, 1);
            detailsGrid.Children.Add(CreateCellLabel("pnAlias", "CallDuration"), 2, 1);
            var textLabel = CreateCellLabel("lastMassageText", "CallDateAndTime");
            // Tail truncation keeps the last message on one line, ending with an ellipsis, across
            // both text columns.
            textLabel.LineBreakMode = LineBreakMode.TailTruncation;
            textLabel.SetBinding(Label.TextColorProperty, new Binding("lastMessageColor"));
            textLabel.SetBinding(Label.TextDecorationsProperty, new Binding("MessageTextDecorations"));
            detailsGrid.Children.Add(textLabel, 1, 2);
            Grid.SetColumnSpan(textLabel, 2);
            swipeView.Content = detailsGrid;
            swipeGrid.Children.Add(swipeView);

            var deleteGrid = new Grid { BackgroundColor = (Color)GetStaticResource("White") };
            // The edit-mode delete button is shown while the list context's HasDelete is true. Its
            // tap runs the same CmdDelete with the row item, and its width follows the dynamic
            // resource PercentageWithScreenWidth18.
            deleteGrid.SetBinding(VisualElement.IsVisibleProperty, ListBinding("HasDelete"));
            deleteGrid.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth18");
            var deleteTap = new TapGestureRecognizer();
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, ListBinding("CmdDelete"));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            deleteGrid.GestureRecognizers.Add(deleteTap);
            deleteGrid.Children.Add(CreateDeleteIcon());
            swipeGrid.Children.Add(deleteGrid, 1, 0);
            rowGrid.Children.Add(swipeGrid);

            var separator = new BoxView { Style = (Style)GetStaticResource("SeperatorBoxView") };
            rowGrid.Children.Add(separator, 1, 1);

            return new ViewCell { View = rowGrid };
        }

        /// <summary>
        /// A new image is built on each call because a view can have only one parent; it is used
        /// both by the swipe item and by the edit-mode button.
        /// </summary>
        private SvgCachedImage CreateDeleteIcon()
        {
            return new SvgCachedImage
            {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_trash_delete_red.svg"),
                Scale = 0.4
            };
        }

        /// <summary>
        /// Binds the label's Text to the given property of the row item and applies the style
        /// stored under styleKey.
        /// </summary>
        private Label CreateCellLabel(string path, string styleKey)
        {
            var label = new Label { Style = (Style)GetStaticResource(styleKey) };
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

        /// <summary>
        /// The "BindingContext." prefix with lvSMSList as the source reads from the context the
        /// list inherits from the page, not from the row item. For example, "HasDelete" becomes
        /// lvSMSList.BindingContext.HasDelete.
        /// </summary>
        private Binding ListBinding(string path, BindingMode mode = BindingMode.Default)
        {
            return new Binding("BindingContext." + path, mode, source: lvSMSList);
        }

        /// <summary>
        /// Looks first in the page's own dictionary, then in Application.Current.Resources, whose
        /// indexer throws when the key is missing there too.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
