/*
 * Builds the cell for one row of a calls list. Each cell has a swipe view: its left items run the
 * list's call and text commands, and its right item runs the list's delete command. A side tap
 * target beside the swipe view runs the same delete command. Under the swipe view sits a grid of
 * status icon, caller, time, alias, number, recording icon and duration. Row text and icons bind
 * to the row's own item, while sizes, commands, IsSwipeEnabled and HasDelete go through
 * ListBinding, which reads the BindingContext of listCalls. Styles and colors come from
 * FindStaticResource, which checks this view's Resources before the application's.
 */
using System;
using FFImageLoading.Svg.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.CustomControls;
using CalbeVio.Interfaces;
using CalbeVio.Models;

namespace CalbeVio.Views.Partials
{
    public partial class OutCallsView : ContentView, IView
    {
        /// <summary>
        /// Swipe handlers supplied by the owning list; when either is null, CreateCallCell falls
        /// back to this view's own Calls_SwipeView_SwipeStarted or Calls_SwipeView_SwipeEnded.
        /// </summary>
        private readonly EventHandler<SwipeStartedEventArgs> swipeStarted;
        private readonly EventHandler<SwipeEndedEventArgs> swipeEnded;

        /// <summary>Makes the rows of another calls list: bound to that list and its swipe handlers.</summary>
        internal OutCallsView(ListScrollEvent list, EventHandler<SwipeStartedEventArgs> started, EventHandler<SwipeEndedEventArgs> ended)
        {
            // ListBinding reads this list's BindingContext, so every list-level binding in a cell
            // built afterwards follows that context.
            listCalls = list;
            swipeStarted = started;
            swipeEnded = ended;
        }

        /// <summary>
        /// Returns a new ViewCell each call; row 0 of the outer grid holds the swipe area across
        /// all three columns, row 1 a separator in the middle column.
        /// </summary>
        internal ViewCell CreateCallCell()
        {
            var rowGrid = new Grid { RowSpacing = 0 };
            // Side columns take 1 star each and the middle 100, so on a 408 pt wide row the sides
            // get 4 pt and the middle 400 pt.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Column 0 (Star) takes the swipe view, column 1 (Auto) is sized by the tap-to-delete
            // grid added below.
            var swipeGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Style = (Style)FindStaticResource("GridListSwipeView")
            };
            Grid.SetColumn(swipeGrid, 0);
            Grid.SetColumnSpan(swipeGrid, 3);
            swipeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            swipeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var swipeView = new SwipeView();
            // iOS-only setting: the swipe items are revealed in place as the content slides away.
            swipeView.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.SwipeView.SwipeTransitionModeProperty,
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.SwipeTransitionMode.Reveal);
            // One-way from the list, so turning IsSwipeEnabled off disables swiping on every row
            // at once.
            swipeView.SetBinding(VisualElement.IsEnabledProperty, ListBinding("IsSwipeEnabled", BindingMode.OneWay));
            // The handler is chosen once, when the cell is built; a supplied handler replaces the
            // view's own rather than adding to it.
            swipeView.SwipeStarted += swipeStarted ?? Calls_SwipeView_SwipeStarted;
            swipeView.SwipeEnded += swipeEnded ?? Calls_SwipeView_SwipeEnded;
            swipeView.Style = (Style)FindStaticResource("ListSwipeView");
            // Tapping the row content runs the list's ListCallItemSelected command with the row's
            // item as parameter.
            swipeView.GestureRecognizers.Add(CreateItemTap("ListCallItemSelected"));

            // Close makes the row spring shut after the delete item is invoked.
            var rightItems = new SwipeItems { SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close };
            var deleteItem = new SwipeItemView();
            deleteItem.SetBinding(VisualElement.IsVisibleProperty, ListBinding("IsSwipeEnabled", BindingMode.OneWay));
            deleteItem.SetBinding(SwipeItemView.CommandProperty, ListBinding("CmdDelete"));
            // "." passes the row's own item to CmdDelete, so the command knows which call to
            // remove.
            deleteItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
            deleteItem.BackgroundColor = (Color)FindStaticResource("White");

