/*
 * Backs a set of popups: one that blocks, updates or unblocks a caller, and others that confirm
 * deleting a recorded greeting, a forwarding number or a notification email. The constructor that
 * is called picks the mode. The first three constructors call Init, which binds CmdAction to
 * BlockCaller; the last three bind CmdAction to DeleteTapped. Both handlers branch on string
 * fields set at construction (EndPoint or VoiceName), call App.Instance.BravetoAPI, and on success
 * write the results straight into the configure page's view model, reached through
 * App.Instance.oConfigurePage. Popups are shown and closed through the shared PopupNavigation
 * stack, and the loading dialog is shown before each server call and hidden on every completed
 * path.
 */
using MvvmHelpers;
using NLog;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using CalbeVio.Validators;
using CalbeVio.Validators.Rules;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views.Popup;
using Xamarin.Forms;

namespace CalbeVio.ViewModels
{
    /// <summary>
    /// Every bindable property skips the assignment and the change notification when the new value
    /// equals the stored one, so bindings are only told about real changes.
    /// </summary>
    public class BlockCallerPageViewModel : ViewModelBase
    {
        private readonly static NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Set only by the constructor that edits an existing blocked entry; the other constructors
        /// leave it null.
        /// </summary>
        public BlockedNumberWithDetail BlockedNumberWithDetail;
        private string pageName;
        public string PageName { get { return pageName; } set { if (pageName == value) return; pageName = value; OnPropertyChanged(); } }
        /// <summary>
        /// The email list that the configure page supplies; DeleteTapped only reads its count, to
        /// decide whether the last address is being removed.
        /// </summary>
        public ObservableCollection<FaxNotificationEmail> EmailItems;
        private int emailSelectedItem;
        private Treatment _oTreatment;
        private Command _cmdClosePopup;
        private Command _blockStatusClosed;
        private Command _cmdAction;
        private Command cmdCheckbx;
        private int _id;
        private string _endPoint;
        private string voicename;
        private string notificationEmails;
        private Style addBlockPopupGridStyle;
        private string blockingStatus;
        /// <summary>
        /// Holds the single public number the block applies to, so that AccountBlock can restore it
        /// after it has been replaced by AppStrings.AllYourVumbers. It is assigned only in the
        /// first and third constructors.
        /// </summary>
        private string singlePublicNumberToBlock;
        private string _publicNumber;
        private string description;
        private string textBlockNotify;
        private bool accountBlock;
        private bool toBlockTextVisible;
        private bool checkBoxVisible;
        private bool customBlockPageVisible;
        private KeyValuePair<int, string> _selectedItem;
        private ConfigureDetails oConfigureDetails;
        private VoiceMailResponse oVoiceMailResponse;

