/*
 * Shows call records in a ListView whose cells come from an OutCallsView template, and tracks the
 * SwipeView cells that report swipes back to it. SwipeStarted closes other tracked rows, records
 * the sender and may lock list scrolling. SwipeEnded trims or empties the tracked list, restores
 * scrolling and, once nothing is tracked, disables list taps and schedules EnableTap through the
 * master-detail view model. Item selection forwards the tapped record to the calls page view
 * model, and Clear scrolls back to the first item.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using CalbeVio.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockedCallsView : ContentView
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Swipe rows tracked between swipe events; the constructor starts it empty and both swipe
        /// handlers read and trim it.
        /// </summary>
        private System.Collections.Generic.List<SwipeView> _swipeViews; public System.Collections.Generic.List<SwipeView> swipeViews
        {
            get => _swipeViews;
            set
            {
                // For a List, Equals compares references, so assigning the same instance raises no
                // change notification.
                if (Equals(swipeViews, value))
                    return;
                _swipeViews = value;
                OnPropertyChanged();
            }
        }

        public BlockedCallsView()

        {
            try
            {
                InitializeComponent();
                swipeViews = new System.Collections.Generic.List<SwipeView>();
                // Each cell is built by OutCallsView.CreateCallCell, which is given this list and
                // both swipe handlers so the cells' swipes are routed back into this view.
                listCalls.ItemTemplate = new DataTemplate(new OutCallsView(listCalls, Calls_SwipeView_SwipeStarted, Calls_SwipeView_SwipeEnded).CreateCallCell);
            }
            catch (Exception oEx)
            {
                // A failure here is only logged, so the view still exists, possibly without its
                // template or tracking list.
                Logger.Error(oEx);
            }
        }

        public async Task Clear()
        {
            try
            {
                // The scroll is queued on the UI thread and Clear returns without waiting for it;
                // the method contains no await.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (listCalls?.ItemsSource != null)
                        {
                            // Scrolls to the first item of whatever source is bound, jumping
                            // rather than animating.
                            listCalls.ScrollTo(listCalls.ItemsSource.Cast<Object>().FirstOrDefault(),
                                ScrollToPosition.Start, false);
                        }
                    }
                    catch (Exception oEx)
                    {
                        Logger.Error(oEx);
                    }
                });
            }
            catch (Exception oEx)
            {
                Logger.Error(oEx);
            }
        }

        void Calls_SwipeView_SwipeEnded(System.Object sender, SwipeEndedEventArgs e)
        {
            try
            {
                // Scrolling is restored only when swipe is enabled on the calls page view model;
                // otherwise only the open-case trimming below runs.
                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    Console.WriteLine("SwipeView_SwipeEnded");
                    if (e.IsOpen)
                    {
                        var size = swipeViews.Count;
                        // Example: tracked [A, B], size 2; at i = 0 A is closed and removed,
                        // leaving [B]; at i = 1 the guard 1 < 1 fails, so B stays.
                        if (swipeViews.Count > 1)
                        {
                            for (int i = 0; i < size; i++)
                            {
                                if (i < size - 1)
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A swipe that ended closed closes and removes the tracked rows, e.g. [A]
                        // becomes [].
                        var listLength = swipeViews.Count;
                        for (int i = 0; i < listLength; i++)
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }

                    listCalls.ScrollEnabled = true;
                }
                else
                {
                    var size = swipeViews.Count;
                    // Runs only for an open swipe with at least one tracked row, using the same
                    // rule of skipping the last index.
                    if (size > 0 && e.IsOpen)
                    {
                        for (int i = 0; i < size; i++)
                        {
                            if (i < size - 1)
                            {
                                swipeViews[i].Close();
                                swipeViews.Remove(swipeViews[i]);
                            }
                        }
                    }
                }

                // With no row tracked, list taps are disabled and EnableTap is scheduled on a
                // zero-second timer.
                if (swipeViews.Count == 0)
                {
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap = true;
                    Device.StartTimer(TimeSpan.FromSeconds(0),
                                      App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.EnableTap);
                }
            }
            catch (Exception oEx)
            {
                Logger.Error(oEx)
                    ;
                // Scrolling is turned back on after an error so the list stays usable.
                listCalls.ScrollEnabled = true;
            }
        }

        void Calls_SwipeView_SwipeStarted(System.Object sender, SwipeStartedEventArgs e)
        {
            try
            {
                Console.WriteLine("SwipeView_SwipeStarted 1");
                // The as cast gives null for a non-SwipeView sender.
                SwipeView s = sender as SwipeView;
                var size = swipeViews.Count;
                // Example: tracked [A], sender B: A is closed and removed, the count drops to 0,
                // so B is added; if the sender is A, nothing is removed and A is not added twice.
                if (swipeViews.Count > 0)
                {
                    for (int i = 0; i < size; i++)
                    {
                        if (!s.Equals(swipeViews[i]))
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }

                    if (swipeViews.Count == 0)
                        swipeViews.Add(s);
                }
                else
                    swipeViews.Add(s);

                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    listCalls.ScrollEnabled = false;
                }

                // Any pending delete state on the calls page view model is cleared whenever a
                // swipe begins.
                if (App.Instance.oCallsPage.oCallsPageViewModel.HasDelete)
                {
                    App.Instance.oCallsPage.oCallsPageViewModel.HasDelete = false;
                }

                if (swipeViews.Count > 1)
                {
                    var listLength = swipeViews.Count;
                    for (int i = 0; i < listLength; i++)
                    {
                        if (i < listLength - 1)
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                }

                Console.WriteLine("SwipeView_SwipeStarted 2");
            }
            catch (Exception oEx)
            {
                Logger.Error(oEx);
                // Unlike SwipeEnded, this handler's error path leaves scrolling disabled.
                listCalls.ScrollEnabled = false;
            }
        }

        void listCalls_ItemSelected(System.Object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Resetting SelectedItem below raises this event again with null, and this return
                // ignores that second call.
                if (e.SelectedItem == null)
                    return;
                // The as cast passes null to ListCallItemTapped if the item is not an
                // activityRecord.
                App.Instance?.oCallsPage?.oCallsPageViewModel?.ListCallItemTapped(e.SelectedItem as
                                                                                     Helper.BravetoAPI
                                                                                           .activityRecord);
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception oEx)
            {
                Logger.Error(oEx);
            }
        }
    }
}
