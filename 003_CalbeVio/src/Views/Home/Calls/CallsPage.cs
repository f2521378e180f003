/*
 * A Xamarin.Forms page that stacks five call-list views in one grid cell and shows or hides each
 * through a visibility flag bound by name, with a view model built in the constructor as the
 * page's binding context. Lifecycle overrides tie that view model to the page: removal from the
 * parent stops its listening, appearing resets its delete state, and leaving for another dashboard
 * tab calls its AmendSwipe. The two swipe handlers share the swipeViews list, so that starting a
 * swipe closes a row left open by the last one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeVio.Interfaces;

using NLog;

namespace CalbeVio.Views.Home.Calls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallsPage : ContentPage, IView
    {
        #region Fields

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public CalbeVio.ViewModels.Home.Calls.CallsPageViewModel oCallsPageViewModel;


        private List<SwipeView> _swipeViews;

        #endregion

        #region Properties
        public List<SwipeView> swipeViews {
            get {
                return this._swipeViews;
            }

            set
            {
                // Assigning the same instance again returns early, so no change notification is
                // raised.
                if (System.Object.Equals(this.swipeViews, value))
                {
                    return;
                }

                this._swipeViews = value;
                this.OnPropertyChanged();
            }
        }
        #endregion

        #region Partials 

        public CalbeVio.Views.Partials.AllCallsView allCallsView;
        public CalbeVio.Views.Partials.OutCallsView outCallsView;
        public CalbeVio.Views.Partials.MissedCallsView missedCallsView;
        public CalbeVio.Views.Partials.VoiceCallsView voiceCallsView;
        public CalbeVio.Views.Partials.BlockedCallsView blockedCallsView;

        #endregion Partials 

        #region Constructor
        public CallsPage()
        {
            try
            {
                InitializeComponent();

                this.allCallsView = new CalbeVio.Views.Partials.AllCallsView();
                this.outCallsView = new CalbeVio.Views.Partials.OutCallsView();
                this.missedCallsView = new CalbeVio.Views.Partials.MissedCallsView();
                this.voiceCallsView = new CalbeVio.Views.Partials.VoiceCallsView();
                this.blockedCallsView = new CalbeVio.Views.Partials.BlockedCallsView();

                // Each path is resolved against the view's binding context, so these bindings take
                // effect only once one is set, such as the view model assigned below. TwoWay also
                // lets the view write its visibility back to the flag.
                this.outCallsView.SetBinding(IsVisibleProperty, "OutVisible", BindingMode.TwoWay);
                this.missedCallsView.SetBinding(IsVisibleProperty, "MissedVisible", BindingMode.TwoWay);
                this.voiceCallsView.SetBinding(IsVisibleProperty, "VoiceVisible", BindingMode.TwoWay);
                this.blockedCallsView.SetBinding(IsVisibleProperty, "BlockedVisible", BindingMode.TwoWay);
                this.allCallsView.SetBinding(IsVisibleProperty, "AllVisible", BindingMode.TwoWay);

                // Every list goes into column 0, row 1, so all five share one cell. The later a
                // view is added, the higher it sits, which puts allCallsView on top when several
                // are visible.
                this.viewGrid.Children.Add(this.outCallsView, 0, 1);
                this.viewGrid.Children.Add(this.missedCallsView, 0, 1);
                this.viewGrid.Children.Add(this.voiceCallsView, 0, 1);
                this.viewGrid.Children.Add(this.blockedCallsView, 0, 1);
                this.viewGrid.Children.Add(this.allCallsView, 0, 1);

                // The view model receives this page's Navigation and the page itself, and becomes
                // the source for the visibility bindings above.
                this.BindingContext = this.oCallsPageViewModel = new CalbeVio.ViewModels.Home.Calls.CallsPageViewModel(this.Navigation, this);

                swipeViews = new List<SwipeView>();
            }

            catch (Exception ex) { Logger.Error(ex); }

        }
        #endregion


        protected override async void OnParentSet()
        {
            try
            {
                // A null Parent means the page has been taken off its container, so the view model
                // is told to stop listening.
                if (this.Parent == null)
                {
                    this.oCallsPageViewModel.Listen(false);
                }

            }
            catch (Exception ex) { Logger.Error(ex); }

            base.OnParentSet();
        }


        protected override void OnDisappearing()
        {
            try
            {
                // The dashboard's selected tab is checked by its title. Swipe state is amended
                // only when another tab is selected, not when the Calls tab itself stays current.
                if (App.Instance.oHomeDashBoard.CurrentPage.Title != "Calls")
                {
                    this.oCallsPageViewModel.AmendSwipe();
                }

            }
            catch (Exception ex) { Logger.Error(ex); }

            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            try
            {
                if (App.Instance.oHomeDashBoard.CurrentPage.Title == "Calls")
                {
                    App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);
                }

                this.oCallsPageViewModel.HasDelete = false;

            }
            catch (Exception ex) { Logger.Error(ex); }

            base.OnAppearing();
        }


        public async Task Clear()
        {
        }



        private void Calls_SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            try
            {
                var selected = sender as SwipeView;
                Console.WriteLine("SwipeView_SwipeEnded");

                // Records the row whose swipe just ended, so the next swipe can close it.
                this.swipeViews.Add(selected);

            }
            catch (Exception ex) { Logger.Error(ex); }
        }


        private void Calls_SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            try
            {
                Console.WriteLine("SwipeView_SwipeStarted");

                if (this.oCallsPageViewModel.HasDelete)
                {
                    this.oCallsPageViewModel.HasDelete = false;
                }

                // Example: row A is swiped open, so the list holds A. When a swipe on row B
                // starts, A is closed and removed, leaving the list empty. When B's swipe ends,
                // the list holds only B. The check matches a count of exactly one.
                if (this.swipeViews.Count == 1)
                {
                    this.swipeViews[0].Close();
                    this.swipeViews.Remove(this.swipeViews[0]);
                }
            }
            catch (Exception ex) { Logger.Error(ex); }

        }

    }
}
