/*
 * Drives a call-history screen for one other party. It fetches activity from the API for the
 * public number of oactivityRecord, keeps only the rows for that party that match the selected tab
 * (in, out, missed, voicemail or blocked), and fills LstCalls for binding. Tab changes arrive
 * through OptionSelectionChangedCommand, which sets the filter flags, CallType and CallDirection,
 * stops playback and then calls RefreshData, so oactivityRecord must be set before any refresh.
 * Voicemail playback goes through App.Instance.AppAudio, and a System.Threading timer posts
 * position updates back to the main thread. Swipe, call, message, block and delete actions reach
 * into shared App.Instance pages and state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NLog;
using PhoneNumbers;
using Plugin.ContactService.Shared;
using Rg.Plugins.Popup.Extensions;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views;
using CalbeVio.Views.Popup;
using CalbeVio.Views.TextMessage;
using Xamarin.Forms;
using static CalbeVio.Helper.AppStates;

namespace CalbeVio.ViewModels
{
    public class CallsHistoryPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The record whose other party and public number drive every refresh: RefreshData reads
        /// its ani and publicNumber, and OtherParty and OtherPartyPhone derive from it. Clear sets
        /// it to null, so it must be assigned again before the next refresh.
        /// </summary>
        public activityRecord oactivityRecord;
        public RecentActivity oRecentActivity = new RecentActivity();
        private Contact ocontact;
        /// <summary>
        /// Filtered result of the latest fetch. The _Previous list keeps the prior result so
        /// RefreshData can compare masterIds position by position and skip rebuilding LstCalls when
        /// nothing changed; it starts empty, so the first non-empty fetch always counts as a
        /// change.
        /// </summary>
        private List<activityRecord> oActivityRecordsTemp;
        private List<activityRecord> oActivityRecordsTemp_Previous = new List<activityRecord>();
        /// <summary>
        /// Created disabled in the constructor (due time -1). PlayVM, ResumeVM and SeekVM start it
        /// at AudioPosInterval, and PauseVM and ClearPlayer stop it again with Change(-1, -1).
        /// </summary>
        public Timer tmrAudioPositionTimer;
        /// <summary>
        /// Tick period in milliseconds for the playback position: 100 on Android and 50 on every
        /// other platform.
        /// </summary>
        private readonly int AudioPosInterval = Device.RuntimePlatform == Device.Android ? 100 : 50;
        private string otherParty;
        private string otherPartyPhone;
        private string positionDisplay = "00:00";
        private string durationDisplay = "00:00";
        private string vmTitle = "";
        private double currentPosition;
        private double duration;
        private bool audioInProgress;
        private bool showMissedOnly;
        private bool showVoicemailOnly;
        private bool showOutgoingOnly;
        private bool showAllOnly = true;
        private bool showBlockedOnly;
        private bool isPaused;
        private bool isDragging;
        /// <summary>
        /// Sent to GetActivity on each refresh. The tab command sets these; CallDirection becomes
        /// "outbound" only for the Out tab.
        /// </summary>
        public string CallType = "all";
        public string CallDirection = "inbound";
        /// <summary>
        /// Dates, paging and sort arguments are passed unchanged to GetActivity and nothing below
        /// reassigns them, so each refresh asks for page 0 with up to 180 rows, sorted by startTime
        /// with order "1".
        /// </summary>
        private DateTime? StartDate = null;
        private DateTime? EndDate = null;
        private int PageIndex = 0;
        private int PageLength = 180;
        private int FirstRow = 0;
        /// <summary>
        /// Marked volatile so any thread reads the latest value. IsBusy is written both after
        /// awaits in RefreshData and inside callbacks posted to the main thread.
        /// </summary>
        private volatile bool busy;
        /// <summary>
        /// Recomputed on every refresh: the stripped ani of oactivityRecord for inbound tabs, and
        /// empty for the Out tab.
        /// </summary>
        private string ANI = "";
        private string SortField = "startTime";
        private string SortOrder = "1";
        public string emptyListView;
        public bool historyEmpty;
        private bool _isSwipeEnabled = true;
        private Command cmdDelete;
        private Command cmdMessageTapped;
        private Command cmdBlockTapped;
        public double deleteIconWidthHeight;
        public double callIconWidthHeight;
        public string callIconStatus;
        /// <summary>
        /// Index of the current tab. The tab command compares against it to ignore a tap on the tab
        /// that is already selected.
        /// </summary>
        private int lastselectedItemRibbonIndex;
        private INavigation navigation;
        private Command cmdCheck;
        private ObservableCollection<activityRecord> _lstAllCalls = new ObservableCollection<activityRecord>();
        private ObservableCollection<activityRecord> _lstCalls = new ObservableCollection<activityRecord>();
        private Command cmdCallTapped;
        public bool isCallerIDVisible;
        public double voicePlayerHeight;
        public GridLength lstRowTopBottomHeight;
        public GridLength lstRowDefinition;
        public double callerIDHeight;
        public string colorCallerID;
        public bool isVoicePlayerVisible;
        private IList _ribbonOptions;
        private ICommand _optionSelectionChangedCommand;
        private Command itemRecord;

        /// <summary>
        /// Like the other bindable properties in this class, the setter returns early on an equal
        /// value, so writing the same value raises no PropertyChanged.
        /// </summary>
        public string EmptyListView
        {
            get => emptyListView;
            set
            {
                if (string.Equals(emptyListView, value, StringComparison.Ordinal))
                    return;
                emptyListView = value;
                OnPropertyChanged("EmptyListView");
            }
        }

        public bool HistoryEmpty
        {
            get => historyEmpty;
            set
            {
                if (historyEmpty == value)
                    return;
                historyEmpty = value;
                OnPropertyChanged(nameof(HistoryEmpty));
            }
        }

        public Command CmdDelete
        {
            get => cmdDelete;
            private set
            {
                var isame = Equals(cmdDelete, value);
                if (isame)
                    return;
                cmdDelete = value;
                OnPropertyChanged(nameof(CmdDelete));
            }
        }

        public Command CmdMessageTapped
        {
            get => cmdMessageTapped;
            private set
            {
                var isame = Equals(cmdMessageTapped, value);
                if (isame)
                    return;
                cmdMessageTapped = value;
                OnPropertyChanged(nameof(CmdMessageTapped));
            }
        }

        public Command CmdBlockTapped
        {
            get => cmdBlockTapped;
            private set
            {
                var isame = Equals(cmdBlockTapped, value);
                if (isame)
                    return;
                cmdBlockTapped = value;
                OnPropertyChanged(nameof(CmdBlockTapped));
            }
        }

        public ICommand EditCommand { get; }

        public ICommand PauseResumeCommand { get; }
        public ICommand DragCompletedCommand { get; }
        public ICommand DragStartedCommand { get; }

        public double DeleteIconWidthHeight
        {
            get => deleteIconWidthHeight;
            set
            {
                if (deleteIconWidthHeight == value)
                    return;
                deleteIconWidthHeight = value;
                OnPropertyChanged("DeleteIconWidthHeight");
            }
        }

        public double CallIconWidthHeight
        {
            get => callIconWidthHeight;
            set
            {
                if (callIconWidthHeight == value)
                    return;
                callIconWidthHeight = value;
                OnPropertyChanged("CallIconWidthHeight");
            }
        }

        public string CallIconStatus
        {
            get => callIconStatus;
            set
            {
                if (string.Equals(callIconStatus, value, StringComparison.Ordinal))
                    return;
                callIconStatus = value;
                OnPropertyChanged("CallIconStatus");
            }
        }

        /// <summary>
        /// The getter builds a new Command on every read. The command sets IsBusy, then
        /// RefreshData(false) assigns IsBusy from its argument once its page and state guards pass,
        /// and IsBusy is set to false again after the await.
        /// </summary>
        public ICommand CmdRefreshData =>
            new Command(async () =>
            {
                IsBusy = true;
                await RefreshData(false);
                IsBusy = false;
            });

        public bool IsBusy
        {
            get => busy;
            set
            {
                if (busy == value)
                    return;
                busy = value;
                OnPropertyChanged(nameof(IsBusy));
                // Runs after the notification on every real change of the busy flag.
                RefreshCanExecutes();
            }
        }

        public bool IsSwipeEnabled
        {
            get => _isSwipeEnabled;
            set
            {
                if (_isSwipeEnabled == value)
                    return;
                _isSwipeEnabled = value;
                OnPropertyChanged(nameof(IsSwipeEnabled));
            }
        }

        public int LastselectedItemRibbonIndex
        {
            get => lastselectedItemRibbonIndex;
            set
            {
                var isame = lastselectedItemRibbonIndex == value;
                if (isame)
                    return;
                lastselectedItemRibbonIndex = value;
                OnPropertyChanged(nameof(LastselectedItemRibbonIndex));
            }
        }

        public INavigation Navigation
        {
            get => navigation;
            set
            {
                var isame = Equals(navigation, value);
                if (isame)
                    return;
                navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        public Command CmdCheck
        {
            get => cmdCheck;
            set
            {
                var isame = Equals(cmdCheck, value);
                if (isame)
                    return;
                cmdCheck = value;
                OnPropertyChanged(nameof(CmdCheck));
            }
        }

        public Command ItemRecord
        {
            get => itemRecord;
            set
            {
                var isame = Equals(itemRecord, value);
                if (isame)
                    return;
                itemRecord = value;
                OnPropertyChanged(nameof(ItemRecord));
            }
        }

        public bool IsCallerIDVisible
        {
            get => isCallerIDVisible;
            set
            {
                if (isCallerIDVisible == value)
                    return;
                isCallerIDVisible = value;
                OnPropertyChanged("IsCallerIDVisible");
            }
        }

        public double VoicePlayerHeight
        {
            get => voicePlayerHeight;
            set
            {
                if (voicePlayerHeight == value)
                    return;
                voicePlayerHeight = value;
                OnPropertyChanged("VoicePlayerHeight");
            }
        }

        public GridLength LstRowTopBottomHeight
        {
            get => lstRowTopBottomHeight;
            set
            {
                if (Equals(lstRowTopBottomHeight, value))
                    return;
                lstRowTopBottomHeight = value;
                OnPropertyChanged(nameof(LstRowTopBottomHeight));
            }
        }

        public GridLength LstRowDefinition
        {
            get => lstRowDefinition;
            set
            {
                if (Equals(lstRowDefinition, value))
                    return;
                lstRowDefinition = value;
                OnPropertyChanged(nameof(LstRowDefinition));
            }
        }

        public double CallerIDHeight
        {
            get => callerIDHeight;
            set
            {
                if (callerIDHeight == value)
                    return;
                callerIDHeight = value;
                OnPropertyChanged("CallerIDHeight");
            }
        }

        public string ColorCallerID
        {
            get => colorCallerID;
            set
            {
                if (string.Equals(colorCallerID, value, StringComparison.Ordinal))
                    return;
                colorCallerID = value;
                OnPropertyChanged("ColorCallerID");
            }
        }

        private string callerIdName;

        public string CallerIdName
        {
            get => callerIdName;
            set
            {
                if (string.Equals(callerIdName, value, StringComparison.Ordinal))
                    return;
                callerIdName = value;
                OnPropertyChanged(nameof(CallerIdName));
            }
        }

        private bool callerIDEditable;

        public bool CallerIDEditable
        {
            get => callerIDEditable;
            set
            {
                if (callerIDEditable == value)
                    return;
                callerIDEditable = value;
                OnPropertyChanged(nameof(CallerIDEditable));
            }
        }

        public Command CmdEdit { get; }

        public bool IsVoicePlayerVisible
        {
            get => isVoicePlayerVisible;
            set
            {
                if (isVoicePlayerVisible == value)
                    return;
                isVoicePlayerVisible = value;
                OnPropertyChanged("IsVoicePlayerVisible");
            }
        }

        public IList RibbonOptions
        {
            get => _ribbonOptions;
            set
            {
                if (Equals(_ribbonOptions, value))
                    return;
                _ribbonOptions = value;
                OnPropertyChanged(nameof(RibbonOptions));
            }
        }

        public ICommand OptionSelectionChangedCommand
        {
            get => _optionSelectionChangedCommand;
            set
            {
                var isame = Equals(_optionSelectionChangedCommand, value);
                if (isame)
                    return;
                _optionSelectionChangedCommand = value;
                OnPropertyChanged(nameof(OptionSelectionChangedCommand));
                // A change of the tab command also raises a change for LstAllCalls, so bindings on
                // that list re-read it.
                OnPropertyChanged(nameof(LstAllCalls));
            }
        }

        public ObservableCollection<activityRecord> LstAllCalls
        {
            get => _lstAllCalls;
            set
            {
                // Compares with reference semantics, so assigning a new collection with the same
                // items still notifies.
                if (Equals(LstAllCalls, value))
                    return;
                _lstAllCalls = value;
                OnPropertyChanged(nameof(LstAllCalls));
            }
        }

        public ObservableCollection<activityRecord> LstCalls
        {
            get => _lstCalls;
            set
            {
                if (Equals(LstCalls, value))
                    return;
                _lstCalls = value;
                OnPropertyChanged(nameof(LstCalls));
            }
        }

        public Command CmdCallTapped
        {
            get => cmdCallTapped;
            private set
            {
                var isame = Equals(cmdCallTapped, value);
                if (isame)
                    return;
                cmdCallTapped = value;
                OnPropertyChanged(nameof(CmdCallTapped));
            }
        }

        public int SelectedItemIndex
        {
            get => _selectedItemIndex;
            set
            {
                if (_selectedItemIndex == value)
                    return;
                _selectedItemIndex = value;
                OnPropertyChanged(nameof(SelectedItemIndex));
            }
        }

        private activityRecord _selectedRecord;

        /// <summary>
        /// Assigning a non-null record starts playback through PlayVM without awaiting it, before
        /// SelectedRecord's own PropertyChanged fires. Assigning null only clears the selection and
        /// leaves audio as it is.
        /// </summary>
        public activityRecord SelectedRecord
        {
            get => _selectedRecord;
            set
            {
                if (Equals(_selectedRecord, value))
                    return;
                _selectedRecord = value;
                if (_selectedRecord != null)
                    PlayVM(_selectedRecord);
                OnPropertyChanged(nameof(SelectedRecord));
            }
        }

        public Contact oContact
        {
            get => ocontact;
            set
            {
                if (ocontact == value)
                    return;
                ocontact = value;
                OnPropertyChanged("oContact");
                RefreshCanExecutes();
            }
        }

        private IView View
        {
            get => view;
            set
            {
                var isame = Equals(view, value);
                if (isame)
                    return;
                view = value;
                OnPropertyChanged(nameof(View));
            }
        }

        public ICommand PlayVMCommand { get; }

        /// <summary>
        /// Writes the positionDisplay field directly and raises both notifications. For example,
        /// 75.4 s gives "01:15"; the mm:ss format drops hours, so 3725 s shows "02:05".
        /// </summary>
        public double CurrentPosition
        {
            get => currentPosition;
            set
            {
                if (currentPosition == value)
                    return;
                currentPosition = value;
                positionDisplay = TimeSpan.FromSeconds(currentPosition).ToString(@"mm\:ss");
                OnPropertyChanged("CurrentPosition");
                OnPropertyChanged("PositionDisplay");
            }
        }

        public bool AudioInProgress
        {
            get => audioInProgress;
            set
            {
                if (audioInProgress == value)
                    return;
                audioInProgress = value;
                OnPropertyChanged("AudioInProgress");
            }
        }

        public string VMTitle
        {
            get => vmTitle;
            set
            {
                if (string.Equals(vmTitle, value, StringComparison.Ordinal))
                    return;
                vmTitle = value;
                OnPropertyChanged("VMTitle");
            }
        }

        public string PositionDisplay
        {
            get => positionDisplay;
            set
            {
                if (string.Equals(positionDisplay, value, StringComparison.Ordinal))
                    return;
                positionDisplay = value;
                OnPropertyChanged("PositionDisplay");
            }
        }

        public string DurationDisplay
        {
            get => durationDisplay;
            set
            {
                if (string.Equals(durationDisplay, value, StringComparison.Ordinal))
                    return;
                durationDisplay = value;
                OnPropertyChanged("DurationDisplay");
            }
        }

        public double Duration
        {
            get => duration;
            set
            {
                if (duration == value)
                    return;
                duration = value;
                OnPropertyChanged("Duration");
            }
        }

        /// <summary>
        /// Inbound records show the contact name and fall back to ani; all other directions fall
        /// back to destNumber. dir is lowercased without a null check, so the record needs a dir
        /// value.
        /// </summary>
        public string OtherParty
        {
            get
            {
                if (oactivityRecord == null)
                    return "";
                otherParty = oactivityRecord.dir.ToLower() == "inbound"
                    ? (oactivityRecord?.DisplayName ?? oactivityRecord?.ani)
                    : (oactivityRecord?.DisplayName ?? oactivityRecord?.destNumber);
                return otherParty;
            }
        }

        /// <summary>
        /// Raw number of the other party. RefreshData matches fetched rows against this exact
        /// string, so its formatting must match the API's ani and destNumber values.
        /// </summary>
        public string OtherPartyPhone
        {
            get
            {
                if (oactivityRecord == null)
                    return "";
                otherPartyPhone = oactivityRecord.dir.ToLower() == "inbound"
                    ? oactivityRecord?.ani
                    : oactivityRecord?.destNumber;
                return otherPartyPhone;
            }
        }

        /// <summary>
        /// These five filter flags are written together by SetFilter. RefreshData reads them to
        /// choose the header icon and which rows to keep.
        /// </summary>
        public bool ShowMissedOnly
        {
            get => showMissedOnly;
            set
            {
                if (showMissedOnly == value)
                    return;
                showMissedOnly = value;
                OnPropertyChanged("ShowMissedOnly");
            }
        }

        public bool ShowVoicemailOnly
        {
            get => showVoicemailOnly;
            set
            {
                if (showVoicemailOnly == value)
                    return;
                showVoicemailOnly = value;
                OnPropertyChanged("ShowVoicemailOnly");
            }
        }

        public bool ShowOutgoingOnly
        {
            get => showOutgoingOnly;
            set
            {
                if (showOutgoingOnly == value)
                    return;
                showOutgoingOnly = value;
                OnPropertyChanged("ShowOutgoingOnly");
            }
        }

        public bool ShowAllOnly
        {
            get => showAllOnly;
            set
            {
                if (showAllOnly == value)
                    return;
                showAllOnly = value;
                OnPropertyChanged("ShowAllOnly");
            }
        }

        public bool ShowBlockedOnly
        {
            get => showBlockedOnly;
            set
            {
                if (showBlockedOnly == value)
                    return;
                showBlockedOnly = value;
                OnPropertyChanged("ShowBlockedOnly");
            }
        }

        private bool hasDelete;

        public bool HasDelete
        {
            get => hasDelete;
            set
            {
                if (hasDelete == value)
                    return;
                hasDelete = value;
                OnPropertyChanged("HasDelete");
            }
        }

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

        public bool IsDragging
        {
            get => isDragging;
            set
            {
                if (isDragging == value)
                    return;
                isDragging = value;
                OnPropertyChanged("IsDragging");
            }
        }

        /// <summary>
        /// Bound by the Block grid. The tab command hides it only on the Out tab.
        /// </summary>
        public bool isBlockGridVisible;

        public bool IsBlockGridVisible
        {
            get => isBlockGridVisible;
            set
            {
                if (isBlockGridVisible == value)
                    return;
                isBlockGridVisible = value;
                OnPropertyChanged(nameof(IsBlockGridVisible));
            }
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private int _selectedItemIndex;
        private IView view;

        /// <summary>
        /// Order matters: commands and the disabled timer exist before HistoryItem wires up the tab
        /// command. Any exception is logged, which leaves the view model only partly set up.
        /// </summary>
        public CallsHistoryPageViewModel(INavigation navigation, IView View)
        {
            try
            {
                this.View = View;
                EmptyListView = "resource://CalbeVio.Resource.img_no_activity.svg";
                PlayVMCommand = new Command<activityRecord>(async x => { await PlayVM(x); });
                PauseResumeCommand = new Command(async () => { await DoPauseResumeCommand(); });
                CmdDelete = new Command<activityRecord>(async x => { await Delete(x); });
                EditCommand = new Command(async () => { await Edit(); });
                ItemRecord = new Command<activityRecord>(async x => { await PlayVM(x); });
                DragStartedCommand = new Command(async () => { await DoDragStartedCommand(); });
                DragCompletedCommand = new Command(async () => { await DoDragCompletedCommand(); });
        
                // Timer callbacks run on a pool thread, so each tick is posted to the main thread
                // before AudioProgressUpdate changes bound properties.
                tmrAudioPositionTimer = new Timer(x => { Device.BeginInvokeOnMainThread(async () => { await AudioProgressUpdate(); }); }, null, -1, -1);
                // Icon sizes and the top and bottom row height come from App.PercentageWithScreen
                // with 7, 8 and 1.
                DeleteIconWidthHeight = App.PercentageWithScreen(7);
                CallIconWidthHeight = App.PercentageWithScreen(8);
                var rowHeight = App.PercentageWithScreen(1);
                LstRowTopBottomHeight = new GridLength(rowHeight);
    
                Navigation = navigation;
               
                CmdCallTapped = new Command(CallTapped);
                CmdMessageTapped = new Command(MessageTapped);
                CmdBlockTapped = new Command(BlockTapped);
                CmdEdit = new Command(EditTapped);

                // Default to call history tab
                if (SelectedItemIndex <= 0) isCallerIDVisible = false; // Hide Caller ID
                CallerIDHeight = App.PercentageWithScreen(15);
                VoicePlayerHeight = App.PercentageWithScreen(15);
                // Star weights of the list row: 100 when both caller ID and player are visible,
                // 116 when only caller ID is visible, and 136 otherwise. Here caller ID is hidden,
                // so the row starts at 136*.
                LstRowDefinition = IsCallerIDVisible && IsVoicePlayerVisible
                    ? new GridLength(100, GridUnitType.Star)
                    : IsCallerIDVisible
                        ? new GridLength(116, GridUnitType.Star)
                        : new GridLength(136, GridUnitType.Star);

                HistoryItem();
                CmdCheck = new Command(CheckMethod);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// The command parameter is ignored. The handler only moves SelectedItemIndex to 3 and
        /// raises its change notification.
        /// </summary>
        private void CheckMethod(object obj)
        {
            try
            {
                SelectedItemIndex = 3;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

        }

        /// <summary>
        /// Sets the shared history-tab flag, builds the five tabs, creates the tab-switch command
        /// and subscribes to "tabItem" messages. Errors are logged instead of thrown.
        /// </summary>
        private void HistoryItem()
        {
            try
            {
                AppConstants.SubscribeHistoryTab = true;
                CreateTabList();
                OptionSelectionChangedCommand = new Command(async obj =>
                {
                    // The parameter goes through ToString and Convert.ToInt32, so both "2" and 2
                    // work; a non-numeric value throws.
                    var index = Convert.ToInt32(obj.ToString());
                    if (LastselectedItemRibbonIndex.Equals(index))
                        return;

                    // A single open swipe row is closed and forgotten before the list is replaced.
                    if (App.Instance.oCallsHistoryPage.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsHistoryPage.swipeViews[0].Close();
                        App.Instance.oCallsHistoryPage.swipeViews.Remove(App.Instance.oCallsHistoryPage.swipeViews[0]);
                    }

                    if (HasDelete)
                        HasDelete = false;

                    LastselectedItemRibbonIndex = index;
                    // Reading the tab at this index throws for an index outside the five tabs,
                    // before any filter changes.
                    _ = RibbonOptions[index];

                    string iconStatus;
                    string callType;
                    string callDirection = "inbound";
                    bool callerIdVisible = true;
                    // Mapping from tab index: 1 is Out (type "out", direction outbound, caller ID
                    // hidden), 2 is Missed ("miss", caller ID hidden), 3 is Voice ("vm"), 4 is
                    // Blocked ("blk"), and any other index, including 0, is In ("all").
                    switch (index)
                    {
                        case 1:
                            SetFilter(false, true, false, false, false);
                            iconStatus = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                            callType = "out";
                            callDirection = "outbound";
                            callerIdVisible = false;
                            break;
                        case 2:
                            SetFilter(false, false, true, false, false);
                            iconStatus = "resource://CalbeVio.Resource.ic_call_missed.svg";
                            callType = "miss";
                            callerIdVisible = false;
                            break;
                        case 3:
                            SetFilter(false, false, false, true, false);
                            iconStatus = "resource://CalbeVio.Resource.ic_call_phone.svg";
                            callType = "vm";
                            break;
                        case 4:
                            SetFilter(false, false, false, false, true);
                            iconStatus = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                            callType = "blk";
                            break;
                        default:
                            SetFilter(true, false, false, false, false);
                            iconStatus = "resource://CalbeVio.Resource.ic_call_in.svg";
                            callType = "all";
                            break;
                    }

                    IsBlockGridVisible = index != 1;
                    try
                    {
                        // Clearing has its own try, so a failure here is logged and the tab switch
                        // still continues.
                        LstCalls.Clear();
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                    CallIconStatus = iconStatus;
                    CallType = callType;
                    CallDirection = callDirection;
                    IsCallerIDVisible = callerIdVisible;
                    // Playback stops before the refresh, so a voicemail from the old tab does not
                    // keep playing over the new list; RefreshData(true) shows the busy state.
                    await StopVM();
                    await RefreshData(true);

                    // The layout is worked out again because caller ID visibility may have
                    // changed. For example, on the Out tab caller ID is hidden, so the row becomes
                    // 136*.
                    CallerIDHeight = App.PercentageWithScreen(15);
                    VoicePlayerHeight = App.PercentageWithScreen(15);
                    LstRowDefinition = IsCallerIDVisible && IsVoicePlayerVisible
                        ? new GridLength(100, GridUnitType.Star)
                        : IsCallerIDVisible
                            ? new GridLength(116, GridUnitType.Star)
                            : new GridLength(136, GridUnitType.Star);
                });
                // The Calls page's tab, when the page opens: its filter is already set, so no refresh here.
                MessagingCenter.Subscribe<TopTab>(this, "tabItem", tab =>
                {
                    // IndexOf returns -1 for a tab not in RibbonOptions. Caller ID is hidden for
                    // indexes 1 and 2, the same as in the tab switch.
                    LastselectedItemRibbonIndex = RibbonOptions.IndexOf(tab);
                    IsCallerIDVisible = LastselectedItemRibbonIndex != 1 && LastselectedItemRibbonIndex != 2;
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Each call in this class sets exactly one flag to true. RefreshData checks them in a
        /// fixed order, so if more than one were true, the first match would win.
        /// </summary>
        private void SetFilter(bool all, bool outgoing, bool missed, bool voicemail, bool blocked)
        {
            ShowMissedOnly = missed;
            ShowVoicemailOnly = voicemail;
            ShowOutgoingOnly = outgoing;
            ShowAllOnly = all;
            ShowBlockedOnly = blocked;
        }

        /// <summary>
        /// The list position is the index that the tab switch and the "tabItem" handler rely on: 0
        /// In, 1 Out, 2 Missed, 3 Voice, 4 Blocked. Each call assigns a new list, which raises
        /// RibbonOptions.
        /// </summary>
        public void CreateTabList()
        {
            var tabList = new List<TopTab>
            {
                new TopTab {Title = "In", Icon = "resource://CalbeVio.Resource.ic_tab_incoming_calls.svg", UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_incoming_unselect.svg"},
                new TopTab {Title = "Out", Icon = "resource://CalbeVio.Resource.ic_tab_outgoing_calls.svg", UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_outgoing_unselect.svg"},
                new TopTab {Title = "Missed", Icon = "resource://CalbeVio.Resource.ic_tab_missed_calls.svg", UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_missed_unselect.svg"},
                new TopTab {Title = "Voice", Icon = "resource://CalbeVio.Resource.ic_tab_voice.svg", UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_voice_unselect.svg"},
                new TopTab {Title = "Blocked", Icon = "resource://CalbeVio.Resource.ic_call_blocked.svg", UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_blocked_unselected.svg"},
            };
            RibbonOptions = tabList;
        }

        /// <summary>
        /// Opens the caller-ID entry popup for oactivityRecord. When the popup closes, CallerIdName
        /// takes the popup's TempCallerID if it is non-empty and otherwise keeps its value.
        /// </summary>
        private async void EditTapped(object obj)
        {
            try
            {
                var popup = new ConfirmationEntryPopup(Navigation, oactivityRecord, true);
                // The name saved (TempCallerID follows a successful save) shows here as SaveTapped of the other version did.
                popup.Disappearing += (s, e) => CallerIdName = string.IsNullOrEmpty(popup.oConfirmationEntryPopupViewModel.TempCallerID) ? CallerIdName : popup.oConfirmationEntryPopupViewModel.TempCallerID;
                await Navigation.PushPopupAsync(popup);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Pauses audio without awaiting it. If a swipe row was open, the tap only closes that row.
        /// The record comes from the app-wide calls-history view model, which need not be this
        /// instance.
        /// </summary>
        private async void MessageTapped(object obj)
        {
            NavigationPauseResumeCommand();
            if(AmendSwipe())
            {
                return;
            }
            activityRecord oActivityRecord = App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.oactivityRecord;

            Call oCall = new Call(CalbeVio.Helper.CallType.VoIP, Direction.Outbound);
            try
            {
                // When the active public number is the fixed aggregate literal, the user must pick
                // a number; a blank choice cancels the message, and the finally block still hides
                // the dialog.
                if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                {
                    var result = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);

                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        var publicNumber = App.Instance.BravetoAPI.GetPublicNumber(result);
                        oCall.PublicNumber = publicNumber;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    oCall.PublicNumber = App.Instance.AppStates.ActivePublicNumber;
                }

                // Outbound records message destNumber and all others message ani. The number is
                // then reduced to digits, '+', '#' and ','; for example "+1 (202) 555-0147"
                // becomes "+12025550147".
                oCall.OtherPartyNumber_Raw = oActivityRecord.dir?.ToLower() == "outbound"
                        ? oActivityRecord.destNumber
                        : oActivityRecord.ani;
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber_Raw.Where(c => Char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());
                oCall.OtherPartyNumber_Friendly = oActivityRecord.DisplayName;

                AppStates.Commands command = AppStates.Commands.RefreshRecentMessageActivity;
                // A recent-messages refresh is broadcast before the thread lookup.
                MessagingCenter.Send(App.Instance.AppStates, command.ToString());
                var oMessageNavView = (MessagePage)App.Instance.oMessageNavPage.RootPage;
                // An existing thread for this public and other-party number opens the chat page;
                // no thread opens a new-message page.
                var oThread = oMessageNavView.GetSMSMessageThread(oCall.PublicNumber, oCall.OtherPartyNumber);
                
                if (oThread != null)
                {
                    Utilities.ShowUserDialog("Loading...");
                  
                    App.Instance.oChatPage.Title = DeviceContacts
                                                       .GetContactFromPhoneNumber(oCall?.OtherPartyNumber_Raw)?.Name ??
                                                   oCall?.OtherPartyNumber_Raw ?? "";
              
                    await App.Instance.oChatPage.oChatPageViewModel.InitLoading(oThread, true);
               
                    // If the chat already has items, it is pushed at once and refreshed without
                    // awaiting, with LastMessageId reset to 0. Otherwise it is refreshed first and
                    // then pushed. In both paths Parent is cleared on the shared chat page before
                    // the push.
                    if (App.Instance.oChatPage.oChatPageViewModel.Items != null &&
                        App.Instance.oChatPage.oChatPageViewModel.Items.Count() > 0)
                    {
                        App.Instance.oChatPage.Parent = null;
                        await Navigation.PushAsync(App.Instance.oChatPage,AppSettings.Animations);
                        App.Instance.oChatPage.oChatPageViewModel.LastMessageId = 0;
                        App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
                        return;
                    }
                
                    await App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
           
                    App.Instance.oChatPage.Parent = null;
                    await Navigation.PushAsync(App.Instance.oChatPage,AppSettings.Animations);
                }
                else
                {
                    // With no thread, the new-message page gets the device contact when one
                    // matches the raw number, and the stripped number otherwise.
                    Contact ocontact;
                    (ocontact, _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oCall.OtherPartyNumber_Raw);

                    if (oActivityRecord != null && ocontact != null)
                        App.Instance.oNewMessagePage = new NewMessagePage(ocontact, null, null, oCall.PublicNumber);
                    else
                        App.Instance.oNewMessagePage = new NewMessagePage(null, oCall.OtherPartyNumber, null, oCall.PublicNumber);

                    await Navigation.PushAsync(App.Instance.oNewMessagePage,AppSettings.Animations);
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Targets destNumber for outbound records and ani otherwise, and opens the block popup in
        /// "Add" mode with the record's public number and masterId. It reads oactivityRecord with
        /// no try, so that record must be set.
        /// </summary>
        private async void BlockTapped(object obj)
        {
            var num = oactivityRecord.dir?.ToLower() == "outbound" ? oactivityRecord.destNumber : oactivityRecord.ani;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new BlockCallerPage(num, oactivityRecord.publicNumber, oactivityRecord.masterId, "Add"), true);
        }

        /// <summary>
        /// Returns true only when exactly one swipe row is tracked; that row is then closed and
        /// removed. Callers treat true as a tap spent on closing the row and do nothing else.
        /// </summary>
        public bool AmendSwipe()
        {
            bool result = false;
            try
            {
                if (App.Instance.oCallsHistoryPage.swipeViews.Count == 1)
                {
                    App.Instance.oCallsHistoryPage.swipeViews[0].Close();
                    App.Instance.oCallsHistoryPage.swipeViews.Remove(App.Instance.oCallsHistoryPage.swipeViews[0]);
                    result = true;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return result;
        }

        /// <summary>
        /// Pauses audio and returns early if the tap closed a swipe row. Otherwise it builds an
        /// outbound call to the other party, validates the number, asks for confirmation when
        /// required, and dials over TDM or VoIP.
        /// </summary>
        private async void CallTapped(object obj)
        {
            NavigationPauseResumeCommand();
            if(AmendSwipe())
            {
                return;
            }
            activityRecord oActivityRecord = App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.oactivityRecord;
            bool ValidNumber = false;
            Call oCall = new Call(CalbeVio.Helper.CallType.VoIP, Direction.Outbound);
            try
            {
                Logger.Info("");
                // Stops playback through the app-wide view model before dialing.
                await App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.StopVM();

                oCall.OtherPartyNumber_Raw = oActivityRecord.dir?.ToLower() == "outbound" ? oActivityRecord.destNumber : oActivityRecord.ani;
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber_Raw.Where(c => Char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray());
                oCall.OtherPartyNumber_Friendly = oActivityRecord.DisplayName;

                // "123#" is changed to "123", and "123" is the one number accepted below without
                // passing libphonenumber validation.
                if(oCall.OtherPartyNumber == "123#")
                {
                    oCall.OtherPartyNumber = "123";
                }
                try
                {
                    // Parses with the dialing-from region. A parse failure is logged and leaves
                    // ValidNumber false, which leads to the "Invalid OtherPartyNumber" alert
                    // unless the number is "123".
                    oCall.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber, AppSettings.DialingFromRegion);
                    ValidNumber = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall.OtherPartyNumber_PhoneNumber);

                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }

                if (ValidNumber || oCall.OtherPartyNumber == "123")
                {
                    // Country code 1 gets NATIONAL format, for example "(202) 555-0147", and other
                    // numbers use E164. For "123" the parsed value may be null, so CountryCode is
                    // not 1 and both fields become "123".
                    oCall.OtherPartyNumber_E164 = (oCall.OtherPartyNumber != "123") ? PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumberFormat.E164) : "123";
                    // For USA Numbers, just show as local, else show E164
                    oCall.OtherPartyNumber_Formatted =
                        oCall.OtherPartyNumber_PhoneNumber?.CountryCode == 1
                            ? PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumberFormat.NATIONAL)
                            : (oCall.OtherPartyNumber != "123") ? oCall.OtherPartyNumber_E164 : "123";

                    // Ask app user if calling for the choosen number is ok
                    var callAccept = !AppSettingsPageViewModel.voipDefault || !AppSettingsPageViewModel.callConfirmations;
                    if (!callAccept)
                    {
                        callAccept = await App.Instance.oMasterDetailedPage.DisplayAlert(oCall.OtherPartyNumber_Friendly, "", "Call", "Cancel");
                    }

                    if (callAccept)
                    {
                        // The caller's public number is taken from the record, not the active
                        // number. Its friendly name is the nickname when that is non-blank, and
                        // otherwise the digits.
                        oCall.PublicNumber = Utilities.StripNonNumeric(oActivityRecord.publicNumber, false);
                        oCall.PublicNumber_NickName = oActivityRecord.pnAlias;
                        oCall.PublicNumber_Friendly = string.IsNullOrWhiteSpace(oCall.PublicNumber_NickName) ? oCall.PublicNumber : oCall.PublicNumber_NickName;
                        oCall.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(oCall.PublicNumber, AppSettings.DialingFromRegion, PhoneNumberFormat.NATIONAL);

                        if (!AppSettings.VoIPEnabled && !AppSettings.TDMEnabled)
                        {
                            await App.Instance.oMasterDetailedPage.DisplayAlert("", "VoIP nor TDM are enabled. Please enable one or the other.", "OK");
                            return;
                        }

                        // TDM is used when it is enabled and VoIP is either not the default or
                        // disabled. For example, with both enabled and VoIP as default, VoIP is
                        // used. If the needed permission is not granted, no call is placed and no
                        // message is shown.
                        if (AppSettings.TDMEnabled && (!AppSettingsPageViewModel.voipDefault || !AppSettings.VoIPEnabled))
                        {
                            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Phone);
                            if (DevicePermissions.oPermissionPhone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                await App.Instance.AppTDM.MakeCall(View as ContentPage, oCall);
                            }
                        }
                        else
                        {
                            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Microphone);
                            if (DevicePermissions.oPermissionMicrophone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                await App.Instance.AppVoIP.MakeCall(View as Page, oCall);
                            }
                        }
                    }
                }
                else
                {
                    await App.Instance.oMasterDetailedPage.DisplayAlert("Invalid OtherPartyNumber", "'" + oCall.OtherPartyNumber + "'", "OK");
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Must be called in pairs: true subscribes to three AppStates messages and false removes
        /// them. A refresh message runs RefreshData(false), and a public-number change or an
        /// unauthenticated state runs Clear.
        /// </summary>
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace("Enable: " + Enable);

                if (Enable)
                {
                    MessagingCenter.Subscribe<AppStates>(this, Commands.RefreshRecentActivity.ToString(), async x => await RefreshData(false));
                    MessagingCenter.Subscribe<AppStates>(this, StateChanges.ActivePublicNumberChanged.ToString(), async x => await Clear());
                    MessagingCenter.Subscribe<AppStates>(this, StateChanges.UnAuthenticated.ToString(), async x => await Clear());
                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, Commands.RefreshRecentActivity.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, StateChanges.ActivePublicNumberChanged.ToString());
                    MessagingCenter.Unsubscribe<AppStates>(this, StateChanges.UnAuthenticated.ToString());
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Fetches, filters and shows activity, but only while CallsHistory is the top page of the
        /// calls navigation stack. It also returns early when the app is neither initialized nor
        /// initializing, when it sleeps after initializing, or when there are no activity records
        /// yet. CallerName is filled by the compiler and used only for trace logging.
        /// </summary>
        public async Task RefreshData(bool ShowIsBusy = false, [CallerMemberName] string CallerName = "")
        {
            // Only get data if user is on History Page 
            if (App.Instance?.oCallsNavPage?.Navigation?.NavigationStack?.LastOrDefault() is CallsHistory)
            {
                if ((!App.Instance.AppStates.Initialized && !App.Instance.AppStates.Initializing) ||
                    (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized))
                {
                    Logger.Warn("Shouldn't get here!");
                    return;
                }
                if (oRecentActivity?.activityRecords == null)
                    return;
                Logger.Trace("CallerName: " + CallerName);
            }
            else
            {
                // In case user has visited other pages and this page was still refreshing
                return;
            }
            try
            {
                // The busy flag follows the argument here; every later path sets it back to false
                // except the null-response return.
                IsBusy = ShowIsBusy;
                //Updating the call status icon based on the selected option
                if (showAllOnly)
                    CallIconStatus = "resource://CalbeVio.Resource.ic_call_in.svg";
                else if (showMissedOnly)
                    CallIconStatus = "resource://CalbeVio.Resource.ic_call_missed.svg";
                else if (showVoicemailOnly)
                    CallIconStatus = "resource://CalbeVio.Resource.ic_call_phone.svg";
                else if (showOutgoingOnly)
                    CallIconStatus = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                else if (ShowBlockedOnly)
                    CallIconStatus = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                // The request uses the stripped public number of oactivityRecord, so a null
                // oactivityRecord throws here; the catch logs it and clears busy.
                oActivityRecordsTemp = new List<activityRecord>();
                ANI = CallDirection == "inbound" ? Utilities.StripNonNumeric(oactivityRecord.ani, true) : "";
                oRecentActivity = await App.Instance.BravetoAPI.GetActivity(Utilities.StripNonNumeric(oactivityRecord.publicNumber, true), StartDate, EndDate, PageIndex, PageLength, ANI, CallType, CallDirection, SortField, SortOrder, FirstRow);
                if (oRecentActivity == null)
                {
                    Logger.Debug("oRecentActivity is null");
                    return;
                }
                //API Call and Update into List
                foreach (activityRecord oActivityRecord in oRecentActivity.activityRecords)
                {
                    if (showMissedOnly)
                    {
                        if (oActivityRecord.ani == OtherPartyPhone && oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "missed")
                        {
                            (Contact ocontact, _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                            oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact?.Name)
                                ? oActivityRecord.ani
                                : ocontact.Name;
                            oActivityRecordsTemp?.Add(oActivityRecord);
                        }
                    }
                    else if (showVoicemailOnly)
                    {
                        if (oActivityRecord.ani == OtherPartyPhone && oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "vm")
                        {
                            (Contact ocontact, _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                            oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact?.Name)
                                ? oActivityRecord.ani
                                : ocontact.Name;
                            oActivityRecordsTemp?.Add(oActivityRecord);
                        }
                    }
                    else if (showOutgoingOnly)
                    {
                        if (oActivityRecord.destNumber == OtherPartyPhone && oActivityRecord.dir == "OUTBOUND" && !string.IsNullOrWhiteSpace(oActivityRecord.destNumber))
                        {
                            (Contact ocontact, _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.destNumber);
                            oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact?.Name)
                                ? oActivityRecord.destNumber
                                : ocontact.Name;
                            // A destination of "123" always shows "123", even when a contact
                            // matches.
                            if (oActivityRecord.destNumber == "123") { oActivityRecord.DisplayName = "123"; }
                            oActivityRecordsTemp?.Add(oActivityRecord);
                        }
                    }
                    else if (showAllOnly)
                    {
                        if (oActivityRecord.ani == OtherPartyPhone && oActivityRecord.dir == "INBOUND" && !string.IsNullOrWhiteSpace(oActivityRecord.ani))
                        {
                            (Contact ocontact, _) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                            oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact?.Name) ? oActivityRecord.ani : ocontact.Name;
                            oActivityRecordsTemp?.Add(oActivityRecord);
                        }
                    }
                    else if (ShowBlockedOnly && oActivityRecord.ani == OtherPartyPhone && oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "blk")
                    {
                        (Contact ocontact,_) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                        oActivityRecord.DisplayName = String.IsNullOrWhiteSpace(ocontact?.Name) ? oActivityRecord.ani : ocontact.Name;
                        oActivityRecordsTemp?.Add(oActivityRecord);
                    }

                }

                
                // doUpdate stays true only when counts match and every masterId matches at the
                // same position. For example, previous [7, 5] and new [9, 7, 5] differ in count,
                // so the list is rebuilt. Any exception also forces a rebuild.
                bool doUpdate = true;
                try
                {
                    if (oActivityRecordsTemp?.Count == oActivityRecordsTemp_Previous.Count)
                    {
                        for (int i = 0; i < oActivityRecordsTemp.Count; i++)
                        {
                            if (oActivityRecordsTemp[i].masterId != oActivityRecordsTemp_Previous[i].masterId)
                            {
                                // New call found
                                doUpdate = false;
                                break;
                            }
                           
                        }

                    }
                    else
                    {
                        doUpdate = false;
                    }

                }
                catch (Exception)
                {
                    doUpdate = false;
                }
                // The new result becomes the baseline for the next comparison before the UI work
                // runs.
                oActivityRecordsTemp_Previous = oActivityRecordsTemp;
                // The closure captures this local, so a later refresh that reassigns the field
                // cannot change what this callback adds.
                var records = oActivityRecordsTemp;
                // The list is rebuilt when the data changed or when LstCalls is empty, which
                // covers the first fill after a tab switch cleared it.
                if (doUpdate == false || LstCalls.Count == 0)
                {
                    // List and icon changes run on the main thread, and this callback's finally
                    // clears busy. The else branch clears busy at once because nothing is posted.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            if (records != null && records.Count() > 0)
                            {
                                foreach (var record in records)
                                {
                                    // Order matters: an outbound "vm" row gets the voicemail icon.
                                    // A row whose dir is neither INBOUND nor OUTBOUND and whose
                                    // subType matches nothing keeps its current StatusImage.
                                    if (record.dir == "INBOUND" && record.subType == "missed")
                                        record.StatusImage = "resource://CalbeVio.Resource.ic_call_missed.svg";
                                    else if (record.subType == "vm")
                                        record.StatusImage = "resource://CalbeVio.Resource.ic_call_phone.svg";
                                    else if (record.subType == "blk")
                                        record.StatusImage = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                                    else if (record.dir == "INBOUND")
                                        record.StatusImage = "resource://CalbeVio.Resource.ic_call_in.svg";
                                    else if (record.dir == "OUTBOUND")
                                        record.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                                }
                            }
                            LstCalls.Clear();
                            records?.ForEach(LstCalls.Add);
                            if (LstCalls.Count() > 0 && LstCalls != null)
                            {
                                HistoryEmpty = false;
                            }
                            else
                            {
                                HistoryEmpty = true;
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
                }
                else
                {
                    IsBusy = false;
                }

            }
            catch (Exception e)
            {
                IsBusy = false;
                Logger.Error(e);
            }
            finally
            {
                Utilities.HideUserDialog();
            }
        }

        private void RefreshCanExecutes()
        {
        }

        /// <summary>
        /// Stops audio and resets fetch state. The empty baseline list makes the next non-empty
        /// fetch count as a change. The bound list and the view are cleared on the main thread.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                await StopVM();
                oRecentActivity = new RecentActivity();

                oactivityRecord = null;
                oActivityRecordsTemp = null;
                oActivityRecordsTemp_Previous = new List<activityRecord>();

                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        LstCalls.Clear();
                        View.Clear();
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Always ends with IsPaused true and audio paused. MessageTapped and CallTapped call it
        /// without awaiting.
        /// </summary>
        public async Task NavigationPauseResumeCommand()
        {
            try
            {
                IsPaused = true;
                if (IsPaused)
                {
                    await PauseVM();
                }
                else
                {
                    await PauseVM();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }


        /// <summary>
        /// Toggles pause: the first call pauses and the next call resumes with the position timer
        /// running again.
        /// </summary>
        public async Task DoPauseResumeCommand()
        {
            try
            {
                IsPaused = !IsPaused;
                if (IsPaused)
                {
                    await PauseVM();
                }
                else
                {
                    await ResumeVM();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Stopping the timer while dragging keeps AudioProgressUpdate from overwriting the slider
        /// position the user is moving.
        /// </summary>
        public async Task DoDragStartedCommand()
        {
            try
            {
                IsPaused = true;
                IsDragging = true;
                await PauseVM();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async Task DoDragCompletedCommand()
        {
            try
            {
                Logger.Trace("");

                IsDragging = false;
                // Both sides are rounded to one decimal and compared with a 0.1 s margin. For
                // example, with duration 30.04 (30.0) and position 29.9, 30.0 >= 30.0 stops
                // playback; at 29.8 the player seeks and resumes instead.
                if (Math.Round(currentPosition + .1, 1) >= Math.Round(duration, 1))
                {
                    await StopVM();
                }
                else
                {
                    await SeekVM(currentPosition);
                    await ResumeVM();
                }

                IsPaused = false;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Closes any open swipe row and toggles delete mode on or off.
        /// </summary>
        public async Task Edit()
        {
            try
            {
                AmendSwipe();
                HasDelete = !hasDelete;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// The transcription fields are set first and copied to LstCalls rows with the same
        /// masterId, because the passed record may be a different instance. Empty or "(empty)"
        /// hides the grid, and "{SUBMITTED}" shows a progress text. If a swipe row was open, the
        /// method stops after that. The parameter hides the field of the same name, so OtherParty
        /// still reads the field.
        /// </summary>
        public async Task PlayVM(activityRecord oactivityRecord)
        {
            if (!string.IsNullOrEmpty(oactivityRecord.transcription) && oactivityRecord.transcription != "(empty)")
            {
                oactivityRecord.TranscriptionGrid = true;
                if (oactivityRecord.transcription == "{SUBMITTED}")
                    oactivityRecord.TranscriptionUIText = "Transcription in Progress...";
                else
                    oactivityRecord.TranscriptionUIText = oactivityRecord.transcription;
            }
            else
                oactivityRecord.TranscriptionGrid = false;
            foreach (var j in LstCalls.Where(i => i.masterId == oactivityRecord.masterId))
            {
                j.TranscriptionGrid = oactivityRecord.TranscriptionGrid;
                j.TranscriptionUIText = oactivityRecord.TranscriptionUIText;
            }
            if(AmendSwipe())
            {
                return;
            }   
            HasDelete = false;
            try
            {
                Logger.Debug("");
                
                // Any earlier voicemail is stopped and the display reset before the new one
                // starts.
                await ClearPlayer();

                if (string.IsNullOrWhiteSpace(oactivityRecord.fileName))
                {
                    AudioInProgress = false;
                    return;
                }

                AudioInProgress = true;
                // If PlayURL fails, AudioInProgress goes back to false and the timer stays off; on
                // success the duration is read from the player and ticking starts.
                if (await App.Instance.AppAudio.PlayURL(oactivityRecord.fileName))
                {
                    VMTitle = oactivityRecord.startTime;
                    OnPropertyChanged(nameof(OtherParty));
                    OnPropertyChanged(nameof(OtherPartyPhone));
                    this.Duration = App.Instance.AppAudio.oURLPlayer.Duration;
                    DurationDisplay = TimeSpan.FromSeconds(duration).ToString(@"mm\:ss");
                    tmrAudioPositionTimer.Change(AudioPosInterval, AudioPosInterval);
                }
                else AudioInProgress = false;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// The timer stops before the player pauses, so no tick reads a position mid-pause.
        /// </summary>
        public async Task PauseVM()
        {
            try
            {
                tmrAudioPositionTimer.Change(-1, -1);
                App.Instance.AppAudio.PauseURL();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async Task ResumeVM()
        {
            try
            {
                tmrAudioPositionTimer.Change(AudioPosInterval, AudioPosInterval);
                App.Instance.AppAudio.ResumeURL();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Seeks first, then restarts ticking; the caller still has to resume the player.
        /// </summary>
        public async Task SeekVM(double Position)
        {
            try
            {
                App.Instance.AppAudio.SeekURL(Position);
                tmrAudioPositionTimer.Change(AudioPosInterval, AudioPosInterval);
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async Task StopVM()
        {
            try
            {
                await ClearPlayer();
                AudioInProgress = false;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Stops ticking and playback, then resets every display field. VMTitle becomes a single
        /// space, and IsPaused is cleared so the next play starts unpaused.
        /// </summary>
        public async Task ClearPlayer()
        {
            try
            {
                tmrAudioPositionTimer.Change(-1, -1);

                App.Instance.AppAudio.StopURL();

                VMTitle = " ";
                CurrentPosition = 0;
                Duration = 0;
                PositionDisplay = "00:00";
                DurationDisplay = "00:00";
                IsPaused = false;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Runs on the main thread at each tick. On Android and iOS it stops playback within 0.1 s
        /// of the end, as in the drag check; on other platforms it only updates the position.
        /// </summary>
        public async Task AudioProgressUpdate()
        {
            try
            {
                CurrentPosition = App.Instance.AppAudio.oURLPlayer.CurrentPosition;
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        if (Math.Round(currentPosition + .1, 1) >= Math.Round(duration, 1))
                        {
                            await StopVM();
                        }

                        break;
                    case Device.iOS:
                        if (Math.Round(currentPosition + .1, 1) >= Math.Round(duration, 1))
                        {
                            await StopVM();
                        }

                        break;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// The app-wide refresh timer is paused while the prompt is open, and the finally block
        /// restarts it unless the app is sleeping. The prompt names the party with "from" for
        /// inbound records and "to" for all others.
        /// </summary>
        public async Task Delete(activityRecord oActivityRecord)
        {
            string msg = null;
            try
            {
                Logger.Trace("");
                App.Instance.tmrRefreshRecentActivity.Change(-1, -1);

                if (oActivityRecord?.dir.ToLower() == "inbound")
                {
                    msg = "Delete call from " + Environment.NewLine + oActivityRecord.DisplayName + "?";
                }
                else
                {
                    msg = "Delete call to " + Environment.NewLine + oActivityRecord.DisplayName + "?";
                }

                // Audio that is playing is paused through the app-wide view model, which is not
                // awaited.
                if (App.Instance.AppAudio != null && App.Instance.AppAudio.oURLPlayer != null &&
                    App.Instance.AppAudio.oURLPlayer.IsPlaying)
                {
                    App.Instance.oCallsHistoryPage?.callsHistoryPageViewModel?.DoPauseResumeCommand();
                }

                // The Yes/No prompt is skipped when delete confirmations are off.
                var deleteAccepted = !AppSettingsPageViewModel.deleteConfirmations;
                if (!deleteAccepted)
                {
                    deleteAccepted = await App.Instance.oMasterDetailedPage.DisplayAlert("Delete?", msg, "Yes", "No");
                }

                if (deleteAccepted)
                {
                    if (!Utilities.NetworkConnected())
                    {
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                        return;
                    }

                    Utilities.ShowUserDialog(AppStrings.Deleting);
                    await StopVM();
                    
                    // On success the local database row goes, the calls page reloads from the
                    // local database, and RefreshRecentActivity is broadcast; through Listen that
                    // runs RefreshData, whose finally hides the "Deleting" dialog. On failure the
                    // dialog is hidden here.
                    if (await App.Instance.BravetoAPI.DeleteCalls(oActivityRecord.masterId.ToString()))
                    {
                        await App.Instance.AppDatabase.DeleteItemMasterIdAsync(oActivityRecord.masterId);
                        await App.Instance.oCallsPage.oCallsPageViewModel.LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, true);
                        MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshRecentActivity.ToString());
                    }
                    else Utilities.HideUserDialog();
                }

                return;
            }
            catch (Exception e)
            {
                Utilities.HideUserDialog();
                Logger.Error(e);
            }
            finally
            {
                if (App.Instance.AppStates.Sleeping == false)
                {
                    // Restarts the refresh timer at 60000 ms for both due time and period, even
                    // after the no-network return.
                    App.Instance.tmrRefreshRecentActivity.Change(60000, 60000);
                }
            }
        }

        /// <summary>
        /// This method and the five after it forward press and release events to the calls-history
        /// page and log any exception. As async void methods, their callers cannot await them.
        /// </summary>
        public async void StartCallPressed()
        {
            try
            {
                await App.Instance.oCallsHistoryPage.CallPressed();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async void StoptCallPressed()
        {
            try
            {
                await App.Instance.oCallsHistoryPage.CallReleased();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async void StartTextPressed()
        {
            try
            {
                await App.Instance.oCallsHistoryPage.TextPressed();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async void StoptTextPressed()
        {
            try
            {
                await App.Instance.oCallsHistoryPage.TextReleased();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async void StartBlockPressed()
        {
            try
            {
                await App.Instance.oCallsHistoryPage.BlockPressed();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public async void StoptBlockPressed()
        {
            try
            {
                await App.Instance.oCallsHistoryPage.BlockReleased();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        /// <summary>
        /// Applies the same icon rules as RefreshData's callback, but synchronously on the calling
        /// thread. It does not sort; it rebuilds LstCalls in the current order of
        /// oActivityRecordsTemp and sets HistoryEmpty from the count.
        /// </summary>
        private void OrderTheLstCallsList()
        {
            try
            {
                if (oActivityRecordsTemp != null && oActivityRecordsTemp.Count() > 0)
                {
                    foreach (var record in oActivityRecordsTemp)
                    {
                        if (record.dir == "INBOUND" && record.subType == "missed")
                            record.StatusImage = "resource://CalbeVio.Resource.ic_call_missed.svg";
                        else if (record.subType == "vm")
                            record.StatusImage = "resource://CalbeVio.Resource.ic_call_phone.svg";
                        else if (record.subType == "blk")
                            record.StatusImage = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                        else if (record.dir == "INBOUND")
                            record.StatusImage = "resource://CalbeVio.Resource.ic_call_in.svg";
                        else if (record.dir == "OUTBOUND")
                            record.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                    }
                }
                LstCalls.Clear();
                oActivityRecordsTemp?.ForEach(x => LstCalls.Add(x));
                if (LstCalls.Count() > 0 && LstCalls != null)
                {
                    HistoryEmpty = false;
                }
                else
                {
                    HistoryEmpty = true;
                }

            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            finally
            {
                // Busy is cleared whether or not the rebuild succeeded.
                IsBusy = false;
            }
        }

    }
}
