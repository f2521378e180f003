/*
 * Runs the chat page's message input bar: it limits the editor to 300 characters with a live
 * counter, and on completion sends the text as an outbound SMS. The send path pauses the shared
 * SMS refresh timer and validates the text and the connection. If the thread's public number is
 * not among the account's virtual numbers, it asks the user to pick one. It then shows a temporary
 * bubble in the chat view model and rolls that bubble back if sending fails. The timer restarts in
 * a finally block, so every exit path resumes polling when SMS is enabled and the app is awake.
 */
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using NLog;
using System;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.CustomControls;
using CalbeVio.Effects;
using CalbeVio.Helper;
using static CalbeVio.Helper.AppAudio;
using static CalbeVio.Helper.BravetoAPI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Views.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatInputBarView : ContentView
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Public and only ever set to true in this class, so any reset must happen in the code
        /// that reads it.
        /// </summary>
        public bool firstTimeFocused;

        /// <summary>
        /// Errors from inflating the XAML are logged rather than rethrown, so a failed layout
        /// leaves an empty view instead of crashing the page.
        /// </summary>
        public ChatInputBarView()
        {
            try
            {
                InitializeComponent();

                txtMessage.Focused += TxtMessage_Focused;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Marks that the box was just focused: the chat page scrolls to its last message once it appears.
        /// </summary>
        private void TxtMessage_Focused(object sender, FocusEventArgs e)
        {
            firstTimeFocused = true;
        }

        public string labelCounterText()
        {
            return lblCounter.Text;
        }

        public string clearText()
        {
            // Clears the editor and returns the value just assigned, which is always the empty
            // string.
            return txtMessage.Text = string.Empty;
        }

        /// <summary>
        /// A length of 301 is handled differently from a longer text. Typing one character past the
        /// limit reverts to the previous text without an alert. A jump past 301, for example a
        /// 350-character paste, shows an alert and keeps the first 300 characters.
        /// </summary>
        public void EditorTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (txtMessage.Text.Length > 300 + 1)
                {
                    App.Instance.MainPage.DisplayAlert("", "Message trimmed, max characters is  " + 300.ToString(), "OK");
                    txtMessage.Text = txtMessage.Text.Substring(0, 300);
                }
                else if (txtMessage.Text.Length == 300 + 1)
                {
                    txtMessage.Text = e.OldTextValue;
                }

                // Shows progress such as "120 of 300" from the length left after any trimming.
                lblCounter.Text = txtMessage.Text.Length.ToString() + " of " + 300.ToString();

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void UnFocusEntry()
        {
            txtMessage?.Unfocus();
        }

        public bool IsEditorFocused()
        {
            return txtMessage.IsFocused;
        }


        /// <summary>
        /// The editor regains focus first, so the keyboard stays up after a send.
        /// </summary>
        public async void Handle_Completed(object sender, EventArgs e)
        {
            txtMessage.Focus();

            bool OldBravetoThread = false;

            SMS oSMS = new SMS(Direction.Outbound);

            try
            {
                // Setting both due time and period to -1 disables the timer, so polling cannot
                // refresh the thread while this send is in progress.
                App.Instance.tmrRefreshSMS.Change(-1, -1);

                if (txtMessage.Text.Length == 0)
                {
                    // This early return still reaches the finally block, which restarts the timer.
                    return;
                }

                if (!App.Instance.IsConnected())
                {
                    await App.Instance.MainPage.DisplayAlert("Error", "Not connected to Internet.", "OK");
                    return;
                }

                oSMS.PublicNumber =
                    Utilities.StripNonNumeric(
                        App.Instance.oChatPage.oChatPageViewModel.smsMessageThread.publicNumber, false);

                oSMS.OtherPartyNumber =
                    Utilities.StripNonNumeric(
                        App.Instance.oChatPage.oChatPageViewModel.smsMessageThread.destinationNumber, true);
                oSMS.MessageText = txtMessage.Text.Trim();

                // A thread whose public number is not one of the account's virtual numbers needs a
                // replacement number chosen before sending. A blank choice cancels the whole send.
                if (!App.Instance.BravetoAPI.oVirtualNumbers.Any(x => x.number == oSMS.PublicNumber))
                {
                    OldBravetoThread = true;
                    var DialogReturn = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);
                    if (!string.IsNullOrWhiteSpace(DialogReturn))
                    {
                        oSMS.PublicNumber_Friendly = DialogReturn;
                        oSMS.PublicNumber_NickName = DialogReturn;
                        oSMS.PublicNumber = App.Instance.BravetoAPI.GetPublicNumber(DialogReturn);
                    }
                    else
                    {
                        return;
                    }
                }

                // The editor is cleared before the network call, and the text is put back if the
                // send fails.
                txtMessage.Text = "";

                App.Instance.AppAudio.Play(
                    AppSettings.OutTexttone,
                    SoundType.TextTone);

                // The temporary bubble uses Int32.MaxValue as its message id and a local "Today -
                // time" label until a refresh brings in the stored message.
                smsMessage osmsMessageTemp = new smsMessage
                {
                    messageId = Int32.MaxValue,
                    messageDirection = "Outbound",
                    messageDate = "Today - " + DateTime.Now.ToShortTimeString(),
                    messageText = oSMS.MessageText
                };

                App.Instance.oChatPage.oChatPageViewModel.AddTemp(osmsMessageTemp);
                App.Instance.oChatPage.oChatPageViewModel.osmsMessageTempChat.Add(osmsMessageTemp);

                if (!await App.Instance.BravetoAPI.SendSMS(oSMS.PublicNumber, oSMS.OtherPartyNumber, oSMS.MessageText))
                {
                    txtMessage.Text = oSMS.MessageText;

                    // The error tone plays only when both players exist and neither is playing, so
                    // it never cuts into other audio.
                    if (App.Instance.AppAudio.oURLPlayer != null && !App.Instance.AppAudio.oURLPlayer.IsPlaying &&
                        App.Instance.AppAudio.oAudioPlayer != null && !App.Instance.AppAudio.oAudioPlayer.IsPlaying)
                    {
                        App.Instance.AppAudio.Play(AppSettings.Errortone, SoundType.Default);
                    }

                    App.Instance.oChatPage.oChatPageViewModel.RemoveTemp(osmsMessageTemp);
                    await App.Instance.MainPage.DisplayAlert("Error", "Send failed, please try again.", "OK");
                    return;
                }

                if (OldBravetoThread)
                {
                    // After sending from a thread whose number had to be replaced, the app
                    // navigates back instead of staying on that thread.
                    App.Instance.oMasterDetailedPage.SendBackButtonPressed();
                }

                MessagingCenter.Send<AppStates>(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                if (AppSettings.SMSEnabled && !App.Instance.AppStates.Sleeping)
                {
                    // Polling resumes every 8000 ms only when SMS is enabled and the app is not
                    // sleeping. Otherwise the timer stays disabled.
                    App.Instance.tmrRefreshSMS.Change(8000, 8000);
                }
            }
        }

        private void Button_Pressed(object sender, EventArgs e)
        {
            btnSend.Scale = 0.8;
        }

        /// <summary>
        /// The 100 ms delay keeps the shrunken press effect visible before the button returns to
        /// full size.
        /// </summary>
        private async void Button_Released(object sender, EventArgs e)
        {
            await Task.Delay(100);
            btnSend.Scale = 1;
        }

    }
}
