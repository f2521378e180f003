/*
 * Holds the bindable state of a configuration page: public numbers and their nicknames, voicemail
 * greeting playback and recording, and flags for forwarding, fax, business hours, announcements,
 * dashboard, email and SMS options. Most public properties wrap a private field, and most setters
 * follow one pattern: compare the incoming value with the stored one, return early when they
 * match, store it, then raise PropertyChanged so bound views re-read it. The early return also
 * stops a two-way binding from echoing the same value back as a new change. The class is partial,
 * so every field declared here is shared state for all parts of the class. Because the instance
 * field oHttpClient shares its name with a member brought in by the using static directive, an
 * unqualified oHttpClient inside this class resolves to the instance field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows.Input;
using Plugin.AudioRecorder;
using Plugin.SimpleAudioPlayer;
using CalbeVio.Behaviours;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using Xamarin.Forms;
using FileResult = Xamarin.Essentials.FileResult;

namespace CalbeVio.ViewModels
{
    public partial class ConfigurePageViewModel : BindableObject
    {
        #region Varibles

        /// <summary>
        /// Has no initializer, so it is null until something assigns it.
        /// </summary>
        INavigation Navigation;
        /// <summary>
        /// GetCurrentClassLogger names the logger after the enclosing class, and because the field
        /// is static readonly, every instance of this view model writes through that one logger.
        /// </summary>
        static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Its own client for the greeting files; the shared BravetoAPI.oHttpClient carries the API's base address and headers.
        /// </summary>
        System.Net.Http.HttpClient oHttpClient;
        /// <summary>
        /// Plain fields with no change notification, so assigning them updates no bound view.
        /// </summary>
        string MyPublicNumber;
        ConfigureDetails oConfigureDetailsResponse;
        /// <summary>
        /// A public field rather than a property: bindings can't observe it, and setting it raises
        /// no notification. It starts false.
        /// </summary>
        public bool IsTapped = false;

        /// <summary>
        /// FileResult here is the alias at the top of the file, which pins the name to the
        /// Xamarin.Essentials picked-file type.
        /// </summary>
        FileResult pickResult;
        /// <summary>
        /// Held as a field, so the stream outlives the method that opens it and stays open until it
        /// is disposed.
        /// </summary>
        FileStream fileStream;
        string uploadingFileName;

        /// <summary>
        /// Public flags held as plain fields: they start false and raise no notification when set.
        /// </summary>
        public bool BusinessHoursSettingChanged;
        public bool ConfigureSettingChanged;

        #endregion

        #region Commands

        /// <summary>
        /// Command properties wrap a field so a command can be swapped at runtime and bindings told
        /// of the swap. The field starts null.
        /// </summary>
        Command cmdSelectPage;

        public Command CmdSelectPage
        {
            get { return cmdSelectPage; }
            set
            {
                // The static Equals(a, b) is true for the same instance or for two nulls,
                // otherwise it defers to a.Equals(b). Reassigning the command already held
                // therefore raises nothing.
                if (Equals(cmdSelectPage, value))
                    return;
                cmdSelectPage = value;
                // The property name is passed as a string literal, so renaming the property
                // without updating this text leaves bindings on the new name unnotified.
                OnPropertyChanged("CmdSelectPage");
            }
        }

        Command cmdBackTapped;

        public Command CmdBackTapped
        {
            get { return cmdBackTapped; }
            set
            {
                if (Equals(cmdBackTapped, value))
                    return;
                cmdBackTapped = value;
                OnPropertyChanged("CmdBackTapped");
            }
        }

        Command cmdPublicNumberPopUp;

        public Command CmdPublicNumberPopUp
        {
            get { return cmdPublicNumberPopUp; }
            set
            {
                if (Equals(cmdPublicNumberPopUp, value))
                    return;
                cmdPublicNumberPopUp = value;
                OnPropertyChanged("CmdPublicNumberPopUp");
            }
        }

        Command cmdInfoTapped;

        public Command CmdInfoTapped
        {
            get { return cmdInfoTapped; }
            set
            {
                if (Equals(cmdInfoTapped, value))
                    return;
                cmdInfoTapped = value;
                OnPropertyChanged("CmdInfoTapped");
            }
        }

        string formattedPublicNumber;

        public string FormattedPublicNumber
        {
            get { return formattedPublicNumber; }
            set
            {
                // Ordinal comparison matches code point by code point: "abc" over "abc" is
                // skipped, but "ABC" over "abc" counts as a change and notifies. Two nulls compare
                // equal, so clearing an already null value raises nothing.
                if (string.Equals(formattedPublicNumber, value, StringComparison.Ordinal))
                    return;
                formattedPublicNumber = value;
                OnPropertyChanged("FormattedPublicNumber");
            }
        }

        string activeSelectedPublicNumber;

        public string ActiveSelectedPublicNumber
        {
            get { return activeSelectedPublicNumber; }
            set
            {
                if (string.Equals(activeSelectedPublicNumber, value, StringComparison.Ordinal))
                    return;
                activeSelectedPublicNumber = value;
                OnPropertyChanged("ActiveSelectedPublicNumber");
            }
        }

        string title;

        public string Title
        {
            get { return title; }
            set
            {
                if (string.Equals(title, value, StringComparison.Ordinal))
                    return;
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Integer row value, compared exactly; setting the same number again raises nothing.
        /// </summary>
        int publicNumberRowValue;

        public int PublicNumberRowValue
        {
            get { return publicNumberRowValue; }
            set
            {
                if (publicNumberRowValue == value)
                    return;
                publicNumberRowValue = value;
                OnPropertyChanged("PublicNumberRowValue");
            }
        }

        List<VirtualNumberWithDetail> tempActiveListPublicNumbers;

        public List<VirtualNumberWithDetail> TempActivePublicNumbersList
        {
            get { return tempActiveListPublicNumbers; }
            set
            {
                // The check goes through the property getter, which returns the same field.
                // List<T> has no value equality, so only the same instance is skipped: a new list
                // with identical items still notifies. Adding to the current list in place raises
                // nothing, because List<T> has no change events.
                if (Equals(TempActivePublicNumbersList, value))
                    return;
                tempActiveListPublicNumbers = value;
                OnPropertyChanged("TempActivePublicNumbersList");
            }
        }

        ObservableCollection<VirtualNumberWithDetail> activeListPublicNumbers;

        /// <summary>
        /// Private, so only this class can get or set it. Because it wraps an ObservableCollection,
        /// in-place adds and removes reach listeners through CollectionChanged. This setter matters
        /// only when the whole collection is swapped.
        /// </summary>
        ObservableCollection<VirtualNumberWithDetail> ConfigActivePublicNumbersList
        {
            get { return activeListPublicNumbers; }
            set
            {
                if (Equals(ConfigActivePublicNumbersList, value))
                    return;
                activeListPublicNumbers = value;
                OnPropertyChanged("ConfigActivePublicNumbersList");
            }
        }

        public ObservableCollection<PageDetail> LstPage
        {
            get { return lstpage; }
            set
            {
                if (Equals(LstPage, value))
                    return;
                lstpage = value;
                // The change is raised under both the field's name and the property's name, so a
                // handler listening for either string sees it.
                OnPropertyChanged("lstpage");
                OnPropertyChanged("LstPage");
            }
        }

        string nickName;

        public string NickName
        {
            get { return nickName; }
            set
            {
                if (string.Equals(nickName, value, StringComparison.Ordinal))
                    return;
                nickName = value;
                OnPropertyChanged("NickName");
            }
        }

        bool removeNumberVisible;

        public bool RemoveNumberVisible
        {
            get { return removeNumberVisible; }
            set
            {
                if (removeNumberVisible == value)
                    return;
                removeNumberVisible = value;
                OnPropertyChanged("RemoveNumberVisible");
            }
        }

        string publicNumber;

        public string PublicNumber
        {
            get { return publicNumber; }
            set
            {
                if (string.Equals(publicNumber, value, StringComparison.Ordinal))
                    return;
                publicNumber = value;
                OnPropertyChanged("PublicNumber");
            }
        }

        /// <summary>
        /// A separate field from nickName, so setting one never changes the other.
        /// </summary>
        string newNickName;

        public string NewNickName
        {
            get { return newNickName; }
            set
            {
                if (string.Equals(newNickName, value, StringComparison.Ordinal))
                    return;
                newNickName = value;
                OnPropertyChanged("NewNickName");
            }
        }

        /// <summary>
        /// Toggling it to the value it already has raises nothing, so repeated "busy" sets from
        /// overlapping work don't re-notify.
        /// </summary>
        bool isIndicatorActive;

        public bool IsIndicatorActive
        {
            get { return isIndicatorActive; }
            set
            {
                if (isIndicatorActive == value)
                    return;
                isIndicatorActive = value;
                OnPropertyChanged("IsIndicatorActive");
            }
        }

        bool saveVisible;

        public bool SaveVisible
        {
            get { return saveVisible; }
            set
            {
                if (saveVisible == value)
                    return;
                saveVisible = value;
                OnPropertyChanged("SaveVisible");
            }
        }

        Command cmdEdit;

        public Command CmdEdit
        {
            get { return cmdEdit; }
            set
            {
                if (Equals(cmdEdit, value))
                    return;
                cmdEdit = value;
                OnPropertyChanged("CmdEdit");
            }
        }

        Command cmdSave;

        public Command CmdSave
        {
            get { return cmdSave; }
            set
            {
                if (Equals(cmdSave, value))
                    return;
                cmdSave = value;
                OnPropertyChanged("CmdSave");
            }
        }

        Command cmdCancel;

        public Command CmdCancel
        {
            get { return cmdCancel; }
            set
            {
                if (Equals(cmdCancel, value))
                    return;
                cmdCancel = value;
                OnPropertyChanged("CmdCancel");
            }
        }

        Command cmdDelete;

        public Command CmdDelete
        {
            get { return cmdDelete; }
            set
            {
                if (Equals(cmdDelete, value))
                    return;
                cmdDelete = value;
                OnPropertyChanged("CmdDelete");
            }
        }

        public ObservableCollection<VoiceMailRing> LstVoiceMailRing
        {
            get { return lstVoiceMailRing; }
            set
            {
                // Unlike the other setters, this one has no early return. The field is replaced
                // only for a different instance, but the notification below fires on every set, so
                // assigning the same collection again still makes bound views re-read it after
                // in-place edits.
                if (!ReferenceEquals(lstVoiceMailRing, value))
                {
                    lstVoiceMailRing = value;
                }

                OnPropertyChanged("LstVoiceMailRing");
            }
        }

        bool isRecordViewOpen;

        public bool IsRecordViewOpen
        {
            get { return isRecordViewOpen; }
            set
            {
                if (isRecordViewOpen == value)
                    return;
                isRecordViewOpen = value;
                OnPropertyChanged("IsRecordViewOpen");
            }
        }

        bool isOtherSettingsViewOpen;

        public bool IsOtherSettingsViewOpen
        {
            get { return isOtherSettingsViewOpen; }
            set
            {
                if (isOtherSettingsViewOpen == value)
                    return;
                isOtherSettingsViewOpen = value;
                OnPropertyChanged("IsOtherSettingsViewOpen");
            }
        }

        bool checkVoiceTranscribe;

        public bool CheckVoiceTranscribe
        {
            get => checkVoiceTranscribe;
            set
            {
                if (checkVoiceTranscribe == value)
                    return;
                checkVoiceTranscribe = value;
                OnPropertyChanged("CheckVoiceTranscribe");
            }
        }

        string voiceMailPin;
        public string VoiceMailPin
        {
            get => voiceMailPin;
            set
            {
                // An ordinal string check, so "0123" and "123" are different values and the second
                // set notifies. The PIN is kept as text, so leading zeros survive.
                if (string.Equals(voiceMailPin, value, StringComparison.Ordinal))
                    return;
                voiceMailPin = value;                                
                OnPropertyChanged("VoiceMailPin");
            }
        }

        string voiceMailText;
        public string VoiceMailText
        {
            get => voiceMailText;
            set
            {
                if (string.Equals(voiceMailText, value, StringComparison.Ordinal))
                    return;
                voiceMailText = value;
                OnPropertyChanged("VoiceMailText");
            }
        }

        bool isFromVoiceMailExist;

        public bool IsFromVoiceMailExist
        {
            get => isFromVoiceMailExist;
            set
            {
                if (isFromVoiceMailExist == value)
                    return;
                isFromVoiceMailExist = value;
                OnPropertyChanged("IsFromVoiceMailExist");
                // Raised under both the capitalized and the lower-case name, so listeners on
                // either string are told of the change.
                OnPropertyChanged("isFromVoiceMailExist");
            }
        }

        /// <summary>
        /// Wraps isRecorded, which is declared further down at the end of the recorder region
        /// rather than beside this property.
        /// </summary>
        public bool IsRecorded
        {
            get => isRecorded;
            set
            {
                if (isRecorded == value)
                    return;
                isRecorded = value;
                OnPropertyChanged("IsRecorded");
            }
        }

        public bool VoiceIsEnabled
        {
            get => voiceIsEnabled;
            set
            {
                if (voiceIsEnabled == value)
                    return;
                voiceIsEnabled = value;
                OnPropertyChanged("VoiceIsEnabled");
            }

        }

        bool saveEnabled;

        public bool SaveEnabled
        {
            get => saveEnabled;
            set
            {
                if (saveEnabled == value)
                    return;
                saveEnabled = value;
                OnPropertyChanged("SaveEnabled");
            }
        }

        #endregion

        #region Commands Voicemail player

        /// <summary>
        /// The recorder, its output path and the interface-typed recorder are fields, so recording
        /// state survives between the start, stop and back commands.
        /// </summary>
        AudioRecorderService recorder;
        string recorderPath;
        public IAudioRecorder oAudioRecorder;
        /// <summary>
        /// Plain integer fields: they start at 0 and raise no notification when changed.
        /// </summary>
        int seconds;
        int minutes;
        /// <summary>
        /// Public fields, not properties: code outside the class can read and write them, and no
        /// binding is told when they change.
        /// </summary>
        public bool isTimerRunning = false;
        /// <summary>
        /// Static, so every instance of this view model reads and overwrites the same value, and it
        /// outlives any single page.
        /// </summary>
        public static string selectedFile;
        public bool tempIsPaused = false;
        public string storedPin;
        /// <summary>
        /// Public timer fields, so code outside this class can also start, change or dispose them.
        /// A timer kept here lives as long as the view model holds it.
        /// </summary>
        public Timer voiceMailtmrAudioPositionTimer;
        public Timer recTimer;

        /// <summary>
        /// Kept as fields, so the player and the response it plays from persist between the play,
        /// pause, resume and seek commands.
        /// </summary>
        public ISimpleAudioPlayer oURLPlayerVoiceMail;
        public VoiceMailResponse voiceMailResponse;

        public bool IsPaused
        {
            get => isPaused;
            set
            {
                if (isPaused == value)
                    return;
                isPaused = value;
                OnPropertyChanged("IsPaused");
            }
        }

        /// <summary>
        /// Ordinal comparison, so only an exact text change notifies the bound label.
        /// </summary>
        public string StrSaveDelete
        {
            get => strSaveDelete;
            set
            {
                if (string.Equals(strSaveDelete, value, StringComparison.Ordinal))
                    return;
                strSaveDelete = value;
                OnPropertyChanged("StrSaveDelete");
            }
        }

        public string DurationDisplay
        {
            get
            {
                return durationDisplay;
            }
            set
            {
                if (string.Equals(durationDisplay, value, StringComparison.Ordinal))
                    return;
                durationDisplay = value;
                OnPropertyChanged("DurationDisplay");
            }
        }

        public string PositionDisplay
        {
            get
            {
                return positionDisplay;
            }
            set
            {
                if (string.Equals(positionDisplay, value, StringComparison.Ordinal))
                    return;
                positionDisplay = value;
                OnPropertyChanged("PositionDisplay");
            }
        }

        double duration;
        /// <summary>
        /// Length of the loaded greeting in seconds; the player's slider reads it as its Maximum, which must stay
        /// above its Minimum (0), so it reads 1 while no greeting is loaded.
        /// </summary>
        public double Duration
        {
            get => Math.Max(duration, 1);
            set
            {
                // The check compares the raw stored value, not the clamped one. After a set of 0.4
                // the getter reads 1, yet a later set of 1 still counts as a change and notifies,
                // because the raw value was 0.4.
                if (duration == value)
                    return;
                duration = value;
                OnPropertyChanged("Duration");
            }
        }

        double currentPosition;
        public double CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                // Exact double comparison: 12.0 over 12.0 is skipped, but any tiny difference,
                // such as 12.0000001, notifies.
                if (currentPosition == value)
                    return;
                currentPosition = value;
                // This writes PositionDisplay's backing field directly instead of going through
                // its setter, so the display notification is raised explicitly below. The format
                // keeps only minutes and seconds: 75.6 seconds shows "01:15", and 3725 seconds
                // shows "02:05" because the hour part is dropped.
                positionDisplay = TimeSpan.FromSeconds(currentPosition).ToString(@"mm\:ss");
                OnPropertyChanged("CurrentPosition");
                OnPropertyChanged("PositionDisplay");
            }
        }

        bool isDragging;
        public bool IsDragging
        {
            get { return isDragging; }
            set
            {
                if (isDragging == value)
                    return;
                isDragging = value;
                OnPropertyChanged("IsDragging");
            }
        }

        /// <summary>
        /// Get-only auto-properties, so they can be assigned only in a constructor or initializer
        /// and raise no change notification. Bindings read them once.
        /// </summary>
        public ICommand PlayPauseResumeCommand { get; }
        public ICommand DragCompletedCommand { get; }
        public ICommand DragStartedCommand { get; }

        public string WarningText
        {
            get { return warningText; }
            set
            {
                if (string.Equals(warningText, value, StringComparison.Ordinal))
                    return;
                warningText = value;
                OnPropertyChanged("WarningText");
            }
        }

        Color frameBorderColor;
        public Color FrameBorderColor
        {
            get { return frameBorderColor; }
            set
            {
                // Compared with Color's equality operator, so a newly built color with the same
                // components counts as unchanged and raises nothing.
                if (frameBorderColor == value)
                    return;
                frameBorderColor = value;
                OnPropertyChanged("FrameBorderColor");
            }
        }

        Color frameBackgroundColor;
        public Color FrameBackgroundColor
        {
            get { return frameBackgroundColor; }
            set
            {
                if (frameBackgroundColor == value)
                    return;
                frameBackgroundColor = value;
                OnPropertyChanged("FrameBackgroundColor");
            }
        }

        Color warningTextColor;
        public Color WarningTextColor
        {
            get { return warningTextColor; }
            set
            {
                if (warningTextColor == value)
                    return;
                warningTextColor = value;
                OnPropertyChanged("WarningTextColor");
            }
        }

        public GridLength GridRowSpacing
        {
            get { return gridRowSpacing; }
            set
            {
                // GridLength is a struct, and the default comparer uses its own equality, so a new
                // GridLength with the same size and unit counts as unchanged.
                if (EqualityComparer<GridLength>.Default.Equals(gridRowSpacing, value))
                    return;
                gridRowSpacing = value;
                OnPropertyChanged("GridRowSpacing");
            }
        }

        bool isWarning;
        public bool IsWarning
        {
            get { return isWarning; }
            set
            {
                if (isWarning == value)
                    return;
                isWarning = value;
                OnPropertyChanged("IsWarning");
            }
        }


        /// <summary>
        /// Wraps a field declared elsewhere in the class. Like the others, it notifies only when
        /// the flag actually flips.
        /// </summary>
        public bool IsVoiceMailEnabled
        {
            get => isVoiceMailEnabled;
            set
            {
                if (isVoiceMailEnabled == value)
                    return;
                isVoiceMailEnabled = value;
                OnPropertyChanged("IsVoiceMailEnabled");
            }
        }

        public string RecDurationDisplay
        {
            get
            {
                return recDurationDisplay;
            }
            set
            {
                if (string.Equals(recDurationDisplay, value, StringComparison.Ordinal))
                    return;
                recDurationDisplay = value;
                OnPropertyChanged("RecDurationDisplay");
            }
        }

        bool isRecorderView;
        public bool IsRecorderView
        {
            get { return isRecorderView; }
            set
            {
                if (isRecorderView == value)
                    return;
                isRecorderView = value;
                OnPropertyChanged("IsRecorderView");
            }
        }

        bool isRecording;
        public bool IsRecording
        {
            get { return isRecording; }
            set
            {
                if (isRecording == value)
                    return;
                isRecording = value;
                OnPropertyChanged("IsRecording");
            }
        }

        /// <summary>
        /// Backing field for IsRecorded above. It starts false.
        /// </summary>
        bool isRecorded;

        /// <summary>
        /// Each of these command properties only stores and announces the command. What a tap does
        /// depends on whatever Command instance is assigned.
        /// </summary>
        Command cmdUploadTapped;

        public Command CmdUploadTapped
        {
            get { return cmdUploadTapped; }
            set
            {
                if (Equals(cmdUploadTapped, value))
                    return;
                cmdUploadTapped = value;
                OnPropertyChanged("CmdUploadTapped");
            }
        }

        Command cmdCancelUploadTapped;
        public Command CmdCancelUploadTapped
        {
            get { return cmdCancelUploadTapped; }
            set
            {
                if (Equals(cmdCancelUploadTapped, value))
                    return;
                cmdCancelUploadTapped = value;
                OnPropertyChanged("CmdCancelUploadTapped");
            }
        }

        Command cmdKeyboardTapped;
        public Command CmdKeyboardTapped
        {
            get { return cmdKeyboardTapped; }
            set
            {
                if (Equals(cmdKeyboardTapped, value))
                    return;
                cmdKeyboardTapped = value;
                OnPropertyChanged("CmdKeyboardTapped");
            }
        }

        Command cmdRecordTapped;
        public Command CmdRecordTapped
        {
            get { return cmdRecordTapped; }
            set
            {
                if (Equals(cmdRecordTapped, value))
                    return;
                cmdRecordTapped = value;
                OnPropertyChanged("CmdRecordTapped");
            }
        }

        Command cmdStartStopRecordingTapped;
        public Command CmdStartStopRecordingTapped
        {
            get { return cmdStartStopRecordingTapped; }
            set
            {
                if (Equals(cmdStartStopRecordingTapped, value))
                    return;
                cmdStartStopRecordingTapped = value;
                OnPropertyChanged("CmdStartStopRecordingTapped");
            }
        }

        Command cmdRecordingBackTapped;
        public Command CmdRecordingBackTapped
        {
            get { return cmdRecordingBackTapped; }
            set
            {
                if (Equals(cmdRecordingBackTapped, value))
                    return;
                cmdRecordingBackTapped = value;
                OnPropertyChanged("CmdRecordingBackTapped");
            }
        }

        Command cmdDeleteTapped;
        public Command CmdDeleteTapped
        {
            get { return cmdDeleteTapped; }
            set
            {
                if (Equals(cmdDeleteTapped, value))
                    return;
                cmdDeleteTapped = value;
                OnPropertyChanged("CmdDeleteTapped");
            }
        }

        /// <summary>
        /// Same store-and-notify pattern. Assigning null clears the binding's command, and the
        /// notification tells the view.
        /// </summary>
        Command ringCountCommand;

        public Command RingCountCommand
        {
            get { return ringCountCommand; }
            set
            {
                if (Equals(ringCountCommand, value))
                    return;
                ringCountCommand = value;
                OnPropertyChanged("RingCountCommand");
            }
        }

        Command cmdSavePinTapped;
        public Command CmdSavePinTapped
        {
            get { return cmdSavePinTapped; }
            set
            {
                if (Equals(cmdSavePinTapped, value))
                    return;
                cmdSavePinTapped = value;
                OnPropertyChanged("CmdSavePinTapped");
            }
        }

        #endregion

        #region Variables for Forward call

        /// <summary>
        /// Backing state for the call-forwarding section. No properties wrap these fields here, so
        /// they raise nothing when changed, and the bools start false.
        /// </summary>
        Color callForwardingFrameBorderColor;
        Color callForwardingFrameBackgroundColor;
        Color callForwardingWarningTextColor;
        bool isForwardWarning;
        bool isAddNumberOpened;
        bool isCallerOptionOpened;
        bool isEnsureCallOpened;
        bool isWhisperMessageOpened;
        bool isChallengeCallerOpened;

        #endregion

        #region Commands

        /// <summary>
        /// Plain fields with no notification; the bool starts false and the numbers start at 0.
        /// </summary>
        bool entryEditable;
        GridLength emailListHeight;
        double emailGridHeight;
        double addEmailGridHeight;

        /// <summary>
        /// Sits beside EmailVM, but that property wraps the bool emailVM from the settings region,
        /// not this command field.
        /// </summary>
        Command cmdEmailVM;

        /// <summary>
        /// Its field emailVM is declared in the settings region further down. Setting the same bool
        /// again raises nothing.
        /// </summary>
        public bool EmailVM
        {
            get { return emailVM; }
            set
            {
                if (emailVM == value)
                    return;
                emailVM = value;
                OnPropertyChanged("EmailVM");
            }
        }


        /// <summary>
        /// MissedCallEmail reads and writes missedCallEmail from the settings region, not the
        /// command field on this line.
        /// </summary>
        Command cmdMissedCallEmail;

        public bool MissedCallEmail
        {
            get { return missedCallEmail; }
            set
            {
                if (missedCallEmail == value)
                    return;
                missedCallEmail = value;
                OnPropertyChanged("MissedCallEmail");
            }
        }

        /// <summary>
        /// AllCallEmail likewise wraps allCallEmail from the settings region, not this command
        /// field.
        /// </summary>
        Command cmdAllCallEmail;

        public bool AllCallEmail
        {
            get { return allCallEmail; }
            set
            {
                if (allCallEmail == value)
                    return;
                allCallEmail = value;
                OnPropertyChanged("AllCallEmail");
            }
        }

        /// <summary>
        /// Commands and flags held as bare fields: changing them notifies no binding, and the bools
        /// start false.
        /// </summary>
        Command cmdAnnouncementPinTapped;
        Command cmdTranscribeVoiceTapped;
        Command cmdTCSTapped;

        bool isCallRecordingEnabled;
        bool enableSwitchFrame;
        bool tcsAccepted;
        bool checkSendEmail;
        bool checkPlayerSystem;
        bool descriptionEnabled;

        #endregion

        #region Variables for Fax
        /// <summary>
        /// Fax section state mirrors the email fields above: separate command, editable flag, grid
        /// heights and switches, so the two sections change independently.
        /// </summary>
        Command cmdEmailFax;
        Command cmdAddEmailFax;
        Command cmdSaveEmailFax;
        bool faxEntryEditable;
        double faxEmailGridHeight;
        GridLength faxEmailListHeight;
        double faxAddEmailGridHeight;
        bool isFaxEnabled;
        bool checkFaxEmail;
        bool enableFaxSwitchFrame;
        #endregion

        #region Variables for Business Hour & Sessions
        Command cmdBusinessHours;
        Command cmdSession;
        Command bHStartTapped;
        Command bHEndTapped;
        Command cmdAllDays;
        Command cmdWeekDays;
        Command cmdWeekEnd;

        /// <summary>
        /// Public, so other code can reach the timer and the counter directly. The counter starts
        /// at 0 and has no notification.
        /// </summary>
        public Timer busineesHoursTimer;
        public int busineesHoursChanged = 0;
        private StoppableTimer stoppableTimer;

        /// <summary>
        /// Time strings held as plain fields; they start null.
        /// </summary>
        string startTime;
        string endTime;
        /// <summary>
        /// A public struct field with no initializer, so it starts as a zero-size absolute
        /// GridLength.
        /// </summary>
        public GridLength sessionColumnSpacing;


        public const int RequestTimeOutMax = 1200000;

        bool isBusinessHoursEnabled;
        bool sTSessionBool;

        /// <summary>
        /// Null until assigned, so code reading it before then must expect null.
        /// </summary>
        List<Treatment> treatments;

        /// <summary>
        /// Day-range flags start false and raise nothing when changed.
        /// </summary>
        bool allDaysEnabled;
        bool weekDaysEnabled;
        bool weekEndEnabled;
        #endregion

        #region variables for announcement

        bool announcementWarning;

        Command cmdAnnouncementRecordTapped;
        Command cmdWhisperRecordTapped;
        Command cmdCallerIdRecordTapped;

        bool announcementGrid;

        /// <summary>
        /// One player and one response per greeting kind, so announcement, whisper and caller-ID
        /// audio load and play independently of each other and of the voicemail player.
        /// </summary>
        public ISimpleAudioPlayer oURLPlayerAnnouncement;
        public ISimpleAudioPlayer oURLPlayerWhisper;
        public ISimpleAudioPlayer oURLPlayerCaller;

        public VoiceMailResponse announcementAudioResponse;
        public VoiceMailResponse whisperAudioResponse;
        public VoiceMailResponse callerAudioResponse;

        Command cmdSendTranscribedMessageEmailToggled;

        #endregion

        #region Variables for Forward Call

        /// <summary>
        /// Forwarding list flags start false, the height starts at 0 and the title starts null.
        /// None of them notify.
        /// </summary>
        bool allowDragDrop;
        bool isAddNumbersDisabled;

        Command cmdWhisperPinTapped;
        Command cmdCallerIdPinTapped;

        string forwardcallTitle;
        double callForwardingListViewHeight;
        bool dropDownVisible;

        #region Whisper Caller Id

        /// <summary>
        /// The announcement, whisper and caller-ID players each get the same set of state the
        /// voicemail player above uses: a position timer, a temporary paused flag, duration,
        /// position, a dragging flag, text, and play, drag-start and drag-complete commands.
        /// Keeping the sets separate lets each player track its own position.
        /// </summary>
        public Timer announcementtmrAudioPositionTimer;
        public bool tempAnnouncementIsPaused = false;
        double announcementduration;
        double announcementcurrentPosition;
        bool announcementIsDragging;
        string announcementvoiceMailText;

        Command announcementPlayPauseResumeCommand;
        Command announcementDragCompletedCommand;
        Command announcementDragStartedCommand;

        public Timer whispertmrAudioPositionTimer;
        public bool tempWhisperIsPaused = false;
        double whisperduration;
        double whispercurrentPosition;
        bool whisperisDragging;
        string whispervoiceMailText;

        Command whisperPlayPauseResumeCommand;
        Command whisperDragCompletedCommand;
        Command whisperDragStartedCommand;

        /// <summary>
        /// Existence flags for whisper and caller-ID audio, plus a delete-disabled flag for caller
        /// ID. They start false.
        /// </summary>
        bool whisperVoiceExist;

        public Timer callertmrAudioPositionTimer;
        public bool tempCallerIsPaused = false;
        double callerduration;
        double callercurrentPosition;
        bool callerisDragging;
        string callervoiceMailText;

        Command callerPlayPauseResumeCommand;
        Command callerDragCompletedCommand;
        Command callerDragStartedCommand;

        bool callerVoiceExist;
        bool callerDeleteDisabled;

        /// <summary>
        /// One delete command per greeting kind, stored without properties, so swapping one
        /// notifies no view.
        /// </summary>
        Command cmdAnnouncementCmdDelete;
        Command cmdWhisperDelete;
        Command cmdCallerIdDelete;

        #endregion

        #endregion

        #region Variables for Dashboard

        /// <summary>
        /// Dashboard flags and warning text as plain fields: the bools start false and the text
        /// starts null.
        /// </summary>
        bool checkShowAni;
        bool checkPresentation;
        bool isPutCallStraightThrough;
        bool checkChallengeCaller;
        bool toolTipOpened;
        string voicemailWarningText;

        #endregion

        #region variables for settings

        /// <summary>
        /// Settings flags. emailVM, missedCallEmail and allCallEmail back the EmailVM,
        /// MissedCallEmail and AllCallEmail properties earlier in the class, so setting those
        /// properties writes these fields.
        /// </summary>
        bool sendCallstoApp;
        bool isVoiceMailExist;
        bool emailVM;
        bool missedCallEmail;
        bool allCallEmail;
        #endregion

        #region variables for sms

        /// <summary>
        /// Starts false. As a plain field, it changes without telling any binding.
        /// </summary>
        bool firstTimeComing;

        /// <summary>
        /// Typed as ICommand rather than Command, unlike its neighbours, so it can hold any
        /// ICommand implementation.
        /// </summary>
        ICommand smsIsToggled;

        Command cmdSmsEnableCommand;

        Command cmdSmsToAppDashboard;
        Command cmdSmsToAppDashboardEmail;
        Command cmdSmsAutoReplyToggled;
        Command cmdSmsBlockTextsToggled;

        /// <summary>
        /// A public string kept apart from autoReplyText, so the two can hold different texts at
        /// once.
        /// </summary>
        public string storedAutoReply;

        bool smsToAppDashboard;
        bool smsToAppDashboardEmail;
        bool smsAutoReply;
        bool smsBlockTexts;
        string autoReplyText;
        bool saveTxtEnabled;

        Command cmdSaveAutoReply;
        Command cmdCancelAutoReply;
        Command cmdBlockList;
        Command cmdClearList;
        Command cmdRefresh;

        /// <summary>
        /// SMS list-view state: the refresh flag starts false and the column width starts as a
        /// zero-size absolute GridLength.
        /// </summary>
        bool _isRefreshing;
        GridLength blkClrItemsColumnWidth;
        /// <summary>
        /// A second ConfigureDetails field, separate from oConfigureDetailsResponse, so the two can
        /// hold different instances.
        /// </summary>
        ConfigureDetails configureDetails;
        #endregion
    }
}
