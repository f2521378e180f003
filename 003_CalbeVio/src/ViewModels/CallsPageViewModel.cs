/*
 * View model for a call-log screen with five tabs: in, out, missed, voicemail and blocked. It
 * shows rows from the local database and reconciles them with the remote activity API. A tab
 * change sets one Show* flag plus CallType and CallDirection. LocalDbInitLoading then fills the
 * per-tab collections from the database, and RefreshData fetches one page, saves new records,
 * deletes stale local ones and calls DbList to rebuild the visible list. The Show* flags,
 * RefreshDbList, LoadNow, IsBusy and the first-time flags are shared state that decides which of
 * these steps run. Row commands delete, text or call the other party, and MessagingCenter messages
 * trigger reloads or clearing.
 */
using MvvmHelpers;
using Plugin.ContactService.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views;
using CalbeVio.Views.TextMessage;
using Command = Xamarin.Forms.Command;
using ContentPage = Xamarin.Forms.ContentPage;
using GridLength = Xamarin.Forms.GridLength;
using GridUnitType = Xamarin.Forms.GridUnitType;
using MessagingCenter = Xamarin.Forms.MessagingCenter;
using Page = Xamarin.Forms.Page;

namespace CalbeVio.ViewModels
{
    public class CallsPageViewModel : ViewModelBase
    {

        #region Fields

        /// <summary>
        /// Backing field for oContact. Setting that property also calls RefreshCanExecutes, which
        /// re-evaluates the three contact commands.
        /// </summary>
        Contact ocontact;
        /// <summary>
        /// Last page returned by GetActivity. RefreshData replaces it on each fetch, DbList checks
        /// whether it holds records before rebuilding, and TestHandleFunc hands it to the history
        /// page. It starts as a new RecentActivity, so those readers have an object before the
        /// first fetch.
        /// </summary>
        public RecentActivity oRecentActivity = new RecentActivity();
        /// <summary>
        /// Per-tab buffers. RefreshData resets one of them in the branch for the active tab and
        /// fills it with the matching API records. A buffer is copied into its tab collection only
        /// when that collection is still empty after DbList. Buffers of tabs not fetched this time
        /// keep what their last run put in them.
        /// </summary>
        List<activityRecord> oActivityRecordsIn = new List<activityRecord>();
        List<activityRecord> oActivityRecordsOut = new List<activityRecord>();
        List<activityRecord> oActivityRecordsMissed = new List<activityRecord>();
        List<activityRecord> oActivityRecordsVoice = new List<activityRecord>();
        List<activityRecord> oActivityRecordsBlocked = new List<activityRecord>();
        /// <summary>
        /// Date range passed unchanged to GetActivity. Nothing in this class assigns either value,
        /// so every request carries null for both.
        /// </summary>
        private DateTime? StartDate = null;
        private DateTime? EndDate = null;
        /// <summary>
        /// Paging arguments for GetActivity. PageLength also caps every local list: each tab
        /// reverses its filtered database rows and keeps the first 200 of them.
        /// </summary>
        int PageIndex = 0;
        int PageLength = 200;
        /// <summary>
        /// Remaining GetActivity arguments, passed exactly as stored: no ANI filter, sort on
        /// startTime with sort order "1", and first row 0.
        /// </summary>
        string ANI = "";
        /// <summary>
        /// API call-type filter. The tab handler sets it to all, out, miss, vm or blk, and
        /// TestHandleFunc copies it to the history page view model.
        /// </summary>
        public string CallType = "all";
        /// <summary>
        /// API direction filter. It is inbound for every tab except the outgoing one, which uses
        /// outbound.
        /// </summary>
        public string CallDirection = "inbound";
        string SortField = "startTime";
        string SortOrder = "1";
        int FirstRow = 0;
        /// <summary>
        /// Backing field of IsBusy. It is volatile because RefreshData also runs on Task.Run
        /// threads started by the tab handler.
        /// </summary>
        volatile bool busy;
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds the active public number captured by IsFirstTimeLoading when the first-visit flags
        /// are re-armed.
        /// </summary>
        public string PreviousActivePublicNumber = string.Empty;
        /// <summary>
        /// Loader control shared by several methods. LocalDbInitLoading and a successful online
        /// Delete set it false once rows are available. The ActivePublicNumberChanged handler
        /// passes it as ShowLoader, so the loader appears only when nothing local was shown.
        /// RefreshData's finally block hides the dialog whenever it is false and sets it back to
        /// true.
        /// </summary>
        public bool LoadNow = true;

        /// <summary>
        /// Current-tab flags. The tab handler leaves exactly one of them true, and RefreshData,
        /// DbList, LocalDbInitLoading and AmendSwipe test them to pick the tab they work on.
        /// showAllOnly starts true, so the in tab is the default. They are volatile because
        /// background refreshes read them.
        /// </summary>
        volatile bool showMissedOnly;
        volatile bool showVoicemailOnly;
        volatile bool showAllOnly = true;
        volatile bool showOutgoingOnly;
        volatile bool showBlockedOnly;
        #endregion
        /// <summary>
        /// Record from the last row tap; TestHandleFunc reads it to fill the history page.
        /// </summary>
        activityRecord selectedItem;
        /// <summary>
        /// True until RefreshData runs its branch for the in tab. The tab handler starts a load for
        /// a tab only while its flag is true and IsBusy is false, so each tab fetches once per
        /// IsFirstTimeLoading call unless a number change or refresh message triggers another
        /// fetch.
        /// </summary>
        bool _isInFirstTimeLoading;
        public bool isInFirstTimeLoading
        {
            get => _isInFirstTimeLoading;
            set { if (_isInFirstTimeLoading == value) { return; } _isInFirstTimeLoading = value; OnPropertyChanged("isInFirstTimeLoading"); }
        }
        /// <summary>
        /// The out, missed, voice and blocked flags follow the same rule, and each is cleared only
        /// by its own branch in RefreshData.
        /// </summary>
        bool _isOutFirstTimeLoading;
        public bool isOutFirstTimeLoading
        {
            get => _isOutFirstTimeLoading;
            set { if (_isOutFirstTimeLoading == value) { return; } _isOutFirstTimeLoading = value; OnPropertyChanged("isOutFirstTimeLoading"); }
        }
        bool _isMissedFirstTimeLoading;
        public bool isMissedFirstTimeLoading
        {
            get => _isMissedFirstTimeLoading;
            set { if (_isMissedFirstTimeLoading == value) { return; } _isMissedFirstTimeLoading = value; OnPropertyChanged("isMissedFirstTimeLoading"); }
        }
        bool _isVoiceFirstTimeLoading;
        public bool isVoiceFirstTimeLoading
        {
            get => _isVoiceFirstTimeLoading;
            set { if (_isVoiceFirstTimeLoading == value) { return; } _isVoiceFirstTimeLoading = value; OnPropertyChanged("isVoiceFirstTimeLoading"); }
        }
        bool _isBlockedFirstTimeLoading;
        public bool isBlockedFirstTimeLoading
        {
            get => _isBlockedFirstTimeLoading;
            set { if (_isBlockedFirstTimeLoading == value) { return; } _isBlockedFirstTimeLoading = value; OnPropertyChanged("isBlockedFirstTimeLoading"); }
        }
        /// <summary>
        /// Re-arms the first-visit load for all five tabs and records the active public number at
        /// that moment; the constructor calls it once.
        /// </summary>
        public void IsFirstTimeLoading() 
        {
            PreviousActivePublicNumber = App.Instance.AppStates.ActivePublicNumber;
            isInFirstTimeLoading = isOutFirstTimeLoading = isMissedFirstTimeLoading = isVoiceFirstTimeLoading = isBlockedFirstTimeLoading = true;
        }
        /// <summary>
        /// Snapshot of the offline delete queue. OfflineDeleteItemAsync and RefreshData each
        /// overwrite it with a fresh database read before retrying the queued deletes.
        /// </summary>
        List<OfflineThreadItem> tempmasterId = new List<OfflineThreadItem>();
        public System.Collections.Generic.List<activityRecord> missCallList = new System.Collections.Generic.List<activityRecord>();
        public System.Collections.Generic.List<activityRecord> allCallList = new System.Collections.Generic.List<activityRecord>();

        /// <summary>
        /// Device contacts grouped for display. RefreshContactsData clears and refills this
        /// collection on the main thread; the getter-only property keeps the same instance for
        /// bindings.
        /// </summary>
        public ObservableCollection<Grouping<string, Contact>> ItemsGrouped { get; } = new ObservableCollection<Grouping<string, Contact>>();
        /// <summary>
        /// Page this view model was created for. Clear calls its Clear method, and CallTapped
        /// passes it as a ContentPage to the TDM or VoIP MakeCall.
        /// </summary>
        IView _view;
        private IView View
        {
            get { return _view; }
            set { if(Equals(_view, value)) { return; } _view = value; OnPropertyChanged("View"); }
        }
        int ButtonCount = 0;
        int selectedTabType;
        int type;

        #region commands
        /// <summary>
        /// Contact commands assigned in the constructor after Init. RefreshCanExecutes casts all
        /// three to Xamarin.Forms.Command, which the Command&lt;int&gt; used for RefreshDataCommand
        /// satisfies because it derives from Command.
        /// </summary>
        public System.Windows.Input.ICommand RefreshDataCommand { get; }
        public System.Windows.Input.ICommand ReloadDataCommand { get; }
        public System.Windows.Input.ICommand EditCommand { get; }
        /// <summary>
        /// Row commands for tap, delete, call and text; Init creates them with private setters so
        /// only this class replaces them.
        /// </summary>
        Command _swipeItemSelected;
        public Command ListCallItemSelected { get { return _swipeItemSelected; } private set { if (Equals(_swipeItemSelected, value)) { return; } _swipeItemSelected = value; OnPropertyChanged("ListCallItemSelected"); } }
        Command _cmdDelete;
        public Command CmdDelete { get { return _cmdDelete; } private set { if (Equals(_cmdDelete, value)) { return; } _cmdDelete = value; OnPropertyChanged("CmdDelete"); } }
        Command _cmdText;
        public Command CmdText { get { return _cmdText; } private set { if (Equals(_cmdText, value)) { return; } _cmdText = value; OnPropertyChanged("CmdText"); } }
        Command _cmdCall;
        public Command CmdCall { get { return _cmdCall; } private set { if (Equals(_cmdCall, value)) { return; } _cmdCall = value; OnPropertyChanged("CmdCall"); } }
        /// <summary>
        /// Pull-to-refresh command. Without a network it only clears the spinner and shows a toast.
        /// Otherwise it awaits RefreshData with the loader, which returns at once unless the calls
        /// page is on top and the app state allows a fetch. Each read of the property builds a new
        /// Command.
        /// </summary>
        public System.Windows.Input.ICommand CmdRefreshData => new Command(async () =>
        {
            if (!Utilities.NetworkConnected())
            {
                IsRefreshing = false;
                Utilities.ToastMessage(AppStrings.NetworkNotConected);
                return;
            }
            IsRefreshing = false;
            await RefreshData();
            IsRefreshing = false;
        });

        /// <summary>
        /// Navigation used to push the history, chat, new-message and link pages; its setter raises
        /// a change notification only when the instance differs.
        /// </summary>
        Xamarin.Forms.INavigation navigation;

        public Xamarin.Forms.INavigation Navigation
        {
            get { return navigation; }
            set { if (Equals(navigation, value)) { return; } navigation = value; OnPropertyChanged("Navigation"); }
        }
        #endregion

