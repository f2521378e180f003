/*
 * Code-behind for a Xamarin.Forms page with a call history list, bound to a
 * CallsHistoryPageViewModel that it creates with its own Navigation. Lifecycle hooks set the
 * global InCallsPage flag, show the dashboard's public number picker, start or stop the view
 * model's listening and clear the view model when the page leaves its parent, reaching shared
 * state through App.Instance. Swipe start and end handlers keep a list of swiped rows, closing
 * others and, when swipe is enabled, locking list scrolling during a swipe. Pressed and released
 * handlers on three icons run a short shrink-and-restore scale animation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeVio.Helper;
using CalbeVio.ViewModels.Home.Calls;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.CustomControls;

using NLog;

using FFImageLoading.Forms;

namespace CalbeVio.Views.Home.Calls
{
    public partial class CallsHistory : ContentPage,IView
    {

        /// <summary>
        /// Rows tracked as swiping or open; the swipe handlers close and drop other entries when a
        /// new swipe begins.
        /// </summary>
        private List<SwipeView> _swipeViews;
        public List<SwipeView> swipeViews
        {
            get => _swipeViews;
            set
            {
                // Equals on two lists compares references, so assigning the same list instance
                // raises no PropertyChanged, while a new list with identical contents does.
                if (Equals(swipeViews, value))
                    return;
                this._swipeViews = value;
                OnPropertyChanged(nameof(swipeViews));
            }

        }

        /// <summary>
        /// Resting scale for the three icons; set to 1 in the constructor and used as the target of
        /// each release animation and, minus 0.1, of each press.
        /// </summary>
        private double _scale;
        public CalbeVio.ViewModels.Home.Calls.CallsHistoryPageViewModel callsHistoryPageViewModel;

        public CallsHistory()
        {
            _scale = 1;
            // If InitializeComponent or the view model constructor throws, the error is only
            // logged and the page is still created, with the view model and swipe list possibly
            // unset.
            try
            {
                InitializeComponent();
                // The view model receives this page's Navigation and the page itself; the same
                // instance is kept in callsHistoryPageViewModel so handlers reach it without
                // casting BindingContext.
                BindingContext = callsHistoryPageViewModel = new CallsHistoryPageViewModel(this.Navigation, this);
                swipeViews = new List<SwipeView>();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// set bool flag switches when customers enter the page.
        /// </summary>
        protected override void OnAppearing()
        {            
            try
            {
                AppConstants.InCallsPage = true;
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);
                // Each appearance starts with HasDelete off; the swipe start handler also resets
                // it.
                callsHistoryPageViewModel.HasDelete = false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnAppearing();
        }

        /// <summary>
        /// set bool flag switches when customers exit the page.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                // Leaving the page calls DoPlayPauseResume only when the URL player exists and is
                // playing, the last audio session category is Playback and this page's view model
                // is not paused; the call goes through App.Instance.oCallsHistoryPage rather than
                // this page.
                if (App.Instance.AppAudio != null && App.Instance.AppAudio.oURLPlayer != null)
                    if (App.Instance.AppAudio.oURLPlayer.IsPlaying)
                        if (AppConstants.LastAudioSessionCategery == AppStates.AVAudioSessionCategory.Playback)
                            if (!callsHistoryPageViewModel.IsPaused)
                                App.Instance.oCallsHistoryPage?.callsHistoryPageViewModel?.DoPlayPauseResume();
                // Sits after the audio check in the same try, so an exception there leaves
                // InCallsPage true.
                AppConstants.InCallsPage = false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnDisappearing();
        }

        protected override async void OnParentSet()
        {
            try
            {
                // A non-null Parent means the page was attached; null means it was removed from
                // its parent.
                if (this.Parent != null)
                {
                    // Broadcasts, under the message "tabItem", the ribbon entry at the calls
                    // page's SelectedTabIndex cast with as to TopTab, so a non-TopTab entry is
                    // sent as null.
                    MessagingCenter.Send(callsHistoryPageViewModel.RibbonOptions[App.Instance.oCallsPage.oCallsPageViewModel.SelectedTabIndex] as TopTab, "tabItem");
                    callsHistoryPageViewModel.Listen(true);
                }
                else
                {
                    // An open nickname edit is closed first: the nickName field loses focus and
                    // SaveVisible is turned off before listening stops.
                    if (callsHistoryPageViewModel.SaveVisible)
                    {
                        nickName.Unfocus();
                        callsHistoryPageViewModel.SaveVisible = false;
                    }
                    callsHistoryPageViewModel.Listen(false);
                    //Clear values and assignations before we go out.
                    await callsHistoryPageViewModel.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // On removal this line runs only after Clear has completed, because the method resumes
            // here after the await.
            base.OnParentSet();
        }

        public async Task Clear()
        {
            try
            {
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //To handle history item select
        private void lvRecent_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        private void CallsHistory_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            try
            {

                // The flag is read through the global App.Instance page, not this instance.
                if (App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.IsSwipeEnabled)
                {
                    Console.WriteLine("SwipeView_SwipeEnded");
                    // When the row ended open and more than one view is tracked, entries are
                    // closed and removed by index while the index is below the original count
                    // minus one; the list shrinks during the loop.
                    if (e.IsOpen)
                    {
                        int count = swipeViews.Count;
                        if (swipeViews.Count > 1)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                if (i < (count - 1))
                                {
                                    swipeViews[i].Close();
                                    swipeViews.Remove(swipeViews[i]);
                                }
                            }
                        }
                    }
                    else
                    {
                        // When the row ended closed, the loop walks indexes up to the starting
                        // count, closing and removing the entry at each index.
                        for (int i = 0, j = swipeViews.Count; i < j; i++)
                        {
                            swipeViews[i].Close();
                            swipeViews.Remove(swipeViews[i]);
                        }
                    }
                    // Restores list scrolling, which the start handler turns off while swipe is
                    // enabled.
                    listHistory.ScrollEnabled = true;
                }
                else
                {
                    // With swipe disabled, only an open result trims the list, using the same
                    // index rule as above, and scrolling is left as is.
                    int count = swipeViews.Count;
                    if (count > 0 && e.IsOpen)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (i < (count - 1))
                            {
                                swipeViews[i].Close();
                                swipeViews.Remove(swipeViews[i]);
                            }
                        }
                    }
                }
                // With no tracked rows left, list taps are disabled and EnableTap is scheduled
                // with a zero interval, so taps come back on the timer's first tick;
                // Device.StartTimer repeats the callback while it returns true.
                if (swipeViews.Count == 0)
                {
                    App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap = true;
                    Device.StartTimer(TimeSpan.FromSeconds(0), App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.EnableTap);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Scrolling is re-enabled on failure too, so the list is not left locked.
                listHistory.ScrollEnabled = true;
            }
        }
        private void CallsHistory_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                Console.WriteLine("SwipeView_SwipeStarted 1");
                // The sender is cast with as, so a sender that is not a SwipeView gives null and
                // the Equals call below throws into the catch.
                var swipeView = sender as SwipeView;
                {
                    int count = swipeViews.Count;
                    // Other tracked rows are closed and removed, and the starting row is added
                    // only if nothing remains, so a row already tracked is not added twice.
                    // Example: with [A], a swipe on A leaves [A]; a swipe on B closes A and leaves
                    // [B].
                    if (swipeViews.Count > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (!swipeView.Equals(swipeViews[i]))
                            {
                                swipeViews[i].Close();
                                swipeViews.Remove(swipeViews[i]);
                            }
                        }

                        if (swipeViews.Count == 0)
                        {
                            swipeViews.Add(swipeView);
                        }
                    }
                    else
                    {
                        swipeViews.Add(swipeView);
                    }
                }

                // Vertical list scrolling is turned off during a swipe only when swipe is enabled;
                // the end handler turns it back on.
                if (App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.IsSwipeEnabled)
                    listHistory.ScrollEnabled = false;
                if (App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.HasDelete)
                    App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.HasDelete = false;

                {
                    // A second pass trims again when more than one row is still tracked, closing
                    // and removing by index below the original count minus one.
                    int count = swipeViews.Count;
                    if (swipeViews.Count > 1)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            if (i < (count - 1))
                            {
                                swipeViews[i].Close();
                                swipeViews.Remove(swipeViews[i]);
                            }
                        }
                    }
                }
                Console.WriteLine("SwipeView_SwipeStarted 2");

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                // Unlike the end handler, failure here leaves scrolling off.
                listHistory.ScrollEnabled = false;
            }
        }
        private void listHistory_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Resetting SelectedItem to null raises this event again with a null item, which
                // this early return ignores; clearing keeps no row highlighted and lets the same
                // row be selected again.
                if (e.SelectedItem == null) return;
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        #region Call Icon Section

        //We control call icon on pressed and release to apply an effect of pressing
        private async void call_Pressed(object sender, EventArgs e)
        {
            // The async void handlers await the animations, which are also exposed as internal
            // Tasks.
            await CallPressed();
        }
        //We control call icon on pressed and release to apply an effect of pressing
        private async void call_Released(object sender, EventArgs e)
        {
            await CallReleased();

        }
        internal async Task CallPressed()
        {
            // With _scale at 1, the icon shrinks to 0.9 over 50 ms; CallReleased returns it to 1
            // in the same time.
            await callIcon.ScaleTo(_scale - 0.1, 50, Easing.CubicInOut);
        }

        internal async Task CallReleased()
        {
            await callIcon.ScaleTo(_scale, 50, Easing.CubicInOut);

        }
        #endregion

        #region Text Icon Section

        //We control text icon on pressed and release to apply an effect of pressing
        private async void text_Pressed(object sender, EventArgs e)
        {
            await TextPressed();
        }
        //We control text icon on pressed and release to apply an effect of pressing
        private async void text_Released(object sender, EventArgs e)
        {
            await TextReleased();

        }
        internal async Task TextPressed()
        {
            // Same 0.9 press scale over 50 ms as the call icon, undone by TextReleased.
            await textIcon.ScaleTo(_scale - 0.1, 50, Easing.CubicInOut);
        }

        internal async Task TextReleased()
        {
            await textIcon.ScaleTo(_scale, 50, Easing.CubicInOut);
        }
        #endregion

        #region Block Icon Section

        //We control block icon on pressed and release to apply an effect of pressing
        private async void block_Pressed(object sender, EventArgs e)
        {
            await BlockPressed();
        }
        //We control block icon on pressed and release to apply an effect of pressing
        private async void block_Released(object sender, EventArgs e)
        {
            await BlockReleased();

        }
        internal async Task BlockPressed()
        {
            // Same 0.9 press scale over 50 ms as the other icons, undone by BlockReleased.
            await blockIcon.ScaleTo(_scale - 0.1, 50, Easing.CubicInOut);
        }

        internal async Task BlockReleased()
        {
            await blockIcon.ScaleTo(_scale, 50, Easing.CubicInOut);
        }
        #endregion
	}
}
