/*
 * Code-behind for a chat thread page, which drives its view model through the page's attach and
 * detach cycle and handles taps on message items and on the call toolbar item. When the page gets
 * a parent, the view model starts listening; when the page loses it, the view model stops
 * listening, unfinished downloads are set aside and the view model is cleared. Long presses and
 * link taps pull URLs and email addresses out of the message text with GetUrls and show them in an
 * action sheet; a long press with no links just copies the text. The call button normalises and
 * validates the thread's destination number, may ask for confirmation, then tries a SIM (TDM) call
 * or a VoIP call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.Validators;
using CalbeVio.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace CalbeVio.Views.TextMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage, IView
    {
        /// <summary>
        /// Almost every handler dereferences this view model, so it must be assigned before the
        /// page is attached; if it is not, the resulting exceptions are only logged.
        /// </summary>
        public ViewModels.TextMessage.ChatPageViewModel oChatPageViewModel;
        /// <summary>
        /// Replaced with a new outbound VoIP call object on each press of the call button, so it
        /// holds the most recent call attempt.
        /// </summary>
        public Helper.Call oCall;

        #region Overriden events

        protected override void OnAppearing()
        {
            try
            {
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
                if (Device.RuntimePlatform == Device.Android)
                {
                    // With Resize, the Android window shrinks when the soft keyboard opens, so the
                    // input bar stays visible above the keyboard.
                    Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
                }

                base.OnAppearing();
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override async void OnParentSet()
        {
            try
            {
                // A non-null Parent means the page is being attached; null means it is being
                // removed.
                if (Parent != null)
                {//Attaching
                    oChatPageViewModel.Listen(true);
                    // Keeps a copy of the caller name as it was on arrival, taken before any
                    // editing starts.
                    oChatPageViewModel.TempCallerID = oChatPageViewModel.CallerIDName;
                }
                else
                {//Detaching
                    // Leaves edit mode before the entry is unfocused, so the page is not left in
                    // an editing state after it is detached.
                    oChatPageViewModel.IsCallerNameEditable = false;

                    //To hide keyboard
                    entryCallerName.Unfocus();

                    // The edited caller name is pushed to the calls history view model only while
                    // that page is itself attached.
                    if (App.Instance.oCallsHistoryPage.Parent != null)
                    {//Update Caller Name in Call's History
                        App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.CallerIdName = oChatPageViewModel.CallerIDName;
                    }

                    // ItemStored is emptied and then rebuilt from ItemOnDownload with only the
                    // items below 100 percent; for example, items at 40 and 100 leave just the 40
                    // one. Clearing it first keeps repeated detaches from adding the same items
                    // twice.
                    oChatPageViewModel.ItemStored.Clear();
                    foreach (smsMessage item in oChatPageViewModel.ItemOnDownload)
                    {
                        if (item.ProgressValue < 100)
                        {
                            oChatPageViewModel.ItemStored.Add(item);
                        }
                    }
                    // Listening is turned off before the view model is cleared, which keeps events
                    // from the listener away from the data while it is being torn down.
                    oChatPageViewModel.Listen(false);
                    await oChatPageViewModel.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            // Runs whether or not the work above threw, because every exception is caught and
            // logged.
            base.OnParentSet();
        }
        #endregion

        /// <summary>
        /// Sets the date-separator flag on each item; no items are removed. Walking back from the
        /// end, item 0 always shows a separator, and each other item shows one only when it is more
        /// than one hour after the item before it. For example, 10:00, 10:30 and 12:00 give true,
        /// false, true; a gap of exactly one hour or a negative gap gives false.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                for (int i = oChatPageViewModel.Items.Count - 1; i >= 0; i--)
                {
                    if (i == 0)
                    {
                        oChatPageViewModel.Items[0].showDateHolder = true;
                        continue;
                    }

                    int index = i - 1;

                    if ((oChatPageViewModel.Items[i].mSortDate - oChatPageViewModel.Items[index].mSortDate).TotalHours > 1)
                    {
                        oChatPageViewModel.Items[i].showDateHolder = true;
                    }
                    else
                    {
                        oChatPageViewModel.Items[i].showDateHolder = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        #region Gesture Events

        private void SMSList_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                // A null argument makes the comparison false, so the flag is left unchanged.
                if (e?.ItemIndex == oChatPageViewModel.Items.Count - 1)
                {
                    ifLastListAppeared = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void FocusEntry()
        {
            inputBarView?.focusEntry();
        }

        /// <summary>
        /// While the list is being laid out, this waits until the last item has appeared and the
        /// input bar reports its first focus, then scrolls to the end once.
        /// </summary>
        private void SMSList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                if (e?.ItemIndex == oChatPageViewModel.Items.Count - 1)
                {
                    ifLastListAppeared = true;
                }

                if (inputBarView.firstTimeFocused && ifLastListAppeared)
                {
                    // The flag is reset before scrolling, so later item appearances do not scroll
                    // the list again.
                    inputBarView.firstTimeFocused = false;
                    ScrollToEnd();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private List<string> GetUrls(string input)
        {
            var urlList = new List<string>();
            if (!string.IsNullOrEmpty(input))
            {
                try
                {
                    string[] delimiters = new string[] { " ", "\n", "\t", "\r" };
                    var items = input.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    string addHTTPHeader = string.Empty;

                    if (items.Length > 0)
                    {
                        foreach (var item in items)
                        {
                            if (URLOrEmailValidator.IsValidUrl(item) || URLOrEmailValidator.IsValidEmail(item))
                            {
                                if (item.ToLower().StartsWith("www."))
                                {
                                    addHTTPHeader = "http://" + item;
                                    urlList.Add(addHTTPHeader);
                                }
                                else
                                {
                                    urlList.Add(item);
                                }
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            return urlList;
        }

        /// <summary>
        /// The editor is unfocused first so the keyboard does not cover the action sheet. Messages
        /// with no text are ignored; text with links opens the sheet, and other text goes straight
        /// to the clipboard.
        /// </summary>
        public async Task LongPressed(smsMessage smsMessage)
        {
            try
            {
                if (smsMessage != null)
                {
                    if (inputBarView.IsEditorFocused())
                    {
                        inputBarView.unfocusEntry();
                    }

                    if (string.IsNullOrEmpty(smsMessage.messageText))
                    {
                        return;
                    }

                    var urls = GetUrls(smsMessage.messageText);
                    if (urls.Count > 0)
                    {
                        OpenActionSheet(smsMessage.messageText, urls);
                    }
                    else
                    {
                        await Clipboard.SetTextAsync(smsMessage.messageText);
                        Utilities.ToastMessage("Text Copied");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Unlike LongPressed, there is no copy fallback here: if GetUrls finds nothing, including
        /// for empty text, the tap does nothing.
        /// </summary>
        public async Task URLTapped(smsMessage smsMessage)
        {
            try
            {
                if (smsMessage != null)
                {
                    if (inputBarView.IsEditorFocused())
                    {
                        inputBarView.unfocusEntry();
                    }

                    var urls = GetUrls(smsMessage.messageText);
                    if (urls.Count > 0)
                    {
                        OpenActionSheet(smsMessage.messageText, urls);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public static void OpenActionSheet(string message, List<string> urls)
        {
            try
            {
                string[] data;

                data = new string[urls.Count + 1];
                data[0] = "Copy message";

                for (int i = 0; i < urls.Count; i++)
                {
                    if (URLOrEmailValidator.IsValidEmail(urls[i]))
                    {
                        data[i + 1] = "Send Mail to : " + urls[i];
                    }
                    else
                    {
                        data[i + 1] = "Open " + urls[i];
                    }
                }

                // The sheet runs on the main thread and is not awaited, so this method returns
                // before the user makes a choice. Errors inside the lambda are handled there, not
                // by the outer catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Actions", "Cancel", null, data);
                        // DisplayActionSheet returns null when the sheet is dismissed without a
                        // choice, so null is handled the same way as Cancel.
                        if (action == null || action.Equals("Cancel"))
                        {
                            return;
                        }
                        var splitAction = action.Split(' ');

                        switch (splitAction[0])
                        {
                            case "Copy":
                                {
                                    await Clipboard.SetTextAsync(message);
                                    break;
                                }
                            case "Open":
                                {
                                    Xamarin.Forms.Device.OpenUri(new System.Uri(splitAction[1]));
                                    break;
                                }
                            case "Send":
                                {
                                    Xamarin.Forms.Device.OpenUri(new Uri("mailto:" + splitAction[splitAction.Length - 1]));
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                    catch (Exception ex)
                    {

                        // A URI format error is shown to the user as a toast and every other
                        // exception is only logged; the check compares the exact exception message
                        // text.
                        if (ex.Message == "Invalid URI: The format of the URI could not be determined.")
                        {
                            Helper.Utilities.ToastMessage(ex.Message);
                        }
                        else
                        {
                            Logger.Error(ex);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private async void tbiCall_Clicked(object sender, EventArgs e)
        {
            try
            {
                // No new call is started while another call is active.
                if (App.Instance.AppVoIP.oCallService.IsActiveCall())
                {
                    Helper.Utilities.ToastMessage("Call in progress. Please wait.");
                    return;
                }

                bool phoneNumberIsValid = false;
                Plugin.ContactService.Shared.Contact contact = null;

                Logger.Info("");

                oCall = new Helper.Call(CallType.VoIP, Direction.Outbound);

                // The destination is stripped, then reduced to digits, '+', '#' and ',', and an
                // empty string replaces null so the later string operations are given a value.
                oCall.OtherPartyNumber = Helper.Utilities.StripNonNumeric(oChatPageViewModel.smsMessageThread.destinationNumber, true) ?? "";
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());

                // "123#" becomes "123", and that value then skips contact naming, validation and
                // formatting in the lines below.
                if (oCall.OtherPartyNumber == "123#")
                {
                    oCall.OtherPartyNumber = "123";
                }

                var (foundContact, _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oCall.OtherPartyNumber);
                contact = foundContact;
                oCall.OtherPartyNumber_ContactName = oCall.OtherPartyNumber != "123" ? contact?.Name : "123";
                try
                {
                    // If parsing throws, the error is logged and phoneNumberIsValid stays false,
                    // so any number other than 123 ends at the invalid-number alert.
                    oCall.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber, AppSettings.DialingFromRegion);
                    phoneNumberIsValid = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall.OtherPartyNumber_PhoneNumber);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }

                if (phoneNumberIsValid || oCall.OtherPartyNumber == "123")
                {
                    oCall.OtherPartyNumber_E164 = oCall.OtherPartyNumber != "123" ? PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.E164) : "123";

                    // The null-conditional check means a number with no parsed value is sent to
                    // the international branch.
                    if (oCall.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
                    {   //Format national for same country calls
                        oCall.OtherPartyNumber_Formatted = PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                    }
                    else
                    {   //International
                        oCall.OtherPartyNumber_Formatted = oCall.OtherPartyNumber != "123" ? oCall.OtherPartyNumber_E164 : "123";
                    }

                    // The contact name is shown when there is one; otherwise the formatted number
                    // is shown.
                    oCall.OtherPartyNumber_Friendly = string.IsNullOrWhiteSpace(oCall.OtherPartyNumber_ContactName) ? oCall.OtherPartyNumber_Formatted : oCall.OtherPartyNumber_ContactName;

                    bool callMade;

                    // The prompt appears only when voipDefault and callConfirmations are both
                    // true; if either is false, the call goes ahead without asking.
                    callMade = !AppSettingsPageViewModel.voipDefault || !AppSettingsPageViewModel.callConfirmations;//Setting on disabling call confirmations popup for each call
                    
                    if(!callMade)
                    {
                        callMade = await DisplayAlert(oCall.OtherPartyNumber_Friendly, "", "Call", "Cancel");//Calling Popup
                    }

                    //Call popup fulfilled or disabled
                    if (callMade)
                    {
                        // This parse is outside the inner try, so a public number that cannot be
                        // parsed ends the attempt in the outer catch with only a log entry.
                        oCall.PublicNumber = PhoneNumbersFormat.oPhoneNumberUtil.Format(PhoneNumbersFormat.oPhoneNumberUtil.Parse(Helper.Utilities.StripNonNumeric(oChatPageViewModel.smsMessageThread.publicNumber, false), AppSettings.DialingFromRegion), PhoneNumbers.PhoneNumberFormat.E164);
                        // The nickname is kept only when it differs from the active public number;
                        // otherwise it is empty.
                        oCall.PublicNumber_NickName = (App.Instance.AppStates.ActivePublicNumberNickName != App.Instance.AppStates.ActivePublicNumber ? App.Instance.AppStates.ActivePublicNumberNickName : string.Empty);
                        oCall.PublicNumber_Friendly = oCall.PublicNumber_NickName;
                        oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(oCall.PublicNumber, AppSettings.DialingFromRegion, PhoneNumbers.PhoneNumberFormat.NATIONAL);

                        if (!AppSettings.VoIPEnabled && !AppSettings.TDMEnabled)
                        {
                            await DisplayAlert("", "VoIP nor TDM are enabled. Please enable one or the other.", "OK");
                            return;
                        }

                        //If both TDM and VoIP are enabled and call is on page app call
                        if (AppSettings.TDMEnabled && !AppSettingsPageViewModel.voipDefault)
                        {
                            await Helper.DevicePermissions.QueryPermissions(Helper.AppStates.PermissionType.Phone, false);
                            if (Helper.DevicePermissions.oPermissionPhone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                //Trying SIM Call
                                if (await App.Instance.AppTDM.MakeCall(this, oCall))
                                {
                                    return;
                                }
                            }
                        }
                        else
                        {
                            //VoIP call
                            await Helper.DevicePermissions.QueryPermissions(Helper.AppStates.PermissionType.Microphone, false);
                            // VoIP needs microphone permission and an internet connection; without
                            // the connection an error alert is shown before any call is attempted.
                            if (Helper.DevicePermissions.oPermissionMicrophone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                if (!App.Instance.IsConnected())
                                {
                                    await DisplayAlert("Error", "Not connected to Internet.", "OK");
                                    return;
                                }

                                if (await App.Instance.AppVoIP.MakeCall(this, oCall))
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The alert shows the cleaned number that failed validation, not the raw
                    // thread value.
                    await DisplayAlert("", "Invalid Number: " + Environment.NewLine + oCall.OtherPartyNumber, "OK");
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
