/*
 * Shows one SMS thread and lets the user act on its messages or call its other party. Page
 * lifecycle hides the public-number picker, makes the Android window resize for the keyboard, and
 * starts or stops the view model's listening as the page is attached or detached. Visibility
 * events on the list track whether the last message is on screen, so the view can scroll to the
 * end once after the input first gets focus. Tapping a message copies it or offers its links. The
 * call button normalizes and validates the thread's number, optionally confirms, and then routes
 * the call to TDM or VoIP.
 */
using Acr.UserDialogs;
using NLog;
using PhoneNumbers;
using Plugin.ContactService.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels;
using CalbeVio.ViewModels.Settings;

namespace CalbeVio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatPage : ContentPage, IView
    {
        /// <summary>
        /// Dereferenced without a null check in OnParentSet and every handler, so it must be
        /// assigned before the page is attached to a parent.
        /// </summary>
        public ChatPageViewModel oChatPageViewModel;

        /// <summary>
        /// Replaced with a new Call on each tap of the call button and handed to the TDM or VoIP
        /// MakeCall.
        /// </summary>
        public Call oCall;

        protected override void OnAppearing()
        {
            try
            {
                App.Instance.oHomeDashBoard.ShowPublicNumberPicker(false);
                // Resize shrinks the page above the soft keyboard instead of panning it, so the
                // chat input and the latest messages stay visible.
                Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                // Errors here are only logged, so the page still appears if the picker or platform
                // call throws.
                Logger.Error(ex);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        protected override async void OnParentSet()
        {
            // A non-null Parent means the page has just been attached, so it starts listening; a
            // null Parent means it was removed.
            if (Parent != null)
            {
                oChatPageViewModel.Listen(true);
            }
            else
            {
                // Cleared first so that ItemStored ends up holding only this page's unfinished
                // downloads.
                oChatPageViewModel.ItemStored.Clear();
                foreach (BravetoAPI.smsMessage item in oChatPageViewModel.ItemOnDownload)
                {
                    // Only downloads still below 100 percent are kept; finished ones are dropped
                    // along with the rest of the view model's state.
                    if (item.ProgressValue < 100)
                    {
                        oChatPageViewModel.ItemStored.Add(item);
                    }
                }
                oChatPageViewModel.Listen(false);
                // Because the method is async void, base.OnParentSet runs only after Clear
                // completes, not when the page is detached.
                await oChatPageViewModel.Clear();
            }
            base.OnParentSet();
        }

        private void SMSList_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                // A null event gives a null ItemIndex, which never equals the last index, so the
                // flag stays unchanged.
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

        private void SMSList_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                if (e?.ItemIndex == oChatPageViewModel.Items.Count - 1)
                {
                    ifLastListAppeared = true;
                }

                // firstTimeFocused works as a one-shot: it is reset here so ScrollToEnd runs only
                // once per focus, and only after the last message has appeared.
                if (chatInput.firstTimeFocused && ifLastListAppeared == true)
                {
                    chatInput.firstTimeFocused = false;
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
            List<string> retUrls = new List<string>();
            if (!string.IsNullOrEmpty(input))
            {
                string[] userinput;
                userinput = input.Split(' ');

                if (userinput.Length == 0) return retUrls;

                foreach (var item in userinput)
                {
                    Uri uriResult;
                    bool result = Uri.TryCreate(item, UriKind.Absolute, out uriResult)
                        && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
                    if (result)
                    {
                        retUrls.Add(item);
                    }
                }
            }
            return retUrls;
        }

        private async void lvSMSMessages_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // While the editor has focus, a tap only dismisses the keyboard and does nothing
                // to the message.
                if (chatInput.IsEditorFocused())
                {
                    chatInput.UnFocusEntry();
                    return;
                }

                if (e.Item is BravetoAPI.smsMessage BravetoMessage)
                {
                    var urls = GetUrls(BravetoMessage.messageText);

                    // Messages with at least one link get a choice of actions; plain messages are
                    // copied to the clipboard straight away.
                    if (urls.Count > 0)
                    {
                        OpenActionSheet(BravetoMessage.messageText, urls);
                    }
                    else
                    {
                        await Clipboard.SetTextAsync(BravetoMessage.messageText);
                        Utilities.ToastMessage("Text Copied");
                    }
                }
                (sender as ListView).SelectedItem = null;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Static, so it relies only on its arguments and the application's main page, not on this
        /// page's state.
        /// </summary>
        public static void OpenActionSheet(string message, List<string> urls)
        {
            string[] data;
            try
            {
                // Slot 0 is always the copy action; each URL follows as "Open <url>", so two links
                // give three entries.
                data = new string[urls.Count + 1];
                data[0] = "Copy message";
                for (int i = 0; i < urls.Count; i++)
                {
                    data[i + 1] = $"Open {urls[i]}";
                }

                // The action sheet is shown on the main thread. Exceptions thrown after
                // BeginInvokeOnMainThread returns are not seen by the outer catch, so the lambda
                // has its own.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Actions", "Cancel", null, data);
                        // DisplayActionSheet returns null when the sheet is dismissed without a
                        // choice.
                        if (action == null || action.Equals("Cancel")) return;

                        string[] splits = action.Split(' ');

                        switch (splits[0])
                        {
                            case ("Copy"):
                                await Xamarin.Essentials.Clipboard.SetTextAsync(message);
                                break;
                            case ("Open"):
                                Uri myuri = new Uri(splits[1]);
                                Device.OpenUri(myuri);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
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
            bool ifValid = false;
            Contact oContactA1 = null;
            try
            {
                Logger.Info("");

                // The Call is always created as VoIP outbound, even when the TDM path ends up
                // placing it.
                oCall = new Call(CallType.VoIP, Direction.Outbound);
                oCall.OtherPartyNumber = Utilities.StripNonNumeric(oChatPageViewModel.smsMessageThread.destinationNumber, true) ?? "";
                // Keeps only digits, '+', '#' and ',' from the stripped destination, so "(555)
                // 010-2000" becomes "5550102000", and a null result is turned into an empty string
                // first.
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber.Where(c =>
                    char.IsDigit(c) || (c == '+') || (c == '#') || (c == ',')).ToArray());

                // "123#" is folded to "123", which is then handled as a special number that
                // bypasses validation and formatting.
                if (oCall.OtherPartyNumber == "123#")
                {
                    oCall.OtherPartyNumber = "123";
                }

                (oContactA1, _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oCall.OtherPartyNumber);
                // The special number is named after itself; any other number takes the matching
                // device contact's name, or null if none matches.
                oCall.OtherPartyNumber_ContactName = oCall.OtherPartyNumber == "123" ? "123" : oContactA1?.Name;

                try
                {
                    // Parsing uses the dialing region for numbers written without a country code.
                    // A parse failure is swallowed and leaves ifValid false, which leads to the
                    // "Invalid Number" alert.
                    oCall.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber, AppSettings.DialingFromRegion);
                    ifValid = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall.OtherPartyNumber_PhoneNumber);
                }
                catch {}

                if (ifValid || oCall.OtherPartyNumber == "123")
                {
                    oCall.OtherPartyNumber_E164 = oCall.OtherPartyNumber != "123" ? PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumberFormat.E164) : "123";
                    // The null-conditional covers "123", whose parsed number may be null. Numbers
                    // with country code 1 show in national form, and all others in E.164 form.
                    if (oCall.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
                    {
                        oCall.OtherPartyNumber_Formatted = PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumberFormat.NATIONAL);
                    }
                    else
                    {
                        oCall.OtherPartyNumber_Formatted = oCall.OtherPartyNumber != "123" ? oCall.OtherPartyNumber_E164 : "123";
                    }
                    // The contact name is preferred as the label; the formatted number is the
                    // fallback when the name is blank.
                    oCall.OtherPartyNumber_Friendly = ((string.IsNullOrWhiteSpace(oCall.OtherPartyNumber_ContactName)) ? oCall.OtherPartyNumber_Formatted : oCall.OtherPartyNumber_ContactName);

                    bool ifConfirmed = true;
                    // The call is confirmed only when VoIP is the default and confirmations are
                    // on; otherwise it proceeds without asking.
                    if (AppSettingsPageViewModel.voipDefault && AppSettingsPageViewModel.callConfirmations)
                    {
                        ifConfirmed = await DisplayAlert(oCall.OtherPartyNumber_Friendly, "", "Call", "Cancel");
                    }

                    if (ifConfirmed)
                    {
                        // Public-number details come from the thread and the active app state, and
                        // are filled only after the user has confirmed.
                        oCall.PublicNumber = Utilities.StripNonNumeric(oChatPageViewModel.smsMessageThread.publicNumber, false);
                        oCall.PublicNumber_NickName = App.Instance.AppStates.ActivePublicNumberNickName;
                        oCall.PublicNumber_Friendly = App.Instance.AppStates.ActivePublicNumberFriendly;
                        oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(oCall.PublicNumber, AppSettings.DialingFromRegion, PhoneNumberFormat.NATIONAL);

                        if (!AppSettings.VoIPEnabled && !AppSettings.TDMEnabled)
                        {
                            await DisplayAlert("", "VoIP nor TDM are enabled. Please enable one or the other.", "OK");
                            return;
                        }

                        // TDM is used only when it is enabled and VoIP is not the default; every
                        // other case takes the VoIP branch.
                        if (AppSettings.TDMEnabled && !AppSettingsPageViewModel.voipDefault)
                        {
                            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Phone);
                            if (DevicePermissions.oPermissionPhone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                // Make sure that we are not calling ourselves
                                if (App.Instance.BravetoAPI.oVirtualNumbers.Any(i => i.number == oCall.OtherPartyNumber))
                                {
                                    await App.Instance.oMasterDetailedPage.DisplayAlert("", "Can't call yourself: " + Environment.NewLine + oCall.OtherPartyNumber, "OK");
                                    return;
                                }
                                // Whether MakeCall succeeds or fails, nothing further happens on
                                // this path. A denied phone permission also just ends the handler
                                // silently.
                                if (await App.Instance.AppTDM.MakeCall(this, oCall))
                                    return;
                            }
                        }
                        else
                        {
                            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Microphone);
                            // Make a VoIP call
                            if (DevicePermissions.oPermissionMicrophone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                // The connectivity check exists only on the VoIP path, since only
                                // that path needs the internet.
                                if (!App.Instance.IsConnected())
                                {
                                    await DisplayAlert("Error", "Not connected to Internet.", "OK");
                                    return;
                                }
                                // Make sure that we are not calling ourselves
                                if (App.Instance.BravetoAPI.oVirtualNumbers.Any(i => i.number == oCall.OtherPartyNumber))
                                {
                                    await App.Instance.oMasterDetailedPage.DisplayAlert("", "Can't call yourself: " + Environment.NewLine + oCall.OtherPartyNumber, "OK");
                                    return;
                                }
                                // As with TDM, a denied microphone permission ends the handler
                                // without any message.
                                if (await App.Instance.AppVoIP.MakeCall(this, oCall))
                                    return;
                            };
                        }
                    }
                }
                else
                {
                    // Shows the filtered digits, not the thread's original text, so the user sees
                    // what was actually tested.
                    await DisplayAlert("", "Invalid Number: " + Environment.NewLine + oCall.OtherPartyNumber, "OK");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
