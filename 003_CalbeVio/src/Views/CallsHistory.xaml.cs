/*
 * Code-behind for a page that lists call history records, plays the one the user taps and shows
 * action icons that shrink while pressed. The constructor builds a CallsHistoryPageViewModel,
 * which is both the binding context and the target of most handlers. Appearing and disappearing
 * set AppConstants.InCallsPage, and disappearing also pauses audio that is playing. Being attached
 * to or detached from a parent starts or stops the view model's listening. The swipe handlers keep
 * at most one swiped row open and lock list scrolling while a swipe is in progress.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.ViewModels;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class CallsHistory : ContentPage, IView
    {
        /// <summary>
        /// Created in the constructor; stays null if InitializeComponent throws, in which case
        /// later handlers fail and only log the exception.
        /// </summary>
        public CallsHistoryPageViewModel callsHistoryPageViewModel;
        /// <summary>
        /// Resting scale for the action icons: pressed animates to _scale - 0.1 (0.9 with the
        /// initial 1), released returns to 1.
        /// </summary>
        private double _scale;

        /// <summary>
        /// Holds at most one swiped row, because SwipeEnded adds a row only when the list is empty.
        /// </summary>
        private List<SwipeView> _swipeViews;
        public List<SwipeView> swipeViews
        {
            get { return _swipeViews; }
            set
            {
                // For a List, Equals compares references, so assigning the same list raises no
                // change notification.
                if (Equals(swipeViews, value))
                    return;
                _swipeViews = value;
                OnPropertyChanged(nameof(swipeViews));
            }
        }

        public CallsHistory()
        {
            _scale = 1;
            try
            {
                InitializeComponent();
                // The view model gets this page's Navigation and the page itself.
                BindingContext = this.callsHistoryPageViewModel = new CallsHistoryPageViewModel(this.Navigation, this);
                swipeViews = new List<SwipeView>();
            }
            catch (Exception bug)
            {
                Logger.Error(bug);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                AppConstants.InCallsPage = true;
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);
                // Each appearance starts with HasDelete cleared.
                callsHistoryPageViewModel.HasDelete = false;                
            }
            catch (Exception bug)
            {
                Logger.Error(bug);
            }
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            try
            {
                // Pauses only when the URL player is playing and the last audio session category
                // was Playback; the pause goes through the page instance held by App.Instance.
                if (App.Instance.AppAudio != null &&
                    App.Instance.AppAudio.oURLPlayer != null &&
                    App.Instance.AppAudio.oURLPlayer.IsPlaying &&
                    AppConstants.LastAudioSessionCategery == AppStates.AVAudioSessionCategory.Playback)
                {
                    App.Instance.oCallsHistoryPage?.callsHistoryPageViewModel?.DoPauseResumeCommand();
                }
                AppConstants.InCallsPage = false;
            }
            catch (Exception bug)
            {
                Logger.Error(bug);
            }
            base.OnDisappearing();
        }

        /// <summary>
        /// A non-null Parent means the page was attached, and null means it was removed.
        /// </summary>
        protected override async void OnParentSet()
        {
            try
            {
                if (Parent != null)
                {
                    // Sends the ribbon entry at the calls page's selected tab index, cast to
                    // TopTab, under "tabItem". An index out of range throws, gets logged and skips
                    // Listen(true).
                    MessagingCenter.Send<TopTab>(callsHistoryPageViewModel.RibbonOptions[App.Instance.oCallsPage.oCallsPageViewModel.SelectedTabIndex] as TopTab, "tabItem");
                    callsHistoryPageViewModel.Listen(true);
                }
                else
                {
                    callsHistoryPageViewModel.Listen(false);
                    // OnParentSet is async void, so base.OnParentSet runs only after Clear
                    // completes or throws.
                    await callsHistoryPageViewModel.Clear();
                }
            }
            catch (Exception bug)
            {
                Logger.Error(bug);
            }
            base.OnParentSet();
        }
        /// <summary>
        /// Acts only while audio is in progress, and pauses before the player is cleared.
        /// </summary>
        public async Task Clear()
        {
            if (callsHistoryPageViewModel.AudioInProgress)
            {
                await callsHistoryPageViewModel.PauseVM();
                await callsHistoryPageViewModel.ClearPlayer();
            }
        }

        private void lvRecent_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }

        private void CallsHistory_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            try
            {
                // Reads IsSwipeEnabled through App.Instance.oCallsHistoryPage, not through this
                // page's own view model field.
                if (App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.IsSwipeEnabled)
                {
                    var swipeView = sender as SwipeView;
                    Console.WriteLine("SwipeView_SwipeEnded");
                    // If a row is already tracked, the row that just finished swiping is not
                    // recorded.
                    if (swipeViews.Count == 0)
                    {
                        swipeViews.Add(swipeView);
                    }
                    // Turns scrolling back on after SwipeStarted turned it off.
                    listHistory.ScrollEnabled = true;                                                          
                }
                else
                {
                    // With swiping disabled, any tracked row is closed and forgotten.
                    if (swipeViews.Count == 1)
                    {
                        swipeViews[0].Close();
                        this.swipeViews.Remove(this.swipeViews[0]);
                    }
                }

            }
            catch (Exception bug)
            {
                this.listHistory.ScrollEnabled = true;
                Logger.Error(bug);
            }
        }

        /// <summary>
        /// A new swipe closes the previously tracked row, so at most one row stays open, and clears
        /// HasDelete.
        /// </summary>
        private void CallsHistory_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                if (App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.IsSwipeEnabled)
                {
                    listHistory.ScrollEnabled = false;
                }
                Console.WriteLine("SwipeView_SwipeStarted");
                if (callsHistoryPageViewModel.HasDelete)
                {
                    callsHistoryPageViewModel.HasDelete = false;
                }
                if (swipeViews.Count == 1)
                {
                    swipeViews[0].Close();
                    this.swipeViews.Remove(this.swipeViews[0]);
                }
            }
            catch (Exception bug)
            {
                // When the handler fails, scrolling stays off until a later SwipeEnded turns it on
                // again.
                this.listHistory.ScrollEnabled = false;
                Logger.Error(bug);
            }

        }

        private void listHistory_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem back to null below raises ItemSelected again with a null
                // item; this return ignores that second call.
                if (e.SelectedItem == null)
                    return;
                // An item that is not a BravetoAPI.activityRecord becomes null before it reaches
                // PlayVM.
                callsHistoryPageViewModel?.PlayVM(e.SelectedItem as BravetoAPI.activityRecord);
                ((ListView)sender).SelectedItem = null;                
            }
            catch (Exception bug)
            {
                Logger.Error(bug);
            }
        }

        /// <summary>
        /// The async void event handlers only forward to the internal Task methods, which hold the
        /// animations.
        /// </summary>
        private async void call_Pressed(object sender, EventArgs e)
        {
            await CallPressed();
        }
        private async void call_Released(object sender, EventArgs e)
        {
            await CallReleased();
        }

        private async void text_Pressed(object sender, EventArgs e)
        {
            await TextPressed();
        }
        private async void text_Released(object sender, EventArgs e)
        {
            await TextReleased();
        }

        private async void block_Pressed(object sender, EventArgs e)
        {
            await BlockPressed();
        }
        private async void block_Released(object sender, EventArgs e)
        {
            await BlockReleased();
        }

        /// <summary>
        /// BlockNumberGrid's visibility picks the icon set: callIcon1 when it is visible, callIcon2
        /// otherwise. Both shrink to 0.9 over 50 ms.
        /// </summary>
        internal async Task CallPressed()
        {
            if (BlockNumberGrid.IsVisible)
            {
                await callIcon1.ScaleTo(_scale - 0.1, 50, Easing.CubicInOut);
            }
            else
            {
                await callIcon2.ScaleTo(_scale - 0.1, 50, Easing.CubicInOut);
            }
        }
        internal async Task CallReleased()
        {
            if (BlockNumberGrid.IsVisible)
            {
                await callIcon1.ScaleTo(_scale, 50, Easing.CubicInOut);
            }
            else
            {
                await callIcon2.ScaleTo(_scale, 50, Easing.CubicInOut);
            }

        }
        /// <summary>
        /// Picks between textIcon1 and textIcon2 by the same BlockNumberGrid rule as the call
        /// icons.
        /// </summary>
        internal async Task TextPressed()
        {
            if (BlockNumberGrid.IsVisible)
            {
                await textIcon1.ScaleTo(_scale - 0.1, 50, Easing.CubicInOut);
            }
            else
            {
                await textIcon2.ScaleTo(_scale - 0.1, 50, Easing.CubicInOut);
            }

        }

        internal async Task TextReleased()
        {
            if (BlockNumberGrid.IsVisible)
            {
                await textIcon1.ScaleTo(_scale, 50, Easing.CubicInOut);
            }
            else
            {
                await textIcon2.ScaleTo(_scale, 50, Easing.CubicInOut);
            }

        }
        /// <summary>
        /// The block icon has one instance, so no visibility check is needed.
        /// </summary>
        internal async Task BlockPressed()
        {
            await blockIcon.ScaleTo(_scale - 0.1, 50, Easing.CubicInOut);
        }
        internal async Task BlockReleased()
        {
            await blockIcon.ScaleTo(_scale, 50, Easing.CubicInOut);
        }
    }
}