        /// <summary>
        /// Opens the add or edit popup for a given caller. The checkbox is shown and the add grid
        /// style is used only when endPoint is "Add". PublicNumber and singlePublicNumberToBlock
        /// start equal, so toggling AccountBlock off later shows this number again. The default
        /// treatment is index 4 of PickerItems, which is the pair with key 5 when the dictionary
        /// enumerates in insertion order. That key makes the setter show AppStrings.TextWillBlock.
        /// </summary>
        public BlockCallerPageViewModel(string otherPartyNumber, string publicNumber, int id, string endPoint)
        {
            try
            {
                CustomBlockPageVisible = false;
                CheckBoxVisible = endPoint == "Add";
                AddBlockPopupGridStyle = (Application.Current.Resources[endPoint == "Add" ? "AddBlockPopupGrid" : "EditBlockPopupGrid"] as Style);
                Id = id;
                EndPoint = endPoint;
                OtherPartyNumber.Value = otherPartyNumber;
                PublicNumber = singlePublicNumberToBlock = publicNumber;
                SelectedItem = PickerItems[4];
                Init();
            }
            catch (Exception ex) { Logger.Error(ex); }
        }
        /// <summary>
        /// Opens the popup for an entry that is already blocked. The order of the steps matters
        /// here: AccountBlock's setter overwrites PublicNumber, either with
        /// AppStrings.AllYourVumbers or with singlePublicNumberToBlock (still null in this
        /// constructor), so PublicNumber is assigned after it to make the passed number the shown
        /// one. If no key matches the stored treatment string, FirstOrDefault returns the default
        /// pair (key 0). That equals the unset field, so the setter returns early and
        /// TextBlockNotify stays unset.
        /// </summary>
        public BlockCallerPageViewModel(BlockedNumberWithDetail blockedNumberWithDetail, string publicNumber, string endPoint)
        {
            try
            {
                CustomBlockPageVisible = false;
                AddBlockPopupGridStyle = (Application.Current.Resources["EditBlockPopupGrid"] as Style);
                BlockedNumberWithDetail = blockedNumberWithDetail;
                OtherPartyNumber.Value = blockedNumberWithDetail.number;
                Description = blockedNumberWithDetail.description;
                AccountBlock = blockedNumberWithDetail.accountBlock;
                Id = blockedNumberWithDetail.id;
                EndPoint = endPoint;
                SelectedItem = PickerItems.FirstOrDefault(i => i.Key.ToString() == blockedNumberWithDetail.treatment);
                PublicNumber = publicNumber;
                Init();
            }
            catch (Exception ex) { Logger.Error(ex); }
        }
        /// <summary>
        /// Opens the custom block popup, where the user types the caller's number. This is the only
        /// mode that attaches a phone-number validation rule, and OtherPartyNumber runs that rule
        /// every time it is read. EndPoint is expected to be "Addbyani" here, which routes
        /// BlockCaller to AddCustomBlockCaller.
        /// </summary>
        public BlockCallerPageViewModel(string publicNumber, string endPoint)
        {
            try
            {
                OtherPartyNumber.Validations.Add(new IsPhoneNumberValidRule<string> { ValidationMessage = "not valid" });
                SelectedItem = PickerItems[4];
                CustomBlockPageVisible = true;
                CheckBoxVisible = true;
                PublicNumber = singlePublicNumberToBlock = publicNumber;
                EndPoint = endPoint;
                AddBlockPopupGridStyle = (Application.Current.Resources["CustomBlockPopupGrid"] as Style);
                Init();
            }
            catch (Exception ex) { Logger.Error(ex); }
        }
        /// <summary>
        /// Confirms deleting a recorded greeting of the kind named by voiceName. Init is not
        /// called, so CmdCheckbx stays unset and CmdAction runs DeleteTapped.
        /// voiceVoiceMailResponse may be null; DeleteTapped then takes the greeting id from
        /// configureDetails.
        /// </summary>
        public BlockCallerPageViewModel(ConfigureDetails configureDetails, VoiceMailResponse voiceMailResponse, string voiceName)
        {
            oConfigureDetails = configureDetails;
            oVoiceMailResponse = voiceMailResponse;
            VoiceName = voiceName;
            DeleteContent = "Delete custom greeting";
            CmdClosePopup = new Command(ClosePopuup);
            CmdAction = new Command(DeleteTapped);
        }
        /// <summary>
        /// Confirms removing a forwarding treatment. DeleteTapped uses the stored oTreatment only
        /// in its last branch, which runs when voiceName is neither in AppConstants.VoiceType nor
        /// "Delete Email".
        /// </summary>
        public BlockCallerPageViewModel(ConfigureDetails configureDetails, Treatment treatment, string voiceName)
        {
            oConfigureDetails = configureDetails;
            oTreatment = treatment;
            VoiceName = voiceName;
            DeleteContent = "Delete forwarding number";
            CmdClosePopup = new Command(ClosePopuup);
            CmdAction = new Command(DeleteTapped);
        }
        /// <summary>
        /// Confirms removing one notification or fax-receipt email. The SelectedItem parameter
        /// hides the property of the same name and is stored as EmailSelectedItem, the index that
        /// is removed from the configure page's lists after the server call succeeds. VoiceName is
        /// fixed to "Delete Email", which is the value DeleteTapped branches on. pageName must be
        /// "Call Notification" or "Fax Receipt"; with any other value no API call is made.
        /// </summary>
        public BlockCallerPageViewModel(ConfigureDetails configureDetails, ObservableCollection<FaxNotificationEmail> emailItems, string Emails, int SelectedItem, string pageName)
        {
            oConfigureDetails = configureDetails;
            PageName = pageName;
            EmailItems = emailItems;
            EmailSelectedItem = SelectedItem;
            VoiceName = "Delete Email";
            DeleteContent = "Delete email";
            NotificationEmails = Emails;
            CmdClosePopup = new Command(ClosePopuup);
            CmdAction = new Command(DeleteTapped);
        }
        /// <summary>
        /// Position of the email to remove in the configure page's lists; it is used with RemoveAt.
        /// </summary>
        public int EmailSelectedItem
        {
            get => emailSelectedItem;
            set { if (emailSelectedItem == value) return; emailSelectedItem = value; OnPropertyChanged(); }
        }
        public Treatment oTreatment
        {
            get => _oTreatment;
            set { if (Equals(_oTreatment, value)) return; _oTreatment = value; OnPropertyChanged(); }
        }

