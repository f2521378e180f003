/*
 * Builds a voice-calls list in code: a full-size grid where an empty-state image and a
 * pull-to-refresh list share one cell, with visibility, items, refresh state and refresh command
 * all bound by name to the binding context. Rows come from OutCallsView.CreateCallCell, wired to
 * this view's swipe handlers. Those handlers share the swipeViews list of open row SwipeViews.
 * Each swipe closes and drops other tracked rows, and the handlers lock list scrolling during a
 * swipe when the calls page view model enables swiping. A selected row is handed to the calls page
 * view model, and the selection is then cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using CalbeVio.CustomControls;
using static CalbeVio.Helper.BravetoAPI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Partials
{    
    public partial class VoiceCallsView : ContentView, Interfaces.IView
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Tracks the row SwipeViews that are open; the swipe handlers trim it so one entry is
        /// left, or none.
        /// </summary>
        private List<SwipeView> _swipeViews;

        private ListScrollEvent listCalls;

        public List<SwipeView> swipeViews
        {
            get { return _swipeViews; }
            set
            {
                // List equality here is by reference, so assigning the same list instance raises
                // no change notification.
                if (object.Equals(swipeViews, value))
                    return;
                _swipeViews = value;
                OnPropertyChanged("swipeViews");
            }
        }

        public VoiceCallsView()
        {
            try
            {
                // Build failures are only logged, so the view can end up without its content.
                InitializeComponent();
                swipeViews = new List<SwipeView>();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The empty grid and the list sit in the same root cell, and the list is added last so it
        /// draws on top. Image row heights are 1.5:5:1.5, so on an 800-unit-high view the image row
        /// gets 500.
        /// </summary>
        private void InitializeComponent()
        {
            var emptyImage = new SvgCachedImage
            {
                Scale = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyImage.SetBinding(CachedImage.SourceProperty, "EmptyListView");
            Grid.SetRow(emptyImage, 1);
            Grid.SetColumn(emptyImage, 1);

            var emptyGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(5, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1.5, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(93.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) }
                }
            };
            emptyGrid.SetBinding(VisualElement.IsVisibleProperty, "IsVoiceEmpty");
            emptyGrid.Children.Add(emptyImage);

            listCalls = new ListScrollEvent
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                IsPullToRefreshEnabled = true,
                SelectionMode = ListViewSelectionMode.Single,
                RefreshControlColor = (Color)Application.Current.Resources["NavigationBarColor"],
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            listCalls.StyleId = "listCalls";
            listCalls.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.ListView.RowAnimationsEnabledProperty, false);
            listCalls.SetBinding(ListView.ItemsSourceProperty, "LstVoiceCalls");
            listCalls.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            listCalls.SetBinding(ListView.RefreshCommandProperty, "CmdRefreshData");
            listCalls.ItemSelected += listCalls_ItemSelected;

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["White"],
                RowSpacing = 0,
                Padding = new Thickness(0, 0, 0, 0)
            };
            rootGrid.Children.Add(emptyGrid);
            rootGrid.Children.Add(listCalls);

            Content = rootGrid;
        }

        /// <summary>
        /// One voice mail row: the calls lists' row (OutCallsView.CreateCallCell).
        /// </summary>
        private object LoadDataTemplate() => new OutCallsView(listCalls, Calls_SwipeView_SwipeStarted, Calls_SwipeView_SwipeEnded).CreateCallCell();

        /// <summary>
        /// Nothing is awaited, so the returned task is already complete while the scroll still
        /// waits on the main-thread queue.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The lambda runs later on the main thread, so the outer try cannot catch its
                    // exceptions.
                    try
                    {
                        // An empty source makes FirstOrDefault yield null as the scroll target.
                        if (listCalls?.ItemsSource != null)
                            listCalls.ScrollTo(listCalls.ItemsSource.Cast<object>().FirstOrDefault(), ScrollToPosition.Start, false);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void Calls_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            try
            {
                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    Console.WriteLine("SwipeView_SwipeEnded");
                    if (e.IsOpen)
                    {
                        // Walking backwards and skipping the last index closes every entry but the
                        // last, and unvisited indices stay valid. With [A,B,C], i=2 is skipped,
                        // then B and A are closed, leaving [C].
                        int count = swipeViews.Count;
                        if (swipeViews.Count > 1)
                            for (int i = count - 1; i >= 0; i--)
                            {
                                if (i < count - 1)
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                            }
                    }
                    else
                    {
                        // A closing swipe closes and removes every tracked row.
                        int count = swipeViews.Count;
                        for (int i = count - 1; i >= 0; i--)
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                    // Releases the scroll lock that the swipe start set.
                    listCalls.ScrollEnabled = true;
                }
                else
                {
                    // With swiping disabled, only an opening swipe trims the list, and scrolling
                    // is left unchanged.
                    int count = swipeViews.Count;
                    if (count > 0)
                    {
                        if (e.IsOpen)
                        {
                            for (int i = count - 1; i >= 0; i--)
                            {
                                if (i < count - 1)
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                            }
                        }
                    }
                }
                // Once no row is tracked, list taps are disabled, and EnableTap is scheduled
                // through a zero-interval timer instead of being called right away.
                if (swipeViews.Count == 0)
                {
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap = true;
                    Device.StartTimer(TimeSpan.FromSeconds(0), App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.EnableTap);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Keeps a failed swipe end from leaving the list unscrollable.
                listCalls.ScrollEnabled = true;
            }
        }

        private void Calls_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                Console.WriteLine("SwipeView_SwipeStarted 1");
                SwipeView view = sender as SwipeView;
                int count = swipeViews.Count;
                if (swipeViews.Count > 0)
                {
                    // Closes and drops every tracked row except the one being swiped; if that row
                    // was already tracked, it stays.
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (!view.Equals(swipeViews[i]))
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                    if (swipeViews.Count == 0)
                        swipeViews.Add(view);
                }
                else
                    swipeViews.Add(view);
                // Freezes list scrolling while a row is being swiped.
                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                    listCalls.ScrollEnabled = false;
                if (App.Instance.oCallsPage.oCallsPageViewModel.HasDelete)
                    App.Instance.oCallsPage.oCallsPageViewModel.HasDelete = false;
                // Same trim as in the swipe-end handler, keeping only the last entry.
                if (swipeViews.Count > 1)
                {
                    count = swipeViews.Count;
                    for (int i = count - 1; i >= 0; i--)
                    {
                        if (i < count - 1)
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                }
                Console.WriteLine("SwipeView_SwipeStarted 2");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                listCalls.ScrollEnabled = false;
            }
        }

        private void listCalls_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below raises this event again with null, and this return
                // ends that second call.
                if (e.SelectedItem == null)
                    return;
                // The as cast passes null if the item is not an activityRecord. Resetting the
                // selection afterwards lets the same row be tapped again.
                App.Instance?.oCallsPage?.oCallsPageViewModel?.ListCallItemTapped(e.SelectedItem as activityRecord);
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
