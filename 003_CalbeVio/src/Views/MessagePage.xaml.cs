/*
 * Code-behind for a message-thread list page. The constructor builds a MessagePageViewModel, makes
 * it the binding context and subscribes to the app-wide scroll-to-top message. Lifecycle overrides
 * reset delete mode, call AmendSwipe when leaving for another page, and stop the view model
 * listening once the page is detached. The swipe handlers share the swipeViews list so that at
 * most one row stays swiped open: a new swipe closes the previous one, and a finished swipe is
 * remembered. Tapped threads go to the view model, and GetSMSMessageThread finds a loaded thread
 * by its two phone numbers.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : ContentPage, IView
    {
        public MessagePageViewModel oMessagePageViewModel;
        readonly SemaphoreSlim oSemaphoreSlimTapLimiter;
        List<SwipeView> lstSwipeViews;
        /// <summary>
        /// Holds the row left open by the last finished swipe; the swipe handlers add only to an
        /// empty list and close and remove its single entry before another swipe proceeds.
        /// </summary>
        public List<SwipeView> swipeViews
        {
            get => lstSwipeViews;
            set
            {
                // Assigning the same list again returns early, so no change notification is
                // raised.
                if (Equals(swipeViews, value))
                    return;
                lstSwipeViews = value;
                OnPropertyChanged(nameof(swipeViews));
            }
        }

        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public MessagePage()
        {
            oSemaphoreSlimTapLimiter = new SemaphoreSlim(1, 1);

            try
            {
                InitializeComponent();
                // The field and the BindingContext refer to the same view model, which receives
                // this page's Navigation and the page itself.
                BindingContext = oMessagePageViewModel = new MessagePageViewModel(Navigation, this);

                // The subscription key is the command's enum name, and the callback ignores the
                // sender it is given.
                MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.ScrollToTop.ToString(), (x) => ScrollToTop());

                swipeViews = new List<SwipeView>();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        protected override void OnAppearing()
        {
            try
            {
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);

                // Each time the page shows, it leaves delete mode.
                oMessagePageViewModel.HasDelete = false;

                base.OnAppearing();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                // AmendSwipe runs only when the dashboard has switched to a page not titled
                // "Message", so swipe state is kept while this page stays current.
                if (App.Instance.oHomeDashBoard.CurrentPage.Title != "Message")
                {
                    oMessagePageViewModel.AmendSwipe();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            base.OnDisappearing();
        }

        protected override void OnParentSet()
        {
            try
            {
                // A null Parent means the page has been removed from its container, so the view
                // model stops listening.
                if (Parent == null)
                {
                    oMessagePageViewModel.Listen(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            base.OnParentSet();
        }

        public async Task Clear()
        {
            try
            {
                await Task.Run(() =>
                {

                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        void ScrollToTop()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Scrolling happens only with more than three threads: with three the list
                        // is left as is, with four it jumps without animation so the first thread
                        // sits at the top.
                        if (oMessagePageViewModel?.Items != null && oMessagePageViewModel.Items.Count > 3)
                        {
                            if (lvSMSList?.ItemsSource != null)
                                lvSMSList.ScrollTo(oMessagePageViewModel.Items.First(), ScrollToPosition.Start, false);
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

        /// <summary>
        /// Returns the first loaded thread whose public and destination numbers match after
        /// StripNonNumeric. PublicNumber is compared as passed, so it must already be in stripped
        /// form. The result is null when nothing matches or the loop throws.
        /// </summary>
        public BravetoAPI.smsMessageThread GetSMSMessageThread(string PublicNumber, string Destination)
        {
            BravetoAPI.smsMessageThread oSMSMessageThread = null;
            try
            {
                foreach (var x in oMessagePageViewModel.Items)
                {
                    if (Utilities.StripNonNumeric(x.publicNumber, true) == PublicNumber &&
                        Utilities.StripNonNumeric(x.destinationNumber, true) == Utilities.StripNonNumeric(Destination, true))
                    {
                        oSMSMessageThread = x;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return oSMSMessageThread;
        }

        async void tbiNew_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// While swiping is enabled, the finished row is remembered and list scrolling, turned off
        /// when the swipe started, is turned back on. While it is disabled, any remembered row is
        /// closed and forgotten.
        /// </summary>
        void Messages_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            try
            {
                if (App.Instance.oMessagePage.oMessagePageViewModel.IsSwipeEnabled)
                {
                    var s = sender as SwipeView;
                    Console.WriteLine("SwipeView_SwipeEnded");

                    if (swipeViews.Count == 0)
                    {
                        swipeViews.Add(s);
                    }

                    lvSMSList.ScrollEnabled = true;
                } 
                else
                {
                    if(swipeViews.Count == 1)
                    {
                        swipeViews[0].Close();
                        swipeViews.Remove(swipeViews[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                // Scrolling is restored on failure too, so the list is not left frozen.
                lvSMSList.ScrollEnabled = true;
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// List scrolling is locked during an enabled swipe so vertical movement doesn't fight it.
        /// Delete mode is cleared, and a previously opened row is closed before the new one opens.
        /// </summary>
        void Messages_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                if (App.Instance.oMessagePage.oMessagePageViewModel.IsSwipeEnabled)
                {
                    lvSMSList.ScrollEnabled = false;
                }
                Console.WriteLine("SwipeView_SwipeStarted");

                if (oMessagePageViewModel.HasDelete)
                {
                    oMessagePageViewModel.HasDelete = false;
                }

                if (swipeViews.Count == 1)
                {
                    swipeViews[0].Close();
                    swipeViews.Remove(swipeViews[0]);
                }

            }
            catch (Exception ex)
            {
                lvSMSList.ScrollEnabled = false;
                Logger.Error(ex);
            }
        }

        void lvSMSList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the selection below raises this event again with null, and this return
                // stops that second pass.
                if (e.SelectedItem == null)
                {
                    return;
                }

                // The view model handles the tap, and the selection is then cleared so the same
                // thread can be tapped again.
                oMessagePageViewModel.ListMessageItemTapped(e.SelectedItem);

                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }
    }
}