        public Command CmdClosePopup
        {
            get => _cmdClosePopup;
            set { if (Equals(_cmdClosePopup, value)) return; _cmdClosePopup = value; OnPropertyChanged(); }
        }
        public Command BlockStatusClosed
        {
            get => _blockStatusClosed;
            set { if (Equals(_blockStatusClosed, value)) return; _blockStatusClosed = value; OnPropertyChanged(); }
        }
        public Command CmdAction
        {
            get => _cmdAction;
            set { if (Equals(_cmdAction, value)) return; _cmdAction = value; OnPropertyChanged(); }
        }
        public Command CmdCheckbx
        {
            get => cmdCheckbx;
            set { if (Equals(cmdCheckbx, value)) return; cmdCheckbx = value; OnPropertyChanged(); }
        }
        public int Id
        {
            get => _id;
            set { if (_id == value) return; _id = value; OnPropertyChanged(); }
        }
        public string EndPoint
        {
            get => _endPoint;
            set { if (_endPoint == value) return; _endPoint = value; OnPropertyChanged(); }
        }
        public string VoiceName
        {
            get => voicename;
            set { if (voicename == value) return; voicename = value; OnPropertyChanged(); }
        }
        public string NotificationEmails
        {
            get => notificationEmails;
            set { if (notificationEmails == value) return; notificationEmails = value; OnPropertyChanged(); }
        }

