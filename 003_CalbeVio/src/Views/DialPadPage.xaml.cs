/*
 * Code-behind for the dial pad screen. It wires the zero key so that a tap enters "0" and a long
 * press enters "+". It turns the destination field into an outbound Call, checks it with
 * libphonenumber against the dialing region, settles which public number to use, and places the
 * call over TDM or VoIP. The message path runs the same checks, then opens an existing SMS thread
 * or a new message page, and the add path pushes a contact page. Each call or message attempt
 * replaces oCall, and LastNumberDialed, set only after a completed call, refills an empty field.
 * The Pressed/Released pairs give scale feedback on the icons.
 */
using NLog;
using PhoneNumbers;
using Plugin.ContactService.Shared;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.CustomControls;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views.TextMessage;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialPadPage : ContentPage, Interfaces.IView
    {
        /// <summary>
        /// Replaced with a fresh outbound VoIP Call at the start of CallTapped and MessageTapped,
        /// so after either runs it holds only the latest attempt's numbers.
        /// </summary>
        public Call oCall = new Call(CallType.VoIP,Direction.Outbound);
        /// <summary>
        /// Created in the constructor and used as the BindingContext; the page reads its
        /// InputString, ContactList, AddCharCommand and back-press timer and calls its Clear and
        /// Listen.
        /// </summary>
        public DialPadPageViewModel oDialPadPageViewModel;
        /// <summary>
        /// Set to the raw field text only after TDM or VoIP MakeCall reports completion. When the
        /// field is empty, CallTapped and MessageTapped copy it back into the field and view model
        /// instead of acting, so a second tap redials.
        /// </summary>
        public string LastNumberDialed;
        /// <summary>
        /// Resolved through DependencyService at the end of the constructor; it stays null if an
        /// earlier constructor step throws.
        /// </summary>
        public IContactHelper oContactHelper;
        char[] SpecialChars = new char[] { '*', '#' };
        private double _scale = 1;
        public DialPadPage oDialPadPage;

        /// <summary>
        /// Every handler on this page catches its own exceptions and logs them here instead of
        /// letting them reach the UI.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        //****************************************
        // Constructor
        //****************************************
        public DialPadPage()
        {
            // A failure in XAML loading or view model creation is logged, not rethrown, and skips
            // the remaining steps, including the contact helper lookup.
            try
            {
                //***************************************************************
                // Initialize the XAML components
                //***************************************************************
                InitializeComponent();

                // The view model gets this page's Navigation and the page itself, and the same
                // instance becomes the binding source for the XAML.
                BindingContext = oDialPadPageViewModel = new DialPadPageViewModel(Navigation,this);

                // The effect setup is queued to the main thread and runs after the constructor has
                // returned. It has its own try/catch because an exception there cannot reach the
                // constructor's handler.
                Device.BeginInvokeOnMainThread(() => 
                {
                    try
                    {
                        zeroButton.Effects.Add(new CustomControls.PressedEffect());
                        // Tap and long tap both go to AddCharCommand and differ only in their
                        // parameter. Holding 0 and then typing 44 gives "+44", while tapping gives
                        // "044".
                        CustomControls.PressedEffect.SetLongTapCommand(zeroButton, oDialPadPageViewModel.AddCharCommand);
                        CustomControls.PressedEffect.SetTapCommand(zeroButton, oDialPadPageViewModel.AddCharCommand);
                        CustomControls.PressedEffect.SetLongParameter(zeroButton, "+");
                        CustomControls.PressedEffect.SetTapParameter(zeroButton, "0");
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                });

                oContactHelper = DependencyService.Get<IContactHelper>();

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //****************************************
        // OnAppearing
        //****************************************
        protected override void OnAppearing()
        {
            // When the dashboard's current tab is titled "Dial Pad", its public number picker is
            // shown again each time this page appears.
            try
            {
                // BUG FIX: 
                // when doing fast taps back and forth between public number
                // screens, the view page gets displayed but not the homedashboard
                if (App.Instance.oHomeDashBoard.CurrentPage.Title == "Dial Pad")
                    App.Instance.oHomeDashBoard.ShowPublicNumberPicker(true);

                // Sets Android's soft input mode to Pan so the keyboard shifts the page rather
                // than resizing it. This is set on Application.Current, so it is app-wide and
                // stays in force after leaving this page.
                Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(
                    Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(),
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Pan);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            // Runs after the try block, so the base handler is called even when the dashboard or
            // platform call throws.
            base.OnAppearing();
        }

        //****************************************
        // OnParentSet
        //****************************************
        protected override void OnParentSet()
        {
            try
            {
                // A null Parent means the page has been detached from its container. The view
                // model is then told to stop listening, and nothing here turns listening back on.
                if (this.Parent == null)
                    oDialPadPageViewModel.Listen(false);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            base.OnParentSet();
        }

        //******************************************
        // TappedAdd
        //******************************************       
        private async void TapAdd_Clicked(object sender, EventArgs e)
        {
            // An async void event handler can't report errors to its caller; TappedAdd catches and
            // logs its own exceptions, so none escape here.
            await TappedAdd();
        }

        internal async Task TappedAdd()
        {
            try
            {
                var oPageType = Navigation.NavigationStack.Where(p => p is ContactAddPage).ToList();

                // Guards against fast repeated taps, which would otherwise push a second
                // ContactAddPage while one is already on the stack.
                if (!Navigation.NavigationStack.Any(p => p is ContactAddPage))
                {
                    Logger.Debug("");

                    if (oDialPadPageViewModel != null && !string.IsNullOrEmpty(oDialPadPageViewModel.InputString))
                    {
                        // The test is exact string equality with InputString. The same number
                        // typed with other spacing or punctuation is not found, and the add page
                        // opens.
                        if (oDialPadPageViewModel.ContactList.Any(i => i.Numbers.Any(j => j.Equals(oDialPadPageViewModel.InputString))))
                        {                           
                            Acr.UserDialogs.UserDialogs.Instance.Alert("This number already Exists in your device Contacts");
                            return;
                        }

                        // The text is filtered to digits, '+', '#' and ','. For example, "(555)
                        // 010-0000" becomes "5550100000" and any '*' is dropped. The page then
                        // opens prefilled with the result.
                        string cleanNumber = new string(txtDestination.Text.Where(c => char.IsDigit(c) || c.Equals('+') || c.Equals('#') || c.Equals(',')).ToArray());
                        // Kept on App.Instance so other code can reach the page being shown.
                        App.Instance.oContactAddPage = new ContactAddPage(cleanNumber);
                        await Navigation.PushAsync(App.Instance.oContactAddPage, AppSettings.Animations);
                    }
                    else
                    {
                        // With no input, the add page opens with an empty number.
                        App.Instance.oContactAddPage = new ContactAddPage("");
                        await Navigation.PushAsync(App.Instance.oContactAddPage, AppSettings.Animations);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //******************************************
        // CallTapped
        //******************************************       
        internal async Task CallTapped()
        {
            // IsValidNumber stays false unless the libphonenumber check below succeeds; a parse
            // failure leaves it false.
            bool IsValidNumber = false;
            Contact oContact = null;
            string sPublicNumber = null;
            
            try
            {
                // Only one call may be active. If the call service reports one, a toast is shown
                // and nothing else happens.
                Logger.Info("");

                // If already have active call,dont make call. Just display error message.
                if (App.Instance.AppVoIP.oCallService.IsActiveCall())
                {
                    Utilities.ToastMessage("Call in progress. Please wait.");
                    return;
                }

                // A new Call per attempt, so numbers from an earlier attempt can't leak into this
                // one.
                oCall = new Call(CallType.VoIP, Direction.Outbound);
                oCall.OtherPartyNumber = txtDestination.Text ?? "";
                // Same filter as TappedAdd. For example, "+1 (212) 555-0100" becomes
                // "+12125550100" and "123#" stays "123#".
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber.Where(c => char.IsDigit(c) || c.Equals('+') || c.Equals('#') || c.Equals(',')).ToArray());                                                                                        

                (var contact, var _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oCall.OtherPartyNumber);
                // The contact lookup uses the filtered number. When no contact matches, oContact
                // is null and the contact name below is null.
                oContact = contact;
                // The number "123" is given itself as its contact name instead of a device
                // contact's name.
                oCall.OtherPartyNumber_ContactName = oCall.OtherPartyNumber == "123" ? "123" : oContact?.Name;

                // "123#" is rewritten to "123" after the contact lookup, so the later checks and
                // formatting treat both inputs the same.
                if (oCall.OtherPartyNumber == "123#")
                {
                    oCall.OtherPartyNumber = "123";
                }
                
                // Displays Alert for Empty Field
                if (String.IsNullOrWhiteSpace(txtDestination.Text))
                {
                    // An empty field doesn't dial. It is refilled with the last completed number,
                    // or the user is asked for a destination, and the method returns either way.
                    if (!String.IsNullOrWhiteSpace(LastNumberDialed))
                    {
                        txtDestination.Text = LastNumberDialed;
                        oDialPadPageViewModel.InputString = LastNumberDialed;
                        return;
                    }
                    else
                    {
                        // Way to display Alert 
                        await DisplayAlert("Error", "Enter a destination.", "OK");
                        return;
                    }
                }

                // For Live Lookup : 
                // Validate the number entered. It has to be valid e164 / ITU E.123.
                try
                {
                    // The dialing region is the default region for numbers without '+'. With
                    // region "US", "2125550100" parses to country code 1. Unparseable input such
                    // as "#" makes Parse throw, which is logged, and IsValidNumber stays false.
                    oCall.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber, AppSettings.DialingFromRegion);
                    IsValidNumber = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall.OtherPartyNumber_PhoneNumber);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }

                // Diaplays Alert for Invalid Numbers
                if (IsValidNumber || oCall.OtherPartyNumber == "123")
                {
                    // Format the number into E164 and save that for IT purposes, and 
                    // and format the number for the user-friendly call log entry.
                    oCall.OtherPartyNumber_E164 = oCall.OtherPartyNumber != "123" ? PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.E164) : "123";

                    // Automatically changed to NANP format if the country code is +1
                    if (oCall.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
                        oCall.OtherPartyNumber_Formatted = PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                    else
                        if (oCall.OtherPartyNumber == "123")
                        oCall.OtherPartyNumber_Formatted = "123";
                    else
                        oCall.OtherPartyNumber_Formatted = oCall.OtherPartyNumber_E164;

                    // The friendly label prefers the matched contact's name and falls back to the
                    // formatted number.
                    oCall.OtherPartyNumber_Friendly = String.IsNullOrWhiteSpace(oCall.OtherPartyNumber_ContactName) ? oCall.OtherPartyNumber_Formatted : oCall.OtherPartyNumber_ContactName;

                    // Check for confirmation messages
                    bool IsOk = !AppSettingsPageViewModel.voipDefault || !AppSettingsPageViewModel.callConfirmations;
                    // A confirmation dialog appears only when VoIP is the default and call
                    // confirmations are on. DisplayAlert returns true for "Call", and its title is
                    // the raw field text.
                    if (!IsOk)
                        IsOk = await DisplayAlert(txtDestination.Text, "", "Call", "Cancel");

                    // Who are we calling?
                    if (IsOk)
                    {
                        // If negotiating, then fetch the public number...
                        if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                        {
                            // open up the chosen dialer menu
                            string sNumberChoice = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);
                            // An empty choice from the picker ends the attempt with no call and no
                            // message.
                            if (!String.IsNullOrWhiteSpace(sNumberChoice))
                            {
                                // Maps the chosen label to a number. If the label differs from
                                // that number it was a nickname and is stored; otherwise the
                                // nickname is empty. The friendly field is set to the nickname
                                // either way.
                                sPublicNumber = App.Instance.BravetoAPI.GetPublicNumber(sNumberChoice);

                                // The public number is parsed and re-emitted as E164. If it can't
                                // be parsed, Parse throws into the outer catch, and the error is
                                // logged with no call made.
                                oCall.PublicNumber = PhoneNumbersFormat.oPhoneNumberUtil.Format(PhoneNumbersFormat.oPhoneNumberUtil.Parse(sPublicNumber, AppSettings.DialingFromRegion), PhoneNumbers.PhoneNumberFormat.E164);

                                oCall.PublicNumber_NickName = (sPublicNumber != sNumberChoice) ? sNumberChoice : String.Empty;
                                oCall.PublicNumber_Friendly = oCall.PublicNumber_NickName;
                                oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(oCall.PublicNumber, AppSettings.DialingFromRegion, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                            }
                            else
                                return; // negotiation (fetch public number) failed ...
                        }
                        else
                        {
                            // The active public number is used directly. Its nickname is stored
                            // only when it differs from the number itself, and the friendly field
                            // again takes the nickname.
                            sPublicNumber = App.Instance.AppStates.ActivePublicNumber;

                            oCall.PublicNumber = PhoneNumbersFormat.oPhoneNumberUtil.Format(PhoneNumbersFormat.oPhoneNumberUtil.Parse(sPublicNumber, AppSettings.DialingFromRegion), PhoneNumbers.PhoneNumberFormat.E164);

                            oCall.PublicNumber_NickName = (sPublicNumber != App.Instance.AppStates.ActivePublicNumberNickName) ? App.Instance.AppStates.ActivePublicNumberNickName : String.Empty;
                            oCall.PublicNumber_Friendly = oCall.PublicNumber_NickName;
                            oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(oCall.PublicNumber, AppSettings.DialingFromRegion, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                        }


                        // With neither transport enabled there is nothing to call through, so the
                        // user is told and the attempt ends.
                        if (!AppSettings.VoIPEnabled && !AppSettings.TDMEnabled)
                        {
                            await DisplayAlert("", "VoIP nor TDM are enabled. Please enable one or the other.", "OK");
                            return;
                        }

                        // Call Mode Selection
                        if (AppSettings.TDMEnabled && (!AppSettingsPageViewModel.voipDefault || !AppSettings.VoIPEnabled))
                        {
                            // TDM is chosen when it is enabled and either VoIP isn't the default
                            // or VoIP is disabled; every other case reaching here uses VoIP. The
                            // check above ensures VoIP is enabled whenever TDM isn't.
                            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Phone);

                            // The result of the query is read back from DevicePermissions. If
                            // phone permission is not granted, the method ends without a message.
                            if (DevicePermissions.oPermissionPhone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                // The field text is recorded for redial and the pad cleared only
                                // when MakeCall reports completion. On false, the number stays in
                                // the field.
                                bool bTDMCompleted = await App.Instance.AppTDM.MakeCall(this, oCall);

                                if (bTDMCompleted)
                                {
                                    LastNumberDialed = txtDestination.Text;
                                    await oDialPadPageViewModel.Clear();
                                }
                            }
                        }
                        else
                        {
                            // Android 11 disallows two-step permissions, so only the microphone
                            // permission is requested here.
                            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Microphone);

                            // If microphone permission is not granted, the attempt ends silently,
                            // as in the TDM branch.
                            if (DevicePermissions.oPermissionMicrophone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                // Check if Connected to Internet
                                if (!App.Instance.IsConnected())
                                    await DisplayAlert("Error", "Not connected to Internet.", "OK");
                                else
                                {
                                    // Make VoIP Call and Clear the Destination Number Input
                                    bool bVoIPCompleted = await App.Instance.AppVoIP.MakeCall(this, oCall);
                                    // Same follow-up as the TDM branch: on completion the raw
                                    // field text becomes LastNumberDialed and the pad is cleared.
                                    if (bVoIPCompleted)
                                    {
                                        LastNumberDialed = txtDestination.Text;
                                        oDialPadPageViewModel.Clear();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Display Invalid Numbers Alert
                    await DisplayAlert("", "Invalid Number: " + Environment.NewLine + txtDestination.Text, "OK");
                }
            }
            catch (Exception ex)
            {
                // Parse failures of the public number and errors from MakeCall end up here and are
                // only logged.
                Logger.Error(ex);
            }
        }

        //******************************************
        // MessageTapped
        //******************************************        
        internal async Task MessageTapped()
        {
            // Shares the destination checks of CallTapped but skips the active-call test, the
            // confirmation prompt and E164 formatting.
            bool IsValidNumber = false;

            Contact oContact;

            try
            {
                Logger.Info("");

                // Prepared like CallTapped, except that the unfiltered field text is also kept in
                // OtherPartyNumber_Raw.
                oCall = new Call(CallType.VoIP, Direction.Outbound);
                oCall.OtherPartyNumber_Raw = txtDestination.Text ?? "";
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber_Raw.Where(c => char.IsDigit(c) || c.Equals('+') || c.Equals('#') || c.Equals(',')).ToArray());                                                                                        

                (var cont, var _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oCall.OtherPartyNumber);
                oContact = cont;

                oCall.OtherPartyNumber_ContactName = oCall.OtherPartyNumber == "123" ? "123" : oContact?.Name;

                if (oCall.OtherPartyNumber == "123#")
                {
                    oCall.OtherPartyNumber = "123";
                }

                // Same empty-field rule as CallTapped: refill with the last completed number, or
                // ask for a destination, then return.
                if (string.IsNullOrWhiteSpace(txtDestination.Text))
                {
                    if (!string.IsNullOrWhiteSpace(LastNumberDialed))
                    {
                        txtDestination.Text = LastNumberDialed;
                        oDialPadPageViewModel.InputString = LastNumberDialed;
                        return;
                    }
                    else
                    {
                        // Way to display Alert 
                        await DisplayAlert("Error", "Enter a destination.", "OK");
                        return;
                    }
                }

                // For Live Lookup : 
                // Validate the number entered. It has to be valid e164 / ITU E.123.
                try
                {
                    // Same region-based parse and validity check as CallTapped; a throw leaves
                    // IsValidNumber false.
                    oCall.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber, AppSettings.DialingFromRegion);
                    IsValidNumber = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall.OtherPartyNumber_PhoneNumber);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }

                // Unlike CallTapped, PublicNumber is set straight from GetPublicNumber or the
                // active public number, without parsing or E164 formatting.
                if (IsValidNumber || oCall.OtherPartyNumber == "123")
                {
                    // If negotiating, then fetch the public number...
                    if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                    {
                        // open up the chosen dialer menu
                        string sNumberChoice = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);
                        if (!string.IsNullOrWhiteSpace(sNumberChoice))
                        {
                            // get the phone number for the chosen dialer
                            var oNumberChoice = App.Instance.BravetoAPI.GetPublicNumber(sNumberChoice);
                            // This raw number, together with OtherPartyNumber, is the key for the
                            // thread lookup below.
                            oCall.PublicNumber = oNumberChoice;
                        }
                        else
                            return; // negotiation (fetch public number) failed ...
                    }
                    else
                        oCall.PublicNumber = App.Instance.AppStates.ActivePublicNumber;

                    // Broadcasts the RefreshRecentMessageActivity command name, with AppStates as
                    // the sender, before the thread lookup.
                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());

                    // Do we already have a message thread between these two numbers?
                    BravetoAPI.smsMessageThread oThread = null;
                        // Looks up an existing thread for this pair of public and other-party
                        // numbers through the message navigation page's root. A match leads to the
                        // chat page and null to a new message page.
                        oThread = (App.Instance.oMessageNavPage.RootPage as MessagePage).GetSMSMessageThread(oCall.PublicNumber, oCall.OtherPartyNumber);

                    // Only open a previous thread if one was found ...
                    if (oThread != null)
                    {
                        // 1.)send query for previous messages
                        Utilities.ShowUserDialog(AppStrings.Loading);

                        // The caller ID name is set before InitLoading, so the chat view model has
                        // it when loading begins.
                        App.Instance.oChatPage.oChatPageViewModel.CallerIDName = oThread?.callerIdName;

                        // Loads the thread's messages into the chat view model. The Items check
                        // below decides the order of refresh and navigation.
                        await App.Instance.oChatPage.oChatPageViewModel.InitLoading(oThread,true);

                        // 2.) The query view message page.
                        if (App.Instance.oChatPage.oChatPageViewModel.Items != null
                            && App.Instance.oChatPage.oChatPageViewModel.Items.Count() > 0)
                        {
                            // The chat page is pushed only when it has no Parent, which avoids
                            // pushing an instance already on a navigation stack.
                            if (App.Instance.oChatPage.Parent == null)
                            {
                                await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                                // *** This is to indicate that it has to clear the items when message arrives.
                                // Otherwise it just appends message at the end.
                                App.Instance.oChatPage.oChatPageViewModel.LastMessageId = 0;
                                // ***

                                App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread, "MessageTapped");
                            }
                        }
                        else
                        {
                            // With no items loaded, the data is refreshed and awaited first, and
                            // the page is pushed after.
                            if (App.Instance.oChatPage.Parent == null)
                            {
                                await App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread, "MessageTapped");
                                await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                            }
                        }
                    }
                    else
                    {
                        // new message thread

                        App.Instance.oNewMessagePage = new NewMessagePage(oContact, oCall.OtherPartyNumber, null, oCall.PublicNumber);
                        // A new page is built each time from the contact (possibly null), the
                        // filtered number and the public number, then pushed if it isn't already
                        // attached.
                        if (App.Instance.oNewMessagePage.Parent == null)
                            await Navigation.PushAsync(App.Instance.oNewMessagePage, AppSettings.Animations);
                    }
                }
                else
                {
                    // Display Invalid Numbers Alert
                    await DisplayAlert("", "Invalid Number: " + Environment.NewLine + txtDestination.Text, "OK");
                }

            }
            catch (Exception ex)
            {
                // Errors are logged. The finally block below still runs.
                Logger.Error(ex);
            }
            finally
            {
                // Runs on every exit, including early returns and paths that never showed the
                // loading dialog.
                Utilities.HideUserDialog();
            }
        }

        //*********************************************
        // dialpad_back_Pressed
        //*********************************************
        private void dialpad_back_Pressed(object sender, EventArgs e)
        {
            try
            {
                // Shrinks the delete icon to 0.9 while held. The matching release handler, or
                // StoptBackPressed, restores it and passes -1, -1 to the same timer.
                deletePressed.Scale = .9;
                // Arms the view model's back-press timer with 600 and 70, so it runs for as long
                // as the key is held.
                oDialPadPageViewModel.tmrBackPressed.Change(600, 70);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //*********************************************
        // dialpad_back_Released
        //*********************************************
        private async void dialpad_back_Released(object sender, EventArgs e)
        {
            try
            {
                // The 100 ms wait keeps the shrink visible even on a very quick tap before the
                // icon returns to full size and the timer is stopped.
                await Task.Delay(100);
                deletePressed.Scale = 1;
                oDialPadPageViewModel.tmrBackPressed.Change(-1, -1);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //*********************************************
        // StopBackPressed
        //*********************************************
        public async void StoptBackPressed()
        {
            try
            {
                // Does the same as dialpad_back_Released, for callers that are not the XAML
                // release event.
                await Task.Delay(100);
                deletePressed.Scale = 1;
                oDialPadPageViewModel.tmrBackPressed.Change(-1, -1);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //****************************************************
        // void dialpad_add_Pressed(object sender, EventArgs e)
        //****************************************************
        private void dialpad_add_Pressed(object sender, EventArgs e)
        {
            try
            {
                // The same press feedback as the delete key, without a timer; the add contact
                // action itself is in TappedAdd.
                contactsAdd.Scale = .9;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //****************************************************
        // dialpad_add_Released(object sender, EventArgs e)
        //****************************************************
        private async void dialpad_add_Released(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(100);
                // The 100 ms wait keeps a quick tap's shrink visible before the icon returns to
                // normal size.
                contactsAdd.Scale = 1;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //****************************************************
        // dialpad_call_Pressed(object sender, EventArgs e)
        //****************************************************
        private void dialpad_call_Pressed(object sender, EventArgs e)
        {
            try
            {
                // Press feedback only; dialing happens in CallTapped.
                callImageIcon.Scale = .9;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //****************************************************
        // dialpad_call_Released(object sender, EventArgs e)
        //****************************************************
        private async void dialpad_call_Released(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(100);
                // Restored after 100 ms, as with the other icons.
                callImageIcon.Scale = 1;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //****************************************************
        // dialpad_text_Pressed(object sender, EventArgs e)
        //****************************************************
        private void dialpad_text_Pressed(object sender, EventArgs e)
        {
            try
            {
                // Press feedback only; messaging happens in MessageTapped.
                textImageIcon.Scale = .9;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //****************************************************
        // dialpad_text_Released(object sender, EventArgs e)
        //****************************************************
        private async void dialpad_text_Released(object sender, EventArgs e)
        {
            try
            {
                await Task.Delay(100);
                // Restored after the same 100 ms delay as the other icons.
                textImageIcon.Scale = 1;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        //***************************************************
        // txtDestination_Focused()
        //***************************************************
        private void txtDestination_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // On focus the entry becomes read-only, so the soft keyboard can't edit it and
                // input comes through the pad's commands. Nothing here clears the flag.
                if(e.IsFocused)
                    txtDestination.IsReadOnly = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
