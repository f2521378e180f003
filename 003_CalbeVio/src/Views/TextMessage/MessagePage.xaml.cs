/*
 * Code-behind for a message-thread list page: it builds its view model, wires list selection and
 * swipe events, and scrolls the list to the top when a messaging-center signal arrives. Swipe
 * handlers share the swipeViews list, which tracks the SwipeView rows opened by user swipes.
 * SwipeStarted adds the swiped row and closes others, and SwipeEnded prunes the list again.
 * Lifecycle overrides toggle the dashboard's number picker, reset delete state and swipes, and
 * stop the view model listening once the page is removed from its parent. Most handlers catch and
 * log their own exceptions rather than letting them reach the UI framework.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.TextMessage;
using CalbeVio.Views.TextMessage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CalbeVio.Views.TextMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : ContentPage, IView
    {
        /// <summary>
        /// Created in the constructor and also used as BindingContext, so the XAML bindings and
        /// this code-behind share one instance.
        /// </summary>
        public MessagePageViewModel oMessagePageViewModel = null;

        /// <summary>
        /// SwipeView rows currently tracked as opened by a swipe; the swipe handlers add, close and
        /// remove entries here.
        /// </summary>
        private List<SwipeView> _swipeViews;

        public List<SwipeView> swipeViews
        {
            get => _swipeViews;
            set
            {
                // List equality here is by reference, so a change notice is raised only when a
                // different list instance is assigned.
                if (Equals(swipeViews, value))
                    return;
                _swipeViews = value;
                OnPropertyChanged();
            }
        }
        public MessagePage()
        {
            try
            {
                InitializeComponent();

                // The view model receives this page's Navigation and the page itself, so it can
                // push pages and call back into the view.
                BindingContext = oMessagePageViewModel = new MessagePageViewModel(Navigation, this);

                
                //For scrolling to top after message is sent
                MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.ScrollToTop.ToString(), (x) =>
                {
                    ScrollToTop();
                });

                // Assigned after the subscription, so a ScrollToTop message cannot touch this
                // list, since ScrollToTop does not use it.
                swipeViews = new List<SwipeView>();

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // The number picker is shown only while the dashboard's current tab has the exact
                // title "Message"; any other title leaves it as is.
                if (App.Instance.oHomeDashBoard.CurrentPage.Title == "Message")
                {
                    App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);
                }
                // Clears delete mode each time the page shows, so a returning user starts from the
                // normal list.
                oMessagePageViewModel.HasDelete = false;
                base.OnAppearing();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                // Swipe state is amended only when the user has left the Message tab, not when
                // another page merely covers this one.
                if (App.Instance.oHomeDashBoard.CurrentPage.Title != "Message")
                {
                    oMessagePageViewModel.AmendSwipe();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            base.OnDisappearing();
        }

        protected override void OnParentSet()
        {
            try
            {
                // A null Parent means the page has been detached, so the view model is told to
                // stop listening for updates.
                if (Parent == null)
                { 
                    oMessagePageViewModel.Listen(false); 
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            base.OnParentSet();
        }

        public async Task Clear()
        {

        }

        void ScrollToTop()
        {
            try
            {
                // Marshalled to the main thread because the messaging-center callback may arrive
                // on any thread and ScrollTo touches the UI.
                Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // With three items or fewer, the list is presumably fully visible, so
                            // no scroll is attempted; the check also guards First() against an
                            // empty list.
                            if (oMessagePageViewModel?.Items != null && oMessagePageViewModel.Items.Count > 3)
                            {
                                if (lvSMSList?.ItemsSource != null)
                                {
                                    // Scrolls without animation so the newest thread is placed at
                                    // the start immediately.
                                    lvSMSList.ScrollTo(oMessagePageViewModel.Items.First(), ScrollToPosition.Start, false);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e);
                        }
                    });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }


        }

        private async void tbiNew_Clicked(object sender, EventArgs e)
        {
        }

        private void Messages_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            try
            {
                // Reads the view model through the app-wide page instance rather than this page's
                // field; the two are the same only if App.Instance.oMessagePage is this page.
                if (App.Instance.oMessagePage.oMessagePageViewModel.IsSwipeEnabled)
                {
                    Console.WriteLine("SwipeView_SwipeEnded");
                    if (e.IsOpen)
                    {
                        int viewCount = swipeViews.Count;
                        if (swipeViews.Count > 1)
                        {
                            for (int i = 0; i < viewCount; i++)
                            {
                                if (i < viewCount - 1)
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                            }
                        }
                    }

                    else
                    {
                        int viewCount = swipeViews.Count;
                        for (int i = 0; i < viewCount; i++)
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);

                        }
                    }

                    // Scrolling is restored once a swipe ends, undoing the lock set in
                    // SwipeStarted when swiping is enabled.
                    lvSMSList.ScrollEnabled = true;


                }
                else
                {
                    var viewCount = swipeViews.Count;
                    if (viewCount > 0)
                    {
                        if (e.IsOpen)
                        {
                            for (int i = 0; i < viewCount; i++)
                            {
                                if (i < viewCount - 1)
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                            }
                        }

                    }
                }
                        

                // With no tracked swipe left, list taps are disabled and a zero-interval timer
                // calls EnableTap on the next tick, so the tap that ends a swipe is not also taken
                // as a row tap.
                if (swipeViews.Count == 0)
                {
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap = true;
                    Device.StartTimer(TimeSpan.FromSeconds(0), App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.EnableTap);
                }
                
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Scrolling is re-enabled on failure so the list cannot stay locked after an
                // error.
                lvSMSList.ScrollEnabled = true;
            }
        }

        private void Messages_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                Console.WriteLine("SwipeView_SwipeStarted 1");
                // sender is the SwipeView the user began dragging; the loop below closes and
                // removes tracked views that are not this one.
                var oCurrentSwipeview = sender as SwipeView;
                var viewCount = swipeViews.Count;
                if (swipeViews.Count > 0)
                {
                   
                    for (int i = 0; i < viewCount; i++)
                    {
                        if (!oCurrentSwipeview.Equals(swipeViews[i]))
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                    // If the current view was not already tracked, the list is empty here and it
                    // is added as the only entry.
                    if (swipeViews.Count == 0)
                    {
                        swipeViews.Add(oCurrentSwipeview);
                    }
                }
                else
                {
                    swipeViews.Add(oCurrentSwipeview);
                }


                if (App.Instance.oMessagePage.oMessagePageViewModel.IsSwipeEnabled)
                {
                    // Locks vertical scrolling while a swipe is in progress so the drag is not
                    // also taken as a scroll.
                    lvSMSList.ScrollEnabled = false;
                }
                // Starting a new swipe cancels any pending delete state.
                if (App.Instance.oMessagePage.oMessagePageViewModel.HasDelete)
                {
                    App.Instance.oMessagePage.oMessagePageViewModel.HasDelete = false;
                }
                if (swipeViews.Count > 1)
                {
                    int viewCount1 = swipeViews.Count;
                    for (int i = 0; i < viewCount1; i++)
                    {
                        if (i < viewCount1 - 1)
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
                lvSMSList.ScrollEnabled = false;
            }
        }

        private void lvSMSList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Resetting SelectedItem to null below raises this event again with null, which
                // returns here.
                if (e.SelectedItem == null) return;
                oMessagePageViewModel.ListMessageItemTapped(e.SelectedItem);
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }            
        }

        /// <summary>
        /// Returns the first loaded thread whose public number and destination match, or null when
        /// none match or an exception is logged.
        /// </summary>
        public Helper.BravetoAPI.smsMessageThread GetSMSMessageThread(string PublicNumber,string Destination)
        {
            Helper.BravetoAPI.smsMessageThread ret = null;
            try
            {
                foreach (var thread in oMessagePageViewModel.Items)
                {
                    // The destination is stripped on both sides so differently formatted numbers
                    // match, but PublicNumber is compared as passed and must already be in
                    // stripped form.
                    if (Utilities.StripNonNumeric(thread.publicNumber, true) == PublicNumber && Utilities.StripNonNumeric(thread.destinationNumber, true) == Utilities.StripNonNumeric(Destination, true))
                    {
                        ret = thread;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return ret;
        }
    }
}