        //Block Caller
        private ValidatableObject<string> _otherPartyNumber = new ValidatableObject<string>();
        /// <summary>
        /// The getter runs Validate on every read, so binding to it, or reading Value in
        /// BlockCaller, refreshes the validation state each time. The setter compares through the
        /// getter, so the old value is validated again before it is replaced.
        /// </summary>
        public ValidatableObject<string> OtherPartyNumber
        {
            get { _otherPartyNumber.Validate(); return _otherPartyNumber; }
            set { if (Equals(OtherPartyNumber, value)) return; _otherPartyNumber = value; OnPropertyChanged(); }
        }
        public Style AddBlockPopupGridStyle
        {
            get { return addBlockPopupGridStyle; }
            set { if (addBlockPopupGridStyle == value) return; addBlockPopupGridStyle = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Starts as the blocked-number prompt; the delete-mode constructors replace it with their
        /// own text.
        /// </summary>
        private string deleteContent = "Delete number from blocked list";
        public string DeleteContent
        {
            get => deleteContent;
            set { if (deleteContent == value) return; deleteContent = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Set by BlockCaller to "blocked ", "updated " or "deleted " before the API call. It stays
        /// on this view model, which is handed to BlockStatusPage on success.
        /// </summary>
        public string BlockingStatus
        {
            get => blockingStatus;
            set { if (blockingStatus == value) return; blockingStatus = value; OnPropertyChanged(); }
        }
        public string PublicNumber
        {
            get => _publicNumber;
            set { if (_publicNumber == value) return; _publicNumber = value; OnPropertyChanged(); }
        }
        public string Description
        {
            get => description;
            set { if (description == value) return; description = value; OnPropertyChanged(); }
        }
        public string TextBlockNotify
        {
            get => textBlockNotify;
            set { if (textBlockNotify == value) return; textBlockNotify = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Turning this on replaces the shown PublicNumber with AppStrings.AllYourVumbers; turning
        /// it off restores singlePublicNumberToBlock. The value is sent as the accountBlock flag in
        /// every add and update call.
        /// </summary>
        public bool AccountBlock
        {
            get => accountBlock;
            set
            {
                if (accountBlock == value) return;
                accountBlock = value;
                PublicNumber = accountBlock ? AppStrings.AllYourVumbers : singlePublicNumberToBlock;
                OnPropertyChanged();
            }
        }
        public bool ToBlockTextVisible
        {
            get => toBlockTextVisible;
            set { if (toBlockTextVisible == value) return; toBlockTextVisible = value; OnPropertyChanged(); }
        }
        public bool CheckBoxVisible
        {
            get => checkBoxVisible;
            set { if (checkBoxVisible == value) return; checkBoxVisible = value; OnPropertyChanged(); }
        }
        public bool CustomBlockPageVisible
        {
            get => customBlockPageVisible;
            set { if (customBlockPageVisible == value) return; customBlockPageVisible = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// Maps treatment codes to labels. The keys are sent to the API as SelectedItem.Key and are
        /// matched against the treatment string of an existing entry.
        /// </summary>
        private Dictionary<int, string> pickerItems = new Dictionary<int, string> { { 1, "Voicemail" }, { 2, "Continuous Ringing" }, { 3, "Busy" }, { 4, "Fast Busy" }, { 5, "Out Of Service Message" } };
        /// <summary>
        /// Builds a new list on every read, so positions in it follow the dictionary's enumeration
        /// order.
        /// </summary>
        public List<KeyValuePair<int, string>> PickerItems => pickerItems.ToList();
        /// <summary>
        /// Get or set binding value
        /// </summary>
        public KeyValuePair<int, string> SelectedItem
        {
            // Keys 4 and 5 show AppStrings.TextWillBlock and hide the to-block text; any other
            // key, including 0 from an unmatched default pair, shows AppStrings.TextWillNotBlock
            // and makes that text visible.
            get => _selectedItem;
            set
            {
                if (Equals(SelectedItem, value)) return;
                _selectedItem = value;
                if (_selectedItem.Key == 4 || _selectedItem.Key == 5)
                {
                    TextBlockNotify = AppStrings.TextWillBlock;
                    ToBlockTextVisible = false;
                }
                else
                {
                    TextBlockNotify = AppStrings.TextWillNotBlock;
                    ToBlockTextVisible = true;
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Wires the commands for the three block modes. Only these modes get the checkbox command.
        /// </summary>
        public void Init()
        {
            try
            {
                CmdClosePopup = new Command(ClosePopuup);
                CmdAction = new Command(BlockCaller);
                CmdCheckbx = new Command(checkboxtext);
            }
            catch (Exception ex) { Logger.Error(ex); }
        }
        /// <summary>
        /// Closes every open popup, and only when the stack is not empty.
        /// </summary>
        private void ClosePopuup(object obj)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Any())
                    PopupNavigation.Instance.PopAllAsync(true);
            }
            catch (Exception ex) { Logger.Error(ex); }
        }
        /// <summary>
        /// Runs the block action chosen by EndPoint. "Add" and "Update" use the stored Id,
        /// "Addbyani" blocks a typed number, and any other value deletes the entry. Success is
        /// decided per branch: for "Add" it is the API's bool, for "Update" and "Addbyani" a
        /// non-null and non-empty array, and for the delete branch any non-null array. On success
        /// all popups are closed and BlockStatusPage is pushed with this view model. On failure an
        /// error alert is shown instead. Any exception hides the dialog, is logged and shows a
        /// toast.
        /// </summary>
        private async void BlockCaller(object obj)
        {
            try
            {
                Utilities.ShowUserDialog(AppStrings.Loading);
                bool IsExecute = false;
                if (EndPoint == "Add")
                {
                    BlockingStatus = "blocked ";
                    IsExecute = await App.Instance.BravetoAPI.AddBlockCaller(this.Id, this.Description, this.AccountBlock, SelectedItem.Key);
                }
                else if (EndPoint == "Update")
                {
                    BlockingStatus = "updated ";
                    // The returned array replaces the configure page's blocked list as a new
                    // ObservableCollection. IsListVisible is not changed in this branch.
                    BlockedNumberWithDetail[] UpdatedBlockedNumers = await App.Instance.BravetoAPI.UpdateBlockCaller(this.Id, this.PublicNumber, this.OtherPartyNumber.Value, this.Description, this.AccountBlock, SelectedItem.Key);
                    if (UpdatedBlockedNumers != null && UpdatedBlockedNumers.Count() > 0)
                    {
                        IsExecute = true;
                        App.Instance.oConfigurePage.oConfigurePageViewModel.LstBlockedNumbers = new ObservableCollection<BlockedNumberWithDetail>(UpdatedBlockedNumers);
                    }
                    else
                    {
                        IsExecute = false;
                    }
                }
                else if (EndPoint == "Addbyani")
                {
                    BlockingStatus = "blocked ";
                    // Passes singlePublicNumberToBlock, not PublicNumber, because PublicNumber
                    // holds AppStrings.AllYourVumbers while AccountBlock is set.
                    var AddBlockedNumers = await App.Instance.BravetoAPI.AddCustomBlockCaller(this.singlePublicNumberToBlock, this.OtherPartyNumber.Value, this.Description, this.AccountBlock, SelectedItem.Key);
                    if (AddBlockedNumers != null && AddBlockedNumers.Count() > 0)
                    {
                        IsExecute = true;
                        App.Instance.oConfigurePage.oConfigurePageViewModel.LstBlockedNumbers = new ObservableCollection<BlockedNumberWithDetail>(AddBlockedNumers);
                        // Always true at this point, since the branch runs only when the array has
                        // at least one entry.
                        App.Instance.oConfigurePage.oConfigurePageViewModel.IsListVisible = AddBlockedNumers.Count() > 0;
                    }
                    else
                    {
                        IsExecute = false;
                    }
                }
                else
                {
                    BlockingStatus = "deleted ";
                    var DeleteBlockedNumers = await App.Instance.BravetoAPI.DeleteBlockCaller(this.Id, this.PublicNumber);
                    // An empty array still counts as success. For example, unblocking the last of
                    // one entry gives a count of 0, which empties the list and sets IsListVisible
                    // to false.
                    if (DeleteBlockedNumers != null)
                    {
                        IsExecute = true;
                        App.Instance.oConfigurePage.oConfigurePageViewModel.LstBlockedNumbers = new ObservableCollection<BlockedNumberWithDetail>(DeleteBlockedNumers);
                        App.Instance.oConfigurePage.oConfigurePageViewModel.IsListVisible = DeleteBlockedNumers.Count() > 0;
                    }
                    else
                    {
                        IsExecute = false;
                    }
                }
                if (!IsExecute)
                {
                    // The error tone plays only when both players exist and neither is playing;
                    // otherwise only the alert is shown.
                    if (App.Instance.AppAudio.oURLPlayer != null && !App.Instance.AppAudio.oURLPlayer.IsPlaying && App.Instance.AppAudio.oAudioPlayer != null && !App.Instance.AppAudio.oAudioPlayer.IsPlaying)
                    {
                        App.Instance.AppAudio.Play(AppSettings.Errortone, AppAudio.SoundType.Default, false);
                    }
                    await App.Instance.MainPage.DisplayAlert(message: "Please try again...", title: "Error", cancel: "OK");
                }
                else
                {
                    // Closes the confirmation popup, and any others, before pushing the status
                    // page, so BlockStatusPage is the only popup on the stack.
                    if (PopupNavigation.Instance.PopupStack.Any())
                        await PopupNavigation.Instance.PopAllAsync(true);
                    await PopupNavigation.Instance.PushAsync(new BlockStatusPage(this), true);
                }
                Utilities.HideUserDialog();
            }
            catch (Exception ex) { Utilities.HideUserDialog(); Logger.Error(ex); Utilities.ToastMessage("Something went wrong. Please try again..."); }
        }
        /// <summary>
        /// Runs the delete action chosen by VoiceName. A recorded greeting (a name in
        /// AppConstants.VoiceType) has its playback and timer stopped first, is deleted on the
        /// server, and the configure page's text, flags and cached audio URL are reset. "Delete
        /// Email" edits the notification or fax email setting. Any other name removes the
        /// forwarding treatment oTreatment. Without a network connection it shows a toast and
        /// returns before the loading dialog appears.
        /// </summary>
        private async void DeleteTapped(object obj)
        {
            bool IsExecute = false;
            try
            {
                if (!Utilities.NetworkConnected()) { Utilities.ToastMessage(AppStrings.NetworkNotConected); return; }
                if (VoiceName == "TreatmentList")
                    Utilities.ShowUserDialog("Deleting Forwarding number...");
                else if (VoiceName == "Delete Email")
                    Utilities.ShowUserDialog("Deleting Email...");
                else
                    Utilities.ShowUserDialog(VoiceName == "Whisper" ? "Deleting Whisper..." : "Deleting Greeting...");

                // Playback and the timer for this greeting are stopped before the delete, so the
                // configure page is not left playing audio that no longer exists.
                if (AppConstants.VoiceType.Contains(VoiceName))
                {
                    await App.Instance.oConfigurePage.oConfigurePageViewModel.StopVM(VoiceName);
                    await App.Instance.oConfigurePage.oConfigurePageViewModel.TimerStart(false, VoiceName);

                    if (VoiceName == "VoiceMail")
                    {
                        // The id comes from the voicemail response when one was passed in,
                        // otherwise from the configure details.
                        int VoiceMailId = oVoiceMailResponse != null ? oVoiceMailResponse.id : oConfigureDetails.inHoursVMGreetingId;
                        var deletevoicemail = await App.Instance.BravetoAPI.DeleteVoicemail(oConfigureDetails.format10Digit, VoiceMailId);
                        if (deletevoicemail)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.VoiceMailText = AppStrings.DefaultCallerWhisperTxt;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.IsFromVoiceMailExist = false;
                            // Clearing the cached URL for this greeting name keeps the configure
                            // page from replaying the deleted audio.
                            App.Instance.oConfigurePage.oConfigurePageViewModel.tempaudioURL[VoiceName] = "";

                            if (PopupNavigation.Instance.PopupStack.Any())
                                PopupNavigation.Instance.PopAsync(true);
                            Utilities.HideUserDialog();
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                            Utilities.HideUserDialog();
                        }
                    }
                    else if (VoiceName == "Announcement")
                    {
                        int AnnouncementId = oVoiceMailResponse != null ? oVoiceMailResponse.id : oConfigureDetails.announcementId;
                        var deletevoicemail = await App.Instance.BravetoAPI.DeleteAnnounceMentVoicemail(oConfigureDetails.format10Digit, AnnouncementId);
                        if (deletevoicemail)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.AnnouncementVoiceMailText = AppStrings.DefaultCallerWhisperTxt;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.IsVoiceMailExist = false;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.tempaudioURL[VoiceName] = "";

                            if (PopupNavigation.Instance.PopupStack.Any())
                                PopupNavigation.Instance.PopAsync(true);
                            Utilities.HideUserDialog();
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                            Utilities.HideUserDialog();
                        }
                    }
                    else if (VoiceName == "Whisper")
                    {
                        // Takes the id through ToString and int.Parse. A value that is not numeric
                        // throws, and the catch block then hides the dialog and logs the
                        // exception.
                        int WhisperId = oVoiceMailResponse != null ? oVoiceMailResponse.id : int.Parse(oConfigureDetails.inboundWhisperId.ToString());
                        var deletevoicemail = await App.Instance.BravetoAPI.DeleteTextGreeting(oConfigureDetails.format10Digit, WhisperId);
                        if (deletevoicemail)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.WhisperVoiceMailText = AppStrings.DefaultCallerWhisperTxt;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.WhisperVoiceExist = false;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.tempaudioURL[VoiceName] = "";

                            if (PopupNavigation.Instance.PopupStack.Any())
                                PopupNavigation.Instance.PopAsync(true);
                            Utilities.HideUserDialog();
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                            Utilities.HideUserDialog();
                        }
                    }
                    else if (VoiceName == "Caller")
                    {
                        // The caller prompt id is a string in the configure details and is parsed;
                        // a value that is not numeric ends in the catch block.
                        int callerID = oVoiceMailResponse != null ? oVoiceMailResponse.id : int.Parse(oConfigureDetails.screenCallsPromptId);
                        var deleteCaller = await App.Instance.BravetoAPI.DeleteVoicemail(oConfigureDetails.format10Digit, callerID);
                        if (deleteCaller)
                        {
                            // Fetches the configure details again and stores them both here and on
                            // the configure page, so that ChallengeVoiceStatus works on the
                            // server's state after the delete.
                            App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails = oConfigureDetails = await App.Instance.BravetoAPI.GetConfigureDetails(oConfigureDetails.format10Digit);
                            App.Instance.oConfigurePage.oConfigurePageViewModel.callerAudioResponse = null;
                            App.Instance.oConfigurePage.oConfigurePageViewModel.tempaudioURL[VoiceName] = "";
                            App.Instance.oConfigurePage.oConfigurePageViewModel.ChallengeVoiceStatus(oConfigureDetails);
                            if (PopupNavigation.Instance.PopupStack.Any())
                                PopupNavigation.Instance.PopAsync(true);
                            Utilities.HideUserDialog();
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                            Utilities.HideUserDialog();
                        }
                    }
                }
                else if (VoiceName == "Delete Email")
                {
                    // With an empty NotificationEmails no request is made and no branch below
                    // runs.
                    if (!string.IsNullOrEmpty(NotificationEmails))
                    {
                        if (PageName == "Call Notification")
                        {
                            // With more than one address the remaining list in NotificationEmails
                            // is sent. When the last address is removed an empty string is sent
                            // instead. For example, with one item in EmailItems the call gets "",
                            // which clears the setting.
                            if (EmailItems != null && EmailItems.Count() > 1)
                            {
                                IsExecute = await App.Instance.BravetoAPI.EditDeleteNotificationEmail(oConfigureDetails.format10Digit, NotificationEmails);
                            }
                            else
                            {
                                IsExecute = await App.Instance.BravetoAPI.EditDeleteNotificationEmail(oConfigureDetails.format10Digit, "");
                            }
                        }
                        else if (PageName == "Fax Receipt")
                        {
                            if (EmailItems != null && EmailItems.Count() > 1)
                            {
                                IsExecute = await App.Instance.BravetoAPI.EditDeleteFaxEmail(oConfigureDetails.format10Digit, NotificationEmails);
                            }
                            else
                            {
                                IsExecute = await App.Instance.BravetoAPI.EditDeleteFaxEmail(oConfigureDetails.format10Digit, "");
                            }
                        }

                        if (IsExecute)
                        {
                            if (PageName == "Call Notification")
                            {
                                // Removes the entry at the same index from both notification
                                // lists, then refreshes with "Remove". An index outside a list
                                // throws ArgumentOutOfRangeException, which the catch block logs
                                // after hiding the dialog.
                                App.Instance.oConfigurePage.oConfigurePageViewModel.LstEmails.RemoveAt(EmailSelectedItem);
                                App.Instance.oConfigurePage.oConfigurePageViewModel.Emails.RemoveAt(EmailSelectedItem);
                                await App.Instance.oConfigurePage.oConfigurePageViewModel.RefreshEmailList(NotificationEmails, "Remove");
                            }
                            else if (PageName == "Fax Receipt")
                            {
                                // The fax page keeps a single list, so only FaxLstEmails loses the
                                // entry before RefreshFaxEmailList is called.
                                App.Instance.oConfigurePage.oConfigurePageViewModel.FaxLstEmails.RemoveAt(EmailSelectedItem);
                                await App.Instance.oConfigurePage.oConfigurePageViewModel.RefreshFaxEmailList(NotificationEmails, "Remove");
                            }
                            if (PopupNavigation.Instance.PopupStack.Any())
                                PopupNavigation.Instance.PopAsync(true);
                            Utilities.HideUserDialog();
                        }
                        else
                        {
                            Utilities.ToastMessage("Something went wrong. Please try again...");
                            Utilities.HideUserDialog();
                        }
                    }
                }
                else
                {
                    // A non-null list means success. The treatment is removed locally, and the
                    // forwarding section is then rebuilt from the returned list together with the
                    // stored routeCallSubTreatment.
                    List<Treatment> lstRouteCallTreatment = await App.Instance.BravetoAPI.RemoveForwardingNumber(oTreatment.id, oConfigureDetails.format10Digit);
                    if (lstRouteCallTreatment != null)
                    {
                        App.Instance.oConfigurePage.oConfigurePageViewModel.LstTreatments.Remove(oTreatment);
                        App.Instance.oConfigurePage.oConfigurePageViewModel.LoadForwardCallDetails(lstRouteCallTreatment, App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails.routeCallSubTreatment);
                    }
                    else { Utilities.ToastMessage("Something went wrong. Please try again..."); }
                    // Runs whether or not the removal succeeded, so the popup closes even after
                    // the failure toast.
                    PopupNavigation.Instance.PopAsync(true);
                    Utilities.HideUserDialog();
                }
            }
            catch (Exception ex) { Utilities.HideUserDialog(); Logger.Error(ex); }
        }
        /// <summary>
        /// Flips AccountBlock. Its setter also switches PublicNumber between
        /// AppStrings.AllYourVumbers and the single number.
        /// </summary>
        private void checkboxtext(object obj)
        {
            if (!AccountBlock)
                AccountBlock = true;
            else
                AccountBlock = false;

        }
    }
}
