/*
 * Code-behind for a page where the user enters a phone number, asks for a confirmation code and
 * then types a four-digit code. Each constructor builds the view model with this page's
 * Navigation, sets it as the binding context and wires the Completed events of the number and code
 * entries. Text-change handlers read the view model, not the entries, to switch the entry style,
 * the send button's label and whether the continue button is enabled. Completed handlers run the
 * buttons' bound commands, and press/release handlers give a brief shrink effect. Every handler
 * logs exceptions and swallows them.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.ViewModels;
using Xamarin.Forms;

namespace CalbeVio.Views
{
    public partial class LinkYourMobilePage : ContentPage
    {
        #region Declarations
        /// <summary>
        /// The same instance is the BindingContext, so handlers see the PrivateNumber and
        /// ConfirmationCode values that bindings write into it.
        /// </summary>
        public LinkYourMobilePageViewModel oLinkYourMobilePageViewModel;
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        #endregion
        #region Constructor
        public LinkYourMobilePage()
		{
			try
			{
                InitializeComponent();
                // Points the MobileEntryStyle key at the empty-number style;
                // lblPrivateNumber_TextChanged swaps it once a number is present.
                Resources["MobileEntryStyle"] = Resources["LinkMobileEntryDynamic"];
                BindingContext = oLinkYourMobilePageViewModel = new LinkYourMobilePageViewModel(Navigation);
                // Pressing return in the number entry runs LblPrivateNumber_Completed, and in the
                // code entry runs EntyCode_Completed.
                lblPrivateNumber.Completed += LblPrivateNumber_Completed;
                entyCode.Completed += EntyCode_Completed;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the page may be left without a view model and
                // later handlers would then throw and log.
                Logger.Error(ex);
            }
        }

        public LinkYourMobilePage(bool HasBackButton, bool IsLogin)
        {
            try
            {
                InitializeComponent();
                Resources["MobileEntryStyle"] = Resources["LinkMobileEntryDynamic"];
                // HasBackButton sets whether the navigation bar shows a back button, and IsLogin
                // is passed on to the view model.
                NavigationPage.SetHasBackButton(this, HasBackButton); 
                BindingContext = oLinkYourMobilePageViewModel = new LinkYourMobilePageViewModel(Navigation,IsLogin);
                lblPrivateNumber.Completed += LblPrivateNumber_Completed;
                entyCode.Completed += EntyCode_Completed;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Passes a known device phone number to the view model instead of starting with an empty
        /// one.
        /// </summary>
        public LinkYourMobilePage(string devicePhoneNumber)
        {
            try
            {
                InitializeComponent();
                Resources["MobileEntryStyle"] = Resources["LinkMobileEntryDynamic"];
                BindingContext = oLinkYourMobilePageViewModel = new LinkYourMobilePageViewModel(Navigation, devicePhoneNumber);
                lblPrivateNumber.Completed += LblPrivateNumber_Completed;
                entyCode.Completed += EntyCode_Completed;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion
        #region Override methods
        protected override void OnAppearing()
        {
            try
            {
                // The code entry is cleared each time the page appears, and the dashboard's public
                // number picker is hidden.
                entyCode.Text = string.Empty;
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override void OnParentSet()
        {
            try
            {
                // A null Parent means the page was removed from its container, so the app-wide
                // reference to it is cleared.
                if (Parent == null)
                {
                    if (App.Instance.oLinkYourMobilePage != null)
                    {
                        App.Instance.oLinkYourMobilePage = null;
                    }
                }
                base.OnParentSet();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion

        #region Button Event
        private void lblPrivateNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // A non-empty number gets the text-changed style, and the button reads "Turn on
                // VoIP" only when the number equals AppStrings.DeviceNumberVoIP.
                if (e != null && !string.IsNullOrWhiteSpace(oLinkYourMobilePageViewModel.PrivateNumber))
                {
                    Resources["MobileEntryStyle"] = Resources["LinkMobileEntryTextChangedDynamic"];
                    if (oLinkYourMobilePageViewModel.PrivateNumber == AppStrings.DeviceNumberVoIP)
                    {
                        SendConfirmationClick.Text = "Turn on VoIP";
                    }
                    else
                    {
                        SendConfirmationClick.Text = "Text me a confirmation code";
                    }
                    // While TempConfirmationPage is set, ConfirmationPage follows whether the
                    // number still matches TempPrivateNumber, so editing the number away turns it
                    // off and editing it back turns it on again.
                    if (oLinkYourMobilePageViewModel.TempConfirmationPage)
                    {
                        if (oLinkYourMobilePageViewModel.PrivateNumber == oLinkYourMobilePageViewModel.TempPrivateNumber)
                        {
                            oLinkYourMobilePageViewModel.ConfirmationPage = true;
                        }
                        else
                        {
                            oLinkYourMobilePageViewModel.ConfirmationPage = false;
                        }
                    }
                }
                else if (string.IsNullOrWhiteSpace(oLinkYourMobilePageViewModel.PrivateNumber))
                {
                    Resources["MobileEntryStyle"] = Resources["LinkMobileEntryDynamic"];
                    SendConfirmationClick.Text = "Text me a confirmation code";
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void SendConfirmationClick_Pressed(object sender, EventArgs e)
        {
            // Shrinks the button while it is held, as press feedback.
            SendConfirmationClick.Scale = 0.9;
        }

        private async void SendConfirmationClick_Released(object sender, EventArgs e)
        {
            // Holding the shrunken size for 100 ms lets even a quick tap show the effect.
            await Task.Delay(100);
            SendConfirmationClick.Scale = 1;
        }

        private void ContineConfirmationClick_Pressed(object sender, EventArgs e)
        {
            ContineConfirmationClick.Scale = 0.9;
        }

        private async void ContineConfirmationClick_Released(object sender, EventArgs e)
        {
            await Task.Delay(100);
            ContineConfirmationClick.Scale = 1;
        }

        private void ImageEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (e != null && !string.IsNullOrWhiteSpace(oLinkYourMobilePageViewModel.ConfirmationCode))
                {
                    // Only exactly four characters enable the continue button; for example "123"
                    // or "12345" disable it and grey it with SilverColor.
                    if (oLinkYourMobilePageViewModel.ConfirmationCode.Length == 4)
                    {
                        ContineConfirmationClick.IsEnabled = true;
                        ContineConfirmationClick.CurvedBackgroundColor = (Color)Application.Current.Resources["NavigationBarColor"];
                    }
                    else
                    {
                        ContineConfirmationClick.IsEnabled = false;
                        ContineConfirmationClick.CurvedBackgroundColor = (Color)Application.Current.Resources["SilverColor"];
                    }
                }
               else if (string.IsNullOrWhiteSpace(oLinkYourMobilePageViewModel.ConfirmationCode))
                {
                    ContineConfirmationClick.IsEnabled = false;
                    ContineConfirmationClick.CurvedBackgroundColor = (Color)Application.Current.Resources["SilverColor"];
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void EntyCode_Completed(object sender, EventArgs e)
        {
            try
            {
                // Return with a four-character code acts like tapping continue; otherwise, while
                // ConfirmationPage is true, it only takes focus off the code entry.
                if (!string.IsNullOrEmpty(oLinkYourMobilePageViewModel.ConfirmationCode) && oLinkYourMobilePageViewModel.ConfirmationCode.Length == 4)
                {
                    ContineConfirmationClick.Command?.Execute(ContineConfirmationClick.CommandParameter);
                }
                else if (oLinkYourMobilePageViewModel.ConfirmationPage)
                {
                    entyCode.Unfocus();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void LblPrivateNumber_Completed(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(lblPrivateNumber.Text))
                {
                    // Keeps digits, '+', '#' and ','; for example "(555) 123-4567" becomes
                    // "5551234567", which has 10 characters and passes, while "555-1234" becomes
                    // "5551234", which has 7 and fails.
                    var checkPattern = new string(lblPrivateNumber.Text.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',' ).ToArray());
                    if (checkPattern.Length < 10 )
                    {
                        // The alert is not awaited, so the method returns at once.
                        App.Instance.MainPage.DisplayAlert("", "Invalid phonenumber: " + Environment.NewLine+ lblPrivateNumber.Text, "OK");
                        return;
                    }
                    // A number equal to AppSettings.DevicePhoneNumber triggers neither a send nor
                    // a focus change.
                    if (AppSettings.DevicePhoneNumber != checkPattern)
                    {
                        // A cleaned number not already in AlreadytryedNo replaces that list with a
                        // new empty one and runs the send command, while a listed number sends
                        // nothing.
                        if (!oLinkYourMobilePageViewModel.AlreadytryedNo.Contains(checkPattern))
                        {
                            oLinkYourMobilePageViewModel.AlreadytryedNo = new List<string>();
                            SendConfirmationClick.Command?.Execute(SendConfirmationClick.CommandParameter);
                        }
                        // When ConfirmationPage is true after this check, focus moves to the code
                        // entry so the user can type the code next.
                        if (oLinkYourMobilePageViewModel.ConfirmationPage)
                        {
                            entyCode.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #endregion

    }
}
