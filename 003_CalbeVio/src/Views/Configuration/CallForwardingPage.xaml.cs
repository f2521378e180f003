/*
 * Shows the call forwarding settings as a Xamarin.Forms page built on the configure page's shared
 * view model. The constructor binds that view model and picks the public number picker style and
 * row for the platform. When the page is attached to a parent, it fetches the configure details
 * for the active public number in the background and passes them to the view model. When the page
 * disappears, it pauses at most one audio item. Tapping the main grid refreshes the tooltips on
 * two child controls.
 */
using NLog;
using System;
using System.Collections.Concurrent;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallForwardingPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public CallForwardingPage()
        {
            InitializeComponent();
            // The page binds to the view model owned by the configure page, so state it changes is
            // shared with that page.
            BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;
            Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridAndroid"];
            // Android is the default, using row 0 and the Android grid style; only iOS switches to
            // row 1 and the iOS style.
            App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 0;
            if (Device.RuntimePlatform == Device.iOS)
            {
                App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 1;
                Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridiOS"];
            }
        }

        protected async override void OnDisappearing()
        {
            try
            {
                // Only the first unpaused item, in the order announcement, whisper, caller, is
                // paused on each disappearance. For example, if the announcement is already paused
                // and the whisper is not, only the whisper is paused. The flag is set before
                // PauseVM is awaited.
                if (!App.Instance.oConfigurePage.oConfigurePageViewModel.AnnouncementIsPaused)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.AnnouncementIsPaused = true;
                    await App.Instance.oConfigurePage.oConfigurePageViewModel.PauseVM("Announcement");
                }
                else if (!App.Instance.oConfigurePage.oConfigurePageViewModel.WhisperIsPaused)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.WhisperIsPaused = true;
                    await App.Instance.oConfigurePage.oConfigurePageViewModel.PauseVM("Whisper");
                }
                else if (!App.Instance.oConfigurePage.oConfigurePageViewModel.CallerIsPaused)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.CallerIsPaused = true;
                    await App.Instance.oConfigurePage.oConfigurePageViewModel.PauseVM("Caller");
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
                // A null Parent means the page is being detached, so the fetch runs only when it
                // is attached.
                if (Parent != null)
                {
                    // This try only covers starting the request. Faults in the request are logged
                    // through IsFaulted in the continuation.
                    App.Instance.BravetoAPI.GetConfigureDetails(App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber).ContinueWith((ConfigureDetails) =>
                    {
                        if (ConfigureDetails.IsFaulted)
                            Logger.Error(ConfigureDetails.Exception);
                        else if (!ConfigureDetails.IsCanceled && ConfigureDetails.Result != null)
                        {
                            // The result is stored first because the reset and the status update
                            // that follow read it from the view model.
                            App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = ConfigureDetails.Result;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.ResetAudioResponse("Call\nForwarding");
                            App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            base.OnParentSet();
        }

        private void MainGrid_Tapped(object sender, EventArgs e)
        {
            try
            {
                ToolTipCheck();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void ToolTipCheck()
        {
            try
            {
                // Both tooltip controls are refreshed together on every tap of the main grid.
                cvEnsureCall.ToolTipRefresh();
                cvWhisper.ToolTipRefresh();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
