/*
 * Shows call-recording terms and settings in a Xamarin.Forms page: labels are filled from fixed
 * text and AppStrings, and bindings and every handler use the view model held by
 * App.Instance.oConfigurePage. When the page gains a parent it fetches configuration details for
 * the active public number and hands them to StatusUpdate. When it loses its parent it clears the
 * description, recording and switch-frame flags. Paired handlers call PlayedSystemStatus or
 * SendEmailStatus only when the requested state differs from the current flag.
 */
using System;
using NLog;
using CalbeVio.Helper;
using Xamarin.Forms;

namespace CalbeVio.Views.Configuration
{
    public partial class CallRecordingPage : ContentPage
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public CallRecordingPage()
        {
            InitializeComponent();

            disabledNotice.Text = "Please Enable to switch on" + Environment.NewLine + "the Call Recording";
            headingTxt.Text = "Terms & Conditions relating to Call Recording";
            recordconversation.Text = AppStrings.CallRecordingConversation1 + Environment.NewLine + Environment.NewLine + AppStrings.CallRecordingConversation2 + Environment.NewLine +
                Environment.NewLine + AppStrings.CallRecordingConversation3;
            retentionTxt.Text = AppStrings.RetentionText;
            betaTxt.Text = AppStrings.BetaText;
            chargeTxt.Text = AppStrings.ChargesText;

            // The binding context is the configure page's own view model, not a new instance, so
            // values set through this page's bindings land on that same object.
            BindingContext = App.Instance.oConfigurePage.oConfigurePageViewModel;

            // The Android grid style and row 0 are the defaults for every platform; only iOS
            // switches to the iOS style and row 1.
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
                if (Parent != null)
                {
                    // ContinueWith runs after the request finishes, outside this try block, so an
                    // exception raised by reading Result there is not caught or logged here.
                    App.Instance.BravetoAPI.GetConfigureDetails(App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber).ContinueWith((ConfigureDetails) =>
                    {
                        if (ConfigureDetails.Result != null)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = ConfigureDetails.Result;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                        }
                    });
                }
                else
                {
                    // A null Parent means the page was removed; the flags are reset only when the
                    // description was showing.
                    if (App.Instance.oConfigurePage.oConfigurePageViewModel.DescriptionEnabled)
                    {
                        App.Instance.oConfigurePage.oConfigurePageViewModel.DescriptionEnabled = false;
                        App.Instance.oConfigurePage.oConfigurePageViewModel.EnableSwitchFrame = true;
                        App.Instance.oConfigurePage.oConfigurePageViewModel.IsCallRecordingEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            // The base call runs after either branch, including after a logged exception.
            base.OnParentSet();
        }

        private void PlayerSystem_Checked(object sender, EventArgs e)
        {
            try
            {
                // The guard skips the call when the flag already matches, so checking an option
                // that is already selected does nothing; for example, with CheckPlayerSystem true
                // this handler makes no call.
                if (!App.Instance.oConfigurePage.oConfigurePageViewModel.CheckPlayerSystem)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.PlayedSystemStatus(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void NoMessage_Checked(object sender, EventArgs e)
        {
            try
            {
                // Mirror of the handler above: it acts only when the played-message flag is
                // currently true.
                if (App.Instance.oConfigurePage.oConfigurePageViewModel.CheckPlayerSystem)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.PlayedSystemStatus(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void SendEmail_Checked(object sender, EventArgs e)
        {
            try
            {
                // Same guard pattern for email: the status call is made only when the email flag
                // is off.
                if (!App.Instance.oConfigurePage.oConfigurePageViewModel.CheckSendEmail)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.SendEmailStatus(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void NorSendEmail_Checked(object sender, EventArgs e)
        {
            try
            {
                // Acts only when the email flag is on, turning it off through
                // SendEmailStatus(false).
                if (App.Instance.oConfigurePage.oConfigurePageViewModel.CheckSendEmail)
                {
                    App.Instance.oConfigurePage.oConfigurePageViewModel.SendEmailStatus(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
