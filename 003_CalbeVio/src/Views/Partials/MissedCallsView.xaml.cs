/*
 * Shows the missed-calls list and coordinates its swipeable rows. Rows come from OutCallsView's
 * cell factory, which is given this view's swipe start and end handlers. Those handlers share the
 * swipeViews list of tracked rows, closing a row before removing it. A starting swipe closes other
 * tracked rows and locks list scrolling when the calls page allows swiping, and an ending swipe
 * closes rows and unlocks scrolling. Selecting a row forwards its record to the calls page view
 * model, and Clear scrolls back to the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissedCallsView : ContentView, IView
    {
        /// <summary>
        /// Rows tracked by the swipe handlers; both handlers index into it and remove entries while
        /// walking it.
        /// </summary>
        List<SwipeView> _swipeViews;

        public List<SwipeView> swipeViews
        {
            get => _swipeViews;
            set
            {
                // Assigning the same list instance skips the change notification.
                if (Equals(swipeViews, value))
                    return;
                _swipeViews = value;
                OnPropertyChanged();
            }
        }

        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MissedCallsView()
        {
            try
            {
                InitializeComponent();
                // Created before the template is attached, because every swipe handler reads it.
                swipeViews = new List<SwipeView>();
                // Each cell is built by OutCallsView with this view's handlers wired to its swipe
                // events, and the handlers cast their sender to SwipeView.
                listCalls.ItemTemplate = new DataTemplate(new OutCallsView(listCalls, Calls_SwipeView_SwipeStarted, Calls_SwipeView_SwipeEnded).CreateCallCell);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Nothing is awaited, so the returned task is already complete while the scroll is only
        /// queued. Callers cannot rely on the list being at the top when the await returns.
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
                             // Jumps to the first item without animation.
                             listCalls.ScrollTo(listCalls.ItemsSource.Cast<object>().FirstOrDefault(), ScrollToPosition.Start, false);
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

        void Calls_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            try
            {
                // When swiping is enabled, this branch also re-enables the scrolling that
                // SwipeStarted turned off.
                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    Console.WriteLine("SwipeView_SwipeEnded");
                    if (e.IsOpen)
                    {
                        // The count is read once, so the loop bound stays fixed while entries are
                        // removed inside it.
                        int count = swipeViews.Count;
                        if (swipeViews.Count > 1)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                if (i < count - 1)
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A closing swipe walks indices from zero up to the captured count,
                        // closing and removing the entry at each index.
                        for (int i = swipeViews.Count, j = 0; j < i; j++)
                        {
                            swipeViews[j].Close();
                            swipeViews.Remove(swipeViews[j]);
                        }
                    }
                    listCalls.ScrollEnabled = (true);
                }
                else
                {
                    // When swiping is disabled, scrolling is left as it is and entries are closed
                    // only after an open swipe.
                    int count = swipeViews.Count;
                    if (count > 0)
                    {
                        if (e.IsOpen)
                        {
                            for (int i = 0; i < count; i++)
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
                // With no tracked rows left, list taps are blocked and EnableTap is scheduled
                // through a zero-interval timer. That timer runs it on the main thread on a later
                // pass rather than inline, so taps stay blocked until then.
                if (swipeViews.Count == 0)
                {
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap = (true);
                    Device.StartTimer(TimeSpan.FromSeconds(0), App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.EnableTap);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Restores scrolling so that a failure does not leave the list locked.
                listCalls.ScrollEnabled = (true);
            }
        }

        void Calls_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                Console.WriteLine("SwipeView_SwipeStarted 1");
                var tempSwipeView = sender as SwipeView;
                // Tracked rows that are not the sender are closed and removed while the list is
                // walked.
                int count = swipeViews.Count;
                if (swipeViews.Count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (!tempSwipeView.Equals(swipeViews[i]))
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                    // The sender is added only when the walk emptied the list, so a sender that
                    // was already tracked keeps its entry.
                    if (swipeViews.Count == 0)
                    {
                        swipeViews.Add(tempSwipeView);
                    }
                }
                else
                {
                    swipeViews.Add(tempSwipeView);
                }
                // Scrolling is locked during the swipe and unlocked again in SwipeEnded.
                if (App.Instance.oCallsPage.oCallsPageViewModel.IsSwipeEnabled)
                {
                    listCalls.ScrollEnabled = (false);
                }
                // Starting a new swipe clears any pending delete state on the calls page.
                if (App.Instance.oCallsPage.oCallsPageViewModel.HasDelete)
                {
                    App.Instance.oCallsPage.oCallsPageViewModel.HasDelete = false;
                }

                // A second pass over the list, closing and removing entries below the last index
                // whenever more than one row is still tracked.
                if (swipeViews.Count > 1)
                {
                    for (int i = swipeViews.Count, j = 0; j < i; j++)
                    {
                        if (j < i - 1)
                        {
                            swipeViews[j].Close();
                            swipeViews.Remove(swipeViews[j]);
                        }
                    }
                }

                Console.WriteLine("SwipeView_SwipeStarted 2");
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                listCalls.ScrollEnabled = (false);
            }
        }
        void listCalls_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Resetting SelectedItem below raises this event again with a null item, which
                // returns here.
                if (e.SelectedItem == null)
                    return;
                // An item that is not an activityRecord reaches the view model as null through the
                // as-cast. The selection is then cleared so the same row can be tapped again.
                App.Instance?.oCallsPage?.oCallsPageViewModel?.ListCallItemTapped(e.SelectedItem as BravetoAPI.activityRecord);
                (sender as ListView).SelectedItem = (null);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