        /// <summary>
        /// Backing field for the list row spacing, set by Init from App.PercentageWithScreen(2).
        /// </summary>
        public GridLength lstRowTopBottomHeight;
        #region properties
        public GridLength LstRowTopBottomHeight
        {
            get => lstRowTopBottomHeight;
            set
            {
                if (EqualityComparer<GridLength>.Default.Equals(lstRowTopBottomHeight, value))
                    return;
                lstRowTopBottomHeight = value;
                this.OnPropertyChanged("LstRowTopBottomHeight");
            }
        }
        /// <summary>
        /// Icon sizes for the call, message and delete row icons, filled once in Init from
        /// App.PercentageWithScreen.
        /// </summary>
        public double callIconWidthHeight;
        public double CallIconWidthHeight
        {
            get => callIconWidthHeight;
            set
            {
                if (callIconWidthHeight == value)
                    return;
                callIconWidthHeight = value;
                this.OnPropertyChanged("CallIconWidthHeight");
            }
        }
        public double callMessageIconWidthHeight;
        public double CallMessageIconWidthHeight
        {
            get => callMessageIconWidthHeight;
            set
            {
                if (callMessageIconWidthHeight == value)
                    return;
                callMessageIconWidthHeight = value;
                this.OnPropertyChanged("CallMessageIconWidthHeight");
            }
        }
        public double deleteIconWidthHeight;
        public double DeleteIconWidthHeight
        {
            get => deleteIconWidthHeight;
            set
            {
                if (deleteIconWidthHeight == value)
                    return;
                deleteIconWidthHeight = value;
                this.OnPropertyChanged("DeleteIconWidthHeight");
            }
        }
        /// <summary>
        /// Image shown for an empty list; Init points it at an embedded SVG resource.
        /// </summary>
        public string emptyListView;
        public string EmptyListView
        {
            get => emptyListView;
            set
            {
                if (string.Equals(emptyListView, value, StringComparison.Ordinal))
                    return;
                emptyListView = value;
                this.OnPropertyChanged("EmptyListView");
            }
        }
        /// <summary>
        /// Every row of the local database, unfiltered. It is reassigned from GetItemsAsync at
        /// several points. RefreshData uses it to tell new API records from stored ones, and DbList
        /// uses it as the source of the visible list.
        /// </summary>
        ObservableCollection<activityRecord> _lstAllCalls = new ObservableCollection<activityRecord>();
        public ObservableCollection<activityRecord> LstAllCalls
        {
            get { return _lstAllCalls; }
            set { if(Equals(LstAllCalls, value)) { return; } _lstAllCalls = value; OnPropertyChanged("LstAllCalls"); }
        }
        /// <summary>
        /// Visible list of the active tab, rebuilt by DbList. Clear empties it, and
        /// IsRecordsVisible is derived from its count.
        /// </summary>
        ObservableCollection<activityRecord> _lstCalls = new ObservableCollection<activityRecord>();
        public ObservableCollection<activityRecord> LstCalls
        {
            get { return _lstCalls; }
            set { if (Equals(LstCalls, value)) { return; } _lstCalls = value; OnPropertyChanged("LstCalls"); }
        }
        /// <summary>
        /// Per-tab collections. Each one is replaced with a new ObservableCollection rather than
        /// edited in place, so bindings pick up the new instance through OnPropertyChanged.
        /// </summary>
        ObservableCollection<activityRecord> _lstInCalls = new ObservableCollection<activityRecord>();
        public ObservableCollection<activityRecord> LstInCalls
        {
            get { return _lstInCalls; }
            set { if (Equals(LstInCalls, value)) { return; } _lstInCalls = value; OnPropertyChanged("LstInCalls"); }
        }
        ObservableCollection<activityRecord> _lstBlockedCalls = new ObservableCollection<activityRecord>();
        public ObservableCollection<activityRecord> LstBlockedCalls
        {
            get { return _lstBlockedCalls; }
            set { if (Equals(LstBlockedCalls, value)) { return; } _lstBlockedCalls = value; OnPropertyChanged("LstBlockedCalls"); }
        }
        ObservableCollection<activityRecord> _lstOutCalls = new ObservableCollection<activityRecord>();
        public ObservableCollection<activityRecord> LstOutCalls
        {
            get { return _lstOutCalls; }
            set { if (Equals(LstOutCalls, value)) { return; } _lstOutCalls = value; OnPropertyChanged("LstOutCalls"); }
        }
        ObservableCollection<activityRecord> _lstMissedCalls = new ObservableCollection<activityRecord>();
        public ObservableCollection<activityRecord> LstMissedCalls
        {
            get { return _lstMissedCalls; }
            set { if (Equals(LstMissedCalls, value)) { return; } _lstMissedCalls = value; OnPropertyChanged("LstMissedCalls"); }
        }
        ObservableCollection<activityRecord> _lstVoiceCalls = new ObservableCollection<activityRecord>();
        public ObservableCollection<activityRecord> LstVoiceCalls
        {
            get { return _lstVoiceCalls; }
            set { if (Equals(LstVoiceCalls, value)) { return; } _lstVoiceCalls = value; OnPropertyChanged("LstVoiceCalls"); }
        }

        bool _isSwipeEnabled = true;
        public bool IsSwipeEnabled
        {
            get { return _isSwipeEnabled; }
            set { if (Equals(_isSwipeEnabled, value)) { return; } _isSwipeEnabled = value; OnPropertyChanged("IsSwipeEnabled"); }
        }
        bool _isRefreshing;
        /// <summary>
        /// DbList sets this to true when LstCalls is empty and to false when it has rows.
        /// </summary>
        public bool isRecordsVisible;
        public bool IsRecordsVisible
        {
            get { return isRecordsVisible; }
            set { if(isRecordsVisible == value) { return; } isRecordsVisible = value; OnPropertyChanged("IsRecordsVisible"); }
        }
        /// <summary>
        /// Empty-state flags per tab. The constructor sets all five to true. LocalDbInitLoading,
        /// RefreshData and the tab handler then set each one from its collection's count.
        /// </summary>
        public bool isAllEmpty;
        public bool IsAllEmpty
        {
            get { return isAllEmpty; }
            set { if(isAllEmpty == value) { return; } isAllEmpty = value; OnPropertyChanged("IsAllEmpty"); }
        }
        public bool isOutEmpty;
        public bool IsOutEmpty
        {
            get { return isOutEmpty; }
            set { if (isOutEmpty == value) { return; } isOutEmpty = value; OnPropertyChanged("IsOutEmpty"); }
        }
        public bool isMissedEmpty;
        public bool IsMissedEmpty
        {
            get { return isMissedEmpty; }
            set { if (isMissedEmpty == value) { return; } isMissedEmpty = value; OnPropertyChanged("IsMissedEmpty"); }
        }
        public bool isVoiceEmpty;
        public bool IsVoiceEmpty
        {
            get { return isVoiceEmpty; }
            set { if (isVoiceEmpty == value) { return; } isVoiceEmpty = value; OnPropertyChanged("IsVoiceEmpty"); }
        }
        public bool isBlockedEmpty;
        public bool IsBlockedEmpty
        {
            get { return isBlockedEmpty; }
            set { if (isBlockedEmpty == value) { return; } isBlockedEmpty = value; OnPropertyChanged("IsBlockedEmpty"); }
        }

        /// <summary>
        /// Visibility of each tab list, all true at start. The tab handler copies them from the
        /// Show* flags, and RefreshData does so again after every non-null fetch, so only the
        /// active tab's list stays visible.
        /// </summary>
        volatile bool voiceVisible = true;
        public bool VoiceVisible
        {
            get { return voiceVisible; }
            set { if (VoiceVisible == value) { return; } voiceVisible = value; OnPropertyChanged("VoiceVisible"); }
        }
        volatile bool missedVisible = true;
        public bool MissedVisible
        {
            get { return missedVisible; }
            set { if (MissedVisible == value) { return; } missedVisible = value; OnPropertyChanged("MissedVisible"); }
        }
        volatile bool allVisible = true;
        public bool AllVisible
        {
            get { return allVisible; }
            set { if (AllVisible == value) { return; } allVisible = value; OnPropertyChanged("AllVisible"); }
        }
        volatile bool outVisible = true;
        public bool OutVisible
        {
            get { return outVisible; }
            set { if (OutVisible == value) { return; } outVisible = value; OnPropertyChanged("OutVisible"); }
        }
        volatile bool blockedVisible = true;
        public bool BlockedVisible
        {
            get { return blockedVisible; }
            set { if (BlockedVisible == value) { return; } blockedVisible = value; OnPropertyChanged("BlockedVisible"); }
        }
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { if (_isRefreshing == value) { return; } _isRefreshing = value; OnPropertyChanged("IsRefreshing"); }
        }
        /// <summary>
        /// Set while RefreshData works. RefreshData ignores a call without a loader while it is
        /// set, and the tab handler skips its first-visit load.
        /// </summary>
        public bool IsBusy
        {
            get { return busy; }
            set { if (IsBusy == value) { return; } busy = value; OnPropertyChanged("IsBusy"); }
        }

        public bool ShowMissedOnly
        {
            get { return showMissedOnly; }
            set { if (ShowMissedOnly == value) { return; } showMissedOnly = value; OnPropertyChanged("ShowMissedOnly"); }
        }

        public bool ShowVoicemailOnly
        {
            get { return showVoicemailOnly; }
            set { if (ShowVoicemailOnly == value) { return; } showVoicemailOnly = value; OnPropertyChanged("ShowVoicemailOnly"); }
        }
        public bool ShowOutgoingOnly
        {
            get { return showOutgoingOnly; }
            set { if (ShowOutgoingOnly == value) { return; } showOutgoingOnly = value; OnPropertyChanged("ShowOutgoingOnly"); }
        }

        public bool ShowAllOnly
        {
            get { return showAllOnly; }
            set { if (ShowAllOnly == value) { return; } showAllOnly = value; OnPropertyChanged("ShowAllOnly"); }
        }

        public bool ShowBlockedOnly
        {
            get { return showBlockedOnly; }
            set { if (ShowBlockedOnly == value) { return; } showBlockedOnly = value; OnPropertyChanged("ShowBlockedOnly"); }
        }

        /// <summary>
        /// Delete mode for the rows. Edit toggles it, while the tab handler and a row tap switch it
        /// off.
        /// </summary>
        bool hasDelete;
        public bool HasDelete
        {
            get { return hasDelete; }
            set { if (hasDelete == value) { return; } hasDelete = value; OnPropertyChanged("HasDelete"); }
        }
        /// <summary>
        /// Tab descriptors built by CreateTabList. The tab handler reads the entry at the selected
        /// position.
        /// </summary>
        IList _ribbonOptions;
        public IList RibbonOptions
        {
            get { return _ribbonOptions; }
            set { if (Equals(_ribbonOptions, value)) { return; } _ribbonOptions = value; OnPropertyChanged("RibbonOptions"); }
        }
        System.Windows.Input.ICommand _optionSelectionChangedCommand;
        public System.Windows.Input.ICommand OptionSelectionChangedCommand
        {
            get { return _optionSelectionChangedCommand; }
            set { if (Equals(_optionSelectionChangedCommand, value)) { return; } _optionSelectionChangedCommand = value; OnPropertyChanged("OptionSelectionChangedCommand"); }
        }
        /// <summary>
        /// Current tab position. The handler returns early when the same position is chosen again,
        /// and ListCallItemTapped stores it plus one in selectedTabType.
        /// </summary>
        int _selectedTabIndex;
        public int SelectedTabIndex { get { return _selectedTabIndex; } set { if (_selectedTabIndex == value) { return; } _selectedTabIndex = value; OnPropertyChanged("SelectedTabIndex"); } }
        #endregion
        /// <summary>
        /// Setting a different contact re-evaluates CanExecute on the three contact commands.
        /// </summary>
        public Contact oContact
        {
            get { return ocontact; }
            set
            {
                if (ocontact == value)
                    return;
                ocontact = value;
                this.OnPropertyChanged("oContact");
                RefreshCanExecutes();
            }
        }
        #region consturctor