            var deleteItemGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = (Color)FindStaticResource("White"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Uses the same list size as the call and text items, so all swipe items are equally
            // wide.
            deleteItemGrid.SetBinding(VisualElement.WidthRequestProperty, ListBinding("CallMessageIconWidthHeight"));
            deleteItemGrid.Children.Add(CreateDeleteIcon());
            deleteItem.Content = deleteItemGrid;
            rightItems.Add(deleteItem);
            swipeView.RightItems = rightItems;

            // Added in order: call first, then text.
            var leftItems = new SwipeItems { SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close };
            leftItems.Add(CreateContactSwipeItem("CmdCall", "ic_call_green.svg"));
            leftItems.Add(CreateContactSwipeItem("CmdText", "ic_message_square_blue.svg"));
            swipeView.LeftItems = leftItems;

            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var innerGrid = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(innerGrid, 0);
            innerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Shares of 3, 50 and 1 (54 in all): on a 540 pt row the details grid in column 1 gets
            // 500 pt, with 30 pt before and 10 pt after.
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var detailsGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = (Color)FindStaticResource("White"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(detailsGrid, 1);

            var topRow = new RowDefinition();
            // Top and bottom padding rows share LstRowTopBottomHeight from the list, keeping the
            // three Auto text rows evenly framed.
            topRow.SetBinding(RowDefinition.HeightProperty, ListBinding("LstRowTopBottomHeight"));
            detailsGrid.RowDefinitions.Add(topRow);
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var bottomRow = new RowDefinition();
            bottomRow.SetBinding(RowDefinition.HeightProperty, ListBinding("LstRowTopBottomHeight"));
            detailsGrid.RowDefinitions.Add(bottomRow);

            // Column 0 (Auto) fits the status icon, column 1 is a 2-star gap, column 2 (35) holds
            // caller, alias and number, column 3 (38) time and duration, column 4 a 1-star margin.
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var statusIcon = new SvgCachedImage
            {
                IsOpaque = true,
                VerticalOptions = LayoutOptions.Center
            };
            // Spans rows 1 to 3, the three text rows, and is centred between them.
            Grid.SetRowSpan(statusIcon, 3);
            Grid.SetRow(statusIcon, 1);
            Grid.SetColumn(statusIcon, 0);
            statusIcon.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("StatusImage"));
            statusIcon.SetBinding(VisualElement.HeightRequestProperty, ListBinding("CallIconWidthHeight"));
            statusIcon.SetBinding(VisualElement.WidthRequestProperty, ListBinding("CallIconWidthHeight"));
            statusIcon.Style = (Style)FindStaticResource("CallIconStatus");
            detailsGrid.Children.Add(statusIcon);

            // Arguments are path, style, column, row: caller name and start time share row 1,
            // alias and number fill rows 2 and 3 of column 2.
            var callerLabel = CreateCellLabel("callerIdName", "CallerText", 2, 1);
            // A dynamic resource, so the height follows later changes to
            // PercentageWithScreenWidth6.
            callerLabel.SetDynamicResource(VisualElement.HeightRequestProperty, "PercentageWithScreenWidth6");
            detailsGrid.Children.Add(callerLabel);
            detailsGrid.Children.Add(CreateCellLabel("startTime", "CallDateAndTime", 3, 1));
            detailsGrid.Children.Add(CreateCellLabel("pnAlias", "CallReceiverText", 2, 2));
            detailsGrid.Children.Add(CreateCellLabel("DisplayNumber", "CallerIdText", 2, 3));

            // Sits in row 2 of the right-hand text column; EndAndExpand on the icon pushes icon
            // and duration to the right edge.
            var durationStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(durationStack, 3);
            Grid.SetRow(durationStack, 2);

            var recordingIcon = new SvgCachedImage
            {
                IsOpaque = true,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            recordingIcon.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("RecIcon"));
            recordingIcon.Style = (Style)FindStaticResource("CallIconRec");
            durationStack.Children.Add(recordingIcon);

            var durationLabel = new Label();
            durationLabel.SetBinding(Label.TextProperty, new Binding("duration"));
            durationLabel.Style = (Style)FindStaticResource("CallDuration");
            durationStack.Children.Add(durationLabel);
            detailsGrid.Children.Add(durationStack);

            innerGrid.Children.Add(detailsGrid);
            contentGrid.Children.Add(innerGrid);
            swipeView.Content = contentGrid;
            swipeGrid.Children.Add(swipeView);

            // Visible only when the list's HasDelete is true; sits outside the swipe view, so
            // tapping it deletes without swiping.
            var deleteGrid = new Grid
            {
                BackgroundColor = (Color)FindStaticResource("White"),
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            deleteGrid.SetBinding(VisualElement.IsVisibleProperty, ListBinding("HasDelete"));
            Grid.SetColumn(deleteGrid, 1);
            deleteGrid.SetDynamicResource(VisualElement.WidthRequestProperty, "PercentageWithScreenWidth18");
            deleteGrid.GestureRecognizers.Add(CreateItemTap("CmdDelete"));
            deleteGrid.Children.Add(CreateDeleteIcon());
            swipeGrid.Children.Add(deleteGrid);

            rowGrid.Children.Add(swipeGrid);

            // The separator gets the same selection tap as the row content, so a tap on the thin
            // line still selects the item.
            var separator = new BoxView { Style = (Style)FindStaticResource("SeperatorBoxView") };
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 1);
            separator.GestureRecognizers.Add(CreateItemTap("ListCallItemSelected"));
            rowGrid.Children.Add(separator);

            return new ViewCell { View = rowGrid };
        }

