/*
 * Code-behind for a list of calls that keeps track of which row swipe views are open, so that only
 * one stays open and list scrolling and tapping are blocked while a swipe is in progress.
 * SwipeStarted records the row being swiped, closes other rows and locks scrolling. SwipeEnded
 * closes leftover rows, unlocks scrolling and, once nothing is tracked, runs the master page's
 * tap-blocking and EnableTap sequence. Both handlers and the swipeViews property share one list,
 * which the constructor creates. Row selection is passed to the calls page view model, and the
 * selection is then reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutCallsView : ContentView, Interfaces.IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Swipe views currently treated as open; filled in SwipeStarted and emptied by both swipe
        /// handlers.
        /// </summary>
        private List<SwipeView> _swipeViews;

        public List<SwipeView> swipeViews
        {
            get => _swipeViews;
            set
            {
                // List uses reference equality, so a change is raised only when a different list
                // instance is assigned, not when items are added or removed.
                if (Equals(swipeViews, value))
                    return;
                _swipeViews = value;
                OnPropertyChanged();
            }
        }

        public OutCallsView()
        {
            try
            {
                InitializeComponent();
                swipeViews = new List<SwipeView>();
                // Every row is built by CreateCallCell, which is where the swipe handlers below
                // are expected to be attached.
                listCalls.ItemTemplate = new DataTemplate(CreateCallCell);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Has no await, so it returns a completed task as soon as the scroll is queued, before the
        /// scroll itself runs.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (listCalls?.ItemsSource != null)
                        {
                            // Jumps back to the first item with no animation; if ItemsSource is
                            // empty, FirstOrDefault passes null.
                            listCalls.ScrollTo(listCalls.ItemsSource.Cast<object>().FirstOrDefault(),
                                ScrollToPosition.Start, false);
                        }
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
                // When swiping is enabled, this path also undoes the scroll lock that SwipeStarted
                // set.
                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    Console.WriteLine("SwipeView_SwipeEnded");
                    // A swipe that ended closed means no row should stay tracked, so the loop
                    // closes and removes entries.
                    if (e.IsOpen == false)
                    {
                        var swipeViewsCount = swipeViews.Count;
                        for (var index = 0; index < swipeViewsCount; index++)
                        {
                            swipeViews[index].Close();
                            swipeViews.Remove(swipeViews[index]);
                        }
                    }
                    else
                    {
                        var swipeViewsCount = swipeViews.Count;
                        if (swipeViews.Count > 1)
                        {
                            for (var index = 0; index < swipeViewsCount; index++)
                            {
                                // Skips the last index captured at the start, so the most recently
                                // tracked swipe view is left open.
                                if (index < swipeViewsCount - 1)
                                {
                                    swipeViews[index].Close();
                                    swipeViews.Remove(swipeViews[index]);
                                }
                            }
                        }
                    }

                    listCalls.ScrollEnabled = true;
                }
                else
                {
                    // With swiping disabled, scrolling was never locked, so only extra open rows
                    // are closed here.
                    var swipeViewsCount = swipeViews.Count;
                    if (swipeViewsCount > 0)
                    {
                        if (e.IsOpen)
                        {
                            for (var index = 0; index < swipeViewsCount; index++)
                            {
                                if (index < swipeViewsCount - 1)
                                {
                                    swipeViews[index].Close();
                                    swipeViews.Remove(swipeViews[index]);
                                }
                            }
                        }
                    }
                }


                // With no row open, list taps are blocked first, then EnableTap is scheduled on
                // the main thread with a zero delay to run after the current event finishes.
                if (swipeViews.Count == 0)
                {
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap = true;
                    Device.StartTimer(TimeSpan.FromSeconds(0),
                        App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.EnableTap);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Unlocks scrolling even after a failure, so the list cannot stay frozen.
                listCalls.ScrollEnabled = true;
            }
        }

        private void Calls_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                Console.WriteLine("SwipeView_SwipeStarted 1");
                var currentSwipeView = sender as SwipeView;
                var swipeViewsCount = swipeViews.Count;
                if (swipeViews.Count > 0)
                {
                    for (var index = 0; index < swipeViewsCount; index++)
                    {
                        // Closes every tracked view other than the one now being swiped; if the
                        // current one was already tracked it stays in the list.
                        if (currentSwipeView.Equals(swipeViews[index]) == false)
                        {
                            swipeViews[index].Close();
                            swipeViews.Remove(swipeViews[index]);
                        }
                    }

                    // Adds the current view only when every earlier entry was removed, so it is
                    // never added twice.
                    if (swipeViews.Count == 0)
                    {
                        swipeViews.Add(currentSwipeView);
                    }
                }
                else
                {
                    swipeViews.Add(currentSwipeView);
                }

                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    // Scrolling is locked during the swipe so the list does not scroll at the same
                    // time; SwipeEnded unlocks it again.
                    listCalls.ScrollEnabled = false;
                }

                if (App.Instance.oCallsPage.oCallsPageViewModel.HasDelete)
                {
                    // Starting a new swipe clears any pending delete state in the calls page view
                    // model.
                    App.Instance.oCallsPage.oCallsPageViewModel.HasDelete = false;
                }

                // Catches any remaining duplicates so that only the last entry stays open.
                if (swipeViews.Count > 1)
                {
                    var openSwipeViewsCount = swipeViews.Count;
                    for (var i = 0; i < openSwipeViewsCount; i++)
                    {
                        if (i < openSwipeViewsCount - 1)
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
                // Resetting SelectedItem to null below raises this event again with a null item,
                // and this return ends that second call.
                if (e.SelectedItem == null) return;
                // The selection is cast with as, so an item of another type reaches
                // ListCallItemTapped as null.
                App.Instance?.oCallsPage?.oCallsPageViewModel?.ListCallItemTapped(
                    e.SelectedItem as Helper.BravetoAPI.activityRecord);
                ((ListView) sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
