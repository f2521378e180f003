/*
 * Hosts a list of call records whose cells can be swiped, and tracks which swipe cells are open so
 * that opening one closes the others. Each cell comes from a factory that is given this view's
 * swipe start and end handlers, so every cell reports into the shared swipeViews list. Swipe start
 * registers the swiped cell and locks list scrolling when the calls page allows swiping. Swipe end
 * prunes the list and restores scrolling, and once no cell is tracked it briefly blocks list taps
 * on the master-detail page. Selecting a row passes the record to the calls page view model and
 * clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NLog;
using Xamarin.Forms;
using CalbeVio.CustomControls;
using CalbeVio.Interfaces;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.Views.Partials
{
    public partial class AllCallsView : ContentView, IView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Backing list of the swipe cells this view treats as open, shared by both swipe handlers.
        /// </summary>
        private List<SwipeView> lstSwipeViews;
        public List<SwipeView> swipeViews
        {
            get => lstSwipeViews;
            set
            {
                // List equality here is by reference, so assigning the same list instance raises
                // no change notification.
                if (Equals(swipeViews, value))
                    return;
                lstSwipeViews = value;
                OnPropertyChanged(nameof(swipeViews));
            }
        }

        public AllCallsView()
        {
            try
            {
                InitializeComponent();
                swipeViews = new List<SwipeView>();
                // The factory runs for each cell the list creates. Passing the list and both
                // handlers wires every cell's swipe events back to this instance.
                listCalls.ItemTemplate = new DataTemplate(new OutCallsView(listCalls, Calls_SwipeView_SwipeStarted, Calls_SwipeView_SwipeEnded).CreateCallCell);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public async Task Clear()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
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
                // When swiping is enabled, scrolling was locked at swipe start and is unlocked
                // again at the end of this branch.
                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    System.Console.WriteLine("SwipeView_SwipeEnded");

                    if (e.IsOpen)
                    {
                        int currentViews = swipeViews.Count;
                        if (swipeViews.Count > 1)
                        {

                            for (int i = 0; i < currentViews; i++)
                            {
                                if (i < (currentViews - 1))
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the swipe ended closed, this loop runs over every tracked index
                        // with none held back, closing and removing cells.
                        var totalViews = swipeViews.Count;
                        for (int j = 0; j < totalViews; j++)
                        {
                            swipeViews[j].Close();
                            swipeViews.Remove(swipeViews[j]);
                        }
                    }
                    listCalls.ScrollEnabled = true;
                }

                else
                {
                    // With swiping disabled, scrolling was never locked, so only the pruning of
                    // open cells runs and the scroll state is left as it is.
                    int currentViews = swipeViews.Count;
                    if (currentViews > 0 && e.IsOpen)
                    {
                        for (int i = 0; i < currentViews; i++)
                        {
                            if (i < (currentViews - 1))
                            {
                                swipeViews[i].Close();
                                swipeViews.Remove(swipeViews[i]);
                            }
                        }
                    }
                }

                // With no cell tracked, list taps are turned off first. The view model's EnableTap
                // is then scheduled on a zero-second timer, so a tap that arrives with the swipe
                // gesture is ignored until that callback runs. The timer repeats only while
                // EnableTap returns true.
                if (swipeViews.Count == 0)
                {
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap = true;
                    Device.StartTimer(TimeSpan.FromSeconds(0), App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.EnableTap);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Restoring scrolling on failure keeps the list from staying locked after a swipe
                // has ended.
                listCalls.ScrollEnabled = true;
            }
        }

        private void Calls_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                System.Console.WriteLine("SwipeView_SwipeStarted 1");
                // The sender is the SwipeView of the cell being swiped. It is added to the
                // tracking list when no other entry remains there.
                var item = sender as SwipeView;
                int currentViews = swipeViews.Count;
                if (swipeViews.Count > 0)
                {
                    for (int i = 0; i < currentViews; i++)
                    {
                        if (!item.Equals(swipeViews[i]))
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                    if (swipeViews.Count == 0)
                    {
                        swipeViews.Add(item);
                    }
                }
                else
                {
                    swipeViews.Add(item);
                }

                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    listCalls.ScrollEnabled = false;
                }
                if (App.Instance.oCallsPage.oCallsPageViewModel.HasDelete)
                {
                    App.Instance.oCallsPage.oCallsPageViewModel.HasDelete = false;
                }
                if (swipeViews.Count > 1)
                {

                    var currentViewss = swipeViews.Count;
                    for (int i = 0; i < currentViewss; i++)
                    {
                        if (i < (currentViewss - 1))
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                }
                System.Console.WriteLine("SwipeView_SwipeStarted 2");

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // On failure scrolling is left locked, the same state a normal swipe start gives
                // when swiping is enabled.
                listCalls.ScrollEnabled = false;
            }
        }

        private void listCalls_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem to null after handling raises this event again with a null
                // item, and returning here keeps that second call from reaching the view model.
                if (e.SelectedItem == null)
                {
                    return;
                }

                // The null-conditional chain skips the call if the app, page or view model is not
                // set. A selected item that is not an activityRecord arrives as null.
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