        /// <summary>
        /// Builds one left swipe item whose command comes from the list and whose parameter is the
        /// row's item; it is hidden while IsSwipeEnabled is false. The icon is drawn at 0.6 scale
        /// inside a square sized by CallMessageIconWidthHeight.
        /// </summary>
        private SwipeItemView CreateContactSwipeItem(string commandPath, string iconFile)
        {
            var item = new SwipeItemView();
            item.SetBinding(SwipeItemView.CommandProperty, ListBinding(commandPath));
            item.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
            item.SetBinding(VisualElement.IsVisibleProperty, ListBinding("IsSwipeEnabled", BindingMode.OneWay));
            item.BackgroundColor = (Color)FindStaticResource("SeperatorColor");

            var iconGrid = new Grid { RowSpacing = 0 };
            iconGrid.SetBinding(VisualElement.WidthRequestProperty, ListBinding("CallMessageIconWidthHeight"));

            var icon = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = SvgResource(iconFile),
                Scale = 0.6
            };
            icon.SetBinding(VisualElement.HeightRequestProperty, ListBinding("CallMessageIconWidthHeight"));
            icon.SetBinding(VisualElement.WidthRequestProperty, ListBinding("CallMessageIconWidthHeight"));
            iconGrid.Children.Add(icon);

            item.Content = iconGrid;
            return item;
        }

        /// <summary>
        /// Returns a fresh icon on each call, because a view can sit in only one parent and the
        /// cell needs two: the swipe item and the side delete grid.
        /// </summary>
        private SvgCachedImage CreateDeleteIcon()
        {
            var icon = new SvgCachedImage
            {
                Source = SvgResource("ic_trash_delete_red.svg"),
                Scale = 0.4
            };
            icon.SetBinding(VisualElement.WidthRequestProperty, ListBinding("DeleteIconWidthHeight"));
            icon.SetBinding(VisualElement.HeightRequestProperty, ListBinding("DeleteIconWidthHeight"));
            return icon;
        }

        private Label CreateCellLabel(string path, string styleKey, int column, int row)
        {
            var label = new Label();
            Grid.SetColumn(label, column);
            Grid.SetRow(label, row);
            label.SetBinding(Label.TextProperty, new Binding(path));
            label.Style = (Style)FindStaticResource(styleKey);
            return label;
        }

        /// <summary>
        /// Command comes from the list, parameter is the row's item, so one list command serves
        /// every row.
        /// </summary>
        private TapGestureRecognizer CreateItemTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, ListBinding(commandPath));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        /// <summary>
        /// Prefixes the path with "BindingContext." and sets listCalls as source, so
        /// ListBinding("CmdDelete") resolves listCalls.BindingContext.CmdDelete instead of a
        /// property on the row's item.
        /// </summary>
        private Binding ListBinding(string path, BindingMode mode = BindingMode.Default)
        {
            return new Binding("BindingContext." + path, mode, source: listCalls);
        }

        /// <summary>
        /// Local Resources win; otherwise the application dictionary's indexer is used, which
        /// throws if the key is in neither.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static ImageSource SvgResource(string fileName)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                .ConvertFromInvariantString("resource://CalbeVio.Resource." + fileName);
        }
    }
}
