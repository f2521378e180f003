/*
 * Builds five call-list views stacked in one grid cell, each shown or hidden through a binding to
 * a visibility flag on the view model, which becomes the page's binding context. The page also
 * tracks swiped rows so that an earlier one is closed when a new swipe begins: a finished swipe
 * records its SwipeView, and the next swipe start closes and drops it. Lifecycle overrides clear
 * the delete flag on appearing, ask the view model to amend swipes when the dashboard has moved to
 * another tab, and stop listening when the page is detached. Each handler logs and swallows its
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalbeVio.CustomControls;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using CalbeVio.Views.Partials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallsPage : ContentPage, IView
    {
        public CallsPageViewModel oCallsPageViewModel;
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        List<SwipeView> lstSwipeViews;
        /// <summary>
        /// Raises a property change only when a different list instance is assigned; setting the
        /// same list is a no-op.
        /// </summary>
        public List<SwipeView> swipeViews
        {
            get { return lstSwipeViews; }
            set
            {
                if (Equals(swipeViews, value))
                {
                    return;
                }
                lstSwipeViews = value;
                this.OnPropertyChanged(nameof(swipeViews));
            }
        }
        public AllCallsView allCallsView;
        public OutCallsView outCallsView;
        public MissedCallsView missedCallsView;
        public VoiceCallsView voiceCallsView;
        public BlockedCallsView blockedCallsView;
        public CallsPage()
        {
            try
            {

                InitializeComponent();

                allCallsView = new AllCallsView();
                outCallsView = new OutCallsView();
                missedCallsView = new MissedCallsView();
                voiceCallsView = new VoiceCallsView();
                blockedCallsView = new BlockedCallsView();
                // These bindings resolve only after the view model is assigned as BindingContext
                // below and is inherited by the grid's children.
                outCallsView.SetBinding(VisualElement.IsVisibleProperty, "OutVisible");
                missedCallsView.SetBinding(VisualElement.IsVisibleProperty, "MissedVisible");
                voiceCallsView.SetBinding(VisualElement.IsVisibleProperty, "VoiceVisible");
                blockedCallsView.SetBinding(VisualElement.IsVisibleProperty, "BlockedVisible");
                allCallsView.SetBinding(VisualElement.IsVisibleProperty, "AllVisible");

                // All five views share column 0, row 1, so they overlap; the bound visibility
                // flags decide which one is seen.
                viewGrid.Children.Add(outCallsView, 0, 1);
                viewGrid.Children.Add(missedCallsView, 0, 1);
                viewGrid.Children.Add(voiceCallsView, 0, 1);
                viewGrid.Children.Add(blockedCallsView, 0, 1);
                viewGrid.Children.Add(allCallsView, 0, 1);
                

                // The view model receives both the page's navigation and the page itself.
                this.BindingContext = oCallsPageViewModel = new CallsPageViewModel(this.Navigation, this);
                swipeViews = new List<SwipeView>();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override async void OnParentSet()
        {
            try
            {
                // A null Parent means the page has been removed from its container, so the view
                // model's listening is switched off.
                if (Parent == null)
                {
                   oCallsPageViewModel.Listen(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnParentSet();
        }
        protected override void OnDisappearing()
        {
            try
            {
                // Swipe state is amended only when the dashboard's current tab is no longer the
                // one titled "Calls".
                if (App.Instance.oHomeDashBoard.CurrentPage.Title != "Calls")
                {
                    this.oCallsPageViewModel.AmendSwipe();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnDisappearing();
        }
        protected override void OnAppearing()
        {
            try
            {
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);
                oCallsPageViewModel.HasDelete = false;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnAppearing();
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
                var item = sender as SwipeView;
                System.Console.WriteLine("SwipeView_SwipeEnded");
                // The row whose swipe just ended is remembered so the next swipe start can close
                // it.
                swipeViews.Add(item);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        private void Calls_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                
                System.Console.WriteLine("SwipeView_SwipeStarted");
                // Beginning any swipe leaves delete mode.
                if (this.oCallsPageViewModel.HasDelete)
                {
                    this.oCallsPageViewModel.HasDelete = false;
                }
                // Closes the remembered row only when exactly one is recorded. Example: row A ends
                // its swipe, so the list holds [A]; starting a swipe on row B closes A and empties
                // the list; when B ends, the list holds [B].
                if (this.swipeViews.Count == 1)
                {
                    (swipeViews[0]).Close();
                    this.swipeViews.Remove(this.swipeViews[0]);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