        /// <summary>
        /// Init runs before RefreshDataCommand, ReloadDataCommand and EditCommand are assigned.
        /// Nothing inside Init may set oContact, because that setter calls ChangeCanExecute on
        /// those commands.
        /// </summary>
        public CallsPageViewModel(Xamarin.Forms.INavigation navigation, IView View)
        {
            this.View = View;
            Navigation = navigation;
            Init();
            // The int parameter is ignored; the command awaits RefreshContactsData with its caller
            // name defaulted.
            RefreshDataCommand = new Xamarin.Forms.Command<int>(async (int x) => await RefreshContactsData());
            ReloadDataCommand = new Xamarin.Forms.Command(async () => await ReloadContactsData());
            EditCommand = new Xamarin.Forms.Command(Edit);
            // Starts with all first-visit loads armed and every tab reported empty until a load
            // finds rows.
            IsFirstTimeLoading();
            IsAllEmpty = IsMissedEmpty = IsOutEmpty = IsVoiceEmpty = IsBlockedEmpty = true;
        }
        #endregion 
        #region initialize
        /// <summary>
        /// Builds the row commands, icon sizes, tab list and tab-change handler, then subscribes to
        /// app messages through Listen(true). It is declared async void but awaits nothing itself;
        /// the awaits belong to the handler lambda.
        /// </summary>
        public async void Init()
        {
            View = View;
            
            ListCallItemSelected = new Command(ListCallItemTapped);
            CmdDelete = new Xamarin.Forms.Command<activityRecord>(async (activityRecord x) => await Delete(x));
            CmdCall = new Command(CallTapped);
            CmdText = new Command(TextTapped);

            // Sizes come from App.PercentageWithScreen with 8, 20 and 7 for the call, message and
            // delete icons, and 2 for the row spacing.
            CallIconWidthHeight = App.PercentageWithScreen(8);
            CallMessageIconWidthHeight = App.PercentageWithScreen(20);
            DeleteIconWidthHeight = App.PercentageWithScreen(7);
            double lstRowHeight = App.PercentageWithScreen(2);
            LstRowTopBottomHeight = new GridLength(lstRowHeight);
            CreateTabList();
            EmptyListView = "resource://CalbeVio.Resource.img_no_activity.svg";
            // Defaults match the initial showAllOnly flag, so a fetch before any tab change asks
            // for all inbound activity.
            CallType = "all";
            CallDirection = "inbound";

            // Tab-change handler. obj is the new tab position, and it is converted with
            // Convert.ToInt32 on its string form, which throws for text that is not a number.
            OptionSelectionChangedCommand = new Command(async (object obj) =>
            {
                // Runs only while the calls page is on top of the calls navigation stack. A
                // selection change raised with another page on top does nothing, not even the tab
                // switch.
                if (App.Instance?.oCallsNavPage?.Navigation?.NavigationStack?.LastOrDefault() is Views.CallsPage)
                {
                    //
                    // Edit Swipe State while swap tab
                    //
                    AmendSwipe();
                    // Leaves delete mode on any selection, including a tap on the tab that is
                    // already selected.
                    if (HasDelete)
                        HasDelete = !HasDelete;
                    var selectedPosition = Convert.ToInt32(obj.ToString());

                    // Reselecting the current tab stops here, after the swipe reset and
                    // delete-mode exit have already happened.
                    if (SelectedTabIndex.Equals(selectedPosition))
                        return;
                    SelectedTabIndex = selectedPosition;
                    var selectedItem = RibbonOptions[selectedPosition];
                    // Positions follow the order of CreateTabList and are matched against TabType
                    // values. The two orders must agree for a tab to load its own list.
                    switch (selectedPosition)
                    {
                        case (int)TabType.All://All
                            // Sets the Show* flags first, then copies them into the *Visible
                            // properties, so exactly one list is visible.
                            ShowMissedOnly = ShowVoicemailOnly = ShowOutgoingOnly = ShowBlockedOnly = false;
                            ShowAllOnly = true;
                            MissedVisible = ShowMissedOnly;
                            VoiceVisible = ShowVoicemailOnly;
                            OutVisible = ShowOutgoingOnly;
                            AllVisible = ShowAllOnly;
                            BlockedVisible = ShowBlockedOnly;
                            // API filters for this tab, read by RefreshData on its next fetch.
                            CallType = "all";
                            CallDirection = "inbound";
                            // Forces the next DbList to rebuild, even if the coming fetch adds
                            // nothing new.
                            RefreshDbList = true;
                            // First visit only, and skipped while another refresh is running.
                            // Example: the in tab already holds 12 rows from an earlier database
                            // load, so IsAllEmpty becomes false and the refresh runs in the
                            // background without the loader.
                            if (isInFirstTimeLoading && !IsBusy)
                            {
                                
                                if (LstInCalls != null && LstInCalls.Count > 0)
                                {
                                    IsAllEmpty = false;
                                    // Task.Run moves the API call and database work off the UI
                                    // thread, and the handler awaits it before the switch ends.
                                    await Task.Run(async () => 
                                    {
                                        await this.RefreshData(false);
                                    });
                                }
                                else
                                {
                                    // With no rows yet, only the current tab is read from the
                                    // database (showAllList false). If that produces rows the
                                    // refresh stays quiet; otherwise it runs with the loader
                                    // because nothing is on screen.
                                    IsAllEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, false);
                                    if (LstInCalls != null && LstInCalls.Count > 0)
                                    {
                                        await Task.Run(async () =>
                                        {
                                            await this.RefreshData(false);
                                        });
                                    }
                                    else
                                    {
                                        await Task.Run(async () => 
                                        {
                                            await this.RefreshData(true);
                                        });
                                    }
                                }
                            }
                            break;
                        // Outgoing tab: same first-visit pattern as the in tab, using LstOutCalls,
                        // IsOutEmpty and the out / outbound filters.
                        case (int)TabType.Outgoing://Outgoing
                            ShowMissedOnly = ShowVoicemailOnly = ShowAllOnly = ShowBlockedOnly = false;
                            ShowOutgoingOnly = true;
                            MissedVisible = ShowMissedOnly;
                            VoiceVisible = ShowVoicemailOnly;
                            OutVisible = ShowOutgoingOnly;
                            AllVisible = ShowAllOnly;
                            BlockedVisible = ShowBlockedOnly;
                            CallType = "out";
                            CallDirection = "outbound";
                            RefreshDbList = true;
                            if (isOutFirstTimeLoading && !IsBusy)
                            {
                                if (LstOutCalls != null && LstOutCalls.Count > 0)
                                {
                                    IsOutEmpty = false;
                                    await Task.Run(async () =>
                                    {
                                        await this.RefreshData(false);
                                    });
                                }
                                else
                                {
                                    IsOutEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, false);
                                    if (LstOutCalls != null && LstOutCalls.Count > 0)
                                    {
                                        await Task.Run(async () =>
                                        {
                                            await this.RefreshData(false);
                                        });
                                    }
                                    else
                                    {
                                        await Task.Run(async () => 
                                        {
                                            await this.RefreshData(true);
                                        });
                                    }
                                }
                            }
                            break;
                        // Missed tab: same pattern, using LstMissedCalls and IsMissedEmpty with
                        // the miss / inbound filters.
                        case (int)TabType.Missed://Missed
                            ShowMissedOnly = true;
                            ShowVoicemailOnly = ShowOutgoingOnly = ShowAllOnly = ShowBlockedOnly = false;
                            MissedVisible = ShowMissedOnly;
                            VoiceVisible = ShowVoicemailOnly;
                            OutVisible = ShowOutgoingOnly;
                            AllVisible = ShowAllOnly;
                            BlockedVisible = ShowBlockedOnly;
                            CallType = "miss";
                            CallDirection = "inbound";
                            RefreshDbList = true;
                            if (isMissedFirstTimeLoading && !IsBusy)
                            {
                                if (LstMissedCalls != null && LstMissedCalls.Count > 0)
                                {
                                    IsMissedEmpty = false;
                                    await Task.Run(async () =>
                                    {
                                        await this.RefreshData(false);
                                    });
                                }
                                else
                                {
                                    IsMissedEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, false);
                                    if (LstMissedCalls != null && LstMissedCalls.Count > 0)
                                    {
                                        await Task.Run(async () => 
                                        {
                                            await this.RefreshData(false);
                                        });
                                    }
                                    else
                                    {
                                        await Task.Run(async () =>
                                        {
                                            await this.RefreshData(true);
                                        });
                                    }
                                }
                            }
                            break;
                        // Voicemail tab: same pattern, using LstVoiceCalls and IsVoiceEmpty with
                        // the vm / inbound filters.
                        case (int)TabType.Voicemail://Voicemail
                            ShowVoicemailOnly = true;
                            ShowMissedOnly = ShowOutgoingOnly = ShowAllOnly = ShowBlockedOnly = false;
                            MissedVisible = ShowMissedOnly;
                            VoiceVisible = ShowVoicemailOnly;
                            OutVisible = ShowOutgoingOnly;
                            AllVisible = ShowAllOnly;
                            BlockedVisible = ShowBlockedOnly;
                            CallType = "vm";
                            CallDirection = "inbound";
                            RefreshDbList = true;
                            if (isVoiceFirstTimeLoading && !IsBusy)
                            {
                                if (LstVoiceCalls != null && LstVoiceCalls.Count > 0)
                                {
                                    IsVoiceEmpty = false;
                                    await Task.Run(async () => 
                                    {
                                        await this.RefreshData(false);
                                    });
                                }
                                else
                                {
                                    IsVoiceEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, false);
                                    if (LstVoiceCalls != null && LstVoiceCalls.Count > 0)
                                    {
                                        await Task.Run(async () =>
                                        {
                                            await this.RefreshData(false);
                                        });
                                    }
                                    else
                                    {
                                        await Task.Run(async () => 
                                        {
                                            await this.RefreshData(true);
                                        });
                                    }
                                }
                            }
                            break;
                        // Blocked tab: same pattern, using LstBlockedCalls and IsBlockedEmpty with
                        // the blk / inbound filters.
                        case (int)TabType.Blocked://Blocked
                            ShowVoicemailOnly = ShowMissedOnly = ShowOutgoingOnly = ShowAllOnly = false;
                            ShowBlockedOnly = true;
                            MissedVisible = ShowMissedOnly;
                            VoiceVisible = ShowVoicemailOnly;
                            OutVisible = ShowOutgoingOnly;
                            AllVisible = ShowAllOnly;
                            BlockedVisible = ShowBlockedOnly;
                            CallType = "blk";
                            CallDirection = "inbound";
                            RefreshDbList = true;
                            if (isBlockedFirstTimeLoading && !IsBusy)
                            {
                                if (LstBlockedCalls != null && LstBlockedCalls.Count > 0)
                                {
                                    IsBlockedEmpty = false;
                                    await Task.Run(async () =>
                                    {
                                        await this.RefreshData(false);
                                    });
                                }
                                else
                                {
                                    IsBlockedEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, false);
                                    if (LstBlockedCalls != null && LstBlockedCalls.Count > 0)
                                    {
                                        await Task.Run(async () => 
                                        {
                                            await this.RefreshData(false);
                                        });
                                    }
                                    else
                                    {
                                        await Task.Run(async () =>
                                        {
                                            await this.RefreshData(true);
                                        });
                                    }
                                }
                            }
                            break;
                        // Any position outside the TabType values gets the in tab's flags, filters
                        // and first-visit load.
                        default:
                            //All
                            ShowMissedOnly = ShowVoicemailOnly = ShowOutgoingOnly = ShowBlockedOnly = false;
                            ShowAllOnly = true;
                            MissedVisible = ShowMissedOnly;
                            VoiceVisible = ShowVoicemailOnly;
                            OutVisible = ShowOutgoingOnly;
                            AllVisible = ShowAllOnly;
                            BlockedVisible = ShowBlockedOnly;
                            CallType = "all";
                            CallDirection = "inbound";
                            RefreshDbList = true;
                            if (isInFirstTimeLoading && !IsBusy)
                            {
                                if (LstInCalls != null && LstInCalls.Count > 0)
                                {
                                    IsAllEmpty = false;
                                    await Task.Run(async () =>
                                    {
                                        await this.RefreshData(false);
                                    });
                                }
                                else
                                {
                                    IsAllEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, false);
                                    if (LstInCalls != null && LstInCalls.Count > 0)
                                    {
                                        await Task.Run(async () => 
                                        {
                                            await this.RefreshData(false);
                                        });
                                    }
                                    else
                                    {
                                        await Task.Run(async () => 
                                        {
                                            await this.RefreshData(true);
                                        });
                                    }
                                }
                            }
                            break;
                    }
                }
            });           
            // Subscribes this instance to the number-change, refresh and sign-out messages;
            // Listen(false) removes the same three.
            Listen(true);
            
        }
        #endregion
        #region methods
        /// <summary>
        /// The order of entries is the tab position the handler receives, and it indexes
        /// RibbonOptions with that position. Each entry pairs a selected and an unselected icon.
        /// </summary>
        public void CreateTabList()
        {
            List<TopTab> TabOptions = new List<TopTab>()
            {
                new TopTab() { Title = "In", Icon="resource://CalbeVio.Resource.ic_tab_incoming_calls.svg" ,UnSelectedIcon="resource://CalbeVio.Resource.ic_tab_incoming_unselect.svg"},
                new TopTab() { Title = "Out", Icon="resource://CalbeVio.Resource.ic_tab_outgoing_calls.svg",UnSelectedIcon="resource://CalbeVio.Resource.ic_tab_outgoing_unselect.svg" },
                new TopTab() { Title = "Missed", Icon="resource://CalbeVio.Resource.ic_tab_missed_calls.svg",UnSelectedIcon="resource://CalbeVio.Resource.ic_tab_missed_unselect.svg" },
                new TopTab() { Title = "Voice", Icon="resource://CalbeVio.Resource.ic_tab_voice.svg" ,UnSelectedIcon="resource://CalbeVio.Resource.ic_tab_voice_unselect.svg"},
                new TopTab() { Title = "Blocked", Icon="resource://CalbeVio.Resource.ic_call_blocked.svg" ,UnSelectedIcon="resource://CalbeVio.Resource.ic_tab_blocked_unselected.svg"}
            };
            RibbonOptions = TabOptions;
        }
        /// <summary>
        /// Rebuilds tab collections from the local database only, without any network call.
        /// showAllList true rebuilds all five tabs; false rebuilds just the tab whose Show* flag is
        /// set. Any exception is logged and swallowed, and collections not yet reassigned keep
        /// their previous contents.
        /// </summary>
        internal async Task LocalDbInitLoading(string activepublicNiumber, bool showAllList)
        {
            try
            {
                // Reads the whole local table and replaces LstAllCalls with it before filtering.
                List<activityRecord> allCalls = await App.Instance.AppDatabase.GetItemsAsync();//sqlite local db list
                LstAllCalls = new ObservableCollection<activityRecord>(allCalls);
                if (LstAllCalls != null && LstAllCalls.Count() > 0)
                {

                    // Status icon precedence: a missed inbound call first, then vm, then blk, then
                    // plain direction. For example, an INBOUND row with subType vm gets the phone
                    // icon, not the incoming one.
                    foreach (var call in LstAllCalls)
                    {
                        if (call.dir == "INBOUND" && call.subType == "missed")
                        {
                            call.StatusImage = "resource://CalbeVio.Resource.ic_call_missed.svg";
                        }
                        else if (call.subType == "vm")
                        {
                            call.StatusImage = "resource://CalbeVio.Resource.ic_call_phone.svg";
                        }
                        else if (call.subType == "blk")
                        {
                            call.StatusImage = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                        }
                        else if (call.dir == "INBOUND")
                        {
                            call.StatusImage = "resource://CalbeVio.Resource.ic_call_in.svg";
                        }
                        else if (call.dir == "OUTBOUND")
                        {
                            call.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                        }
                    }
                }

                    List<activityRecord> alldesList = new List<activityRecord>();
                    List<activityRecord> finListIn = new List<activityRecord>();
                    List<activityRecord> finListOut = new List<activityRecord>();
                    List<activityRecord> finListMissed = new List<activityRecord>();
                    List<activityRecord> finListVoice = new List<activityRecord>();
                    List<activityRecord> finListBlocked = new List<activityRecord>();
                    // The literal "All Vumbers" as the active number means no filtering by public
                    // number.
                    if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                    {
                        alldesList = LstAllCalls.ToList();//all braveto calls
                    }
                    else
                    {
                        // Keeps only digits, '+', '#' and ',' of each row's publicNumber and
                        // compares the result with the active number. For example, "+1 (202)
                        // 555-0100" becomes "+12025550100". A row with a null publicNumber makes
                        // this throw, and the catch below logs it.
                        alldesList = LstAllCalls.Where(i => new string(i.publicNumber.Where(c => (char.IsDigit(c) || c == '+' || c == '#' || c == ',')).ToArray()) == activepublicNiumber).ToList();//single braveto calls
                    }
                // The in tab lists inbound rows that have a caller number, regardless of subType.
                if (showAllOnly || showAllList)
                {
                    // Reverse then Take keeps the last 200 rows in database order, with the last
                    // stored row first. For example, rows A, B, C become C, B, A.
                    finListIn = alldesList.Where(i => i.dir == "INBOUND" && !string.IsNullOrWhiteSpace(i.ani)).Reverse().Take(PageLength).ToList();
                    LstInCalls = new ObservableCollection<activityRecord>(finListIn);
                    if (LstInCalls != null && LstInCalls.Count > 0)
                    {
                        // Once any tab finds rows, the loading dialog is hidden and LoadNow is set
                        // false, so a following RefreshData(LoadNow) runs without the loader.
                        IsAllEmpty = false;
                        Utilities.HideUserDialog();
                        LoadNow = false;
                    }
                    else
                    {
                        IsAllEmpty = true;
                    }
                }
                if (showMissedOnly || showAllList)
                {
                    // The missed, voice and blocked tabs list inbound rows with subType missed, vm
                    // and blk respectively.
                    finListMissed = alldesList.Where(i => i.dir == "INBOUND" && i.subType == "missed").Reverse().Take(PageLength).ToList();
                    LstMissedCalls = new ObservableCollection<activityRecord>(finListMissed);

                    if (LstMissedCalls != null && LstMissedCalls.Count > 0)
                    {
                        IsMissedEmpty = false;
                        Utilities.HideUserDialog();
                        LoadNow = false;
                    }
                    else
                    {
                        IsMissedEmpty = true;
                    }
                }
                if (showVoicemailOnly || showAllList)
                {
                    finListVoice = alldesList.Where(i => i.dir == "INBOUND" && i.subType == "vm").Reverse().Take(PageLength).ToList();
                    LstVoiceCalls = new ObservableCollection<activityRecord>(finListVoice);
                    if (LstVoiceCalls != null && LstVoiceCalls.Count > 0)
                    {
                        IsVoiceEmpty = false;
                        Utilities.HideUserDialog();
                        LoadNow = false;
                    }
                    else
                    {
                        IsVoiceEmpty = true;
                    }
                }
                if (showOutgoingOnly || showAllList)
                {
                    // The outgoing tab lists OUTBOUND rows that have a destination number.
                    finListOut = alldesList.Where(i => i.dir == "OUTBOUND" && !string.IsNullOrWhiteSpace(i.destNumber)).Reverse().Take(PageLength).ToList();
                    LstOutCalls = new ObservableCollection<activityRecord>(finListOut);
                    if (LstOutCalls != null && LstOutCalls.Count > 0)
                    {
                        IsOutEmpty = false;
                        Utilities.HideUserDialog();
                        LoadNow = false;
                    }
                    else
                    {
                        IsOutEmpty = true;
                    }
                }
                if (showBlockedOnly || showAllList)
                {
                    finListBlocked = alldesList.Where(i => i.dir == "INBOUND" && i.subType == "blk").Reverse().Take(PageLength).ToList();
                    LstBlockedCalls = new ObservableCollection<activityRecord>(finListBlocked);
                    if (LstBlockedCalls != null && LstBlockedCalls.Count > 0)
                    {
                        IsBlockedEmpty = false;
                        Utilities.HideUserDialog();
                        LoadNow = false;
                    }
                    else
                    {
                        IsBlockedEmpty = true;
                    }
                }
                
                
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so callers continue as if the load had
                // finished.
                Logger.Error(ex);
            }
            
        }
        /// <summary>
        /// Deletes one call record, asking the user first when delete confirmations are enabled.
        /// The periodic recent-activity refresh is stopped for the duration, and the finally block
        /// restarts it unless the app is sleeping.
        /// </summary>
        public async Task Delete(activityRecord oActivityRecord)
        {
            string alertMsg = null;
            try
            {
                Logger.Trace("");
                // Change(-1, -1) stops the recent-activity timer, so a scheduled refresh does not
                // run while this delete is in progress.
                App.Instance.tmrRefreshRecentActivity.Change(-1, -1);
                // The prompt wording depends on direction: "from" for inbound and "to" for any
                // other value.
                if (oActivityRecord?.dir.ToLower() == "inbound")
                {
                    alertMsg = "Delete call from " + System.Environment.NewLine + oActivityRecord?.DisplayName + "?";
                }
                else
                {
                    alertMsg = "Delete call to " + System.Environment.NewLine + oActivityRecord.DisplayName + "?";
                }
                // Short-circuits: with confirmations off, the delete runs without a dialog. With
                // them on, answering No skips everything but the finally block.
                if (!AppSettingsPageViewModel.deleteConfirmations || await App.Instance.oMasterDetailedPage.DisplayAlert("Delete?", alertMsg, "Yes", "No"))
                {
                    

                    // Offline path: the masterId is queued in the offline table and the row is
                    // removed locally. All tabs are then rebuilt from the database, and the return
                    // still passes through the finally block.
                    if (!Utilities.NetworkConnected())
                    {
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                        OfflineThreadItem offlineItem = new OfflineThreadItem();
                        offlineItem.masterId = oActivityRecord.masterId;
                        await App.Instance.AppDatabase.SaveOfflinetemAsync(offlineItem);
                        await App.Instance.AppDatabase.DeleteItemMasterIdAsync(oActivityRecord.masterId);
                        await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, true);
                        return;
                    }
                    Utilities.ShowUserDialog(AppStrings.Deleting);
                    // The local row is removed and the tabs rebuilt before the API call. If the
                    // API call fails, the row stays gone locally until a later RefreshData saves
                    // it again from an API result.
                    await App.Instance.AppDatabase.DeleteItemMasterIdAsync(oActivityRecord.masterId);
                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, true);
                    if (await App.Instance.BravetoAPI.DeleteCalls(oActivityRecord.masterId.ToString()))
                    {
                        // On success LoadNow goes false and RefreshRecentActivity is sent. This
                        // instance's subscription runs RefreshData(false), whose finally block
                        // hides the Deleting dialog because LoadNow is false.
                        LoadNow = false;
                        MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshRecentActivity.ToString());
                    }
                    else
                    {
                        Utilities.HideUserDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
            finally
            {
                // Restarts the timer with 60000 as both due time and period on every exit path,
                // including the offline return and a declined confirmation.
                if (!App.Instance.AppStates.Sleeping)
                {
                    App.Instance.tmrRefreshRecentActivity.Change(60000, 60000);
                }
            }
        }

        /// <summary>
        /// Retries queued offline deletes against the API. An entry leaves the queue only when its
        /// API delete succeeds, so failed ones are retried on the next call. RefreshData runs the
        /// same loop before every fetch.
        /// </summary>
        public async Task OfflineDeleteItemAsync()
        {
            try
            {
                var offlineItems = await App.Instance.AppDatabase.GetOfflineItemsAsync();
                tempmasterId = new List<OfflineThreadItem>(offlineItems);
                if (tempmasterId != null && tempmasterId.Count() > 0)
                {
                    foreach (var tempDelete in tempmasterId)
                    {
                        if (await App.Instance.BravetoAPI.DeleteCalls(tempDelete.masterId.ToString()))
                        {
                            await App.Instance.AppDatabase.DeleteOfflineItemAsync(tempDelete.masterId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Updates the caller ID name of the calls with this number, shown and in the local database.
        /// </summary>
        public async Task ActivityStatusChanged(string number, string callerIdName)
        {
            try
            {
                // Matches on the other party's number: destNumber for outbound rows and ani for
                // all others. Both sides pass through StripNonNumeric, so formatting differences
                // do not prevent a match. Each matching record in any of the seven collections is
                // updated and saved.
                foreach (var list in new[] { LstAllCalls, LstCalls, LstInCalls, LstOutCalls, LstMissedCalls, LstVoiceCalls, LstBlockedCalls })
                {
                    foreach (var record in list.Where(r => Utilities.StripNonNumeric(r.dir?.ToLower() == "outbound" ? r.destNumber : r.ani, true) == Utilities.StripNonNumeric(number, true)))
                    {
                        record.callerIdName = callerIdName;
                        await App.Instance.AppDatabase.SaveItemAsync(record, true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            await Task.Yield();
        }

        /// <summary>
        /// The link page is created once and kept on App.Instance. A later call pushes that same
        /// page, even if it is given a different number.
        /// </summary>
        public async Task DeviceNumberPage(string devicePhoneNumber)
        {
            try
            {
                if (!string.IsNullOrEmpty(devicePhoneNumber))
                {
                    if (App.Instance.oLinkYourMobilePage == null)
                    {
                        App.Instance.oLinkYourMobilePage = new LinkYourMobilePage(devicePhoneNumber);
                    }
                    await Navigation.PushAsync(App.Instance.oLinkYourMobilePage);
                }
                else
                {
                    if (App.Instance.oLinkYourMobilePage == null)
                    {
                        App.Instance.oLinkYourMobilePage = new LinkYourMobilePage();
                    }
                    await Navigation.PushAsync(App.Instance.oLinkYourMobilePage);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Toggles delete mode for the rows. The swipe reset is queued on the thread pool and not
        /// awaited, so HasDelete flips before the swipe is closed.
        /// </summary>
        public void Edit()
        {
            try
            {
                Task.Run(() => AmendSwipe());
                HasDelete = !HasDelete;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Fetches one activity page for the active tab and reconciles it with the database. It
        /// saves API records for that tab, deletes local rows the API no longer lists among the
        /// newest, rebuilds the list through DbList, and fills still-empty tabs from the buffers.
        /// CallerName is filled in by the compiler and only logged.
        /// </summary>
        public async Task RefreshData(bool ShowLoader = true, [System.Runtime.CompilerServices.CallerMemberName] string CallerName = "")
        {
            // Returns at once without a network, or when the calls page is not on top of its
            // navigation stack. In that case IsBusy is not touched and no dialog is shown.
            if (!Utilities.NetworkConnected() || App.Instance?.oCallsNavPage?.Navigation?.NavigationStack?.LastOrDefault() is Views.CallsPage == false)
            {
                return;
            }

            // Refuses to run before the app has started initializing, and while it sleeps after
            // initialization. It logs a warning and returns before IsBusy is set.
            if (!App.Instance.AppStates.Initialized && !App.Instance.AppStates.Initializing
                || (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized))
            {
                Logger.Warn("Shouldn't get here!");
                return;
            }
            // A quiet call (ShowLoader false) made during a running refresh is dropped; a call
            // with the loader still proceeds. For example, a RefreshRecentActivity message
            // arriving mid-fetch does nothing.
            if (IsBusy && !ShowLoader)
            {
                return;
            }
            Logger.Trace("CallerName: " + CallerName);
            try
            {
                try
                {
                    #region offline items
                    IsBusy = true;
                    // Retries the offline delete queue before fetching, so rows deleted while
                    // offline are removed from the API before the new page is requested.
                    var offlineItems = await App.Instance.AppDatabase.GetOfflineItemsAsync();
                    tempmasterId = new List<OfflineThreadItem>(offlineItems);
                    if (tempmasterId != null && tempmasterId.Count() > 0)
                    {
                        foreach (var tempDelete in tempmasterId)
                        {
                            if (await App.Instance.BravetoAPI.DeleteCalls(tempDelete.masterId.ToString()))
                            {
                                await App.Instance.AppDatabase.DeleteOfflineItemAsync(tempDelete.masterId);
                            }
                        }
                    }
                    #endregion

                    // The loader appears only when requested and the dashboard's current page is
                    // titled "Calls". It is shown through the main thread because this method
                    // often runs on a Task.Run thread.
                    if (ShowLoader && App.Instance.oHomeDashBoard.CurrentPage.Title == "Calls")
                    {
                        await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
                        {
                            Utilities.ShowUserDialog("Loading...");
                        });
                    }
                    // Names the active tab from the flags in a fixed order. If no flag is set the
                    // result is "blk", but the blocked branch below also requires showBlockedOnly,
                    // so the method returns.
                    string activecheck = showAllOnly ? "all" : showMissedOnly ? "missed" : showOutgoingOnly ? "out" : showVoicemailOnly ? "voice" : "blk";
                    oRecentActivity = await App.Instance.BravetoAPI.GetActivity(App.Instance.AppStates.ActivePublicNumber, StartDate, EndDate, PageIndex, PageLength, ANI, CallType, CallDirection, SortField, SortOrder, FirstRow);
                    // A null page ends the method here; the finally block still clears IsBusy and
                    // may hide the dialog.
                    if (oRecentActivity == null)
                    {
                        return;
                    }
                    else
                    {
                        AllVisible = ShowAllOnly;
                        OutVisible = ShowOutgoingOnly;
                        MissedVisible = ShowMissedOnly;
                        VoiceVisible = ShowVoicemailOnly;
                        BlockedVisible = ShowBlockedOnly;
                        // In tab: clears its first-visit flag, then compares the master IDs of the
                        // API's inbound rows that have an ani with the IDs already shown. The
                        // larger list is diffed against the smaller one.
                        if (showAllOnly && activecheck == "all")
                        {
                            isInFirstTimeLoading = false;
                            
                            var apiAllCalls1 = oRecentActivity.activityRecords.Where(i => i.dir == "INBOUND").Where(i => !(string.IsNullOrEmpty(i.ani))).Select(i => i.masterId).ToList();

                            var dbInLocalMaster = LstInCalls.Select(i => i.masterId).ToList();

                            List<int> chkMaster_id = new List<int>();

                            if (dbInLocalMaster.Count > apiAllCalls1.Count)
                            {
                                chkMaster_id = dbInLocalMaster.Except(apiAllCalls1).ToList();
                            }
                            else
                            {
                                chkMaster_id = apiAllCalls1.Except(dbInLocalMaster).ToList();
                            }

                            // Returns without saving when the two ID lists match. For example,
                            // local 5,6,7 against API 5,6,7 gives no difference and equal non-zero
                            // counts, so it returns. Local 5,6 against API 5,6,7 gives 7 and
                            // continues. Two empty lists also continue.
                            if (chkMaster_id.Count == 0)
                            {
                                if (dbInLocalMaster.Count != 0 && apiAllCalls1.Count != 0)
                                {
                                    if (dbInLocalMaster.Count == apiAllCalls1.Count)
                                    {
                                        return;
                                    }
                                }
                            }
                            // Starts a fresh buffer for this tab; the loop below fills it.
                            oActivityRecordsIn = new List<activityRecord>();
                        }
                        else if (showOutgoingOnly && activecheck == "out")
                        {
                            // Outgoing tab: the same ID comparison over OUTBOUND API rows that
                            // have a destination number, against LstOutCalls.
                            isOutFirstTimeLoading = false;
                            var activerecordsOut = oRecentActivity.activityRecords.Where(i => i.dir == "OUTBOUND").Where(i => !(string.IsNullOrEmpty(i.destNumber))).Select(i => i.masterId).ToList();

                            var dbOutLocalMaster = LstOutCalls.Select(i => i.masterId).ToList();

                            List<int> chkMasterOut_id = new List<int>();

                            if (dbOutLocalMaster.Count > activerecordsOut.Count)
                            {
                                chkMasterOut_id = dbOutLocalMaster.Except(activerecordsOut).ToList();
                            }
                            else
                            {
                                chkMasterOut_id = activerecordsOut.Except(dbOutLocalMaster).ToList();
                            }
                            if (chkMasterOut_id.Count == 0)
                            {
                                if (dbOutLocalMaster.Count != 0 && activerecordsOut.Count != 0)
                                {
                                    if (dbOutLocalMaster.Count == activerecordsOut.Count)
                                    {
                                        return;
                                    }
                                }
                            }
                            oActivityRecordsOut = new List<activityRecord>();
                        }
                        else if (showMissedOnly && activecheck == "missed")
                        {
                            // Missed tab: the same ID comparison over inbound API rows with
                            // subType missed, against LstMissedCalls.
                            isMissedFirstTimeLoading = false;
                            var activerecordsMiss = oRecentActivity.activityRecords.Where(i => i.dir == "INBOUND").Where(i => i.subType == "missed").Select(i => i.masterId).ToList();

                            var dbMissLocalMaster = LstMissedCalls.Select(i => i.masterId).ToList();

                            List<int> chkMasterMiss_id = new List<int>();

                            if (dbMissLocalMaster.Count > activerecordsMiss.Count)
                            {
                                chkMasterMiss_id = dbMissLocalMaster.Except(activerecordsMiss).ToList();
                            }
                            else
                            {
                                chkMasterMiss_id = activerecordsMiss.Except(dbMissLocalMaster).ToList();
                            }

                            if (chkMasterMiss_id.Count == 0)
                            {
                                if (dbMissLocalMaster.Count != 0 && activerecordsMiss.Count != 0)
                                {
                                    if (dbMissLocalMaster.Count == activerecordsMiss.Count)
                                    {
                                        return;
                                    }
                                }
                            }
                            oActivityRecordsMissed = new List<activityRecord>();
                        }
                        else if (showVoicemailOnly && activecheck == "voice")
                        {
                            // Voicemail tab: the same ID comparison over inbound API rows with
                            // subType vm, against LstVoiceCalls.
                            isVoiceFirstTimeLoading = false;
                            var activerecordsVoice = oRecentActivity.activityRecords.Where(i => i.dir == "INBOUND").Where(i => i.subType == "vm").Select(i => i.masterId).ToList();

                            var dbVoiceLocalMaster = LstVoiceCalls.Select(i => i.masterId).ToList();

                            List<int> chkMasterVoice_id = new List<int>();

                            if (dbVoiceLocalMaster.Count > activerecordsVoice.Count)
                            {
                                chkMasterVoice_id = dbVoiceLocalMaster.Except(activerecordsVoice).ToList();
                            }
                            else
                            {
                                chkMasterVoice_id = activerecordsVoice.Except(dbVoiceLocalMaster).ToList();
                            }
                            if (chkMasterVoice_id.Count == 0)
                            {
                                if (dbVoiceLocalMaster.Count != 0 && activerecordsVoice.Count != 0)
                                {
                                    if (dbVoiceLocalMaster.Count == activerecordsVoice.Count)
                                    {
                                        return;
                                    }
                                }
                            }
                            oActivityRecordsVoice = new List<activityRecord>();
                        }
                        else if (showBlockedOnly && activecheck == "blk")
                        {
                            // Blocked tab: the same ID comparison over inbound API rows with
                            // subType blk, against LstBlockedCalls.
                            isBlockedFirstTimeLoading = false;
                            var activerecordsBlocked = oRecentActivity.activityRecords.Where(i => i.dir == "INBOUND").Where(i => i.subType == "blk").Select(i => i.masterId).ToList();

                            var dbBlockedLocalMaster = LstBlockedCalls.Select(i => i.masterId).ToList();

                            List<int> chkMasterBlocked_id = new List<int>();

                            if (dbBlockedLocalMaster.Count > activerecordsBlocked.Count)
                            {
                                chkMasterBlocked_id = dbBlockedLocalMaster.Except(activerecordsBlocked).ToList();
                            }
                            else
                            {
                                chkMasterBlocked_id = activerecordsBlocked.Except(dbBlockedLocalMaster).ToList();
                            }
                            if (chkMasterBlocked_id.Count == 0)
                            {
                                if (dbBlockedLocalMaster.Count != 0 && activerecordsBlocked.Count != 0)
                                {
                                    if (dbBlockedLocalMaster.Count == activerecordsBlocked.Count)
                                    {
                                        return;
                                    }
                                }
                            }
                            oActivityRecordsBlocked = new List<activityRecord>();
                        }
                        else
                        {
                            // Reached only when the flags and the derived name disagree or no flag
                            // is set; nothing is saved.
                            return;
                        }
                        // Decorates every API record, but only those matching the active tab are
                        // named, buffered and saved to the database.
                        foreach (activityRecord oActivityRecord in oRecentActivity.activityRecords)
                        {
                            // A record already in the local table counts as existing. Its
                            // existence result is passed to SaveItemAsync, and a new record forces
                            // the next DbList rebuild.
                            bool isExist = LstAllCalls.Any(i => i.masterId.Equals(oActivityRecord.masterId));
                            // Caller ID is editable only for inbound records; TestHandleFunc
                            // passes this flag on to the history page.
                            oActivityRecord.CallerIDEditable = oActivityRecord.dir == "INBOUND";
                            // Same icon precedence as LocalDbInitLoading, and voicemail rows also
                            // get the recording icon.
                            if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "missed")
                            {
                                oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_missed.svg";
                            }
                            else if (oActivityRecord.subType == "vm")
                            {
                                oActivityRecord.RecIcon = "resource://CalbeVio.Resource.ic_call_rec.svg";
                                oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_phone.svg";
                            }
                            else if (oActivityRecord.subType == "blk")
                            {
                                oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                            }
                            else if (oActivityRecord.dir == "INBOUND")
                            {
                                oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_in.svg";
                            }
                            else if (oActivityRecord.dir == "OUTBOUND")
                            {
                                oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                            }
                            // Tests the flags in the order missed, voicemail, outgoing, all,
                            // blocked. Only one is true at a time, so this picks the active tab.
                            if (showMissedOnly)
                            {
                                if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "missed")
                                {

                                    // The display name is the device contact's name, falling back
                                    // to the raw ani when no contact matches or the name is blank.
                                    // DisplayNumber is always the ani here.
                                    var ocontact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);

                                    oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact.Item1?.Name) ? oActivityRecord.ani : ocontact.Item1.Name;
                                    oActivityRecord.DisplayNumber = oActivityRecord.ani;
                                    oActivityRecordsMissed?.Add(oActivityRecord);
                                    if (!isExist)
                                    {
                                        RefreshDbList = true;
                                    }
                                    await App.Instance.AppDatabase.SaveItemAsync(oActivityRecord, isExist);
                                }
                            }
                            else if (showVoicemailOnly)
                            {
                                if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "vm")
                                {
                                    var ocontact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                                    oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact.Item1?.Name) ? oActivityRecord.ani : ocontact.Item1.Name;
                                    oActivityRecord.DisplayNumber = oActivityRecord.ani;
                                    oActivityRecordsVoice?.Add(oActivityRecord);
                                    if (!isExist)
                                    {
                                        RefreshDbList = true;
                                    }
                                    await App.Instance.AppDatabase.SaveItemAsync(oActivityRecord, isExist);
                                }
                            }
                            else if (showOutgoingOnly)
                            {
                                if (oActivityRecord.dir == "OUTBOUND" && !string.IsNullOrWhiteSpace(oActivityRecord.destNumber) && !string.IsNullOrEmpty(oActivityRecord.destNumber))
                                {
                                    // Outgoing records are named and shown by destNumber, not ani.
                                    var ocontact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.destNumber);

                                    oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact.Item1?.Name) ? oActivityRecord.destNumber : ocontact.Item1.Name;
                                    oActivityRecord.DisplayNumber = oActivityRecord.destNumber;
                                    oActivityRecordsOut?.Add(oActivityRecord);
                                    if (!isExist)
                                    {
                                        RefreshDbList = true;
                                    }
                                    await App.Instance.AppDatabase.SaveItemAsync(oActivityRecord, isExist);
                                }
                            }
                            else if (showAllOnly)
                            {
                                if (oActivityRecord.dir == "INBOUND" && !string.IsNullOrWhiteSpace(oActivityRecord.ani) && !string.IsNullOrEmpty(oActivityRecord.ani))
                                {
                                    var ocontact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                                    oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact.Item1?.Name) ? oActivityRecord.ani : ocontact.Item1.Name;
                                    oActivityRecord.DisplayNumber = oActivityRecord.ani;
                                    oActivityRecordsIn?.Add(oActivityRecord);
                                    if (!isExist)
                                    {
                                        RefreshDbList = true;
                                    }
                                    await App.Instance.AppDatabase.SaveItemAsync(oActivityRecord, isExist);
                                }
                            }
                            else if (showBlockedOnly)
                            {
                                if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "blk")
                                {
                                    var ocontact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                                    oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(ocontact.Item1?.Name) ? oActivityRecord.ani : ocontact.Item1.Name;
                                    oActivityRecord.DisplayNumber = oActivityRecord.ani;
                                    oActivityRecordsBlocked?.Add(oActivityRecord);
                                    if (!isExist)
                                    {
                                        RefreshDbList = true;
                                    }
                                    await App.Instance.AppDatabase.SaveItemAsync(oActivityRecord, isExist);
                                }
                            }
                        }

                        // Re-reads the database so LstAllCalls includes the records just saved,
                        // before stale rows are pruned.
                        LstAllCalls = new ObservableCollection<activityRecord>(await App.Instance.AppDatabase.GetItemsAsync());

                        List<activityRecord> finDesList = new List<activityRecord>();//pass result details
                        List<activityRecord> alldesList = new List<activityRecord>();//all record from local db
                        // Narrows both the API page and the local rows to the active public
                        // number, with the same normalization used in LocalDbInitLoading; "All
                        // Vumbers" keeps everything.
                        if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                        {
                            alldesList = LstAllCalls.ToList();
                            finDesList = oRecentActivity.activityRecords.ToList();
                        }
                        else
                        {
                            alldesList = LstAllCalls.Where(i => new string(i.publicNumber.Where(c => (char.IsDigit(c) || c == '+' || c == '#' || c == ',')).ToArray()) == App.Instance.AppStates.ActivePublicNumber).ToList();
                            finDesList = oRecentActivity.activityRecords.Where(i => new string(i.publicNumber.Where(c => (char.IsDigit(c) || c == '+' || c == '#' || c == ',')).ToArray()) == App.Instance.AppStates.ActivePublicNumber).ToList();
                        }
                        // Pruning happens only when the local side has rows for this number.
                        if (alldesList != null && alldesList.Count() > 0)
                        {
                            List<activityRecord> pointlstList = new List<activityRecord>();
                            if (showAllOnly)
                            {
                                // Takes the API's newest in-tab rows and the same number of newest
                                // local rows, and deletes local IDs missing from the API side. For
                                // example, API IDs 10,11,12 reversed give 12,11,10. Local
                                // 8,9,10,11 reversed and cut to three give 11,10,9, so row 9 is
                                // deleted.
                                pointlstList = finDesList.Where(i => i.dir == "INBOUND" && !string.IsNullOrWhiteSpace(i.ani)).Reverse().Take(PageLength).ToList();
                                var lastestLocalIn = alldesList.Where(i => i.dir == "INBOUND" && !string.IsNullOrWhiteSpace(i.ani)).Reverse().Take(pointlstList.Count()).ToList().Select(i => i.masterId);
                                var finli = pointlstList.Select(i => i.masterId);
                                var chkli = lastestLocalIn.Except(finli).ToList();
                                // Each deletion also forces DbList to rebuild the list.
                                if (chkli != null && chkli.Count() > 0)
                                {
                                    foreach (var list in chkli)
                                    {
                                        await App.Instance.AppDatabase.DeleteItemMasterIdAsync(list);
                                        RefreshDbList = true;
                                    }
                                }
                            }
                            else if (showOutgoingOnly)
                            {
                                pointlstList = finDesList.Where(i => i.dir == "OUTBOUND" && !string.IsNullOrWhiteSpace(i.destNumber)).Take(PageLength).ToList();
                                var lastestLocalOut = alldesList.Where(i => i.dir == "OUTBOUND" && !string.IsNullOrWhiteSpace(i.destNumber)).Reverse().Take(pointlstList.Count()).ToList().Select(i => i.masterId);
                                var finlo = pointlstList.Select(i => i.masterId);
                                var chklo = lastestLocalOut.Except(finlo).ToList();
                                if (chklo != null && chklo.Count() > 0)
                                {
                                    foreach (var list in chklo)
                                    {
                                        await App.Instance.AppDatabase.DeleteItemMasterIdAsync(list);
                                        RefreshDbList = true;
                                    }
                                }
                            }
                            else if (showMissedOnly)
                            {
                                // Missed, voicemail and blocked pruning work the same way,
                                // filtered by their subType.
                                pointlstList = finDesList.Where(i => i.dir == "INBOUND" && i.subType == "missed").Reverse().Take(PageLength).ToList();
                                var lastestLocalMiss = alldesList.Where(i => i.dir == "INBOUND" && i.subType == "missed").Reverse().Take(pointlstList.Count()).ToList().Select(i => i.masterId);
                                var finlm = pointlstList.Select(i => i.masterId);
                                var chklm = lastestLocalMiss.Except(finlm).ToList();
                                if (chklm != null && chklm.Count() > 0)
                                {
                                    foreach (var list in chklm)
                                    {
                                        await App.Instance.AppDatabase.DeleteItemMasterIdAsync(list);
                                        RefreshDbList = true;
                                    }
                                }
                            }
                            else if (showVoicemailOnly)
                            {
                                pointlstList = finDesList.Where(i => i.dir == "INBOUND" && i.subType == "vm").Reverse().Take(PageLength).ToList();
                                var lastestLocalVoice = alldesList.Where(i => i.dir == "INBOUND" && i.subType == "vm").Reverse().Take(pointlstList.Count()).ToList().Select(i => i.masterId);
                                var finlv = pointlstList.Select(i => i.masterId);
                                var chklv = lastestLocalVoice.Except(finlv).ToList();
                                if (chklv != null && chklv.Count() > 0)
                                {
                                    foreach (var list in chklv)
                                    {
                                        await App.Instance.AppDatabase.DeleteItemMasterIdAsync(list);
                                        RefreshDbList = true;
                                    }
                                }
                            }
                            else if (ShowBlockedOnly)
                            {
                                pointlstList = finDesList.Where(i => i.dir == "INBOUND" && i.subType == "blk").Reverse().Take(PageLength).ToList();
                                var lastestLocalBlocked = alldesList.Where(i => i.dir == "INBOUND" && i.subType == "blk").Reverse().Take(pointlstList.Count()).ToList().Select(i => i.masterId);
                                var finlb = pointlstList.Select(i => i.masterId);
                                var chklb = lastestLocalBlocked.Except(finlb).ToList();
                                if (chklb != null && chklb.Count() > 0)
                                {
                                    foreach (var list in chklb)
                                    {
                                        await App.Instance.AppDatabase.DeleteItemMasterIdAsync(list);
                                        RefreshDbList = true;
                                    }
                                }
                            }
                        }
                        // Re-reads after pruning, so DbList builds the visible list without the
                        // deleted rows.
                        LstAllCalls = new ObservableCollection<activityRecord>(await App.Instance.AppDatabase.GetItemsAsync());
                        // Equal false makes DbList consider a rebuild even when LstCalls already
                        // has rows. It still returns early when RefreshDbList is false and the
                        // page had records.
                        await DbList(false);
                        
                        // Tabs that are still empty take whatever their buffer holds, which for
                        // tabs not fetched this time is the content of an earlier run.
                        if (LstInCalls.Count == 0)
                        {
                            try
                            {
                                LstInCalls = new ObservableCollection<activityRecord>(oActivityRecordsIn);
                                if (LstInCalls.Count > 0)
                                {
                                    IsAllEmpty = false;
                                }
                                else
                                {
                                    IsAllEmpty = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                            }

                        }


                        if (LstOutCalls.Count == 0)
                        {
                            try
                            {
                                LstOutCalls = new ObservableCollection<activityRecord>(oActivityRecordsOut);
                                if (LstOutCalls.Count > 0)
                                {
                                    IsOutEmpty = false;
                                }
                                else
                                {
                                    IsOutEmpty = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                            }

                        }

                        if (LstMissedCalls.Count == 0)
                        {
                            try
                            {
                                LstMissedCalls = new ObservableCollection<activityRecord>(oActivityRecordsMissed);
                                if (LstMissedCalls.Count > 0)
                                {
                                    IsMissedEmpty = false;
                                }
                                else
                                {
                                    IsMissedEmpty = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        }
                        if (LstVoiceCalls.Count == 0)
                        {
                            try
                            {
                                LstVoiceCalls = new ObservableCollection<activityRecord>(oActivityRecordsVoice);
                                if (LstVoiceCalls.Count > 0)
                                {
                                    IsVoiceEmpty = false;
                                }
                                else
                                {
                                    IsVoiceEmpty = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        }
                        if (LstBlockedCalls.Count == 0)
                        {
                            try
                            {
                                LstBlockedCalls = new ObservableCollection<activityRecord>(oActivityRecordsBlocked);
                                if (LstBlockedCalls.Count > 0)
                                {
                                    IsBlockedEmpty = false;
                                }
                                else
                                {
                                    IsBlockedEmpty = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                finally
                {
                    // Runs on every exit from the inner try, including the early returns. IsBusy
                    // is cleared, and the dialog is hidden when a loader was requested or local
                    // rows had already been shown.
                    IsBusy = false;
                    if (ShowLoader || !LoadNow)
                    {
                        LoadNow = true;
                        Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => { Utilities.HideUserDialog(); });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Subscribes or unsubscribes this instance for three AppStates messages. Enabling twice
        /// without disabling in between would subscribe the handlers again.
        /// </summary>
        public void Listen(bool Enable)
        {
            try
            {
                Logger.Trace("Enable: " + Enable.ToString());
                if (Enable)
                {
                    // On a public-number change: reload all rows, rebuild every tab locally, fetch
                    // with the loader only if nothing local was shown, then rebuild every tab
                    // again so rows saved by the fetch appear.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString(), async x =>
                    {
                        List<activityRecord> allCalls = await App.Instance.AppDatabase.GetItemsAsync();//sqlite local db list
                        LstAllCalls = new ObservableCollection<activityRecord>(allCalls);
                        await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, true);
                        await RefreshData(LoadNow);
                        await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber, true);
                    });
                    // Sent after a successful online Delete and possibly elsewhere; always
                    // refreshes quietly, so it is dropped while another refresh is busy.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.RefreshRecentActivity.ToString(), async (x) =>
                    {
                        await RefreshData(false);
                    });
                    // After sign-out the visible list and the page are cleared.
                    MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async (x) =>
                    {
                        await Clear();
                    });
                }
                else
                {
                    // Removes exactly the three subscriptions made above.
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
        /// Posts the clearing to the main thread and returns without waiting for it. Only LstCalls
        /// and the view are cleared; the per-tab collections and the database are left as they are.
        /// </summary>
        public async Task Clear()
        {
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        LstCalls.Clear();
                        View.Clear();
                        IsBusy = false;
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

        /// <summary>
        /// Rebuilds LstCalls and the active tab's collection from LstAllCalls on the main thread,
        /// and awaits that work. Equal true skips the rebuild when LstCalls already has rows.
        /// </summary>
        public async Task DbList(bool Equal)
        {
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
            {
                if (Equal == false || LstCalls.Count == 0)
                {
                    try
                    {
                        if (oRecentActivity?.activityRecords != null)
                        {
                            // When the last API page had records and nothing marked the list
                            // dirty, the current list is kept; the finally block still resets
                            // RefreshDbList.
                            if (oRecentActivity?.activityRecords?.Count() > 0 && RefreshDbList == false)
                            {
                                return;
                            }
                        }
                        List<activityRecord> finalList = new List<activityRecord>();
                        // Same public-number filter as the other loaders; "All Vumbers" keeps
                        // every row.
                        if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                        {
                            finalList = LstAllCalls.ToList();
                        }
                        else
                        {
                            finalList = LstAllCalls.Where(i => new string(i.publicNumber.Where(c => (char.IsDigit(c) || c == '+' || c == '#' || c == ',')).ToArray()) == App.Instance.AppStates.ActivePublicNumber).ToList();
                        }

                        // Only the active tab's collection is replaced, with at most PageLength
                        // rows in reversed database order. Only the in tab also updates its empty
                        // flag here.
                        if (showMissedOnly)
                        {
                            
                            finalList = finalList.Where(i => i.dir == "INBOUND" && i.subType == "missed").Reverse().Take(PageLength).ToList();
                            LstMissedCalls = new ObservableCollection<activityRecord>(finalList);

                        }
                        else if (showVoicemailOnly)
                        {
                            finalList = finalList.Where(i => i.dir == "INBOUND" && i.subType == "vm").Reverse().Take(PageLength).ToList();
                            LstVoiceCalls = new ObservableCollection<activityRecord>(finalList);

                        }
                        else if (showOutgoingOnly)
                        {
                            finalList = finalList.Where(i => i.dir == "OUTBOUND" && !string.IsNullOrWhiteSpace(i.destNumber)).Reverse().Take(PageLength).ToList();
                            LstOutCalls = new ObservableCollection<activityRecord>(finalList);
                        }
                        else if (showAllOnly)
                        {
                            finalList = finalList.Where(i => i.dir == "INBOUND" && !string.IsNullOrWhiteSpace(i.ani)).Reverse().Take(PageLength).ToList();
                            LstInCalls = new ObservableCollection<activityRecord>(finalList);
                            if (LstInCalls.Count > 0)
                            {
                                try
                                {
                                    IsAllEmpty = false;
                                }
                                catch (Exception ex)
                                {
                                    Logger.Error(ex);
                                }

                            }
                        }
                        else if (ShowBlockedOnly)
                        {
                            finalList = finalList.Where(i => i.dir == "INBOUND" && i.subType == "blk").Reverse().Take(PageLength).ToList();
                            LstBlockedCalls = new ObservableCollection<activityRecord>(finalList);

                        }

                        // Sets the status icons on the rows now shown, with the same precedence as
                        // the other loaders.
                        if (finalList != null && finalList.Count() > 0)
                        {
                            foreach (var call in finalList)
                            {
                                if (call.dir == "INBOUND" && call.subType == "missed")
                                {
                                    call.StatusImage = "resource://CalbeVio.Resource.ic_call_missed.svg";
                                }
                                else if (call.subType == "vm")
                                {
                                    call.StatusImage = "resource://CalbeVio.Resource.ic_call_phone.svg";
                                }
                                else if (call.subType == "blk")
                                {
                                    call.StatusImage = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                                }
                                else if (call.dir == "INBOUND")
                                {
                                    call.StatusImage = "resource://CalbeVio.Resource.ic_call_in.svg";
                                }
                                else if (call.dir == "OUTBOUND")
                                {
                                    call.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                                }
                            }
                        }
                        // The visible list is the tab's filtered rows, or every filtered row when
                        // no Show* flag is set.
                        LstCalls = new ObservableCollection<activityRecord>(finalList);

                        // True means the empty-state view applies: no rows to show.
                        IsRecordsVisible = LstCalls != null && LstCalls.Count > 0 ? false : true;

                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex);
                    }
                    finally
                    {
                        // Clears the dirty flag after any rebuild attempt, including a failed one,
                        // so only a later change sets it again.
                        RefreshDbList = false;
                    }
                }
            });
        }
        /// <summary>
        /// To open the history of the selected call
        /// </summary>
        /// <param name="obj"></param>
        public void ListCallItemTapped(object obj)
        {
            if (!Utilities.NetworkConnected())
            {
                Utilities.ToastMessage(AppStrings.NetworkNotConected);
                return;
            }
            // A tap while a swipe is open only closes the swipe and does not open the history.
            if (AmendSwipe())
            {
                return;
            }
            HasDelete = false;
            activityRecord item = obj as activityRecord;
            selectedItem = item;
            // Stored one-based: the first tab gives 1.
            selectedTabType = SelectedTabIndex + 1;

            // The return value of TestHandleFunc is not used.
            TestHandleFunc();
        }

        /// <summary>
        /// Amend Swipe State
        /// </summary>
        /// <returns></returns>
        public bool AmendSwipe()
        {
            // Returns true only when it closed a swipe, which lets a tap be consumed by closing
            // it.
            bool SwipeReset = false;
            try
            {

                // Works only on the active tab's list, and only when exactly one open swipe view
                // is recorded. That view is closed and removed; with zero or several recorded,
                // nothing changes.
                if (showAllOnly)//If TabType is All
                {
                    if (App.Instance.oCallsPage.allCallsView.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsPage.allCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.allCallsView.swipeViews.Remove(App.Instance.oCallsPage.allCallsView.swipeViews[0]);
                        SwipeReset = true;
                    }
                }
                else if (showOutgoingOnly)//If TabType is Outgoing
                {
                    if (App.Instance.oCallsPage.outCallsView.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsPage.outCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.outCallsView.swipeViews.Remove(App.Instance.oCallsPage.outCallsView.swipeViews[0]);
                        SwipeReset = true;
                    }
                }
                else if (ShowMissedOnly)//If TabType is Missed
                {
                    if (App.Instance.oCallsPage.missedCallsView.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsPage.missedCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.missedCallsView.swipeViews.Remove(App.Instance.oCallsPage.missedCallsView.swipeViews[0]);
                        SwipeReset = true;
                    }
                }
                else if (showVoicemailOnly)//If TabType is Voicemail
                {
                    if (App.Instance.oCallsPage.voiceCallsView.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsPage.voiceCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.voiceCallsView.swipeViews.Remove(App.Instance.oCallsPage.voiceCallsView.swipeViews[0]);
                        SwipeReset = true;
                    }
                }
                else if (showBlockedOnly)//If TabType is Blocked
                {
                    if (App.Instance.oCallsPage.blockedCallsView.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsPage.blockedCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.blockedCallsView.swipeViews.Remove(App.Instance.oCallsPage.blockedCallsView.swipeViews[0]);
                        SwipeReset = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return SwipeReset;
        }
        /// <summary>
        /// Hands the selected call and the current tab state to the shared history page view model,
        /// then opens that page. It returns false on every path, and errors are only logged.
        /// </summary>
        private bool TestHandleFunc()
        {
            try
            {
                // The block controls are hidden for outbound calls and shown for any other
                // direction.
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.IsBlockGridVisible = selectedItem.dir == "OUTBOUND" ? false : true;
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.oactivityRecord = selectedItem;
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.oRecentActivity = oRecentActivity;

                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.ShowMissedOnly = ShowMissedOnly;//-missed
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.ShowOutgoingOnly = ShowOutgoingOnly;//-out
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.ShowVoicemailOnly = ShowVoicemailOnly;//-voice
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.ShowBlockedOnly = ShowBlockedOnly; //-blocked
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.ShowAllOnly = ShowAllOnly; //-all
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.CallType = CallType;
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.CallDirection = CallDirection;
                // Falls back to the caller number when the record has no caller ID name.
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.CallerIdName = !string.IsNullOrEmpty(selectedItem.callerIdName) ? selectedItem.callerIdName : selectedItem.ani;
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.CallerIDEditable = selectedItem.CallerIDEditable;
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.OnPropertyChanged("OtherParty");
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.OnPropertyChanged("OtherPartyPhone");
                Utilities.ShowUserDialog("Loading...");
                // Row height in star units depends on which panels show. Caller ID and voice
                // player visible give 100. Only caller ID visible gives 116. Otherwise it is 136.
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.LstRowDefinition = App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.IsCallerIDVisible
                            && App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.IsVoicePlayerVisible ? new GridLength(100, GridUnitType.Star)
                            : App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.IsCallerIDVisible ? new GridLength(116, GridUnitType.Star) : new GridLength(136, GridUnitType.Star);
                // The push is not awaited, and the history RefreshData starts with its loader
                // right after.
                Navigation.PushAsync(App.Instance.oCallsHistoryPage, AppConstants.IsAnimated);
                App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.RefreshData(true);

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }
        #endregion
        #region events
        /// <summary>
        /// Re-evaluates CanExecute for the contact commands; it requires the constructor to have
        /// assigned all three.
        /// </summary>
        private void RefreshCanExecutes()
        {
            ((Xamarin.Forms.Command)RefreshDataCommand).ChangeCanExecute();
            ((Xamarin.Forms.Command)ReloadDataCommand).ChangeCanExecute();
            ((Xamarin.Forms.Command)EditCommand).ChangeCanExecute();
        }
        /// <summary>
        /// Dirty flag for DbList. Tab changes, new API records and pruned rows set it true, and
        /// DbList's finally block clears it. It starts true so the first DbList rebuilds.
        /// </summary>
        bool RefreshDbList = true;
        #endregion

        #region "Contact Methods"
        /// <summary>
        /// Copies the grouped device contacts into ItemsGrouped once contact retrieval finishes or
        /// the wait runs out. It refuses to run while the app sleeps after initialization.
        /// </summary>
        public async Task RefreshContactsData([System.Runtime.CompilerServices.CallerMemberName] string CallerName = "")
        {
            if (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized)
            {
                Logger.Warn("Shouldn't get here!");
                return;
            }
            try
            {
                Logger.Debug("CallerName: " + CallerName);
                int Loops = 0;
                // Waits while contacts are being retrieved: at most 150 polls of 200 delay each,
                // about 30 seconds, before continuing anyway.
                while (CalbeVio.Helper.DeviceContacts.Retrieving && Loops++ < 150)
                {
                    await Task.Delay(200);
                    // Logs on polls 1, 6, 11 and so on, once every five polls.
                    if ((Loops % 5) == 1)
                        Logger.Debug("Waiting...");
                }
                IsBusy = true;


                // The copy is queued to the main thread, so the finally block below clears IsBusy
                // before ItemsGrouped has been refilled.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        ItemsGrouped.Clear();
                        foreach (var X in DeviceContacts.oContactListGrouped)
                        {
                            ItemsGrouped.Add(X);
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
            finally
            {
                IsBusy = false;
                // Hides the dialog only when the contacts page is showing and retrieval has
                // completed.
                if (AppConstants.InContactsPage && DeviceContacts.Retrieved)
                    Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Asks for a contact reload through a RefreshContacts message instead of reloading here.
        /// </summary>
        public async Task ReloadContactsData()
        {
            try
            {
                Logger.Debug("");
                MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshContacts.ToString());

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            await Task.Yield();
        }
        #endregion
        #region "Icon Events"
        /// <summary>
        /// Opens an SMS conversation with the row's other party. It reuses an existing thread in
        /// the chat page when the message page knows one, otherwise it opens a new-message page.
        /// The finally block hides the loading dialog on every exit.
        /// </summary>
        private async void TextTapped(object obj)
        {
            CalbeVio.Helper.BravetoAPI.activityRecord item = obj as CalbeVio.Helper.BravetoAPI.activityRecord;

            {
                // The Call object only carries the public and other-party numbers here; no call is
                // placed.
                Call oCall = new Call(CalbeVio.Helper.CallType.VoIP, Direction.Outbound);
                try
                {
                    // With "All Vumbers" active, the user picks the sending number. A blank choice
                    // returns, and the return still hits the finally block.
                    if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                    {
                        var braveto = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);
                        if (!string.IsNullOrWhiteSpace(braveto))
                            oCall.PublicNumber = App.Instance.BravetoAPI.GetPublicNumber(braveto);
                        else
                            return;
                    }
                    else
                    {
                        oCall.PublicNumber = App.Instance.AppStates.ActivePublicNumber;
                    }
                    // The other party is destNumber for outbound rows and ani otherwise. The
                    // number is normalized to digits, '+', '#' and ',' for the thread lookup.
                    oCall.OtherPartyNumber_Raw = item.dir?.ToLower() == "outbound" ? item.destNumber : item.ani;
                    oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber_Raw.Where(c => (char.IsDigit(c) || c == '+' || c == '#' || c == ',')).ToArray());

                    MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshRecentMessageActivity.ToString());
                    // The thread is found through the message page at the root of the message
                    // navigation page, keyed by public and other-party number.
                    CalbeVio.Helper.BravetoAPI.smsMessageThread oThread = (App.Instance.oMessageNavPage.RootPage as CalbeVio.Views.TextMessage.MessagePage).GetSMSMessageThread(oCall.PublicNumber, oCall.OtherPartyNumber);
                    if (oThread != null)
                    {
                        Utilities.ShowUserDialog("Loading...");
                        App.Instance.oChatPage.Title = Helper.DeviceContacts.GetContactFromPhoneNumber(oCall?.OtherPartyNumber_Raw)?.Name ?? oCall?.OtherPartyNumber_Raw ?? "";
                        await App.Instance.oChatPage.oChatPageViewModel.InitLoading(oThread, true);
                        // If the thread already has loaded messages, the chat page is pushed first
                        // and refreshed without waiting. Otherwise it is refreshed first and then
                        // pushed. Parent is reset to null before each push.
                        if (App.Instance.oChatPage.oChatPageViewModel.Items != null && App.Instance.oChatPage.oChatPageViewModel.Items.Count() > 0)
                        {
                            App.Instance.oChatPage.Parent = null;
                            await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                            App.Instance.oChatPage.oChatPageViewModel.LastMessageId = 0;
                            App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
                        }
                        else
                        {
                            await App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread);
                            App.Instance.oChatPage.Parent = null;
                            await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
                        }
                        return;
                    }
                    // The contact lookup uses the raw number. A known contact opens the
                    // new-message page with that contact; otherwise the normalized number is used.
                    var (contact, phone) = Helper.DeviceContacts.GetContactAndPhoneFromPhoneNumber(oCall.OtherPartyNumber_Raw);
                    if (item != null && contact != null)
                    {
                        App.Instance.oNewMessagePage = new NewMessagePage(contact, null, null, oCall.PublicNumber);
                    }
                    else
                    {
                        App.Instance.oNewMessagePage = new NewMessagePage(null, oCall.OtherPartyNumber, null, oCall.PublicNumber);
                    }
                    await Navigation.PushAsync(App.Instance.oNewMessagePage, AppSettings.Animations);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                finally
                {
                    Utilities.HideUserDialog();
                }
            }
        }
        /// <summary>
        /// Calls the row's other party over TDM or VoIP after validating the number. Invalid
        /// numbers, calls to the user's own virtual numbers and a missing permission each end
        /// without a call.
        /// </summary>
        private async void CallTapped(object obj)
        {
            CalbeVio.Helper.BravetoAPI.activityRecord item = obj as CalbeVio.Helper.BravetoAPI.activityRecord;
            string calltitle = item.DisplayName;
            Call oCall = new Call(CalbeVio.Helper.CallType.VoIP, Direction.Outbound);
            bool match = false;
            try
            {
                Logger.Info("");

                oCall.OtherPartyNumber_ContactName = calltitle;
                // The number comes from destNumber for outbound rows and ani otherwise, and is
                // then reduced to digits, '+', '#' and ','.
                oCall.OtherPartyNumber_Raw = item.dir?.ToLower() == "outbound" ? item.destNumber : item.ani;
                oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber_Raw.Where(c => (char.IsDigit(c) || c == '+' || c == '#' || c == ',')).ToArray());

                oCall.OtherPartyNumber_Friendly = item.DisplayName;

                // The literal "123#" is turned into "123", and "123" is later accepted even though
                // it does not parse as a valid number.
                if (oCall.OtherPartyNumber == "123#")
                    oCall.OtherPartyNumber = "123";
                try
                {
                    // Parses with the dialing region from settings. A parse exception is
                    // swallowed, leaving match false, which leads to the Invalid Number alert.
                    oCall.OtherPartyNumber_PhoneNumber = CalbeVio.Helper.PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber, AppSettings.DialingFromRegion);
                    if (CalbeVio.Helper.PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall.OtherPartyNumber_PhoneNumber))
                        match = true;
                }
                catch
                {
                }

                if (match || oCall.OtherPartyNumber == "123")
                {
                    // Numbers with country code 1 are displayed in national format, such as "(202)
                    // 555-0100". Others are displayed in E.164, such as "+442071838750", and "123"
                    // stays as it is.
                    oCall.OtherPartyNumber_E164 = oCall.OtherPartyNumber != "123" ? CalbeVio.Helper.PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.E164) : "123";
                    if (oCall.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
                        oCall.OtherPartyNumber_Formatted = CalbeVio.Helper.PhoneNumbersFormat.oPhoneNumberUtil.Format(oCall.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                    else
                        oCall.OtherPartyNumber_Formatted = oCall.OtherPartyNumber != "123" ? oCall.OtherPartyNumber_E164 : "123";
                    // Asks for confirmation only when VoIP is the default and call confirmations
                    // are on; otherwise the call proceeds directly.
                    if (!AppSettingsPageViewModel.voipDefault || !AppSettingsPageViewModel.callConfirmations || await App.Instance.oMasterDetailedPage.DisplayAlert(oCall.OtherPartyNumber_Friendly, "", "Call", "Cancel"))
                    {
                        // The outgoing public number is the row's own public number, not the
                        // currently active one. Its alias, when present, becomes the friendly
                        // name.
                        oCall.PublicNumber = CalbeVio.Helper.Utilities.StripNonNumeric(item.publicNumber, false);
                        oCall.PublicNumber_NickName = item.pnAlias;
                        oCall.PublicNumber_Friendly = string.IsNullOrWhiteSpace(oCall.PublicNumber_NickName) ? oCall.PublicNumber : oCall.PublicNumber_NickName;
                        oCall.PublicNumber_Formatted = CalbeVio.Helper.PhoneNumbersFormat.GetFormattedNumber(oCall.PublicNumber, AppSettings.DialingFromRegion, PhoneNumbers.PhoneNumberFormat.NATIONAL);
                        // With both VoIP and TDM disabled the user is told and no call is made.
                        if (!AppSettings.VoIPEnabled && !AppSettings.TDMEnabled)
                        {
                            await App.Instance.oMasterDetailedPage.DisplayAlert("", "VoIP nor TDM are enabled. Please enable one or the other.", "OK");
                            return;
                        }

                        // TDM is used when it is enabled and VoIP is either not the default or not
                        // enabled. For example, TDM enabled with VoIP disabled goes here even if
                        // VoIP is the default. All other cases use VoIP.
                        if (AppSettings.TDMEnabled && (!AppSettingsPageViewModel.voipDefault || !AppSettings.VoIPEnabled))
                        {
                            await Helper.DevicePermissions.QueryPermissions(AppStates.PermissionType.Phone);
                            if (Helper.DevicePermissions.oPermissionPhone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                // Refuses to call a number that belongs to the account's own
                                // virtual numbers.
                                if (App.Instance.BravetoAPI.oVirtualNumbers.Any(i => i.number == oCall.OtherPartyNumber))
                                {
                                    await App.Instance.oMasterDetailedPage.DisplayAlert("", "Can't call yourself: " + System.Environment.NewLine + oCall.OtherPartyNumber, "OK");
                                    return;
                                }
                                await App.Instance.AppTDM.MakeCall(View as ContentPage, oCall);
                                return;
                            }
                        }
                        else
                        {
                            // The VoIP path needs microphone permission and an internet
                            // connection. Without the permission nothing happens and no message is
                            // shown.
                            await Helper.DevicePermissions.QueryPermissions(AppStates.PermissionType.Microphone);
                            if (Helper.DevicePermissions.oPermissionMicrophone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                if (!App.Instance.IsConnected())
                                {
                                    await App.Instance.oMasterDetailedPage.DisplayAlert("Error", "Not connected to Internet.", "OK");
                                    return;
                                }
                                if (App.Instance.BravetoAPI.oVirtualNumbers.Any(i => i.number == oCall.OtherPartyNumber))
                                {
                                    await App.Instance.oMasterDetailedPage.DisplayAlert("", "Can't call yourself: " + System.Environment.NewLine + oCall.OtherPartyNumber, "OK");
                                    return;
                                }
                                await App.Instance.AppVoIP.MakeCall(View as ContentPage, oCall);
                                return;
                            }
                        }

                    }
                }
                else
                {
                    // Shown when the number neither parses as valid nor equals "123".
                    await App.Instance.oMasterDetailedPage.DisplayAlert("", "Invalid Number: " + System.Environment.NewLine + oCall.OtherPartyNumber, "OK");
                }
            }
            catch (Exception ex)
            {
                // Exceptions inside the try are logged only; the method is async void, so nothing
                // reaches the caller.
                Logger.Error(ex);
            }
        }
        #endregion
    }
}
