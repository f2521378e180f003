/*
 * Builds the call-history page: the constructor loads the XAML and attaches a CallsHistoryVM that
 * receives the page itself, and the nested ci class builds each list row in code as a ViewCell
 * whose SwipeView reveals a delete item. Row bindings resolve either against the row's own item
 * or, through ListBinding, against the BindingContext of the page's listHistory, so commands and
 * sizes come from one shared context. Swipe events from every row return to the page's handlers,
 * which close rows by walking listHistory.TemplatedItems. That walk depends on the exact ViewCell,
 * Grid, Grid, SwipeView nesting that LoadDataTemplate produces, so changing one means changing the
 * other.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using CalbeVio.CustomControls;

namespace CalbeVio.Views
{
    public partial class CallsHistory : ContentPage, IView
    {
        #region Constructor
        public CallsHistory()
        {
            // InitializeComponent creates the XAML-named elements, listHistory included, which the
            // swipe handlers and the row template read, so it has to run before anything touches
            // them.
            InitializeComponent();

            Title = "CallsHistory";
            // The view model gets the page as its IView; the row template's BindingContext paths
            // (CmdDelete, IsSwipeEnabled, the size properties) are read from whatever binding
            // context listHistory has, which it inherits from the page unless the XAML gives it
            // its own.
            BindingContext = new CallsHistoryVM(this);

            Properties[AppConstant.SHOW_STATUSBAR] = true;

            DispatcherHelper.Initialize();
        }
        #endregion

        #region Events

        #region Delete
        /// <summary>
        /// Each row's SwipeView is wired to this handler in LoadDataTemplate. A left swipe, the
        /// direction that reveals the RightItems delete item, first closes every row; a right swipe
        /// closes every row and then, after a 200 ms wait, closes the swiped row itself, so it ends
        /// with that row closed.
        /// </summary>
        private async void CallsHistory_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            // The false and true calls bracket the whole handler, including the awaited delay
            // below.
            CmnFunction.EnableDisableControl(false);

            if (e.SwipeDirection == SwipeDirection.Left)
            {
                CloseOtherSwipeView();
            }
            else if (e.SwipeDirection == SwipeDirection.Right)
            {
                // Close all opened Braveto item
                CloseOtherSwipeView();
                // The await yields the UI thread for 200 ms before the sender is closed; the
                // sender is cast with as, which works because the template attaches this handler
                // only to SwipeViews.
                await Task.Delay(200);
                (sender as SwipeView).Close();
            }

            CmnFunction.EnableDisableControl(true);
        }

        private void CallsHistory_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            ListView listBraveto = listHistory;

            if (listBraveto == null)
                return;
        }

        /// <summary>
        /// Closes every SwipeView in the realized rows, including the one that raised the swipe
        /// event. The type tests mirror LoadDataTemplate: ViewCell.View is itemGrid, its Grid child
        /// is listGrid, and listGrid's SwipeView child is the row's swipe view, while the separator
        /// BoxView and deleteGrid fall through the tests. Rows built with a different nesting would
        /// be skipped and left open.
        /// </summary>
        private void CloseOtherSwipeView()
        {
            /* Close if Braveto swipe is open */
            if (listHistory.TemplatedItems.Count > 0)
            {
                // Each templated item is a ViewCell that the ListView has created from
                // LoadDataTemplate.
                foreach (var currentvumber in listHistory.TemplatedItems)
                {
                    if (currentvumber is ViewCell cell && cell.View is Grid itemGrid)
                    {
                        foreach (var child in itemGrid.Children)
                        {
                            if (child is Grid listGrid)
                            {
                                foreach (var view in listGrid.Children)
                                {
                                    if (view is SwipeView swipeView)
                                    {
                                        swipeView.Close();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Item template
        private sealed partial class ci
        {
            /// <summary>
            /// Builds one row from the inside out. callGrid holds the status icon, start time and
            /// duration; contentGrid and swipeContent wrap it as the SwipeView's content. The
            /// SwipeView sits beside an optional deleteGrid in listGrid, and listGrid sits above a
            /// separator in itemGrid, which is returned in a ViewCell. Each call creates fresh
            /// views, so every row owns its own tree.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Call details shown inside the swipe view
                var callIcon = new SvgCachedImage
                {
                    IsOpaque = true,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(callIcon, 1);
                Grid.SetColumn(callIcon, 0);
                // ListBinding takes its source from listHistory, so
                // BindingContext.CallIconWidthHeight reads one value shared by every row, while
                // plain Bindings such as StatusImage read the row's own item.
                callIcon.SetBinding(VisualElement.HeightRequestProperty, ListBinding("BindingContext.CallIconWidthHeight"));
                callIcon.SetBinding(VisualElement.WidthRequestProperty, ListBinding("BindingContext.CallIconWidthHeight"));
                callIcon.SetBinding(CachedImage.SourceProperty, new Binding("StatusImage"));
                callIcon.Style = (Style)FindResource("CallIconStatus");

                var callerLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(callerLabel, 2);
                Grid.SetRow(callerLabel, 1);
                // Despite the label's name, it shows the item's startTime.
                callerLabel.SetBinding(Label.TextProperty, new Binding("startTime"));
                callerLabel.Style = (Style)FindResource("CallerText");

                var durationLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(durationLabel, 3);
                Grid.SetRow(durationLabel, 1);
                durationLabel.SetBinding(Label.TextProperty, new Binding("duration"));
                durationLabel.Style = (Style)FindResource("CallDateAndTime");

                var callGrid = new Grid
                {
                    BackgroundColor = (Color)FindResource("White"),
                    ColumnSpacing = 0
                };
                Grid.SetColumn(callGrid, 1);
                callGrid.Style = (Style)FindResource("GridListSwipeView");
                callGrid.HorizontalOptions = LayoutOptions.FillAndExpand;

                var topRow = new RowDefinition();
                topRow.SetBinding(RowDefinition.HeightProperty, ListBinding("BindingContext.LstRowTopBottomHeight"));
                callGrid.RowDefinitions.Add(topRow);
                // The top and bottom rows take their height from LstRowTopBottomHeight, and the
                // middle 30* row gets the rest; the icon and both labels sit in that middle row.
                callGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
                var bottomRow = new RowDefinition();
                bottomRow.SetBinding(RowDefinition.HeightProperty, ListBinding("BindingContext.LstRowTopBottomHeight"));
                callGrid.RowDefinitions.Add(bottomRow);
                // There are five columns: icon (Auto), a 2* gap, text at 70*, duration (Auto) and
                // a 1* trailing gap. For example, with 365 units left after the Auto columns, the
                // star columns get 10, 350 and 5.
                callGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                callGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                callGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
                callGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                callGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                callGrid.Children.Add(callIcon);
                callGrid.Children.Add(callerLabel);
                callGrid.Children.Add(durationLabel);

                var contentGrid = new Grid
                {
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // callGrid sits in the middle column of 3*:50*:1*. At 540 units wide that gives
                // 30, 500 and 10, which insets the card unevenly from the row edges.
                Grid.SetColumn(contentGrid, 0);
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                contentGrid.Children.Add(callGrid);

                var swipeContent = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                swipeContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                swipeContent.Children.Add(contentGrid);

                // Delete action revealed by swiping
                var swipeRemoveGrid = CreateRemoveGrid();
                swipeRemoveGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                swipeRemoveGrid.VerticalOptions = LayoutOptions.FillAndExpand;

                var deleteItem = new SwipeItemView();
                // IsSwipeEnabled drives both this item's visibility and the SwipeView's IsEnabled
                // below; OneWay means the views never write back to it.
                deleteItem.SetBinding(VisualElement.IsVisibleProperty, ListBinding("BindingContext.IsSwipeEnabled", BindingMode.OneWay));
                deleteItem.SetBinding(SwipeItemView.CommandProperty, ListBinding("BindingContext.CmdDelete"));
                // The "." path passes the row's item as the parameter, so CmdDelete receives the
                // record to remove.
                deleteItem.SetBinding(SwipeItemView.CommandParameterProperty, new Binding("."));
                deleteItem.BackgroundColor = (Color)FindResource("SwipeViewRed");
                deleteItem.Content = swipeRemoveGrid;

                // SwipeBehaviorOnInvoked.Close closes the row once the delete item is invoked.
                var swipeItems = new SwipeItems
                {
                    SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
                };
                swipeItems.Add(deleteItem);

                var swipeView = new SwipeView();
                swipeView.SetBinding(VisualElement.IsEnabledProperty, ListBinding("BindingContext.IsSwipeEnabled", BindingMode.OneWay));
                // Every row's SwipeView reports to the same page handlers through root, which is
                // what lets CloseOtherSwipeView act across rows.
                swipeView.SwipeStarted += root.CallsHistory_SwipeView_SwipeStarted;
                swipeView.SwipeEnded += root.CallsHistory_SwipeView_SwipeEnded;
                swipeView.Style = (Style)FindResource("ListSwipeView");
                // Tapping the row body runs ItemRecord with the row's item; the separator below
                // gets the same tap.
                swipeView.GestureRecognizers.Add(CreateTap("BindingContext.ItemRecord"));
                swipeView.RightItems = swipeItems;
                swipeView.Content = swipeContent;

                // Delete area shown beside the row
                var deleteGrid = CreateRemoveGrid();
                deleteGrid.BackgroundColor = (Color)FindResource("SwipeViewRed");
                // deleteGrid sits in listGrid's Auto column; when HasDelete is false it is hidden
                // and the SwipeView takes the full width.
                deleteGrid.SetBinding(VisualElement.IsVisibleProperty, ListBinding("BindingContext.HasDelete"));
                Grid.SetColumn(deleteGrid, 1);
                deleteGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Tapping the side delete area runs CmdDelete with the row's item, the same as the
                // swipe item does.
                deleteGrid.GestureRecognizers.Add(CreateTap("BindingContext.CmdDelete"));

                var listGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                Grid.SetColumn(listGrid, 0);
                // listGrid spans all three item columns, while the separator occupies only the
                // middle 100* column, inset by the 1* columns on each side.
                Grid.SetColumnSpan(listGrid, 3);
                listGrid.Style = (Style)FindResource("GridListSwipeView");
                listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                listGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                listGrid.Children.Add(swipeView);
                listGrid.Children.Add(deleteGrid);

                var separator = new BoxView();
                Grid.SetRow(separator, 1);
                Grid.SetColumn(separator, 1);
                separator.Style = (Style)FindResource("SeperatorBoxView");
                separator.GestureRecognizers.Add(CreateTap("BindingContext.ItemRecord"));

                var itemGrid = new Grid
                {
                    RowSpacing = 0
                };
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.Children.Add(listGrid);
                itemGrid.Children.Add(separator);

                // itemGrid must stay the ViewCell's View, because CloseOtherSwipeView starts its
                // search there.
                return new ViewCell { View = itemGrid };
            }

            /// <summary>
            /// Rows split 0.6*:0.4*: the icon hugs the bottom of the top row and the label the top
            /// of the bottom row, so both meet at the 60% line; at 50 units tall that is 30 and 20.
            /// </summary>
            private Grid CreateRemoveGrid()
            {
                var removeGrid = new Grid
                {
                    RowSpacing = 0
                };
                removeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.6, GridUnitType.Star) });
                removeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.4, GridUnitType.Star) });
                removeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

                var iconGrid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(iconGrid, 0);
                Grid.SetColumn(iconGrid, 0);

                var trashIcon = new SvgCachedImage
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://CalbeVio.Resource.ic_trash_delete.svg"),
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Scale = 1
                };
                trashIcon.SetBinding(VisualElement.WidthRequestProperty, ListBinding("BindingContext.DeleteIconWidthHeight"));
                trashIcon.SetBinding(VisualElement.HeightRequestProperty, ListBinding("BindingContext.DeleteIconWidthHeight"));
                iconGrid.Children.Add(trashIcon);
                removeGrid.Children.Add(iconGrid);

                var labelGrid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0
                };
                Grid.SetColumn(labelGrid, 0);
                Grid.SetRow(labelGrid, 1);

                var removeLabel = new Label
                {
                    Text = "Remove",
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // As a dynamic resource, the font size follows later changes to MediumFontSize.
                removeLabel.SetDynamicResource(Label.FontSizeProperty, "MediumFontSize");
                labelGrid.Children.Add(removeLabel);
                removeGrid.Children.Add(labelGrid);

                return removeGrid;
            }

            /// <summary>
            /// Binds the command through the list's context and passes the row's item as its
            /// parameter.
            /// </summary>
            private TapGestureRecognizer CreateTap(string commandPath)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, ListBinding(commandPath));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            /// <summary>
            /// Setting source to listHistory makes a BindingContext.X path read the list's binding
            /// context instead of the row item.
            /// </summary>
            private Binding ListBinding(string path, BindingMode mode = BindingMode.Default)
            {
                return new Binding(path, mode, source: root.listHistory);
            }

            private object FindResource(string key)
            {
                // Page resources win; otherwise the application dictionary is used, and its
                // indexer throws when the key is absent. Callers cast the result directly, so a
                // resource of the wrong type throws at the cast.
                if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
                    return value;

                return Application.Current.Resources[key];
            }
        }
        #endregion
    }
}
