/*
 * View model for a calls page that keeps call activity records in separate change-notifying lists
 * for all, incoming, outgoing, missed, voicemail and blocked calls, plus the flags that drive each
 * tab's loading, empty and visibility state. The constructor stores the view and navigation, runs
 * Init, creates the refresh, reload and edit commands, then marks every category as first-time
 * loading and empty. CreateTabList fills RibbonOptions with five tabs whose order matches
 * SelectedTabIndex. Listen(true) subscribes to MessagingCenter messages that reload from the local
 * database, refresh remote data or clear state, and Listen(false) removes those same
 * subscriptions. ListCallItemTapped guards a tap and records the selected record and tab before
 * handing off to TestHandleFunc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;
using MvvmHelpers;
using NLog;
using Plugin.ContactService;
using Plugin.ContactService.Shared;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.ViewModels.Home.Calls
{
    public partial class CallsPageViewModel : ViewModelBase
    {

        /// <summary>
        /// Backing field for oContact; its setter also calls RefreshCanExecutes so command
        /// availability follows the current contact.
        /// </summary>
        private Contact ocontact;


        /// <summary>
        /// Optional date range and paging position; both dates start as null and both counters
        /// start at zero.
        /// </summary>
        private DateTime? StartDate;
        private DateTime? EndDate;
        private int PageIndex = 0;
        private int FirstRow = 0;

        /// <summary>
        /// Working lists of records per category, kept apart from the bound ObservableCollections
        /// below.
        /// </summary>
        public RecentActivity oRecentActivity = new RecentActivity();
        private List<activityRecord> oActivityRecordsIn = new List<activityRecord>();
        private List<activityRecord> oActivityRecordsOut = new List<activityRecord>();
        private List<activityRecord> oActivityRecordsMissed = new List<activityRecord>();
        private List<activityRecord> oActivityRecordsVoice = new List<activityRecord>();
        private List<activityRecord> oActivityRecordsBlocked = new List<activityRecord>();
        private List<OfflineThreadItem> tempmasterId = new List<OfflineThreadItem>();

        /// <summary>
        /// Defaults: page length 200, call type "all", direction "inbound", sorting by "startTime"
        /// with order "1".
        /// </summary>
        private int PageLength = 200;
        private string ANI = "";
        public string CallType = "all";
        public string CallDirection = "inbound";
        private string SortField = "startTime";
        private string SortOrder = "1";
        /// <summary>
        /// IsFirstTimeLoading sets this to the active public number current at that moment.
        /// </summary>
        public string PreviousActivePublicNumber = string.Empty;


        /// <summary>
        /// Get-only, so the bound collection instance never changes and contents must be edited in
        /// place.
        /// </summary>
        public ObservableCollection<Grouping<string, Contact>> ItemsGrouped { get; } = new ObservableCollection<Grouping<string, Contact>>();


        /// <summary>
        /// Per-category change flags. The IsActivityChanged setter sets all five to true together,
        /// but setting it to false leaves them as they were.
        /// </summary>
        private bool isInActivityChanged;
        private bool isOutActivityChanged;
        private bool isMissedActivityChanged;
        private bool isVoiceActivityChanged;
        private bool isBlockActivityChanged;

        /// <summary>
        /// Passed as the first argument to RefreshData when the active public number changes.
        /// </summary>
        public bool LoadNow = true;

        private volatile bool busy;

        /// <summary>
        /// The "all" filter starts on and the other four start off; each ShowXOnly setter copies
        /// its new value into the matching XVisible flag.
        /// </summary>
        private volatile bool showAllOnly = true;

        private volatile bool showMissedOnly;
        private volatile bool showVoicemailOnly;
        private volatile bool showOutgoingOnly;
        private volatile bool showBlockedOnly;

        private bool _isSwipeEnabled = true;

        bool RefreshDbList = true;

        /// <summary>
        /// All five visibility flags start true. Because ShowMissedOnly starts false, setting it to
        /// true leaves MissedVisible true and raises no change; only a later set back to false
        /// makes MissedVisible false. The other four pairs behave the same way.
        /// </summary>
        private volatile bool voiceVisible = true;

        private volatile bool missedVisible = true;

        private volatile bool allVisible = true;

        private volatile bool outVisible = true;

        private volatile bool blockedVisible = true;


        /// <summary>
        /// Backing fields for the LstXCalls properties. Their setters compare references, so
        /// assigning a new collection always notifies, while editing one in place only raises the
        /// collection's own change events.
        /// </summary>
        ObservableCollection<activityRecord> _lstAllCalls = new ObservableCollection<activityRecord>();
        ObservableCollection<activityRecord> _lstCalls = new ObservableCollection<activityRecord>();
        ObservableCollection<activityRecord> _lstInCalls = new ObservableCollection<activityRecord>();
        ObservableCollection<activityRecord> _lstBlockedCalls = new ObservableCollection<activityRecord>();
        ObservableCollection<activityRecord> _lstOutCalls = new ObservableCollection<activityRecord>();
        ObservableCollection<activityRecord> _lstMissedCalls = new ObservableCollection<activityRecord>();

        ObservableCollection<activityRecord> _lstVoiceCalls = new ObservableCollection<activityRecord>();

        /// <summary>
        /// Public plain lists, so changing them raises no notifications.
        /// </summary>
        public List<activityRecord> missCallList = new List<activityRecord>();
        public List<activityRecord> allCallList = new List<activityRecord>();

        /// <summary>
        /// Set by ListCallItemTapped to the tapped record; this is null when the tapped object is
        /// not an activityRecord.
        /// </summary>
        activityRecord selectedItem;

        /// <summary>
        /// One-based tab number, taken as SelectedTabIndex + 1, so the first tab ("In") gives 1.
        /// </summary>
        int selectedTabType;

        bool _isInFirstTimeLoading;
        /// <summary>
        /// Each first-time-loading setter returns early when the value is unchanged, so bindings
        /// are notified only on a real change.
        /// </summary>
        public bool isInFirstTimeLoading
        {
            get => _isInFirstTimeLoading;
            set
            {
                if (_isInFirstTimeLoading == value)
                {
                    return;
                }

                _isInFirstTimeLoading = value;
                OnPropertyChanged(nameof(isInFirstTimeLoading));
            }
        }

        bool _isOutFirstTimeLoading;
        public bool isOutFirstTimeLoading
        {
            get => _isOutFirstTimeLoading;
            set
            {
                if (_isOutFirstTimeLoading == value)
                {
                    return;
                }

                _isOutFirstTimeLoading = value;
                OnPropertyChanged(nameof(isOutFirstTimeLoading));
            }
        }

        bool _isMissedFirstTimeLoading;
        public bool isMissedFirstTimeLoading
        {
            get => _isMissedFirstTimeLoading;
            set
            {
                if (_isMissedFirstTimeLoading == value)
                {
                    return;
                }

                _isMissedFirstTimeLoading = value;
                OnPropertyChanged(nameof(isMissedFirstTimeLoading));
            }
        }

        bool _isVoiceFirstTimeLoading;
        public bool isVoiceFirstTimeLoading
        {
            get => _isVoiceFirstTimeLoading;
            set
            {
                if (_isVoiceFirstTimeLoading == value)
                {
                    return;
                }

                _isVoiceFirstTimeLoading = value;
                OnPropertyChanged(nameof(isVoiceFirstTimeLoading));
            }
        }

        bool _isBlockedFirstTimeLoading;
        public bool isBlockedFirstTimeLoading
        {
            get => _isBlockedFirstTimeLoading;
            set
            {
                if (_isBlockedFirstTimeLoading == value)
                {
                    return;
                }

                _isBlockedFirstTimeLoading = value;
                OnPropertyChanged(nameof(isBlockedFirstTimeLoading));
            }
        }

        /// <summary>
        /// The only loading flag that starts true at construction; the other five start false until
        /// IsFirstTimeLoading sets them.
        /// </summary>
        bool _firstTimeOutLoading = true;
        public bool FirstTimeOutLoading
        {
            get => _firstTimeOutLoading;
            set
            {
                if (_firstTimeOutLoading == value)
                {
                    return;
                }

                _firstTimeOutLoading = value;
                OnPropertyChanged(nameof(FirstTimeOutLoading));
            }
        }

        /// <summary>
        /// Private property that stores the view passed to the constructor.
        /// </summary>
        IView view;
        private IView View
        {
            get => view;
            set
            {
                if (Equals(view, value))
                {
                    return;
                }

                view = value;
                OnPropertyChanged(nameof(View));
            }
        }

        /// <summary>
        /// Assigned once in the constructor and get-only afterwards.
        /// </summary>
        public ICommand RefreshDataCommand { get; }

        public ICommand ReloadDataCommand { get; }

        public ICommand EditCommand { get; }

        Command cmdCallerNameEdit;
        /// <summary>
        /// The private setter means only this class can replace the command; bindings are notified
        /// only when a different instance is assigned.
        /// </summary>
        public Command CmdCallerNameEdit
        {
            get => cmdCallerNameEdit;
            private set
            {
                if (Equals(cmdCallerNameEdit, value))
                {
                    return;
                }

                cmdCallerNameEdit = value;
                OnPropertyChanged(nameof(CmdCallerNameEdit));
            }
        }

        Command listCallItemSelected;
        public Command ListCallItemSelected
        {
            get => listCallItemSelected;
            private set
            {
                if (Equals(listCallItemSelected, value))
                {
                    return;
                }

                listCallItemSelected = value;
                OnPropertyChanged(nameof(ListCallItemSelected));
            }
        }

        Command cmdDelete;
        public Command CmdDelete
        {
            get => cmdDelete;
            private set
            {
                if (Equals(cmdDelete, value))
                {
                    return;
                }

                cmdDelete = value;
                OnPropertyChanged(nameof(CmdDelete));
            }
        }

        Command cmdText;
        public Command CmdText
        {
            get => cmdText;
            private set
            {
                if (Equals(cmdText, value))
                {
                    return;
                }

                cmdText = value;
                OnPropertyChanged(nameof(CmdText));
            }
        }

        Command cmdCall;
        public Command CmdCall
        {
            get => cmdCall;
            private set
            {
                if (Equals(cmdCall, value))
                {
                    return;
                }

                cmdCall = value;
                OnPropertyChanged(nameof(CmdCall));
            }
        }

        /// <summary>
        /// The getter builds a new Command on every read, so each binding read gets its own
        /// instance. With no network it shows a toast and stops. Otherwise IsRefreshing is set
        /// false before the refresh is awaited as well as after it, so the refresh indicator is
        /// cleared before the work runs. RefreshData receives true and the tag "CmdRefreshData".
        /// </summary>
        public ICommand CmdRefreshData
        {
            get
            {
                return new Command(async () =>
                {
                    if (!Utilities.NetworkConnected())
                    {
                        IsRefreshing = false;
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                        return;
                    }
                    IsRefreshing = false;
                    await RefreshData(true, "", "CmdRefreshData");
                    IsRefreshing = false;
                });
            }
        }

        INavigation navigation;
        public INavigation Navigation
        {
            get => navigation;
            set
            {
                if (Equals(navigation, value))
                {
                    return;
                }

                navigation = value;
                OnPropertyChanged(nameof(Navigation));
            }
        }

        /// <summary>
        /// The field is public next to its property, so writing the field directly skips
        /// OnPropertyChanged and bound views will not update.
        /// </summary>
        public GridLength lstRowTopBottomHeight;

        public GridLength LstRowTopBottomHeight
        {
            get => lstRowTopBottomHeight;
            set
            {
                // GridLength is a struct, so the default comparer checks it by value.
                if (EqualityComparer<GridLength>.Default.Equals(lstRowTopBottomHeight, value))
                {
                    return;
                }

                lstRowTopBottomHeight = value;

                OnPropertyChanged(nameof(LstRowTopBottomHeight));
            }
        }

        public double callIconWidthHeight;

        public double CallIconWidthHeight
        {
            get => callIconWidthHeight;

            set
            {
                // Compares doubles exactly, so any tiny difference counts as a change and raises a
                // notification.
                if (callIconWidthHeight == value)
                {
                    return;
                }

                callIconWidthHeight = value;

                OnPropertyChanged(nameof(CallIconWidthHeight));
            }
        }


        public double callMessageIconWidthHeight;

        public double CallMessageIconWidthHeight
        {
            get => callMessageIconWidthHeight;

            set
            {
                if (callMessageIconWidthHeight == value)
                {
                    return;
                }

                callMessageIconWidthHeight = value;

                OnPropertyChanged(nameof(CallMessageIconWidthHeight));
            }
        }

        public double deleteIconWidthHeight;

        public double DeleteIconWidthHeight
        {
            get => deleteIconWidthHeight;

            set
            {
                if (deleteIconWidthHeight == value)
                {
                    return;
                }

                deleteIconWidthHeight = value;

                OnPropertyChanged(nameof(DeleteIconWidthHeight));
            }
        }

        public string emptyListView;

        public string EmptyListView
        {
            get => emptyListView;

            set
            {
                // Ordinal comparison; two nulls count as equal, but null and an empty string do
                // not.
                if (string.Equals(emptyListView, value, StringComparison.Ordinal))
                {
                    return;
                }

                emptyListView = value;

                OnPropertyChanged(nameof(EmptyListView));
            }
        }

        public bool isActivityChanged;

        public bool IsActivityChanged
        {
            get => isActivityChanged;

            // Only a change to true spreads to the five category flags and writes the trace line.
            // Setting it back to false clears only this aggregate flag.
            set
            {
                if (isActivityChanged == value)
                {
                    return;
                }

                isActivityChanged = value;

                if (value)
                {
                    isInActivityChanged = isMissedActivityChanged = isOutActivityChanged = isVoiceActivityChanged = isBlockActivityChanged = value;

                    Logger.Trace("Caller Activity Changed: " + value.ToString());
                }

                OnPropertyChanged(nameof(IsActivityChanged));
            }
        }

        /// <summary>
        /// Bound refresh indicator; only a change of value raises a notification.
        /// </summary>
        private bool _isRefreshing = false;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value)
                    return;

                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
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

        /// <summary>
        /// Public field next to its property; writing the field skips notification. The constructor
        /// sets all five empty flags to true through their properties.
        /// </summary>
        public bool isAllEmpty;

        public bool IsAllEmpty
        {
            get => isAllEmpty;
            set
            {
                if (isAllEmpty == value)
                {
                    return;
                }

                isAllEmpty = value;

                OnPropertyChanged(nameof(IsAllEmpty));
            }
        }

        public bool isOutEmpty;

        public bool IsOutEmpty
        {
            get => isOutEmpty;
            set
            {
                if (isOutEmpty == value)
                {
                    return;
                }

                isOutEmpty = value;

                OnPropertyChanged(nameof(IsOutEmpty));
            }
        }

        public bool isMissedEmpty;

        public bool IsMissedEmpty
        {
            get => isMissedEmpty;
            set
            {
                if (isMissedEmpty == value)
                {
                    return;
                }

                isMissedEmpty = value;

                OnPropertyChanged(nameof(IsMissedEmpty));
            }
        }

        public bool isVoiceEmpty;

        public bool IsVoiceEmpty
        {
            get => isVoiceEmpty;
            set
            {
                if (isVoiceEmpty == value)
                {
                    return;
                }

                isVoiceEmpty = value;

                OnPropertyChanged(nameof(IsVoiceEmpty));
            }
        }


        public bool isBlockedEmpty;

        public bool IsBlockedEmpty
        {
            get => isBlockedEmpty;
            set
            {
                if (isBlockedEmpty == value)
                {
                    return;
                }

                isBlockedEmpty = value;

                OnPropertyChanged(nameof(IsBlockedEmpty));
            }
        }

        /// <summary>
        /// The setter compares through the getter, which reads the same field, so a repeated value
        /// is ignored.
        /// </summary>
        public bool VoiceVisible
        {
            get { return voiceVisible; }
            set
            {

                if (VoiceVisible == value)
                {
                    return;
                }

                voiceVisible = value;
                OnPropertyChanged(nameof(VoiceVisible));
            }
        }

        public bool MissedVisible
        {
            get { return missedVisible; }
            set
            {
                if (MissedVisible == value)
                {
                    return;
                }

                missedVisible = value;
                OnPropertyChanged(nameof(MissedVisible));
            }
        }

        public bool AllVisible
        {
            get { return allVisible; }
            set
            {
                if (AllVisible == value)
                {
                    return;
                }

                allVisible = value;
                OnPropertyChanged(nameof(AllVisible));
            }
        }

        public bool OutVisible
        {
            get { return outVisible; }
            set
            {
                if (OutVisible == value)
                {
                    return;
                }

                outVisible = value;
                OnPropertyChanged(nameof(OutVisible));
            }
        }

        public bool BlockedVisible
        {
            get { return blockedVisible; }

            set
            {
                if (BlockedVisible == value)
                {
                    return;
                }

                blockedVisible = value;
                OnPropertyChanged(nameof(BlockedVisible));
            }
        }

        public bool IsBusy
        {
            get { return busy; }
            set
            {
                if (IsBusy == value)
                {
                    return;
                }

                busy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Raises its own change before updating MissedVisible, so listeners see ShowMissedOnly
        /// change first. MissedVisible raises its own notification only if its value actually
        /// differs.
        /// </summary>
        public bool ShowMissedOnly
        {
            get { return showMissedOnly; }
            set
            {
                if (showMissedOnly == value)
                {
                    return;
                }
                showMissedOnly = value;
                OnPropertyChanged(nameof(ShowMissedOnly));
                MissedVisible = value;
            }
        }

        public bool ShowVoicemailOnly
        {
            get { return showVoicemailOnly; }
            set
            {
                if (showVoicemailOnly == value)
                {
                    return;
                }
                showVoicemailOnly = value;
                OnPropertyChanged(nameof(ShowVoicemailOnly));
                VoiceVisible = value;
            }
        }

        public bool ShowOutgoingOnly
        {
            get { return showOutgoingOnly; }
            set
            {
                if (showOutgoingOnly == value)
                {
                    return;
                }
                showOutgoingOnly = value;
                OnPropertyChanged(nameof(ShowOutgoingOnly));
                OutVisible = value;
            }
        }

        public bool ShowAllOnly
        {
            get { return showAllOnly; }
            set
            {
                if (showAllOnly == value)
                {
                    return;
                }
                showAllOnly = value;
                OnPropertyChanged(nameof(ShowAllOnly));
                AllVisible = value;
            }
        }

        public bool ShowBlockedOnly
        {
            get { return showBlockedOnly; }
            set
            {
                if (showBlockedOnly == value)
                {
                    return;
                }
                showBlockedOnly = value;
                OnPropertyChanged(nameof(ShowBlockedOnly));
                BlockedVisible = value;
            }
        }

        bool hasDelete;

        public bool HasDelete
        {
            get { return hasDelete; }
            set
            {
                if (hasDelete == value)
                {
                    return;
                }
                hasDelete = value;
                OnPropertyChanged(nameof(HasDelete));
            }
        }

        IList _ribbonOptions;

        public IList RibbonOptions
        {
            get { return _ribbonOptions; }
            set
            {
                if (Equals(_ribbonOptions, value))
                {
                    return;
                }

                _ribbonOptions = value;
                OnPropertyChanged(nameof(RibbonOptions));
            }
        }

        ICommand _optionSelectionChangedCommand;

        public ICommand OptionSelectionChangedCommand
        {
            get { return _optionSelectionChangedCommand; }
            set
            {
                if (Equals(_optionSelectionChangedCommand, value))
                {
                    return;
                }

                _optionSelectionChangedCommand = value;
                OnPropertyChanged(nameof(OptionSelectionChangedCommand));
            }
        }

        int _selectedTabIndex;

        /// <summary>
        /// Zero-based index into RibbonOptions, where 0 is "In" and 4 is "Blocked", following the
        /// order in CreateTabList.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                if (_selectedTabIndex == value)
                {
                    return;
                }

                _selectedTabIndex = value;
                OnPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        /// <summary>
        /// Equals on an ObservableCollection compares references, so only assigning a different
        /// instance notifies.
        /// </summary>
        public ObservableCollection<activityRecord> LstAllCalls
        {
            get => _lstAllCalls;
            set
            {
                if (Equals(LstAllCalls, value))
                {
                    return;
                }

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
                {
                    return;
                }

                _lstCalls = value;
                OnPropertyChanged(nameof(LstCalls));
            }
        }

        public ObservableCollection<activityRecord> LstInCalls
        {
            get => _lstInCalls;
            set
            {
                if (Equals(LstInCalls, value))
                {
                    return;
                }

                _lstInCalls = value;
                OnPropertyChanged(nameof(LstInCalls));
            }
        }

        public ObservableCollection<activityRecord> LstBlockedCalls
        {
            get => _lstBlockedCalls;
            set
            {
                if (Equals(LstBlockedCalls, value))
                {
                    return;
                }

                _lstBlockedCalls = value;
                OnPropertyChanged(nameof(LstBlockedCalls));
            }
        }

        public ObservableCollection<activityRecord> LstOutCalls
        {
            get => _lstOutCalls;
            set
            {
                if (Equals(LstOutCalls, value))
                {
                    return;
                }

                _lstOutCalls = value;
                OnPropertyChanged(nameof(LstOutCalls));
            }
        }

        public ObservableCollection<activityRecord> LstMissedCalls
        {
            get => _lstMissedCalls;
            set
            {
                if (Equals(LstMissedCalls, value))
                {
                    return;
                }

                _lstMissedCalls = value;
                OnPropertyChanged(nameof(LstMissedCalls));
            }
        }

        public ObservableCollection<activityRecord> LstVoiceCalls
        {
            get => _lstVoiceCalls;
            set
            {
                if (Equals(LstVoiceCalls, value))
                {
                    return;
                }

                _lstVoiceCalls = value;
                OnPropertyChanged(nameof(LstVoiceCalls));
            }
        }

        /// <summary>
        /// View and Navigation are stored before Init runs, and the commands are created after it.
        /// The last step marks all five categories as empty.
        /// </summary>
        public CallsPageViewModel(INavigation navigation, IView  View)
        {
            Logger.Trace("Constructor");

            this.View = View;

            Navigation = navigation;

            Init();

            // The int parameter is ignored; the refresh always runs with the tag ".ctor".
            RefreshDataCommand = new Command<int>(async (int x) => await RefreshContactsData(".ctor"));
            ReloadDataCommand = new Command(async () => await ReloadContactsData());


            EditCommand = new Command(Edit);

            IsFirstTimeLoading();

            IsAllEmpty = IsMissedEmpty = IsOutEmpty = IsVoiceEmpty = IsBlockedEmpty = true;

        }

        /// <summary>
        /// Records the active public number and raises all five first-time-loading flags. If
        /// reading App.Instance.AppStates throws, the exception is logged and swallowed before the
        /// flags are set, so they keep their earlier values.
        /// </summary>
        public void IsFirstTimeLoading()
        {
            try
            {
                PreviousActivePublicNumber = App.Instance.AppStates.ActivePublicNumber;
                isInFirstTimeLoading = isOutFirstTimeLoading = isMissedFirstTimeLoading = isVoiceFirstTimeLoading = isBlockedFirstTimeLoading = true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public Contact oContact
        {
            get => ocontact;
            set
            {
                // Compares with ==, so whether two contacts count as equal depends on Contact's
                // operator. If Contact does not overload it, this is a reference comparison.
                if (ocontact == value)
                {
                    return;
                }

                ocontact = value;
                OnPropertyChanged(nameof(oContact));
                RefreshCanExecutes();

            }
        }

        /// <summary>
        /// Builds a new five-tab list each call, in the order In, Out, Missed, Voice, Blocked.
        /// Because the list is always a new instance, RibbonOptions notifies every time. Each tab
        /// has selected and unselected icons given as embedded resource URIs.
        /// </summary>
        public void CreateTabList()
        {
            try
            {
                Logger.Trace("");
                List<TopTab> tabs = new List<TopTab>
                        {

                            new TopTab()
                            {
                                Title = "In",
                                Icon = "resource://CalbeVio.Resource.ic_tab_incoming_calls.svg",
                                UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_incoming_unselect.svg"
                            },

                            new TopTab()
                            {
                                Title = "Out",
                                Icon = "resource://CalbeVio.Resource.ic_tab_outgoing_calls.svg",
                                UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_outgoing_unselect.svg"
                            },

                            new TopTab()
                            {
                                Title = "Missed",
                                Icon = "resource://CalbeVio.Resource.ic_tab_missed_calls.svg",
                                UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_missed_unselect.svg"
                            },

                            new TopTab()
                            {
                                Title = "Voice",
                                Icon = "resource://CalbeVio.Resource.ic_tab_voice.svg",
                                UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_voice_unselect.svg"
                            },

                            new TopTab()
                            {
                                Title = "Blocked",
                                Icon = "resource://CalbeVio.Resource.ic_call_blocked.svg",
                                UnSelectedIcon = "resource://CalbeVio.Resource.ic_tab_blocked_unselected.svg"
                            }
                        };
                RibbonOptions = tabs;

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Enable true subscribes this instance to three AppStates messages, and false unsubscribes
        /// from the same three. Subscriptions are keyed to this instance, so a matching
        /// Listen(false) is needed to stop the handlers.
        /// </summary>
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace("Enable: " + Enable.ToString());

                if (Enable)
                {
                    // When the active public number changes, LstAllCalls is replaced with every
                    // item in the local database. The handler then loads the local database for
                    // the new number, refreshes, loads the local database again, and finally
                    // starts FetchOutbound without awaiting it. Any exception is logged and
                    // swallowed inside the handler.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString(), async (x) => 
                    {

                        try
                        {
                            if (App.Instance.AppDatabase != null)
                            {
                                List<activityRecord> rs = await App.Instance.AppDatabase?.GetItemsAsync();
                                LstAllCalls = new ObservableCollection<activityRecord>(rs);
                            }

                            await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, true);
                            await RefreshData(LoadNow,"", "Listen");
                            await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, true);
                            FetchOutbound();
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }

                    });

                    // This refresh passes false as the first argument, not LoadNow.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.RefreshRecentActivity.ToString(), async (AppStates x) => await RefreshData(false, "","Listen"));


                    // On loss of authentication the view model's state is cleared through Clear.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async (AppStates x) => await Clear());

                }
                else
                {
                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString());

                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.RefreshRecentActivity.ToString());

                    MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString());


                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Guards run in a fixed order: network, then swipe or tap lock, then a null tap or an open
        /// popup. HasDelete is cleared only once the first two guards pass, so it is reset even
        /// when the tap is then ignored for a null object or an open popup.
        /// </summary>
        public void ListCallItemTapped(object obj)
        {
            try
            {
                Logger.Trace("");

                if (!Utilities.NetworkConnected())
                {

                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;

                }


                // AmendSwipe is evaluated first, and the DisableListTap flag on the master-detail
                // page is checked only when AmendSwipe returns false.
                if (AmendSwipe() || App.Instance.oMasterDetailedPage.oMasterDetailedPageViewModel.DisableListTap)
                {
                    return;
                }


                HasDelete = false;

                if (obj == null || PopupNavigation.Instance.PopupStack.Any())
                    return;

                // An "as" cast, so an object that is not an activityRecord gives null rather than
                // throwing.
                activityRecord s = obj as activityRecord;

                selectedItem = s;

                // For example, SelectedTabIndex 2 ("Missed") stores 3.
                selectedTabType = SelectedTabIndex + 1;

                TestHandleFunc();

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

    }
}
