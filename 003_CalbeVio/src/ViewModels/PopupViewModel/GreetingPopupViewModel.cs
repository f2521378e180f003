/*
 * Drives a popup where the user types a text prompt for one of four kinds, chosen by VoiceName:
 * VoiceMail, Announcement, Whisper or Caller. Every change to GreetingText runs EditorTextChanged,
 * which trims over-long text, enforces a minimum length, and updates the counter, border colour
 * and Save state. SaveTapped uploads the trimmed text through BravetoAPI with a per-kind code and
 * publishes the response into the shared configure page view model. It then restarts that prompt's
 * audio, closes the popup and refreshes the configure details in the background. tempPromptText
 * remembers the last text uploaded per kind, so unchanged text is not sent again.
 */
using NLog;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.ViewModels.PopupViewModel
{
    public class GreetingPopupViewModel : ViewModelBase
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Copied from the configure page view model in the constructor. It supplies the number and
        /// the fallback file name used on save, and is replaced when the post-save refresh returns
        /// a result.
        /// </summary>
        private ConfigureDetails configureDetails;
        /// <summary>
        /// Keys must match the VoiceName values; any other name makes the indexer throw, and the
        /// surrounding catch blocks log it. Each value is the last text uploaded in this popup's
        /// lifetime and starts empty, so the first non-empty text always counts as changed.
        /// </summary>
        public Dictionary<string, string> tempPromptText = new Dictionary<string, string>()
        {
            { "VoiceMail","" },
            { "Announcement","" },
            { "Whisper", ""},
            {"Caller","" }
        };

        public ConfigureDetails oConfigureDetails
        {
            get => configureDetails;
            set
            {
                if (Equals(configureDetails, value))
                {
                    return;
                }

                configureDetails = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// One response field per prompt kind; SaveTapped writes only the one matching VoiceName.
        /// </summary>
        public VoiceMailResponse voiceMailResponse;
        public VoiceMailResponse announcementvoiceMailResponse;
        public VoiceMailResponse whispervoiceMailResponse;
        public VoiceMailResponse callervoiceMailResponse;

        private INavigation navigation;
        public INavigation Navigation
        {
            get { return navigation; }
            set
            {
                if (object.Equals(navigation, value))
                {
                    return;
                }
                navigation = value;
                OnPropertyChanged();
            }
        }

        private string voiceName;
        public string VoiceName
        {
            get { return voiceName; }
            set
            {
                if (string.Equals(voiceName, value, StringComparison.Ordinal))
                {
                    return;
                }
                voiceName = value;
                OnPropertyChanged();
            }
        }

        private string greetingText;

        public string GreetingText
        {
            get { return greetingText; }
            set
            {
                if (string.Equals(greetingText, value, StringComparison.Ordinal))
                {
                    return;
                }
                greetingText = value;
                OnPropertyChanged();
                // This runs after the notification. When it trims, it assigns GreetingText again,
                // which re-enters this setter with the shorter text.
                EditorTextChanged();
            }
        }

        private string labelConstraint;
        public string LabelConstraint
        {
            get { return labelConstraint; }
            set
            {
                if (string.Equals(labelConstraint, value, StringComparison.Ordinal))
                {
                    return;
                }
                labelConstraint = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initial counter text for an empty editor, shown before any edit runs EditorTextChanged.
        /// </summary>
        private string lblCounter = "0 of 128";
        public string LblCounter
        {
            get { return lblCounter; }
            set
            {
                if (string.Equals(lblCounter, value, StringComparison.Ordinal))
                {
                    return;
                }
                lblCounter = value;
                OnPropertyChanged();
            }
        }

        private bool saveGreetingTextEnabled;

        public bool SaveGreetingTextEnabled
        {
            get => saveGreetingTextEnabled;
            set
            {
                if (saveGreetingTextEnabled == value)
                {
                    return;
                }

                saveGreetingTextEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Neutral grey. EditorTextChanged switches to red for too-short text and back to this
        /// colour otherwise.
        /// </summary>
        private Color editorBorderColor = Color.FromHex("#C4C4C4");

        public Color EditorBorderColor
        {
            get => editorBorderColor;
            set
            {
                if (editorBorderColor == value)
                {
                    return;
                }

                editorBorderColor = value;
                OnPropertyChanged();
            }
        }

        private Command cmdCancelPopup;
        public Command CmdCancelPopup { get => cmdCancelPopup; set { if (Equals(cmdCancelPopup, value)) { return; } cmdCancelPopup = value; OnPropertyChanged(); } }

        private Command cmdSave;
        public Command CmdSave { get => cmdSave; set { if (Equals(cmdSave, value)) { return; } cmdSave = value; OnPropertyChanged(); } }

        public GreetingPopupViewModel(INavigation navigation, string voiceName)
        {
            // If reading the configure page view model throws, the error is logged and
            // oConfigureDetails stays null, while the properties and commands assigned before it
            // are kept.
            try
            {
                Navigation = navigation;
                VoiceName = voiceName;
                CmdCancelPopup = new Command(CancelTapped);
                CmdSave = new Command(SaveTapped);
                oConfigureDetails = App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        #region method region

        /// <summary>
        /// Recomputes all editor-derived state from GreetingText. The checks run in order, so later
        /// ones override the Save flag set by earlier ones.
        /// </summary>
        private void EditorTextChanged()
        {
            try
            {
                // Save is enabled only when the text differs from the last uploaded text for this
                // kind; an unchanged text disables it.
                if (!string.IsNullOrEmpty(GreetingText))
                {
                    if (tempPromptText[VoiceName] == GreetingText)
                    {
                        SaveGreetingTextEnabled = false;
                    }
                    else
                    {
                        SaveGreetingTextEnabled = true;
                    }
                }

                // Text longer than 129 characters shows an alert without waiting for it and is cut
                // to the maximum, while exactly 129 characters is cut silently. Either assignment
                // re-runs this method with the shorter text before the rest of this call
                // continues.
                if ((GreetingText).Length > 129)
                {
                    App.Instance.MainPage.DisplayAlert("Prompt is trimmed to max characters", "Max characters is " + AppConstants.MaxGreetingCharacterCount128, "OK");
                    GreetingText = (GreetingText).Substring(0, AppConstants.MaxGreetingCharacterCount128);
                }
                else if ((GreetingText).Length == 129)
                {
                    GreetingText = (GreetingText).Substring(0, AppConstants.MaxGreetingCharacterCount128);
                }

                // The minimum is 10 characters. An empty editor clears the warning without error
                // styling, while 1 to 9 characters disable Save, turn the border red and report
                // the characters remaining; for 4 characters that count is the maximum minus 4.
                if ((GreetingText).Length < 10)
                {
                    if ((GreetingText).Length == 0)
                    {
                        SaveGreetingTextEnabled = false;
                        EditorBorderColor = Color.FromHex("#C4C4C4");
                        LabelConstraint = string.Empty;
                    }
                    else
                    {
                        SaveGreetingTextEnabled = false;
                        EditorBorderColor = Color.Red;
                        var defaultCharacters = AppConstants.MaxGreetingCharacterCount128 - GreetingText.Length;

                        LabelConstraint = "Must be at least 10 characters. " + defaultCharacters.ToString() + " characters remaining.";
                    }
                }
                else
                {
                    // At 10 characters or more, the Save flag keeps the value set by the
                    // changed-text check above.
                    LabelConstraint = string.Empty;
                    EditorBorderColor = Color.FromHex("#C4C4C4");
                }

                if ((GreetingText).Length >= 0)
                {
                    // For a 12-character text the counter reads 12 of the maximum.
                    LblCounter = (GreetingText).Length.ToString() + " of " + AppConstants.MaxGreetingCharacterCount128;
                }
            }

            catch (Exception e)
            {
                Logger.Error(e);
            }

        }

        private void CancelTapped(object obj)
        {
            try
            {
                // Closes only the top popup, and only if one is open. The pop task is not awaited,
                // so the handler returns at once.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    var poptask = PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private async void SaveTapped(object obj)
        {
            try
            {
                // Stays null, leading to the final alert, when the text is empty or equals the
                // last uploaded text for this kind.
                string promptMessage = null;

                // Without a network connection only a toast is shown; the finally block still
                // calls HideUserDialog.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }

                if (!string.IsNullOrEmpty(GreetingText))
                {
                    // The untrimmed text is compared here, but the stored text is trimmed. Text
                    // that differs only by surrounding spaces therefore passes this check and is
                    // caught by the equality check below.
                    if (tempPromptText[VoiceName] != GreetingText)
                    {
                        promptMessage = GreetingText.Trim();
                    }

                }


                if (promptMessage != null)
                {


                    // The busy dialog's wording depends on the kind. Every path out of the method,
                    // including early returns and exceptions, hides it in the finally block.
                    Utilities.ShowUserDialog(VoiceName == "Whisper" ? "Setting up Whisper..." : "Uploading Prompt...");

                    // Trimming made the text equal to the last upload, so the editor is set to the
                    // trimmed text and nothing is sent.
                    if (promptMessage == tempPromptText[VoiceName])
                    {
                        GreetingText = promptMessage;
                        return;
                    }

                    // Each branch sends its own numeric code to UploadText. A null response is
                    // treated as failure and leaves tempPromptText unchanged, so the same text can
                    // be retried.
                    if (VoiceName == "VoiceMail")
                    {
                        voiceMailResponse = await App.Instance.BravetoAPI.UploadText(oConfigureDetails.format10Digit, promptMessage, 1);

                        if (voiceMailResponse != null)
                        {
                            // The text is recorded as uploaded only after a non-null response.
                            tempPromptText[VoiceName] = promptMessage;
                            // The display name is replaced with a fixed message before the
                            // response is shared, so the configure page shows that text instead of
                            // the returned name.
                            voiceMailResponse.name = "Custom text will be played.";
                            App.Instance.oConfigurePage.oConfigurePageViewModel.voiceMailResponse = voiceMailResponse;

                            // An empty file name marks the voicemail prompt as absent on the
                            // configure page; otherwise its text and presence flag are set.
                            if (string.IsNullOrEmpty(App.Instance.oConfigurePage.oConfigurePageViewModel.voiceMailResponse.fileName?.ToString()))
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.IsFromVoiceMailExist = false;
                            }
                            else
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailText = voiceMailResponse.name;
                                App.Instance.oConfigurePage.oConfigurePageViewModel.IsFromVoiceMailExist = true;


                            }
                            // Playback for this kind is stopped before the new audio is fetched.
                            // The fetch uses the returned file name or, when that is empty, the
                            // in-hours voicemail greeting file name from the configure details.
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.StopVM(VoiceName);
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.FetchVM((string.IsNullOrEmpty(voiceMailResponse?.fileName) ? (oConfigureDetails.inHoursVMGreetingFilename) : (voiceMailResponse.fileName)).ToString(), VoiceName);

                            if (PopupNavigation.Instance.PopupStack.Any())
                            {
                                // The popup is closed without awaiting, and the refresh below
                                // still runs.
                                var poptask = PopupNavigation.Instance.PopAsync();

                            }
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                        }
                    }
                    else if (VoiceName == "Announcement")
                    {
                        // Announcement follows the voicemail steps but keeps the returned name and
                        // sets the announcement fields. Its fallback file name is also the
                        // in-hours voicemail greeting.
                        announcementvoiceMailResponse = await App.Instance.BravetoAPI.UploadText(oConfigureDetails.format10Digit, promptMessage, 8);

                        if (announcementvoiceMailResponse != null)
                        {
                            tempPromptText[VoiceName] = promptMessage;


                            App.Instance.oConfigurePage.oConfigurePageViewModel.announcementAudioResponse = announcementvoiceMailResponse;

                            if (string.IsNullOrEmpty(App.Instance.oConfigurePage.oConfigurePageViewModel.announcementAudioResponse.fileName?.ToString()))
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.IsVoiceMailExist = false;
                            }
                            else
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.AnnouncementVoiceMailText = announcementvoiceMailResponse.name;
                                App.Instance.oConfigurePage.oConfigurePageViewModel.IsVoiceMailExist = true;


                            }
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.StopVM(VoiceName);
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.FetchVM((string.IsNullOrEmpty(announcementvoiceMailResponse?.fileName) ? (oConfigureDetails.inHoursVMGreetingFilename) : (announcementvoiceMailResponse.fileName)).ToString(), VoiceName);


                            if (PopupNavigation.Instance.PopupStack.Any())
                            {
                                var poptask = PopupNavigation.Instance.PopAsync();

                            }
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                        }
                    }
                    else if (VoiceName == "Whisper")
                    {
                        // Whisper repeats the same pattern with its own response field and flags.
                        whispervoiceMailResponse = await App.Instance.BravetoAPI.UploadText(oConfigureDetails.format10Digit, promptMessage,2);

                        if (whispervoiceMailResponse != null)
                        {
                            tempPromptText[VoiceName] = promptMessage;


                            App.Instance.oConfigurePage.oConfigurePageViewModel.whisperAudioResponse = whispervoiceMailResponse;

                            if (string.IsNullOrEmpty(App.Instance.oConfigurePage.oConfigurePageViewModel.whisperAudioResponse.fileName?.ToString()))
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.WhisperVoiceExist = false;
                            }
                            else
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.WhisperVoiceMailText = whispervoiceMailResponse.name;
                                App.Instance.oConfigurePage.oConfigurePageViewModel.WhisperVoiceExist = true;


                            }
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.StopVM(VoiceName);
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.FetchVM((string.IsNullOrEmpty(whispervoiceMailResponse?.fileName) ? oConfigureDetails.inHoursVMGreetingFilename : whispervoiceMailResponse.fileName).ToString(), VoiceName);


                            if (PopupNavigation.Instance.PopupStack.Any())
                            {
                                var poptask = PopupNavigation.Instance.PopAsync();

                            }
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                        }
                    }
                    else
                    {
                        // Reached for any VoiceName other than the three above, so Caller is the
                        // default branch.
                        callervoiceMailResponse = await App.Instance.BravetoAPI.UploadText(oConfigureDetails.format10Digit, promptMessage, 7);

                        if (callervoiceMailResponse != null)
                        {
                            tempPromptText[VoiceName] = promptMessage;

                            App.Instance.oConfigurePage.oConfigurePageViewModel.callerAudioResponse = callervoiceMailResponse;

                            if (string.IsNullOrEmpty(App.Instance.oConfigurePage.oConfigurePageViewModel.callerAudioResponse.fileName?.ToString()))
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.CallerVoiceExist = false;
                            }
                            else
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.CallerVoiceMailText = callervoiceMailResponse.name;
                                App.Instance.oConfigurePage.oConfigurePageViewModel.CallerVoiceExist = true;


                            }
                            // Only the caller branch also changes CallerDeleteDisabled, clearing
                            // it when a file name came back; an empty name leaves it as it was.
                            if (!string.IsNullOrEmpty(callervoiceMailResponse?.fileName))
                            {
                                App.Instance.oConfigurePage.oConfigurePageViewModel.CallerDeleteDisabled = false;
                            }

                            await App.Instance.oConfigurePage.oConfigurePageViewModel.StopVM(VoiceName);
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.FetchVM((string.IsNullOrEmpty(callervoiceMailResponse?.fileName) ? oConfigureDetails.inHoursVMGreetingFilename : callervoiceMailResponse.fileName).ToString(), VoiceName);

                            if (PopupNavigation.Instance.PopupStack.Any())
                            {
                                var poptask = PopupNavigation.Instance.PopAsync();

                            }
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                        }
                    }
                    // Runs after every upload attempt, successful or not, and is not awaited. The
                    // continuation runs on the UI synchronization context, and a non-null result
                    // replaces both this popup's details and the configure page's shared copy.
                    App.Instance.BravetoAPI.GetConfigureDetails(oConfigureDetails.format10Digit).ContinueWith(delegate (System.Threading.Tasks.Task<ConfigureDetails> ConfigureDetails)
                    {
                        if(ConfigureDetails.Result != null)
                        {
                            oConfigureDetails = App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = ConfigureDetails.Result;
                        }
                    }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());

                }
                else
                {
                    // Reached when the text is empty or unchanged since the last upload.
                    await App.Instance.MainPage.DisplayAlert("Message", "Please enter a valid data.", "OK");

                }
            }
            catch (Exception ex)
            {
                // The error is only logged, with no message to the user; the dialog is hidden here
                // and again by the finally block.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
            finally
            {
                Utilities.HideUserDialog();
            }

        }

        #endregion method region
    }
}
