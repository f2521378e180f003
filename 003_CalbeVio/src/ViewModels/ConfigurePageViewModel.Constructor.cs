/*
 * Sets up the configure-page view model. Field initializers give default values for the player,
 * lists, business hours and status labels. The constructor stores navigation, takes the
 * configuration details shared with the My Numbers page, and runs the player, permission,
 * ring-count and status setup. It then creates commands only for the sections whose keys appear in
 * AppConstants.AppConfiguration, so a section missing from that dictionary keeps its commands
 * null. RefreshAllConfigureDetails replaces the shared details from the API for one number.
 * TimerStart watches a dragged voice file on a background task until the file is gone, then marks
 * the list visible again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CalbeVio.Behaviours;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using System.Timers;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using Xamarin.Forms.Xaml;
using Plugin.AudioRecorder;
using NLog;
using MyTrace = System.Diagnostics.Trace;
using Acr.UserDialogs;
using Plugin.PushNotification;
using Plugin.Permissions;
using System.IO;
using Plugin.ContactService;
using CalbeVio.Controls;

namespace CalbeVio.ViewModels
{
    public partial class ConfigurePageViewModel : BindableObject
    {
        #region Properties

        #region Player

        /// <summary>
        /// Chosen once per instance from the runtime platform: 100 on Android and 50 on every other
        /// platform.
        /// </summary>
        int AudioPosInterval = Device.RuntimePlatform == "Android" ? 100 : 50;

        ObservableCollection<PageDetail> lstpage = new ObservableCollection<PageDetail>();
        ObservableCollection<VoiceMailRing> lstVoiceMailRing = new ObservableCollection<VoiceMailRing>();

        int logRecordedNumber =  1;//log_2  For downloading recorded file from url directly
        /// <summary>
        /// Minute and second parts held as two-digit strings, both starting at 00.
        /// </summary>
        string tempSeconds = "00";
        string tempMinutes = "00";

        /// <summary>
        /// Has one entry for each voice name the constructor passes to the player, upload and
        /// delete handlers: VoiceMail, Announcement, Whisper and Caller. Every value starts empty,
        /// so a lookup by any of these four names never throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, string> tempaudioURL = new Dictionary<string, string>() { {"VoiceMail",""}, {"Announcement",""}, {"Whisper",""}, {"Caller",""} };

        #endregion

        bool voiceIsEnabled = true;
        /// <summary>
        /// Each voice has its own paused flag (this one, announcementIsPaused, whisperisPaused and
        /// callerisPaused), so the four players start paused and can be toggled separately.
        /// </summary>
        bool isPaused = true;
        bool eTSessionBool = true;

        string strSaveDelete = "Save";
        /// <summary>
        /// Position and duration texts start at 00:00, the same mm:ss shape the position setters
        /// produce.
        /// </summary>
        string durationDisplay = "00:00";
        string positionDisplay = "00:00";
        string warningText = "";

        /// <summary>
        /// Two percent of the screen height, worked out once when the instance is created.
        /// </summary>
        public Xamarin.Forms.GridLength gridRowSpacing = new GridLength(App.PercentageWithScreenHeight(2));

        bool isVoiceMailEnabled = true;
        string recDurationDisplay = "00 : 00";

        ObservableCollection<FaxNotificationEmail> lstEmails = new ObservableCollection<FaxNotificationEmail>();
        List<string> emails = new List<string>();
        /// <summary>
        /// These are only defaults. When the Call Notification section is configured, the
        /// constructor replaces the item count with a value based on screen size.
        /// </summary>
        double _notificationTempHeight = 13;
        int _displayMaxItemCount = 4;
        /// <summary>
        /// Status labels start by describing the switched-off state and keep that text until other
        /// code replaces it.
        /// </summary>
        string strCallRecordingStatus = "Enable (Call Recording switched off)";

        //Fax
        ObservableCollection<FaxNotificationEmail> faxLstEmails = new ObservableCollection<FaxNotificationEmail>();
        List<string> faxEmails = new List<string>();
        double _faxTempHeight = 13;
        int _faxLstCount = 4;
        string strFaxStatus = "Enable (Fax Receipt switched off)";

        //BusinessHours
        string[] selectedDaysList = new string[7];
        /// <summary>
        /// Only a capacity of 7 is reserved, so this list starts empty. selectedDaysList, by
        /// contrast, starts with seven null slots.
        /// </summary>
        List<string> tempSelectedDaysList = new List<string>(7);
        ObservableCollection<BusinessDays> lstBusinessDays = new ObservableCollection<BusinessDays>();
        /// <summary>
        /// Default business hours run from 09 00 AM to 05 00 PM. Hours and minutes are two-digit
        /// strings, and the session is AM or PM.
        /// </summary>
        string sTSession = "AM"; string sTHours = "09"; string sTMinutes = "00"; string eTSession = "PM"; string eTHours = "05"; string eTMinutes = "00";
        string strBusinessHoursStatus = "Enable (Business Hours switched off)";

        public GridLength businessHoursDynamicRow = GridLength.Auto;

        #region CallInterAction Section
        string callForwardingWarningText = "";

        #region Announcement
        bool announcementIsPaused = true;
        string announcementdurationDisplay = "00:00";
        string announcementpositionDisplay = "00:00";
        #endregion

        #region Whisper
        bool whisperisPaused = true;
        string whisperdurationDisplay = "00:00";
        string whisperpositionDisplay = "00:00";
        #endregion

        #region Caller
        bool callerisPaused = true;
        string callerdurationDisplay = "00:00";
        string callerpositionDisplay = "00:00";
        #endregion

        /// <summary>
        /// Tooltip and frame texts are read from AppStrings when the instance is created.
        /// </summary>
        string whispertoolText = AppStrings.WhisperTooltipText;
        string callerToolText = AppStrings.CallerToolTipText;

        string addNumberText = AppStrings.AddNumberFrameText;

        ObservableCollection<CallForwardingItems> lstItems = new ObservableCollection<CallForwardingItems>();

        ObservableCollection<Treatment> lsttreatments = new ObservableCollection<Treatment>();


        #endregion

        /// <summary>
        /// All three caller-display and challenge toggles start enabled.
        /// </summary>
        bool showAniEnabled = true;
        bool presentationEnabled = true;
        bool challengeCallerEnabled = true;

        #region When i Recevie a Text Message Section
        List<Treatment> tempTreatments = new List<Treatment>();
        #endregion
        #region Blocked Callers Section

        ObservableCollection<BlockedNumberWithDetail> lstBlockedNumbers = new ObservableCollection<BlockedNumberWithDetail>();

        /// <summary>
        /// Starts true. TimerStart does work only while this is false, and sets it back to true
        /// when its loop ends.
        /// </summary>
        bool isListVisible = true;
        #endregion

        #endregion

        
        /// <summary>
        /// The whole body runs inside one try block, so an exception in any step is logged and
        /// every later assignment is skipped, leaving those commands null. Sections are switched on
        /// by an exact key match against AppConstants.AppConfiguration. Several keys contain a
        /// newline, such as Call\nNotification, so the key must be written with that newline or the
        /// section stays off.
        /// </summary>
        public ConfigurePageViewModel(INavigation navigation, ObservableCollection<VirtualNumberWithDetail> lstActiveNumber)
        {

            try
            {
                Navigation = navigation;

                SessionColumnSpacing = new GridLength(App.PercentageWithScreen(2));
                // This object comes from the My Numbers page's view model, so both pages use the
                // same details object until it is reassigned. It must be set before StatusUpdate,
                // which receives it.
                oAllConfigureDetails = App.Instance.oMyNumbersPage.myNumbersViewModel.oConfigureDetails;

                ConfigActivePublicNumbersList = lstActiveNumber;
                // Each view model instance creates its own HttpClient.
                oHttpClient = new HttpClient();

                // Player, permission, ring-count and status setup all run before any section
                // command exists.
                PlayerInitialization();
                CheckPermissionsAsync();
                RingCountInit();
                StatusUpdate(oAllConfigureDetails);

                #region For Bottom PageSelection Flipview
                // The page-selection command hands the tapped page to PushtoPages. AddPagesToList
                // runs immediately afterwards, on the same line.
                CmdSelectPage = new Command((page) => { PushtoPages(page); }); AddPagesToList();

                CmdBackTapped = new Command(BackButtonTapped);

                UpdateActivePublicNumbers();

                CmdPublicNumberPopUp = new Command(PublicNumberPopUpTapped);
                #endregion
                #region Settings Session Binding Commands
                if (AppConstants.AppConfiguration.ContainsKey("Settings"))
                {

                    CmdEdit = new Command(EditTapped);
                    CmdSave = new Command(SaveTapped);
                    CmdCancel = new Command(CancelTapped);
                    CmdDelete = new Command(RemoveNumberTapped);
                }
                #endregion
                #region VoiceMail Session
                if (AppConstants.AppConfiguration.ContainsKey("Voicemail"))
                {
                    // iOS records through the IAudioRecorder service from DependencyService, and
                    // other platforms use the AudioRecorderService plugin. Only the field for the
                    // current platform is assigned, so the other one stays null.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        oAudioRecorder = DependencyService.Get<IAudioRecorder>();
                    }
                    else
                    {
                        // Recording continues until it is stopped explicitly: stopping on silence
                        // and stopping after a timeout are both off. The preferred sample rate is
                        // 22050 Hz.
                        recorder = new AudioRecorderService
                        {
                            StopRecordingOnSilence = false,
                            StopRecordingAfterTimeout = false,
                            PreferredSampleRate = 22050.0,
                        };

                    }

                    CmdInfoTapped = new Command(InfoButtonTapped);

                    // The voice name tells the shared handler which voice slot to work on. The
                    // number is passed through unchanged.
                    CmdUploadTapped = new Command(async () => { await UploadButtonTapped("VoiceMail", 1); });

                    // Cancelling stops the recorder first. It then pops the top popup only when
                    // the popup stack has entries, so PopAsync is never called on an empty stack.
                    // Any failure is logged and swallowed, so the command does not throw back into
                    // the UI.
                    CmdCancelUploadTapped = new Command((async () => {
                        try
                        {
                            await DisableRecorder();

                            if (PopupNavigation.Instance.PopupStack.Any())
                            {
                                await PopupNavigation.Instance.PopAsync(true);//To close the recording popup.
                            }


                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    }));
                    CmdKeyboardTapped = new Command(async () => { await KeyboardButtonTapped("VoiceMail"); });
                    CmdDeleteTapped = new Command(DeleteTapped);

                    RingCountCommand = new Command(RingCountTapped);

                    CmdSavePinTapped = new Command(SavePinTapped);


                    // These three player handlers are shared by every voice and are told apart
                    // only by the name string.
                    PlayPauseResumeCommand = new Command(async () => { await DoPlayPauseResume("VoiceMail"); });
                    DragStartedCommand = new Command(async () => { await DoDragStartedCommand("VoiceMail"); });
                    DragCompletedCommand = new Command(async () => { await DoDragCompletedCommand("VoiceMail"); });

                    CmdRecordTapped = new Command(RecordTapped);
                    CmdStartStopRecordingTapped = new Command(StartStopRecordingTapped);
                    CmdRecordingBackTapped = new Command(RecordingBackTapped);
                }
                #endregion
                #region Call Notification Section Commands
                // The number of visible email rows depends on screen size. Each step down in
                // height removes one row, and a width under 500 adds four. For example, a height
                // of 850 with a width of 400 gives 7, while a height of 650 with a width of 600
                // gives 1.
                if (AppConstants.AppConfiguration.ContainsKey("Call\nNotification"))
                {
                    if (App.ScreenHeight > 900)
                    {
                        displayMaxItemCount = App.ScreenWidth < 500 ? 8 : 4;
                    }
                    else if (App.ScreenHeight > 800)
                    {
                        displayMaxItemCount = App.ScreenWidth < 500 ? 7 : 3;
                    }
                    else if (App.ScreenHeight > 700)
                    {
                        displayMaxItemCount = App.ScreenWidth < 500 ? 6 : 2;
                    }
                    else
                    {
                        displayMaxItemCount = App.ScreenWidth < 500 ? 5 : 1;
                    }
                    CmdEditTapped = new Command(EditEmailTapped);
                    CmdSaveTapped = new Command(SaveEmailTapped);
                    CmdCancelTapped = new Command(CancelEmailTapped);
                    CmdEmailDeleteTapped = new Command(DeleteEmailTapped);
                    CmdAddEmailTapped = new Command(AddEmailTapped);
                    CmdSendEmailNotificaition = new Command(SendEmailNotificaition);
                }
                #endregion
                #region Fax Receipt Section Commands
                if (AppConstants.AppConfiguration.ContainsKey("Fax\nReceipt"))
                {


                    // This follows the same height ladder as the notification list, but narrow
                    // screens get one row fewer. A height of 950 gives 7 at width 400 and 4 at
                    // width 600.
                    if (App.ScreenHeight > 900)
                    {
                        faxLstCount = App.ScreenWidth < 500 ? 7: 4;
                    }
                    else if (App.ScreenHeight > 800)
                    {
                        faxLstCount = App.ScreenWidth < 500 ? 6 : 3;
                    }
                    else if (App.ScreenHeight > 700)
                    {
                        faxLstCount = App.ScreenWidth < 500 ? 5 : 2;
                    }
                    else
                    {
                        faxLstCount = App.ScreenWidth < 500 ? 4 : 1;
                    }

                    CmdFaxCheckboxTapped = new Command(FaxCheckboxTapped);
                    CmdSendFaxInEmail = new Command(FaxNotifyStatus);
                    CmdFaxAddEmailTapped = new Command(FaxAddEmailTapped);
                    CmdFaxCancelTapped = new Command(FaxCancelEmailTapped);
                    CmdFaxDeleteTapped = new Command(FaxDeleteEmailTapped);
                    CmdFaxEditTapped = new Command(OnAddFaxBtnTapped);
                    CmdFaxSaveTapped = new Command(FaxSaveEmailTapped);
                }
                #endregion
                #region Call Recording Pins Commands Initialization
                if (AppConstants.AppConfiguration.ContainsKey("Call\nRecording"))
                {
                    CmdCallRecordingCheckboxTapped = new Command(CallRecordingCheckboxTapped);

                    CmdAcceptTapped = new Command(AcceptTapped);
                    CmdDeclineTapped = new Command(DeclineTapped);
                }
                #endregion
                #region Business Hours Session Commands
                if (AppConstants.AppConfiguration.ContainsKey("Business\nHours"))
                {
                    BusinessHoursDynamicRow = GridLength.Auto;
                    AnnouncementWarning = false;
                    // StoppableTimer is given a 2-second interval and BusinessHourTimerElapsed as
                    // its callback.
                    stoppableTimer = new StoppableTimer(TimeSpan.FromSeconds(2), BusinessHourTimerElapsed);

                    // The all-days, weekdays and weekend commands all route to the one
                    // MultipleDaysTapped handler.
                    CmdAllDaysTapped = new Command(MultipleDaysTapped);
                    CmdWeekDaysTapped = new Command(MultipleDaysTapped);
                    CmdWeekEndTapped = new Command(MultipleDaysTapped);

                    DaysCommand = new Command(DaysCommandTapped);
                    CmdSessionChangeTapped = new Command(SessionChangeTapped);

                    CmdCheckboxTapped = new Command(BusinessHoursStatusTapped);
                }
                #endregion
                #region Call Interaction
                #region Call Forwarding QueueScreen

                if (AppConstants.AppConfiguration.ContainsKey("Call\nForwarding"))
                {
                    // FirstTimeComing is set before CallFowardingDropDownDetails runs, so that
                    // method sees the first-visit state.
                    FirstTimeComing = true;
                    CallFowardingDropDownDetails();//Drop down initialization//Main method to initialize values
                    CmdChallengeCallerORNot = new Command(ChallengeCallerORNot);
                    CmdCallStraightORNot = new Command(CallStraightORNot);
                    CmdCallerORBravetoChecked = new Command(CallerORBravetoChecked);

                    // Announcement, Whisper and Caller get the same upload, keyboard, delete and
                    // player handlers as VoiceMail, selected by name. Only the number passed to
                    // UploadButtonTapped differs from voice to voice.
                    AnnouncementCmdUploadTapped = new Command(async () => { await UploadButtonTapped("Announcement", 8); });
                    AnnouncementCmdKeyboardTapped = new Command(async () => { await KeyboardButtonTapped("Announcement"); });
                    AnnouncementCmdDeleteTapped = new Command(async () => { await DeleteTapped("Announcement"); });

                    AnnouncementPlayPauseResumeCommand = new Command(async () => { await DoPlayPauseResume("Announcement"); });
                    AnnouncementDragStartedCommand = new Command(async () => { await DoDragStartedCommand("Announcement"); });
                    AnnouncementDragCompletedCommand = new Command(async () => { await DoDragCompletedCommand("Announcement"); });


                    WhisperPlayPauseResumeCommand = new Command(async () => { await DoPlayPauseResume("Whisper"); });
                    WhisperDragStartedCommand = new Command(async () => { await DoDragStartedCommand("Whisper"); });
                    WhisperDragCompletedCommand = new Command(async () => { await DoDragCompletedCommand("Whisper"); });
                    WhisperCmdUploadTapped = new Command(async () => { await UploadButtonTapped("Whisper",0); });
                    WhisperCmdKeyboardTapped = new Command(async () => { await KeyboardButtonTapped("Whisper"); });
                    WhisperCmdDeleteTapped = new Command(async () => { await DeleteTapped("Whisper"); });
                    
                    

                    CallerPlayPauseResumeCommand = new Command(async () => { await DoPlayPauseResume("Caller"); });
                    CallerDragStartedCommand = new Command(async () => { await DoDragStartedCommand("Caller"); });
                    CallerDragCompletedCommand = new Command(async () => { await DoDragCompletedCommand("Caller"); });
                    CallerCmdUploadTapped = new Command(async () => { await UploadButtonTapped("Caller",7); });
                    CallerCmdKeyboardTapped = new Command(async () => { await KeyboardButtonTapped("Caller"); });
                    CallerCmdDeleteTapped = new Command(async () => { await DeleteTapped("Caller"); });
                    CmdDragListDeleteTapped = new Command(DrageListDeleteTapped);
                    CmdCallForwardPopup = new Command(CallForwardPopupTapped);
                    CmdForwardingNumberEditTapped = new Command(EditNumberTapped);

                    CmdForwardCallTo = new Command(ForwardCallTo);
                    OnDragEnded = new Command(DragEnded);
                }

                #endregion
                
                #endregion

                #region When i Recevie a Text Message Section

                if (AppConstants.AppConfiguration.ContainsKey("Text\nMessaging"))
                {
                    ///When i recive a message section viewmodel

                    CmdWhenIReceive = new Command(WhenIReceive);
                    CmdSaveTxtBlockAllTxt = new Command(SaveTxtBlockAllTxt);
                }
                
                #endregion

                #region Blocked Callers Section

                if (AppConstants.AppConfiguration.ContainsKey("Blocked\nCallers"))
                {
                    // Each blocked-caller column gets half of 84 percent of the screen measure.
                    // For example, if PercentageWithScreen(84) returns 336, each column is 168.
                    BlkClrItemsColumnWidth = new GridLength(App.PercentageWithScreen(84) / 2);
                    CmdDeleteBlocked = new Command(DeleteBlocked);

                    CmdEditBlocked = new Command(EditBlocked);
                    AddBlock = new Command(AddBlocked);
                    CmdBackTapped = new Command(BackButtonTapped);
                }
                #endregion

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        
        /// <summary>
        /// Fetches fresh details for the given number and stores them in the shared
        /// oAllConfigureDetails, whose setter notifies bindings. A null number skips the fetch. An
        /// API failure is logged by message only. In both cases the current details stay in place.
        /// </summary>
        public async Task RefreshAllConfigureDetails(string PublicNumber)
        {
            try
            {
                Logger.Trace("");
                if (PublicNumber != null)
                    oAllConfigureDetails = await App.Instance.BravetoAPI.GetConfigureDetails(PublicNumber);
            }
            catch (System.Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// Counts loop passes across every TimerStart call for the trace log and is never reset.
        /// </summary>
        int logCount = 1;
        /// <summary>
        /// Does nothing unless the list is hidden. isTimerHasToRun is a value parameter, so once
        /// the call starts the caller cannot stop the loop; only the loop itself clears the flag.
        /// The background task checks the file on every pass with no delay between passes. It keeps
        /// going until the file is gone or its path cannot be built.
        /// </summary>
        public async Task TimerStart(bool isTimerHasToRun,string VoiceName)
        {

            Logger.Trace("");
            MyTrace.WriteLine("Timer Is Elapased **************************", "TIMER");

            if (!isListVisible)
            {
                await Task.Run(() =>
                {
                    while (isTimerHasToRun)
                    {
                        Logger.Trace($" while {logCount} Time"); logCount += 1;

                        MyTrace.WriteLine("Timer Is Not Elapased NotListVisible **************************", "TIMER");
                        FileInfo fi;
                        try
                        {
                            // The path is AppDataDirectory, then VoiceDragDrop, then
                            // {VoiceName}_Voice.wav. For the Whisper voice that is
                            // Whisper_Voice.wav.
                            fi = new FileInfo(System.IO.Path.Combine(FileSystem.AppDataDirectory, "VoiceDragDrop", $"{VoiceName}_Voice.wav"));
                            MyTrace.WriteLine($"fi exist on while looping and Flag is {isTimerHasToRun}", "File");
                        }
                        catch(System.Exception ex)
                        {
                            MyTrace.WriteLine($"fi not exist on while looping and Flag is {isTimerHasToRun}  Exception {ex.Message}", "File");
                            // If the path cannot be built, watching ends the same way as when the
                            // file is missing.
                            isTimerHasToRun = false;
                            break;
                        }

                        // As long as the file exists, the loop goes on to the next pass.
                        if (fi.Exists && fi.Name.EndsWith(".wav") )
                        {
                            MyTrace.WriteLine($"@@@@@@@@@@@@@fi exist on while looping and Flag is {isTimerHasToRun}@@@@@@@@@@@", "File");
  
                        }
                        else
                        {
                            MyTrace.WriteLine($"@@@@@@@@@@@@@fi not exist on while looping and Flag is {isTimerHasToRun}@@@@@@@@@@@", "File");
                            isTimerHasToRun = false;
                            break;
                        }
                    }

                });

                // Both exits from the loop clear the flag, so after the task finishes this branch
                // is taken. It writes the field rather than IsListVisible, so no PropertyChanged
                // is raised here.
                if (isTimerHasToRun == false)
                {
                    isListVisible = true; 
                }
            }

            MyTrace.WriteLine("Timer Is Elapased After **************************", "TIMER");

        }
    }
}
