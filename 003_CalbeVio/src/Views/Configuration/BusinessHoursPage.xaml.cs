/*
 * Code-behind for a business hours page, bound to the shared configure-page view model on
 * App.Instance. When the page is attached to a parent, it asks BravetoAPI for configuration
 * details of the active public number and passes the result to the view model's StatusUpdate.
 * Pressing a schedule button starts a view-model timer, and releasing it disposes that timer.
 */
using NLog;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Configuration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusinessHoursPage : ContentPage
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public BusinessHoursPage()
        {
            InitializeComponent();
            disabledNotice.Text = "Please Enable to switch on" + System.Environment.NewLine + "the Business Hours";
            BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;
            // The Android grid style and row 0 are the defaults; on iOS both are replaced, so iOS
            // gets row 1 and the iOS grid style.
            Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridAndroid"];
            App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 0;
            if (Device.RuntimePlatform == "iOS")
            {
                App.Instance.oConfigurePage.oConfigurePageViewModel.PublicNumberRowValue = 1;
                Resources["PublicNumberPickerStyle"] = Resources["PublicNumberGridiOS"];
            }
        }

        protected override void OnParentSet()
        {
            try
            {
                // Parent is null when the page is detached, so the details are fetched only when
                // the page is attached.
                if (Parent != null)
                {
                    App.Instance.BravetoAPI.GetConfigureDetails(App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber)
                        .ContinueWith(ConfigureDetails =>
                        {
                            // The continuation runs whatever the task's outcome, so a failed or
                            // canceled request is logged here and nothing is stored.
                            if (ConfigureDetails.IsFaulted || ConfigureDetails.IsCanceled)
                            {
                                Logger.Error(ConfigureDetails.Exception);
                                return;
                            }
                            if (ConfigureDetails.Result != null)
                            {
                                // The result is stored on the my-numbers view model first, and
                                // that stored instance is then passed to StatusUpdate.
                                App.Instance.oMyNumbersPage.myNumbersViewModel.oConfigureDetails = ConfigureDetails.Result;
                                App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oMyNumbersPage.myNumbersViewModel.oConfigureDetails);
                            }
                        });
                }
            }
            catch (Exception ex)
            {
                // Only errors raised while starting the request reach this catch; errors from the
                // request itself are logged inside the continuation.
                Logger.Error(ex);
            }
            base.OnParentSet();
        }

        private void Schedule_Pressed(object sender, EventArgs e)
        {
            try
            {
                Button button = sender as Button;
                // The pressed button's CommandParameter is passed as a string to start the timer;
                // a sender that is not a Button throws here and is logged.
                App.Instance.oConfigurePage.oConfigurePageViewModel.BusinessHoursScheduledTimer(button.CommandParameter.ToString());
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void Schedule_Released(object sender, EventArgs e)
        {
            try
            {
                // Ends the press started in Schedule_Pressed by disposing its timer, if one
                // exists, and resetting busineesHoursChanged to 0.
                App.Instance.oConfigurePage.oConfigurePageViewModel.busineesHoursTimer?.Dispose();
                App.Instance.oConfigurePage.oConfigurePageViewModel.busineesHoursChanged = 0;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
