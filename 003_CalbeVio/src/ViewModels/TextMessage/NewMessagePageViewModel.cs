/*
 * Holds the state and commands behind the new-text-message screen: a destination number, a message
 * body capped at 300 characters with a live counter, and a send flag that is true only while both
 * fields are non-empty. Setting TextMessage runs EditorTextChanged, which trims the text and
 * rewrites TextCounter. SendTapped pauses the app-wide SMS refresh timer and checks the input,
 * connectivity and number (only country code 1 passes). It then picks the sending public number,
 * calls the API, pops this page and opens the matching chat thread. The finally block restarts the
 * timer and hides the progress dialog on every exit path.
 */
namespace CalbeVio.ViewModels.TextMessage
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using CalbeVio.Helper;
    using CalbeVio.ViewModels.Base;
    using CalbeVio.Views;
    using CalbeVio.Views.TextMessage;

    using Xamarin.Forms;

    /// <summary>
    /// Bound to a Xamarin.Forms page; every setter raises OnPropertyChanged only when the value
    /// actually changes, so bindings are not refreshed needlessly.
    /// </summary>
    public class NewMessagePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Used by the Plus, Cancel and Send handlers to push and pop pages; it must be set before
        /// any of them run.
        /// </summary>
        private INavigation navigation;

        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private Command cmdPlusTapped;

        private Command cmdCancelTapped;

        private Command cmdSend;

        /// <summary>
        /// Public backing field, so writing it directly skips IsSendEnabled and change
        /// notification; bindings should go through DestinationNumber.
        /// </summary>
        public string destinationNumber;

        /// <summary>
        /// Public backing field; writing it directly also skips the 300-character trim and the
        /// counter update.
        /// </summary>
        public string textMessage;

        private bool isSendEnabled;

        public INavigation Navigation
        {
            get
            {
                return this.navigation;
            }

            set
            {
                if (object.Equals(this.navigation, value)) { return; }
                this.navigation = value;
                this.OnPropertyChanged(nameof(this.Navigation));
            }
        }
        public Command CmdPlusTapped
        {
            get
            {
                return this.cmdPlusTapped;
            }

            private set
            {
                if (object.Equals(this.cmdPlusTapped, value)) { return; }
                this.cmdPlusTapped = value;
                this.OnPropertyChanged(nameof(this.CmdPlusTapped));
            }
        }

        public Command CmdCancelTapped
        {
            get
            {
                return this.cmdCancelTapped;
            }

            set
            {
                if (object.Equals(this.cmdCancelTapped, value)) { return; }
                this.cmdCancelTapped = value;
                this.OnPropertyChanged(nameof(this.CmdCancelTapped));
            }
        }

        public Command CmdSend
        {
            get
            {
                return this.cmdSend;
            }

            set
            {
                if (object.Equals(this.cmdSend, value)) { return; }
                this.cmdSend = value;
                this.OnPropertyChanged(nameof(this.CmdSend));
            }
        }
        public string DestinationNumber
        {
            set
            {
                if (this.destinationNumber == value) { return; }
                // The send flag is computed from the incoming value and the stored message,
                // because the field is not assigned until the next line.
                this.IsSendEnabled = !string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(this.TextMessage);
                this.destinationNumber = value;
                this.OnPropertyChanged(nameof(this.DestinationNumber));
            }

            get { return this.destinationNumber; }
        }

        public string TextMessage
        {
            set
            {
                if (this.textMessage == value) { return; }
                // Mirrors the DestinationNumber rule: the send button enables only when the new
                // text and the stored destination are both non-empty.
                this.IsSendEnabled = !string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(this.DestinationNumber);
                this.textMessage = value;
                this.OnPropertyChanged(nameof(this.TextMessage));
                // Runs after notification and may set TextMessage again when trimming, which
                // re-enters this setter once with the shorter text.
                this.EditorTextChanged();
            }

            get
            {
                return this.textMessage;
            }
        }

        /// <summary>
        /// Starting text uses the same "N of 300" form that EditorTextChanged writes.
        /// </summary>
        public string textCounter = "0 of 300";

        public string TextCounter
        {
            set
            {
                if (this.textCounter == value) { return; }
                this.textCounter = value;
                this.OnPropertyChanged(nameof(this.TextCounter));
            }

            get
            {
                return this.textCounter;
            }
        }

        public bool IsSendEnabled
        {
            set
            {
                if (this.isSendEnabled == value) { return; }
                this.isSendEnabled = value;
                this.OnPropertyChanged(nameof(this.IsSendEnabled));
            }

            get { return this.isSendEnabled; }
        }

        /// <summary>
        /// Any exception during setup is logged and swallowed, so a failure here can leave commands
        /// unassigned rather than stopping page creation.
        /// </summary>
        public NewMessagePageViewModel(INavigation navigation)
        {
            try
            {
                this.Navigation = navigation;
                this.CmdPlusTapped = new Command(this.PlusTapped);
                this.CmdCancelTapped = new Command(this.CancelTapped);
                this.CmdSend = new Command(this.SendTapped);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Creates a fresh contacts picker, stores it on App.Instance for other code to reach, and
        /// pushes it only when it has no parent page yet.
        /// </summary>
        private async void PlusTapped(object obj)
        {
            try
            {
                App.Instance.oContactsChoosePage = new ContactsChoosePage();
                if (App.Instance.oContactsChoosePage.Parent == null)
                {
                    await this.Navigation.PushAsync(App.Instance.oContactsChoosePage, AppSettings.Animations);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Runs as async void under a Command, so errors are caught and logged here instead of
        /// escaping the handler.
        /// </summary>
        private async void CancelTapped(object obj)
        {
            try
            {
                await this.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Values are read through App.Instance.oNewMessagePage.oNewMessagePageViewModel rather
        /// than this, and oRegion stays false unless parsing and validation both succeed.
        /// </summary>
        private async void SendTapped(object obj)
        {
            var oSMS = new SMS(Direction.Outbound);
            var oRegion = false;
            try
            {
                // Passing -1 for both due time and period suspends the refresh timer so polling
                // does not run mid-send; the finally block restarts it.
                App.Instance.tmrRefreshSMS.Change(-1, -1);

                // Each validation failure shows an alert and returns, which still runs the finally
                // block to restart the timer and hide the dialog.
                if (string.IsNullOrEmpty(App.Instance.oNewMessagePage.oNewMessagePageViewModel.DestinationNumber))
                {
                    await App.Instance.MainPage.DisplayAlert("", "Enter a destination.", "OK");
                    return;
                }

                if (string.IsNullOrEmpty(App.Instance.oNewMessagePage.oNewMessagePageViewModel.TextMessage))
                {
                    await App.Instance.MainPage.DisplayAlert("", "Message text is empty.", "OK");
                    return;
                }

                if (!App.Instance.IsConnected())
                {
                    await App.Instance.oNewMessagePage.DisplayAlert("Error", "Not connected to Internet.", "OK");
                    return;
                }

                // Dismisses the on-screen keyboard before alerts or navigation follow.
                App.Instance.oNewMessagePage.UnFocusEntry();

                // A number already chosen on the page (oPhoneActive) wins over whatever was typed
                // into the destination field.
                oSMS.OtherPartyNumber = App.Instance.oNewMessagePage.oPhoneActive != null ? App.Instance.oNewMessagePage.oPhoneActive : App.Instance.oNewMessagePage.oNewMessagePageViewModel.DestinationNumber;
                oSMS.MessageText = App.Instance.oNewMessagePage.oNewMessagePageViewModel.TextMessage;

                // A parse exception is logged and leaves oRegion false, so unparsable input falls
                // through to the "Invalid Number" alert below.
                try
                {
                    oSMS.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oSMS.OtherPartyNumber, AppSettings.DialingFromRegion);
                    oRegion = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oSMS.OtherPartyNumber_PhoneNumber);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }

                if (!oRegion)
                {
                    await App.Instance.oMasterDetailedPage.DisplayAlert("", "Invalid Number: " + Environment.NewLine + oSMS.OtherPartyNumber, "OK");
                    return;
                }

                // The literal "123" is kept as-is; any other number is formatted to E.164 from the
                // parsed value.
                oSMS.OtherPartyNumber_E164 = oSMS.OtherPartyNumber is "123" ? "123" : PhoneNumbersFormat.oPhoneNumberUtil.Format(
                                                 oSMS.OtherPartyNumber_PhoneNumber,
                                                 PhoneNumbers.PhoneNumberFormat.E164);


                // Only numbers with country code 1 may be sent to. For example, a number parsed as
                // 2125550123 formats nationally as "(212) 555-0123", while one with code 44 shows
                // the international alert and aborts.
                if (oSMS.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
                {
                    oSMS.OtherPartyNumber_Formatted = PhoneNumbersFormat.oPhoneNumberUtil.Format(
                        oSMS.OtherPartyNumber_PhoneNumber,
                        PhoneNumbers.PhoneNumberFormat.NATIONAL);
                }
                else
                {
                    await App.Instance.oMasterDetailedPage.DisplayAlert(
                        "MESSAGE SEND ERROR",
                        $"International not permitted:" + Environment.NewLine + oSMS.OtherPartyNumber,
                        "OK");
                    return;
                }

                // Stripping comes after parsing and formatting, so the raw input was used for
                // validation and only digits are sent and used for the thread lookup.
                oSMS.OtherPartyNumber = Utilities.StripNonNumeric(oSMS.OtherPartyNumber);

                // Public number choice, in order: one picked on the page, then a prompt when the
                // active selection is "All Vumbers", otherwise the app's active public number with
                // its friendly and nick names.
                if (!string.IsNullOrEmpty(App.Instance.oNewMessagePage.oSelectedPublicNumber))
                {
                    oSMS.PublicNumber = App.Instance.oNewMessagePage.oSelectedPublicNumber;
                }
                else if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                {
                    // A blank or whitespace result from the chooser ends the send without an
                    // alert.
                    var oNumber = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);
                    if (!string.IsNullOrWhiteSpace(oNumber))
                    {
                        oSMS.PublicNumber_Friendly = oNumber;
                        oSMS.PublicNumber_NickName = oNumber;
                        oSMS.PublicNumber = App.Instance.BravetoAPI.GetPublicNumber(oNumber);
                    }
                    else return;
                }
                else
                {
                    oSMS.PublicNumber_Friendly = App.Instance.AppStates.ActivePublicNumberFriendly;
                    oSMS.PublicNumber_NickName = App.Instance.AppStates.ActivePublicNumberNickName;
                    oSMS.PublicNumber = App.Instance.AppStates.ActivePublicNumber;
                }

                // The progress dialog appears only once validation has passed, and the finally
                // block always hides it.
                Utilities.ShowUserDialog("Sending...");
                App.Instance.AppAudio.Play(AppSettings.OutTexttone, AppAudio.SoundType.TextTone);

                // Rejects sending to one of the user's own virtual numbers. The formatted number
                // is reduced to digits, '+', '#' and ',', so "(212) 555-0123" becomes "2125550123"
                // before it is compared with each entry's number.
                if (App.Instance.BravetoAPI.oVirtualNumbers.Any(i => i.number == new string(oSMS.OtherPartyNumber_Formatted.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray())))
                {
                    App.Instance.oNewMessagePage.oNewMessagePageViewModel.TextMessage = oSMS.MessageText;
                    App.Instance.AppAudio.Play(AppSettings.Errortone);
                    await App.Instance.MainPage.DisplayAlert("Error", "Send failed, can't send message to yourself.", "OK");
                    return;
                }

                await App.Instance.BravetoAPI.SendSMS(oSMS.PublicNumber, oSMS.OtherPartyNumber, oSMS.MessageText);

                // Tells listeners to refresh recent activity before this page is popped and the
                // message tab is selected.
                MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());
                await this.Navigation.PopAsync(AppSettings.Animations);
                App.Instance.oHomeDashBoard.CurrentPage = App.Instance.oMessageNavPage;
                // A short pause after switching tabs, before the message page is asked for the
                // thread.
                await Task.Delay(200);

                // Thread lookup uses the public number and the digits-only other number; when no
                // thread is found the handler simply finishes.
                var oThread = (App.Instance.oMessageNavPage.RootPage as MessagePage).GetSMSMessageThread(oSMS.PublicNumber, oSMS.OtherPartyNumber);
                if (oThread != null)
                {
                    await App.Instance.oChatPage.oChatPageViewModel.RefreshData(true, oThread);
                    App.Instance.oChatPage.oChatPageViewModel.CallerIDName = oThread?.callerIdName;

                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.MoveToChat.ToString());

                    // The failure alert shows only when the thread's latest message has an
                    // autoReply other than "NONE" and the page's sentFailedError flag is set. The
                    // flag is cleared while the alert is open, so a re-entrant check cannot show
                    // it twice, and then set back.
                    if (App.Instance.oChatPage.oChatPageViewModel.smsMessages.Any(i => (i.messageId == App.Instance.oChatPage.oChatPageViewModel.LastMessageId) && (i.autoReply != "NONE"))
                        && App.Instance.oNewMessagePage.sentFailedError)
                    {
                        App.Instance.oNewMessagePage.sentFailedError = false;
                        await App.Instance.MainPage.DisplayAlert(
                            "Text Message send failed",
                            "An error occured while sending this text. Please check you have updated the required account information. Please contact support@helpdesk.example if you require further assistence",
                            "OK");

                        App.Instance.oNewMessagePage.sentFailedError = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Polling resumes at 8000 ms only when SMS is enabled and the app is not sleeping;
                // otherwise the timer stays stopped after the send.
                if (AppSettings.SMSEnabled && !App.Instance.AppStates.Sleeping) { App.Instance.tmrRefreshSMS.Change(8000, 8000); }
                Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Text of exactly 301 characters, typically one keystroke past the limit, is cut to 300
        /// silently. Longer text, such as a 350-character paste, also shows an alert before being
        /// cut. Each cut re-enters this method through the setter, and both calls write the same
        /// counter.
        /// </summary>
        private void EditorTextChanged()
        {
            try
            {
                if (this.TextMessage.Length > 300 + 1)
                {
                    App.Instance.MainPage.DisplayAlert("Message is trimmed to max characters", "Max characters is " + 300.ToString(), "OK");
                    this.TextMessage = this.TextMessage.Substring(0, 300);
                }
                else if (this.TextMessage.Length == 300 + 1)
                {
                    this.TextMessage = this.TextMessage.Substring(0, 300);
                }

                // For example, 42 characters gives "42 of 300".
                TextCounter = this.TextMessage.Length.ToString() + " of " + 300.ToString();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
