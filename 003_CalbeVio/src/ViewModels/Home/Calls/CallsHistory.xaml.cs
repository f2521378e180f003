/*
 * Drives a call history screen that lists past calls with one other party, filtered by a five-tab
 * ribbon, and plays voicemail audio for a tapped entry. A tab change sets the Show*Only flags,
 * CallType and CallDirection, stops playback and calls RefreshData. RefreshData fetches activity
 * from the API client, keeps records whose number matches OtherPartyPhone of the selected
 * oactivityRecord, and rebuilds LstCalls on the main thread only when the masterId sequence
 * changed. Voicemail goes through FetchVM, Pause/Resume/Seek and a thread-pool timer that polls
 * the player position. Swipe actions call, message, block or delete a record, and caller ID
 * editing runs EditTapped, then SaveTapped or CancelTapped.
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
using Plugin.ContactService.Shared;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Settings;
using CalbeVio.Views.Home.Calls;
using CalbeVio.Views.Popup;
using CalbeVio.Views.TextMessage;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using IView = CalbeVio.Interfaces.IView;

namespace CalbeVio.ViewModels.Home.Calls;

public class CallsHistoryPageViewModel : ViewModelBase
{
  /// <summary>
  /// Class-wide NLog logger; the catch blocks in this class log exceptions here instead of
  /// rethrowing them, so failures show up only in the log.
  /// </summary>
  private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
  /// <summary>
  /// Holds CallerIdName as it was when editing began; SaveTapped compares against it to skip an
  /// unchanged save, and CancelTapped restores it.
  /// </summary>
  public string TempCallerID;
  /// <summary>
  /// Remembers whether playback was paused when a slider drag started, so DoDragCompletedCommand
  /// resumes only if audio was playing before the drag.
  /// </summary>
  public bool tempPaused;
  /// <summary>
  /// The record the screen is built around: RefreshData reads its ani and publicNumber for the
  /// query, OtherParty and OtherPartyPhone are derived from it, and ItemRecordTapped replaces it
  /// with a tapped record that has an audio file.
  /// </summary>
  public activityRecord oactivityRecord;
  /// <summary>
  /// Text forms of the playback position and length; ClearPlayer resets both to 00:00.
  /// </summary>
  private string positionDisplay = "00:00";
  private string durationDisplay = "00:00";
  public bool historyEmpty;
  public double deleteIconWidthHeight;
  public double callIconWidthHeight;
  public string callIconStatus;
  /// <summary>
  /// Last API result; RefreshData refuses to start while its activityRecords is null.
  /// </summary>
  public RecentActivity oRecentActivity = new();
  public double vmDuration;
  public string callerIdName;
  public bool callerIDEditable;
  public bool isCallerIDVisible;
  public GridLength lstRowTopBottomHeight;
  public GridLength lstRowDefinition;
  public double callerIDHeight;
  public bool isVoicePlayerVisible;
  public bool isBlockGridVisible;
  /// <summary>
  /// Polling period in milliseconds for the position timer: 100 on Android and 50 on every other
  /// platform.
  /// </summary>
  private readonly int AudioPosInterval = Device.RuntimePlatform == "Android" ? 100 : 50;
  /// <summary>
  /// Single-slot gate, so only one RefreshData fetch and list rebuild runs at a time; later callers
  /// wait their turn and are not dropped.
  /// </summary>
  private readonly SemaphoreSlim oSemaphoreSlimCallHistoryCheck = new(1, 1);
  private Contact? ocontact;
  /// <summary>
  /// Filtered records from the latest fetch; RefreshData compares them with the previous set to
  /// decide whether LstCalls needs rebuilding.
  /// </summary>
  private List<activityRecord> oActivityRecordsTemp;
  /// <summary>
  /// Filtered list from the prior fetch; it is null before the first fetch, so the first comparison
  /// always counts as changed.
  /// </summary>
  private List<activityRecord> oActivityRecordsTemp_Previous;
  /// <summary>
  /// Created disabled and armed by FetchVM, ResumeVM and SeekVM; its callback runs
  /// AudioProgressUpdate on a thread-pool thread.
  /// </summary>
  public System.Threading.Timer tmrAudioPositionTimer;

  private string otherParty;
  private string otherPartyPhone;
  private double currentPosition;
  private double duration;
  private bool showMissedOnly;
  private bool showVoicemailOnly;
  private bool showOutgoingOnly;
  private bool showBlockedOnly;
  private bool isDragging;
  /// <summary>
  /// Query window and paging values, passed unchanged to GetActivity together with PageLength,
  /// SortField and SortOrder; nothing in this class reassigns them, so every fetch asks for the
  /// same page.
  /// </summary>
  private DateTime? StartDate = null, EndDate = null;
  private int PageIndex = 0, FirstRow = 0;
  /// <summary>
  /// Backing field for IsBusy, declared volatile so that a read on any thread sees the latest
  /// write.
  /// </summary>
  private volatile bool busy;
  private Command cmdDelete;
  private Command cmdMessageTapped;
  private Command cmdBlockTapped;
  private Command cmdEdit;
  private Command cmdSave;
  private Command cmdCancel;
  private bool saveVisible;
  private Command cmdCheck;
  private Command itemRecord;
  private INavigation navigation;
  private int lastselectedItemRibbonIndex;
  private IList _ribbonOptions;
  private ICommand _optionSelectionChangedCommand;
  private ObservableCollection<activityRecord> _lstAllCalls = new();
  private ObservableCollection<activityRecord> _lstCalls = new();
  /// <summary>
  /// Holds the old collection for a moment while LstCalls is replaced with a copy of it.
  /// </summary>
  private ObservableCollection<activityRecord> tempLstCalls;
  private Command cmdCallTapped;
  private int _selectedItemIndex;
  private activityRecord _selectedRecord;
  private IView view;
  private string vmTitle = "";
  private bool showAllOnly = true;
  private bool isPaused = true;
  /// <summary>
  /// Filter code for GetActivity, set per tab to all, out, miss, vm or blk; CallDirection pairs
  /// with it and also decides whether ANI is sent.
  /// </summary>
  public string CallType = "all";
  public string CallDirection = "inbound";
  private int PageLength = 180;
  /// <summary>
  /// Caller number sent to GetActivity; RefreshData fills it with the stripped form of
  /// oactivityRecord.ani for inbound tabs and leaves it empty for the outbound tab.
  /// </summary>
  private string ANI = "";
  private string SortField = "startTime";
  private string SortOrder = "1";
  private bool _isSwipeEnabled = true;
  private string outBoundAni;
  /// <summary>
  /// Backing field for HasDelete; Edit toggles it, while a tab change or a record tap switches it
  /// off.
  /// </summary>
  private bool hasDelete;

  /// <summary>
  /// Wires the commands, sizes icons and rows from screen percentages, and builds the tab ribbon
  /// through HistoryItem. An exception is only logged, which leaves any command after the failing
  /// step unassigned.
  /// </summary>
  public CallsHistoryPageViewModel(INavigation navigation, IView View)
  {
    try
    {
      this.View = View;
      PlayPauseResumeCommand = new Command(async () => { await DoPlayPauseResume(); });
      CmdDelete = new Command<activityRecord>(async x => { await Delete(x); });
      EditCommand = new Command(async () => { await Edit(); });
      ItemRecord = new Command<activityRecord>(async x => { await ItemRecordTapped(x); });
      DragStartedCommand = new Command(async () => { await DoDragStartedCommand(); });
      DragCompletedCommand = new Command(async () => { await DoDragCompletedCommand(); });
      // Due time and period of -1 keep the timer from firing until a voicemail is fetched.
      tmrAudioPositionTimer = new System.Threading.Timer(async x => { await AudioProgressUpdate(); }, null, -1, -1);
      DeleteIconWidthHeight = App.PercentageWithScreen(7);
      CallIconWidthHeight = App.PercentageWithScreen(8);
      double height = App.PercentageWithScreen(1);
      LstRowTopBottomHeight = new GridLength(height);
      Navigation = navigation;
      CmdCallTapped = new Command(CallTapped);
      CmdMessageTapped = new Command(MessageTapped);
      CmdBlockTapped = new Command(BlockTapped);
      CmdEdit = new Command(EditTapped);
      CmdSave = new Command(SaveTapped);
      CmdCancel = new Command(CancelTapped);
      // At construction _selectedItemIndex is still 0, so this branch always runs; it writes the
      // field directly, without a change notification.
      if (SelectedItemIndex <= 0) isCallerIDVisible = false;
      CallerIDHeight = App.PercentageWithScreen(15);
      // Picks the list row's star weight from caller ID visibility: 116 when the caller ID row is
      // shown and 136 when it is hidden. The tab handler recomputes this after each switch.
      LstRowDefinition = IsCallerIDVisible ? new GridLength(116, GridUnitType.Star) : new GridLength(136, GridUnitType.Star);
      // HistoryItem builds RibbonOptions and installs OptionSelectionChangedCommand.
      HistoryItem();
      CmdCheck = new Command(CheckMethod);
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// The command properties below raise PropertyChanged only when a different instance is assigned;
  /// the setters for delete, message, block and call are private, so only this class replaces them.
  /// </summary>
  public Command CmdDelete
  {
    get => cmdDelete;
    private set
    {
      if (object.Equals((object)cmdDelete, (object)value))
        return;
      cmdDelete = value;
      OnPropertyChanged(nameof (CmdDelete));
    }
  }

  public Command CmdMessageTapped
  {
    get => cmdMessageTapped;
    private set
    {
      if (object.Equals((object)cmdMessageTapped, (object)value))
        return;
      cmdMessageTapped = value;
      OnPropertyChanged(nameof (CmdMessageTapped));
    }
  }

  public Command CmdBlockTapped
  {
    get => cmdBlockTapped;
    private set
    {
      if (object.Equals((object)cmdBlockTapped, (object)value))
        return;
      cmdBlockTapped = value;
      OnPropertyChanged(nameof (CmdBlockTapped));
    }
  }

  public Command CmdEdit
  {
    get => cmdEdit;
    set
    {
      if (object.Equals((object)cmdEdit, (object)value))
        return;
      cmdEdit = value;
      OnPropertyChanged(nameof (CmdEdit));
    }
  }

  public Command CmdSave
  {
    get => cmdSave;
    set
    {
      if (object.Equals((object)cmdSave, (object)value))
        return;
      cmdSave = value;
      OnPropertyChanged(nameof (CmdSave));
    }
  }

  public Command CmdCancel
  {
    get => cmdCancel;
    set
    {
      if (object.Equals((object)cmdCancel, (object)value))
        return;
      cmdCancel = value;
      OnPropertyChanged(nameof (CmdCancel));
    }
  }

  public ICommand EditCommand { get; }

  public ICommand PlayPauseResumeCommand { get; }

  public ICommand DragCompletedCommand { get; }

  public ICommand DragStartedCommand { get; }

  /// <summary>
  /// Builds a new Command on every read. Its async lambda is cast to Action, so it runs
  /// fire-and-forget, with IsBusy set before the refresh and cleared after it.
  /// </summary>
  public ICommand CmdRefreshData => new Command((Action)(async () =>
  {
    IsBusy = true;
    await RefreshData();
    IsBusy = false;
  }));

  /// <summary>
  /// SaveVisible is true from EditTapped until a completed SaveTapped or a CancelTapped.
  /// </summary>
  public bool SaveVisible
  {
    get => saveVisible;
    set
    {
      if (saveVisible == value) return;
      saveVisible = value;
      OnPropertyChanged(nameof(SaveVisible));
    }
  }

  public double DeleteIconWidthHeight
  {
    get => deleteIconWidthHeight;
    set
    {
      if (deleteIconWidthHeight == value) return;
      deleteIconWidthHeight = value;
      OnPropertyChanged(nameof(DeleteIconWidthHeight));
    }
  }

  public double CallIconWidthHeight
  {
    get => callIconWidthHeight;
    set
    {
      if (callIconWidthHeight == value) return;
      callIconWidthHeight = value;
      OnPropertyChanged(nameof(CallIconWidthHeight));
    }
  }

  public string CallIconStatus
  {
    get => callIconStatus;
    set
    {
      if (string.Equals(callIconStatus, value, StringComparison.Ordinal)) return;
      callIconStatus = value;
      OnPropertyChanged(nameof (CallIconStatus));
    }
  }

  /// <summary>
  /// Each real change raises IsBusy and then calls RefreshCanExecutes; RefreshData clears the flag
  /// in its finally block and on its error paths.
  /// </summary>
  public bool IsBusy
  {
    get => busy;
    set
    {
      if (busy == value)
        return;
      busy = value;
      OnPropertyChanged(nameof (IsBusy));
      RefreshCanExecutes();
    }
  }

  public bool IsSwipeEnabled
  {
    get => _isSwipeEnabled;
    set
    {
      if (_isSwipeEnabled == value) return;
      _isSwipeEnabled = value;
      OnPropertyChanged(nameof (IsSwipeEnabled));
    }
  }

  public int LastselectedItemRibbonIndex
  {
    get => lastselectedItemRibbonIndex;
    set
    {
      if (lastselectedItemRibbonIndex == value)
        return;
      lastselectedItemRibbonIndex = value;
      OnPropertyChanged(nameof (LastselectedItemRibbonIndex));
    }
  }

  public INavigation Navigation
  {
    get => navigation;
    set
    {
      if (object.Equals((object)navigation, (object)value))
        return;
      navigation = value;
      OnPropertyChanged(nameof (Navigation));
    }
  }

  public Command CmdCheck
  {
    get => cmdCheck;
    set
    {
      if (object.Equals((object)cmdCheck, (object)value))
        return;
      cmdCheck = value;
      OnPropertyChanged(nameof (CmdCheck));
    }
  }

  public Command ItemRecord
  {
    get => itemRecord;
    set
    {
      if (object.Equals((object)itemRecord, (object)value))
        return;
      itemRecord = value;
      OnPropertyChanged(nameof (ItemRecord));
    }
  }

  public bool IsCallerIDVisible
  {
    get => isCallerIDVisible;
    set
    {
      if (isCallerIDVisible == value) return;
      isCallerIDVisible = value;
      OnPropertyChanged(nameof(IsCallerIDVisible));
    }
  }

  public GridLength LstRowTopBottomHeight
  {
    get => lstRowTopBottomHeight;
    set
    {
      if (EqualityComparer<GridLength>.Default.Equals(lstRowTopBottomHeight, value))
        return;
      lstRowTopBottomHeight = value;
      OnPropertyChanged(nameof (LstRowTopBottomHeight));
    }
  }

  public GridLength LstRowDefinition
  {
    get => lstRowDefinition;
    set
    {
      if (EqualityComparer<GridLength>.Default.Equals(lstRowDefinition, value))
        return;
      lstRowDefinition = value;
      OnPropertyChanged(nameof (LstRowDefinition));
    }
  }

  public GridLength otherPartyNumberTitle = new(App.PercentageWithScreen(14));

  public GridLength OtherPartyNumberTitle
  {
    get => otherPartyNumberTitle;
    set
    {
      if (EqualityComparer<GridLength>.Default.Equals(otherPartyNumberTitle, value))
        return;
      otherPartyNumberTitle = value;
      OnPropertyChanged(nameof (OtherPartyNumberTitle));
    }
  }

  public double CallerIDHeight
  {
    get => callerIDHeight;
    set
    {
      if (callerIDHeight == value) return;
      callerIDHeight = value;
      OnPropertyChanged(nameof(CallerIDHeight));
    }
  }

  public bool IsVoicePlayerVisible
  {
    get => isVoicePlayerVisible;
    set
    {
      if (isVoicePlayerVisible == value) return;
      isVoicePlayerVisible = value;
      OnPropertyChanged(nameof(IsVoicePlayerVisible));
    }
  }

  public IList RibbonOptions
  {
    get => _ribbonOptions;
    set
    {
      if (object.Equals((object)_ribbonOptions, (object)value))
        return;
      _ribbonOptions = value;
      OnPropertyChanged(nameof (RibbonOptions));
    }
  }

  /// <summary>
  /// Besides its own name, the setter raises LstAllCalls, so bindings to that list re-read it when
  /// the tab command is installed.
  /// </summary>
  public ICommand OptionSelectionChangedCommand
  {
    get => _optionSelectionChangedCommand;
    set
    {
      if (object.Equals((object)_optionSelectionChangedCommand, (object)value))
        return;
      _optionSelectionChangedCommand = value;
      OnPropertyChanged(nameof (OptionSelectionChangedCommand));
      OnPropertyChanged(nameof (LstAllCalls));
    }
  }

  public ObservableCollection<activityRecord> LstAllCalls
  {
    get => _lstAllCalls;
    set
    {
      // Compares against the current value through the getter; the same reference skips the
      // notification.
      if (object.Equals((object)LstAllCalls, (object)value))
        return;
      _lstAllCalls = value;
      OnPropertyChanged(nameof (LstAllCalls));
    }
  }

  public ObservableCollection<activityRecord> LstCalls
  {
    get => _lstCalls;
    set
    {
      if (object.Equals((object)LstCalls, (object)value))
        return;
      _lstCalls = value;
      OnPropertyChanged(nameof (LstCalls));
    }
  }

  public Command CmdCallTapped
  {
    get => cmdCallTapped;
    private set
    {
      if (object.Equals((object)cmdCallTapped, (object)value))
        return;
      cmdCallTapped = value;
      OnPropertyChanged(nameof (CmdCallTapped));
    }
  }

  /// <summary>
  /// Compares by reference, so assigning an equal but separate Contact still raises the
  /// notification and RefreshCanExecutes.
  /// </summary>
  public Contact? oContact
  {
    get => ocontact;
    set
    {
      if ((object)ocontact == (object)value)
        return;
      ocontact = value;
      OnPropertyChanged(nameof (oContact));
      RefreshCanExecutes();
    }
  }

  public int SelectedItemIndex
  {
    get => _selectedItemIndex;
    set
    {
      if (_selectedItemIndex == value) return;
      _selectedItemIndex = value;
      OnPropertyChanged(nameof(SelectedItemIndex));
    }
  }

  /// <summary>
  /// Assigning a non-null record starts ItemRecordTapped without awaiting it, so playback work may
  /// still be running when PropertyChanged for SelectedRecord fires; assigning null only notifies.
  /// </summary>
  public activityRecord SelectedRecord
  {
    get => _selectedRecord;
    set
    {
      if (object.Equals((object)_selectedRecord, (object)value))
        return;
      _selectedRecord = value;
      if (_selectedRecord != null)
        ItemRecordTapped(_selectedRecord);
      OnPropertyChanged(nameof (SelectedRecord));
    }
  }

  private IView View
  {
    get => view;
    set
    {
      if (object.Equals((object)view, (object)value))
        return;
      view = value;
      OnPropertyChanged(nameof (View));
    }
  }

  /// <summary>
  /// Keeps positionDisplay in step with the numeric position and raises PositionDisplay as well.
  /// For example 75.4 seconds formats as 01:15, and because mm is only the minutes component, 3725
  /// seconds shows as 02:05.
  /// </summary>
  public double CurrentPosition
  {
    get => currentPosition;
    set
    {
      if (currentPosition == value)
        return;
      currentPosition = value;
      positionDisplay = TimeSpan.FromSeconds(currentPosition).ToString("mm\\:ss");
      OnPropertyChanged(nameof(CurrentPosition));
      OnPropertyChanged(nameof(PositionDisplay));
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
      OnPropertyChanged(nameof(VMTitle));
    }
  }
  
  public string PositionDisplay
  {
    get
    {
      return this.positionDisplay;
    }
    set
    {
      if (string.Equals(this.positionDisplay, value, StringComparison.Ordinal))
        return;
      this.positionDisplay = value;
      this.OnPropertyChanged(nameof (PositionDisplay));
    }
  }

  public string DurationDisplay
  {
    get
    {
      return this.durationDisplay;
    }
    set
    {
      if (string.Equals(this.durationDisplay, value, StringComparison.Ordinal))
        return;
      this.durationDisplay = value;
      this.OnPropertyChanged(nameof (DurationDisplay));
    }
  }

  /// <summary>
  /// Write-only property; the drag and progress handlers read the value back through the vmDuration
  /// field to detect the end of playback.
  /// </summary>
  public double VMDuration
  {
    set
    {
      if (this.vmDuration == value)
        return;
      this.vmDuration = value;
      this.OnPropertyChanged(nameof (VMDuration));
    }
  }

  /// <summary>
  /// While CallerIDEditable is true, each change runs EditorTextChanged, which may assign a trimmed
  /// value back here and so re-enter this setter once.
  /// </summary>
  public string CallerIdName
  {
    get => callerIdName;
    set
    {
      if (callerIdName == value)
        return;
      callerIdName = value;
      OnPropertyChanged(nameof (CallerIdName));
      if (CallerIDEditable)
        EditorTextChanged();
    }
  }

  public bool CallerIDEditable
  {
    get => callerIDEditable;
    set
    {
      if (callerIDEditable == value)
        return;
      callerIDEditable = value;
      OnPropertyChanged(nameof (CallerIDEditable));
    }
  }

  /// <summary>
  /// For inbound records, or outbound ones without destNumber, shows DisplayName with ani as the
  /// fallback; for outbound records with destNumber the fallback is destNumber. A null record
  /// yields an empty string, and the dir check ignores case.
  /// </summary>
  public string OtherParty
  {
    get
    {
      if (this.oactivityRecord == null)
        return "";
      if (this.oactivityRecord.dir.ToLower() != "outbound" || string.IsNullOrEmpty(this.oactivityRecord?.destNumber))
        this.otherParty = this.oactivityRecord?.DisplayName ?? this.oactivityRecord?.ani;
      else
        this.otherParty = this.oactivityRecord?.DisplayName ?? this.oactivityRecord?.destNumber;
      return this.otherParty;
    }
  }

  /// <summary>
  /// Makes the same choice as OtherParty but without DisplayName. RefreshData matches each fetched
  /// record's number against this value, so it decides which other party the history shows.
  /// </summary>
  public string OtherPartyPhone
  {
    get
    {
      if (oactivityRecord == null)
        return "";
      if (this.oactivityRecord.dir.ToLower() != "outbound" || string.IsNullOrEmpty(this.oactivityRecord?.destNumber))
        this.otherPartyPhone = this.oactivityRecord?.ani;
      else
        this.otherPartyPhone = this.oactivityRecord?.destNumber;
      return this.otherPartyPhone;
    }
  }

  public string OutBoundAni
  {
    get => outBoundAni;
    set
    {
      if (string.Equals(outBoundAni, value, StringComparison.Ordinal)) return;
      outBoundAni = value;
      OnPropertyChanged(nameof(OutBoundAni));
    }
  }

  public bool ShowMissedOnly
  {
    get => showMissedOnly;
    set
    {
      if (showMissedOnly == value)
        return;
      showMissedOnly = value;
      OnPropertyChanged(nameof (ShowMissedOnly));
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
      OnPropertyChanged(nameof (ShowVoicemailOnly));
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
      OnPropertyChanged(nameof (ShowOutgoingOnly));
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
      OnPropertyChanged(nameof (ShowAllOnly));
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
      OnPropertyChanged(nameof (ShowBlockedOnly));
    }
  }

  public bool HasDelete
  {
    get => hasDelete;
    set
    {
      if (hasDelete == value)
        return;
      hasDelete = value;
      OnPropertyChanged(nameof (HasDelete));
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
      OnPropertyChanged(nameof (IsPaused));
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
      OnPropertyChanged(nameof (IsDragging));
    }
  }

  public bool IsBlockGridVisible
  {
    get => isBlockGridVisible;
    set
    {
      if (isBlockGridVisible == value)
        return;
      isBlockGridVisible = value;
      OnPropertyChanged(nameof (IsBlockGridVisible));
    }
  }

  public bool HistoryEmpty
  {
    get
    {
      return this.historyEmpty;
    }
    set
    {
      if (this.historyEmpty == value)
        return;
      this.historyEmpty = value;
      this.OnPropertyChanged(nameof (HistoryEmpty));
    }
  }

  /// <summary>
  /// Sets SelectedItemIndex to 3 and does nothing else.
  /// </summary>
  private void CheckMethod(object obj)
  {
    try
    {
      SelectedItemIndex = 3;
    }
    catch (Exception er)
    {
      Logger.Error<Exception>(er);
    }
  }

  /// <summary>
  /// Sets AppConstants.SubscribeHistoryTab, builds the ribbon tabs and installs the tab-change
  /// command.
  /// </summary>
  private void HistoryItem()
  {
    try
    {
      AppConstants.SubscribeHistoryTab = true;
      CreateTabList();
      OptionSelectionChangedCommand = new Command((Action<object>)(async obj =>
      {
        try
        {
          // The parameter's string form is the tab index, for example "2" for Missed; reselecting
          // the current tab returns without reloading.
          int index = Convert.ToInt32(obj.ToString());
          if (LastselectedItemRibbonIndex.Equals(index))
            return;
          // A single open swipe row is closed and dropped from the page's list, so its action
          // buttons do not stay open over the new tab's rows.
          if (App.Instance.oCallsHistoryPage.swipeViews.Count == 1)
          {
            App.Instance.oCallsHistoryPage.swipeViews[0].Close();
            App.Instance.oCallsHistoryPage.swipeViews.Remove(App.Instance.oCallsHistoryPage.swipeViews[0]);
          }

          if (HasDelete)
            HasDelete = false;
          LastselectedItemRibbonIndex = index;
          // Indexing RibbonOptions throws for any index outside the list, and the outer catch then
          // logs it; the default branch is therefore reached only if RibbonOptions holds more than
          // five entries.
          _ = RibbonOptions[index];
          bool flag;
          // Each case sets exactly one Show flag, the header icon, the CallType and CallDirection
          // pair sent to GetActivity, and caller ID visibility, then stops voicemail before
          // fetching. These must be set before RefreshData, which reads the flags to filter and to
          // pick the icon. The flag variable only receives the chained assignments and is never
          // read.
          switch (index)
          {
            case 0:
              ShowMissedOnly = flag = false;
              ShowVoicemailOnly = flag = false;
              ShowOutgoingOnly = flag = false;
              ShowAllOnly = flag = true;
              ShowBlockedOnly = flag = false;
              IsBlockGridVisible = true;
              try
              {
                // Emptying the list before the fetch forces RefreshData to rebuild it, because its
                // skip path requires a non-empty LstCalls.
                LstCalls.Clear();
              }
              catch (Exception ex)
              {
                Logger.Error<Exception>(ex);
              }

              CallIconStatus = "resource://CalbeVio.Resource.ic_call_in.svg";
              CallType = "all";
              CallDirection = "inbound";
              IsCallerIDVisible = true;
              await StopVM();
              await RefreshData(true);
              break;
            // Outgoing is the only tab that queries outbound direction and the only one that hides
            // the block grid; Outgoing and Missed are the tabs that hide caller ID.
            case 1:
              ShowMissedOnly = flag = false;
              ShowVoicemailOnly = flag = false;
              ShowOutgoingOnly = flag = true;
              ShowAllOnly = flag = false;
              ShowBlockedOnly = flag = false;
              IsBlockGridVisible = false;
              try
              {
                LstCalls.Clear();
              }
              catch (Exception ex)
              {
                Logger.Error<Exception>(ex);
              }

              CallIconStatus = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
              CallType = "out";
              CallDirection = "outbound";
              IsCallerIDVisible = false;
              await StopVM();
              await RefreshData(true);
              break;
            case 2:
              ShowMissedOnly = flag = true;
              ShowVoicemailOnly = flag = false;
              ShowOutgoingOnly = flag = false;
              ShowAllOnly = flag = false;
              ShowBlockedOnly = flag = false;
              IsBlockGridVisible = true;
              try
              {
                LstCalls.Clear();
              }
              catch (Exception ex)
              {
                Logger.Error<Exception>(ex);
              }

              CallIconStatus = "resource://CalbeVio.Resource.ic_call_missed.svg";
              CallType = "miss";
              CallDirection = "inbound";
              IsCallerIDVisible = false;
              await StopVM();
              await RefreshData(true);
              break;
            case 3:
              ShowVoicemailOnly = flag = true;
              ShowMissedOnly = flag = false;
              ShowOutgoingOnly = flag = false;
              ShowAllOnly = flag = false;
              ShowBlockedOnly = flag = false;
              IsBlockGridVisible = true;
              try
              {
                LstCalls.Clear();
              }
              catch (Exception ex)
              {
                Logger.Error<Exception>(ex);
              }

              CallIconStatus = "resource://CalbeVio.Resource.ic_call_phone.svg";
              CallType = "vm";
              CallDirection = "inbound";
              IsCallerIDVisible = true;
              await StopVM();
              await RefreshData(true);
              break;
            case 4:
              ShowVoicemailOnly = flag = false;
              ShowMissedOnly = flag = false;
              ShowOutgoingOnly = flag = false;
              ShowAllOnly = flag = false;
              ShowBlockedOnly = flag = true;
              IsBlockGridVisible = true;
              try
              {
                LstCalls.Clear();
              }
              catch (Exception ex)
              {
                Logger.Error<Exception>(ex);
              }

              CallIconStatus = "resource://CalbeVio.Resource.ic_call_blocked.svg";
              CallType = "blk";
              CallDirection = "inbound";
              IsCallerIDVisible = true;
              await StopVM();
              await RefreshData(true);
              break;
            default:
              ShowMissedOnly = flag = false;
              ShowVoicemailOnly = flag = false;
              ShowOutgoingOnly = flag = false;
              ShowAllOnly = flag = true;
              ShowBlockedOnly = flag = false;
              IsBlockGridVisible = true;
              try
              {
                LstCalls.Clear();
              }
              catch (Exception ex)
              {
                Logger.Error<Exception>(ex);
              }

              CallIconStatus = "resource://CalbeVio.Resource.ic_call_in.svg";
              CallType = "all";
              CallDirection = "inbound";
              IsCallerIDVisible = true;
              await StopVM();
              await RefreshData(true);
              break;
          }

          // Row sizing is recomputed after the switch, so the list takes the larger star weight
          // when caller ID is hidden.
          CallerIDHeight = App.PercentageWithScreen(15);
          LstRowDefinition = IsCallerIDVisible ? new GridLength(116, GridUnitType.Star) : new GridLength(136, GridUnitType.Star);
        }
        catch (Exception ex)
        {
          Logger.Error<Exception>(ex);
        }
      }));
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  private void RefreshCanExecutes()
  {
  }

  /// <summary>
  /// Builds five ribbon tabs in the order In, Out, Missed, Voice, Blocked. That order is the index
  /// the tab-change switch expects, so reordering here must be matched there.
  /// </summary>
  public void CreateTabList()
  {
    try
    {
      List<TopTab> topTabList1 = new()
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
      RibbonOptions = topTabList1;
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Opens a text conversation with the other party of the selected record; it goes ahead only for
  /// a number that libphonenumber validates for the dialing region.
  /// </summary>
  private async void MessageTapped(object obj)
  {
    // PauseCommand is started without awaiting, so the voicemail pause runs alongside the rest of
    // this handler.
    PauseCommand();
    // If a swipe row was open, this tap only closes it.
    if (AmendSwipe())
      return;
    try
    {
      activityRecord oactivityRecord = App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.oactivityRecord;
      Call oCall = new(CalbeVio.Helper.CallType.VoIP, CalbeVio.Helper.Direction.Outbound);
      bool flag = false;
      // Outbound records with destNumber use it and all others use ani; keeping digits, +, # and
      // commas turns "+1 (202) 555-0100" into "+12025550100".
      oCall.OtherPartyNumber_Raw = oactivityRecord.dir?.ToLower() == "outbound" && !string.IsNullOrEmpty(oactivityRecord.destNumber) ? oactivityRecord.destNumber : oactivityRecord.ani;
      oCall.OtherPartyNumber = new string(oCall.OtherPartyNumber_Raw.Where((c => char.IsDigit(c) || c == '+' || c == '#' || c == ',')).ToArray());
      oCall.OtherPartyNumber_Friendly = oactivityRecord.DisplayName;
      try
      {
        // Parse throws on text it cannot read; the catch leaves flag false, so the invalid-number
        // alert is shown.
        oCall.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(oCall.OtherPartyNumber, AppSettings.DialingFromRegion);
        flag = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(oCall.OtherPartyNumber_PhoneNumber);
      }
      catch (Exception ex)
      {
        Logger.Error<Exception>(ex);
      }

      if (flag)
      {
        // When the active public number equals this literal, the user must pick a sending number
        // first, and an empty choice ends the handler without a message.
        if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
        {
          string Number = await App.Instance.oHomeDashBoard.ChoosePublicNumber(false);
          if (!string.IsNullOrWhiteSpace(Number))
            oCall.PublicNumber = App.Instance.BravetoAPI.GetPublicNumber(Number);
          else
            return;
        }
        else
          oCall.PublicNumber = App.Instance.AppStates.ActivePublicNumber;

        AppStates appStates = App.Instance.AppStates;
        // Broadcasts the RefreshRecentMessageActivity command to MessagingCenter subscribers
        // before looking up an existing thread.
        string str = AppStates.Commands.RefreshRecentMessageActivity.ToString();
        MessagingCenter.Send<AppStates>(appStates, str);
        // Looks up an SMS thread for this pair of public number and other-party number; a found
        // thread opens the shared chat page, otherwise a new message page is built.
        smsMessageThread oThread = (App.Instance.oMessageNavPage.RootPage as MessagePage).GetSMSMessageThread(oCall.PublicNumber, oCall.OtherPartyNumber);
        if (oThread != null)
        {
          Utilities.ShowUserDialog(AppStrings.Loading);
          App.Instance.oChatPage.oChatPageViewModel.CallerIDName = oThread?.callerIdName;
          await App.Instance.oChatPage.oChatPageViewModel.InitLoading(oThread, true);
          // A chat that already has items is pushed first and then refreshed without awaiting; an
          // empty chat is refreshed before the push. In both cases the push happens only when the
          // page has no Parent.
          if (App.Instance.oChatPage.oChatPageViewModel.Items != null && App.Instance.oChatPage.oChatPageViewModel.Items.Count() > 0)
          {
            if (App.Instance.oChatPage.Parent == null)
            {
              await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
              App.Instance.oChatPage.oChatPageViewModel.LastMessageId = 0;
              App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread, nameof(MessageTapped));
            }
          }
          else if (App.Instance.oChatPage.Parent == null)
          {
            await App.Instance.oChatPage.oChatPageViewModel.RefreshData(false, oThread, nameof(MessageTapped));
            await Navigation.PushAsync(App.Instance.oChatPage, AppSettings.Animations);
          }
        }
        else
        {
          // Prefills the new message with a device contact matched on the raw number, or with the
          // cleaned number when no contact matches.
          ValueTuple<Contact, string> tuple = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oCall.OtherPartyNumber_Raw);
          Contact contact = tuple.Item1;
          if (oactivityRecord != null && contact != null)
            App.Instance.oNewMessagePage = new NewMessagePage(contact, null, null, oCall.PublicNumber);
          else
            App.Instance.oNewMessagePage = new NewMessagePage(null, oCall.OtherPartyNumber, null, oCall.PublicNumber);
          if (App.Instance.oNewMessagePage.Parent == null)
            await Navigation.PushAsync(App.Instance.oNewMessagePage, AppSettings.Animations);
        }
      }
      else
        await App.Instance.oMasterDetailedPage.DisplayAlert("", "Invalid Destination Number", "OK");
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
    finally
    {
      // Runs on every exit, including the early returns, so the loading dialog is hidden whether
      // or not it was shown.
      Utilities.HideUserDialog();
    }
  }

  /// <summary>
  /// Picks the same other-party number as the call and message actions and opens the block caller
  /// popup in Add mode with the record's public number and masterId.
  /// </summary>
  private async void BlockTapped(object obj)
  {
    try
    {
      PauseCommand();
      string str = oactivityRecord.dir?.ToLower() == "outbound" && !string.IsNullOrEmpty(oactivityRecord.destNumber) ? oactivityRecord.destNumber : oactivityRecord.ani;
      await PopupNavigation.Instance.PushAsync(new BlockCallerPage(str, oactivityRecord.publicNumber, oactivityRecord.masterId, "Add"), true);
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Caps CallerIdName at 128 characters: a name longer than 129 shows an alert and is trimmed, and
  /// one of exactly 129 is trimmed without a prompt. For example, pasting 200 characters alerts and
  /// keeps the first 128. The trimmed assignment re-enters the setter, but a length of 128 meets
  /// neither branch, so the recursion stops there.
  /// </summary>
  private void EditorTextChanged()
  {
    try
    {
      if (CallerIdName.Length > 129)
      {
        App.Instance.MainPage.DisplayAlert("Caller ID is trimmed to max characters", "Max characters is " + (128).ToString(), "OK");
        CallerIdName = CallerIdName.Substring(0, 128);
      }
      else if (CallerIdName.Length == 129)
      {
        CallerIdName = CallerIdName.Substring(0, 128);
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Snapshots the current name for the later compare or cancel, shows Save, and focuses the
  /// nickName entry with the cursor at the end of the text.
  /// </summary>
  private async void EditTapped(object obj)
  {
    try
    {
      TempCallerID = CallerIdName;
      SaveVisible = true;
      App.Instance.oCallsHistoryPage.nickName.Focus();
      App.Instance.oCallsHistoryPage.nickName.CursorPosition = CallerIdName.Length;
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Sends a caller ID change only when the text differs from the snapshot; the server update takes
  /// OutBoundAni and the trimmed name, and on success the calls and message view models are told
  /// through ActivityStatusChanged.
  /// </summary>
  private async void SaveTapped(object obj)
  {
    string CallerID;
    try
    {
      if (TempCallerID != CallerIdName)
      {
        // Checking the network before showing the dialog means an offline save leaves editing open
        // with the unsaved text.
        if (!Utilities.NetworkConnected())
        {
          Utilities.ToastMessage(AppStrings.NetworkNotConected);
          return;
        }

        CallerID = CallerIdName.Trim();
        Utilities.ShowUserDialog("Updating...");
        if (await App.Instance.BravetoAPI?.CallerIDUpdate(OutBoundAni, CallerID))
        {
          // A name that is empty after trimming also marks the calls page activity as changed.
          if (string.IsNullOrEmpty(CallerID))
            App.Instance.oCallsPage.oCallsPageViewModel.IsActivityChanged = true;
          // The snapshot is moved to the saved value, so a later Cancel restores that value and
          // not the text from before the edit.
          CallerIdName = TempCallerID = CallerID;
          App.Instance.oCallsHistoryPage.nickName.Unfocus();
          SaveVisible = false;
          await App.Instance.oCallsPage.oCallsPageViewModel.ActivityStatusChanged(OutBoundAni, CallerID);
          await App.Instance.oMessagePage.oMessagePageViewModel.ActivityStatusChanged(OutBoundAni, CallerID);
        }
        else
          Utilities.ToastMessage("Something went wrong. Please try again...");
      }
      else
      {
        // Unchanged text just closes editing, without a network call.
        App.Instance.oCallsHistoryPage.nickName.Unfocus();
        SaveVisible = false;
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
    finally
    {
      Utilities.HideUserDialog();
    }
  }

  /// <summary>
  /// Restores the pre-edit snapshot; while CallerIDEditable is true this assignment runs the length
  /// check again.
  /// </summary>
  private async void CancelTapped(object obj)
  {
    try
    {
      App.Instance.oCallsHistoryPage?.nickName.Unfocus();
      CallerIdName = TempCallerID;
      SaveVisible = false;
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Places an outbound call to the record's other party over TDM or VoIP, and refuses while
  /// another call is active.
  /// </summary>
  private async void CallTapped(object obj)
  {
    PauseCommand();
    if (AmendSwipe())
      return;
    try
    {
      // With a call already active, the tap only shows a toast.
      if (App.Instance.AppVoIP.oCallService.IsActiveCall())
      {
        Utilities.ToastMessage("Call in progress. Please wait.");
        return;
      }

      activityRecord oactivityRecord = App.Instance.oCallsHistoryPage.callsHistoryPageViewModel.oactivityRecord;
      bool flag = false;
      Call call = new Call(CalbeVio.Helper.CallType.VoIP, CalbeVio.Helper.Direction.Outbound);
      Logger.Info("");
      call.OtherPartyNumber_Raw = oactivityRecord.dir?.ToLower() == "outbound" && !string.IsNullOrEmpty(oactivityRecord.destNumber) ? oactivityRecord.destNumber : oactivityRecord.ani;
      call.OtherPartyNumber = new string(call.OtherPartyNumber_Raw.Where((c => char.IsDigit(c) || c == '+' || c == '#' || c == ',')).ToArray());
      call.OtherPartyNumber_Friendly = oactivityRecord.DisplayName;
      // The literal 123# is reduced to 123, and 123 is dialed even when libphonenumber rejects it,
      // with 123 used as both its E164 and its display text.
      if (call.OtherPartyNumber == "123#")
        call.OtherPartyNumber = "123";
      try
      {
        call.OtherPartyNumber_PhoneNumber = PhoneNumbersFormat.oPhoneNumberUtil.Parse(call.OtherPartyNumber, AppSettings.DialingFromRegion);
        flag = PhoneNumbersFormat.oPhoneNumberUtil.IsValidNumber(call.OtherPartyNumber_PhoneNumber);
      }
      catch (Exception ex)
      {
        Logger.Error<Exception>(ex);
      }

      if (flag || call.OtherPartyNumber == "123")
      {
        call.OtherPartyNumber_E164 = !(call.OtherPartyNumber != "123") ? "123" : PhoneNumbersFormat.oPhoneNumberUtil.Format(call.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.E164);
        // Numbers with country code 1 are shown in national format; others are shown in their E164
        // form.
        if (call.OtherPartyNumber_PhoneNumber?.CountryCode == 1)
          call.OtherPartyNumber_Formatted = PhoneNumbersFormat.oPhoneNumberUtil.Format(call.OtherPartyNumber_PhoneNumber, PhoneNumbers.PhoneNumberFormat.NATIONAL);
        else
          call.OtherPartyNumber_Formatted = !(call.OtherPartyNumber != "123") ? "123" : call.OtherPartyNumber_E164;
        // The Call prompt appears only when VoIP is the default and call confirmations are on;
        // otherwise flag1 is already true and the call goes ahead.
        bool flag1 = !AppSettingsPageViewModel.voipDefault || !AppSettingsPageViewModel.callConfirmations;
        if (!flag1)
          flag1 = await App.Instance.oMasterDetailedPage.DisplayAlert(call.OtherPartyNumber_Friendly, "", "Call", "Cancel");
        if (flag1)
        {
          // The calling public number is parsed from the record's publicNumber and normalized to
          // E164; the nickname is kept only when pnAlias differs from that number.
          call.PublicNumber = PhoneNumbersFormat.oPhoneNumberUtil.Format(PhoneNumbersFormat.oPhoneNumberUtil.Parse(Utilities.StripNonNumeric(oactivityRecord.publicNumber, false), AppSettings.DialingFromRegion), PhoneNumbers.PhoneNumberFormat.E164);
          call.PublicNumber_NickName = oactivityRecord.publicNumber != oactivityRecord.pnAlias ? oactivityRecord.pnAlias : string.Empty;
          call.PublicNumber_Friendly = call.PublicNumber_NickName;
          call.PublicNumber_Formatted = PhoneNumbersFormat.GetFormattedNumber(call.PublicNumber, AppSettings.DialingFromRegion, PhoneNumbers.PhoneNumberFormat.NATIONAL);
          // Routing: with neither transport enabled an alert is shown; with TDM enabled and VoIP
          // not the default, TDM is used after the phone permission; otherwise VoIP is used after
          // the microphone permission. A denied permission ends the handler without a message.
          if (!AppSettings.VoIPEnabled && !AppSettings.TDMEnabled)
            await App.Instance.oMasterDetailedPage.DisplayAlert("", "VoIP nor TDM are enabled. Please enable one or the other.", "OK");
          else if (AppSettings.TDMEnabled && !AppSettingsPageViewModel.voipDefault)
          {
            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Phone, false);
            if (DevicePermissions.oPermissionPhone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
              await App.Instance.AppTDM.MakeCall(View as ContentPage, call);
          }
          else
          {
            await DevicePermissions.QueryPermissions(AppStates.PermissionType.Microphone, false);
            if (DevicePermissions.oPermissionMicrophone == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
              await App.Instance.AppVoIP.MakeCall(View as Page, call);
          }
        }
      }
      else
        await App.Instance.oMasterDetailedPage.DisplayAlert("", "Invalid Destination Number", "OK");
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Each press and release method forwards to the matching page method and only logs failures.
  /// </summary>
  public async void StartCallPressed()
  {
    try
    {
      await App.Instance.oCallsHistoryPage.CallPressed();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  public async void StoptCallPressed()
  {
    try
    {
      await App.Instance.oCallsHistoryPage.CallReleased();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  public async void StartTextPressed()
  {
    try
    {
      await App.Instance.oCallsHistoryPage.TextPressed();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  public async void StoptTextPressed()
  {
    try
    {
      await App.Instance.oCallsHistoryPage.TextReleased();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  public async void StartBlockPressed()
  {
    try
    {
      await App.Instance.oCallsHistoryPage.BlockPressed();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  public async void StoptBlockPressed()
  {
    try
    {
      await App.Instance.oCallsHistoryPage.BlockReleased();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Pass true to subscribe to the refresh, public-number-change and sign-out messages, and false
  /// to drop all three; a refresh message reloads the list, and the other two call Clear.
  /// </summary>
  public void Listen(bool Enable)
  {
    try
    {
      Logger.Trace("Enable: " + Enable.ToString());
      if (Enable)
      {
        // Each handler catches its own exceptions, because these MessagingCenter callbacks are
        // async lambdas whose errors would not reach a caller.
        MessagingCenter.Subscribe<AppStates>(this, AppStates.Commands.RefreshRecentActivity.ToString(), async x =>
        {
          try
          {
            await RefreshData();
          }
          catch (Exception ex)
          {
            Logger.Error<Exception>(ex);
          }
        });
        MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString(), async x =>
        {
          try
          {
            await Clear();
          }
          catch (Exception ex)
          {
            Logger.Error<Exception>(ex);
          }
        });
        MessagingCenter.Subscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString(), async x =>
        {
          try
          {
            await Clear();
          }
          catch (Exception ex)
          {
            Logger.Error<Exception>(ex);
          }
        });
      }
      else
      {
        MessagingCenter.Unsubscribe<AppStates>(this, AppStates.Commands.RefreshRecentActivity.ToString());
        MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.ActivePublicNumberChanged.ToString());
        MessagingCenter.Unsubscribe<AppStates>(this, AppStates.StateChanges.UnAuthenticated.ToString());
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Reloads this history from the server for the current tab. It runs only while CallsHistory is
  /// the top page of the calls navigation stack and the app state allows it, and it needs
  /// oactivityRecord for the query. ShowIsBusy sets the busy flag for the fetch; CallerName is only
  /// traced.
  /// </summary>
  public async Task RefreshData(bool ShowIsBusy = false, [CallerMemberName] string CallerName = "")
  {
    bool unchanged = true;
    bool acquired = false;
    if (!(App.Instance?.oCallsNavPage?.Navigation?.NavigationStack?.LastOrDefault() is CallsHistory))
      return;
    try
    {
      // Stops when the app is neither initialized nor initializing, or when it is sleeping after
      // initialization.
      if (!App.Instance.AppStates.Initialized && !App.Instance.AppStates.Initializing || App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized)
      {
        Logger.Warn("Shouldn't get here!");
        return;
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }

    if (oRecentActivity?.activityRecords == null)
      return;
    Logger.Trace("CallerName: " + CallerName);
    try
    {
      IsBusy = ShowIsBusy;
      // The header icon follows the first Show flag that is true, in this order, matching the tab
      // that set it.
      if (ShowAllOnly)
        CallIconStatus = "resource://CalbeVio.Resource.ic_call_in.svg";
      else if (ShowMissedOnly)
        CallIconStatus = "resource://CalbeVio.Resource.ic_call_missed.svg";
      else if (ShowVoicemailOnly)
        CallIconStatus = "resource://CalbeVio.Resource.ic_call_phone.svg";
      else if (ShowOutgoingOnly)
        CallIconStatus = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
      else if (ShowBlockedOnly)
        CallIconStatus = "resource://CalbeVio.Resource.ic_call_blocked.svg";
      oActivityRecordsTemp = new List<activityRecord>();
      // For the outbound tab ANI stays empty, so only CallType, CallDirection and the destNumber
      // match below narrow the results.
      ANI = CallDirection == "inbound" ? Utilities.StripNonNumeric(oactivityRecord.ani, true) : "";
      // The gate is taken only after the query values are built; acquired records this, so the
      // finally block releases only a gate that was taken, including on the network-failure return
      // below.
      await oSemaphoreSlimCallHistoryCheck.WaitAsync();
      acquired = true;
      if (!Utilities.NetworkConnected())
      {
        Utilities.ToastMessage(AppStrings.NetworkNotConected);
        return;
      }

      // Sends the stripped public number, the fixed paging and sort values, ANI, CallType and
      // CallDirection.
      oRecentActivity = await App.Instance.BravetoAPI.GetActivity(Utilities.StripNonNumeric(oactivityRecord.publicNumber, true), StartDate, EndDate, PageIndex, PageLength, ANI, CallType, CallDirection, SortField, SortOrder, FirstRow);
      if (oRecentActivity == null)
      {
        Logger.Debug("oRecentActivity is null");
        return;
      }

      // Keeps only records whose number equals OtherPartyPhone and whose dir and subType fit the
      // active tab, for example an INBOUND record with subType missed on the Missed tab. These
      // comparisons are exact and case-sensitive, unlike OtherParty. Each kept record gets the
      // device contact name, or its number, as DisplayName.
      foreach (activityRecord activityRecord in oRecentActivity.activityRecords)
      {
        if (ShowMissedOnly)
        {
          if (activityRecord.ani == OtherPartyPhone && activityRecord.dir == "INBOUND" && activityRecord.subType == "missed")
          {
            Contact contact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(activityRecord.ani).Item1;
            activityRecord.DisplayName = !string.IsNullOrWhiteSpace(contact?.Name) ? contact?.Name : activityRecord.ani;
            oActivityRecordsTemp?.Add(activityRecord);
          }
        }
        else if (ShowVoicemailOnly)
        {
          if (activityRecord.ani == OtherPartyPhone && activityRecord.dir == "INBOUND" && activityRecord.subType == "vm")
          {
            Contact contact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(activityRecord.ani).Item1;
            activityRecord.DisplayName = !string.IsNullOrWhiteSpace(contact?.Name) ? contact?.Name : activityRecord.ani;
            oActivityRecordsTemp?.Add(activityRecord);
          }
        }
        else if (ShowOutgoingOnly)
        {
          // Outbound matching uses destNumber, or ani when destNumber is empty, and forces the
          // display name 123 for that number.
          if ((string.IsNullOrEmpty(activityRecord.destNumber) ? activityRecord.ani : activityRecord.destNumber) == OtherPartyPhone && activityRecord.dir == "OUTBOUND")
          {
            Contact contact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(string.IsNullOrEmpty(activityRecord.destNumber) ? activityRecord.ani : activityRecord.destNumber).Item1;
            activityRecord.DisplayName = !string.IsNullOrWhiteSpace(contact?.Name) ? contact?.Name : (string.IsNullOrEmpty(activityRecord.destNumber) ? activityRecord.ani : activityRecord.destNumber);
            if (activityRecord.destNumber == "123")
              activityRecord.DisplayName = "123";
            oActivityRecordsTemp?.Add(activityRecord);
          }
        }
        else if (ShowAllOnly)
        {
          // The In tab keeps every INBOUND record with a non-blank ani for this party, whatever
          // its subType, so missed, voicemail and blocked calls appear there too.
          if (activityRecord.ani == OtherPartyPhone && activityRecord.dir == "INBOUND" && !string.IsNullOrWhiteSpace(activityRecord.ani))
          {
            Contact contact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(activityRecord.ani).Item1;
            activityRecord.DisplayName = !string.IsNullOrWhiteSpace(contact?.Name) ? contact?.Name : activityRecord.ani;
            oActivityRecordsTemp?.Add(activityRecord);
          }
        }
        else if (ShowBlockedOnly && activityRecord.ani == OtherPartyPhone && activityRecord.dir == "INBOUND" && activityRecord.subType == "blk")
        {
          Contact contact = DeviceContacts.GetContactAndPhoneFromPhoneNumber(activityRecord.ani).Item1;
          activityRecord.DisplayName = !string.IsNullOrWhiteSpace(contact?.Name) ? contact?.Name : activityRecord.ani;
          oActivityRecordsTemp?.Add(activityRecord);
        }
      }

      try
      {
        int? count = oActivityRecordsTemp?.Count;
        int? previousCount = oActivityRecordsTemp_Previous?.Count;
        // Compares counts with null taken into account, then masterId by position. For example,
        // previous [5, 7] and new [5, 7] count as unchanged, while [7, 5] or [5, 7, 9] count as
        // changed; a null previous list on the first run also counts as changed.
        if (count.GetValueOrDefault() == previousCount.GetValueOrDefault() & count.HasValue == previousCount.HasValue)
        {
          for (int index = 0; index < oActivityRecordsTemp?.Count; ++index)
          {
            if (oActivityRecordsTemp[index].masterId != oActivityRecordsTemp_Previous[index].masterId)
            {
              unchanged = false;
              break;
            }
          }
        }
        else
          unchanged = false;
      }
      catch (Exception ex)
      {
        unchanged = false;
        Logger.Error<Exception>(ex);
      }

      // The new list becomes the baseline for the next comparison, whether or not the UI is
      // rebuilt.
      oActivityRecordsTemp_Previous = oActivityRecordsTemp;
      // Rebuilds when the records changed or the list is empty; after Clear the baseline is an
      // empty list, so an empty fetch matches it but still rebuilds because LstCalls is empty.
      if (!unchanged || LstCalls.Count == 0)
      {
        // Clearing and refilling LstCalls is done on the main thread, since the list is bound to
        // the UI.
        await Device.InvokeOnMainThreadAsync((Action)(() =>
        {
          try
          {
            if (oActivityRecordsTemp != null && oActivityRecordsTemp.Count() > 0)
            {
              foreach (activityRecord activityRecord in oActivityRecordsTemp)
              {
                // Status icon rules are checked in order: inbound missed, then inbound in progress
                // with no icon, voicemail or blocked in either direction, any other inbound, then
                // outbound.
                if (activityRecord.dir == "INBOUND" && activityRecord.subType == "missed")
                  activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_missed.svg";
                else if (activityRecord.dir == "INBOUND" && activityRecord.subType == "inprogress")
                  activityRecord.StatusImage = "";
                else if (activityRecord.subType == "vm")
                  activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_phone.svg";
                else if (activityRecord.subType == "blk")
                  activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                else if (activityRecord.dir == "INBOUND")
                  activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_in.svg";
                else if (activityRecord.dir == "OUTBOUND" && activityRecord.subType == "inprogress")
                  activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                else if (activityRecord.dir == "OUTBOUND")
                  activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
              }
            }

            LstCalls.Clear();
            oActivityRecordsTemp?.ForEach(x => LstCalls.Add(x));
          }
          catch (Exception ex)
          {
            Logger.Error<Exception>(ex);
          }
          finally
          {
            IsBusy = false;
          }
        }));
      }
      else
      {
        IsBusy = false;
      }
    }
    catch (Exception ex)
    {
      IsBusy = false;
      Logger.Error<Exception>(ex);
    }
    finally
    {
      // Once the fetch path is entered, this always clears busy, sets HistoryEmpty from the final
      // list, hides any loading dialog and releases the gate if it was taken.
      IsBusy = false;
      if (LstCalls != null && LstCalls.Count() > 0)
        HistoryEmpty = false;
      else
        HistoryEmpty = true;
      Utilities.HideUserDialog();
      if (acquired)
        oSemaphoreSlimCallHistoryCheck.Release();
    }
  }

  /// <summary>
  /// Stops audio, drops the current record and the fetched data, and empties the list and view on
  /// the main thread; the baseline becomes an empty list, not null. The UI work is posted, not
  /// awaited, so it may run after Clear returns.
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
      Device.BeginInvokeOnMainThread((Action) (() =>
      {
        try
        {
          LstCalls.Clear();
          View.Clear();
        }
        catch (Exception ex)
        {
          Logger.Error<Exception>(ex);
        }
      }));
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Pauses only while audio is playing; when already paused it does nothing.
  /// </summary>
  public async Task PauseCommand()
  {
    try
    {
      if (IsPaused)
        return;
      await PauseVM();
      IsPaused = true;
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Flips IsPaused first and then acts on the new value, so a paused player resumes and a playing
  /// one pauses.
  /// </summary>
  public async Task DoPlayPauseResume()
  {
    try
    {
      IsPaused = !IsPaused;
      if (IsPaused)
        await PauseVM();
      else
        await ResumeVM();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// IsDragging stops AudioProgressUpdate from overwriting CurrentPosition while the slider moves;
  /// the player and timer are paused only if audio was playing.
  /// </summary>
  public async Task DoDragStartedCommand()
  {
    try
    {
      tempPaused = IsPaused;
      IsPaused = true;
      IsDragging = true;
      if (tempPaused)
        return;
      await PauseVM();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// On Android and iOS, a release within about 0.1 second of the end reloads the voicemail from
  /// the start; otherwise it seeks to the dragged position and resumes only if playback ran before
  /// the drag. Other platforms only clear IsDragging.
  /// </summary>
  public async Task DoDragCompletedCommand()
  {
    try
    {
      Logger.Trace("");
      IsDragging = false;
      switch (Device.RuntimePlatform)
      {
        case "Android":
          // Example: a duration of 12.34 rounds to 12.3; a position of 12.21 gives 12.31, which
          // rounds to 12.3 and counts as the end, while 12.1 gives 12.2 and seeks.
          if (Math.Round(currentPosition + 0.1, 1) >= Math.Round(vmDuration, 1))
          {
            await ResetPlayer();
            await FetchVM();
            break;
          }
          await SeekVM(currentPosition);
          if (tempPaused)
            break;
          IsPaused = false;
          await ResumeVM();
          break;
        case "iOS":
          if (Math.Round(currentPosition + 0.1, 1) >= Math.Round(vmDuration, 1))
          {
            await ResetPlayer();
            await FetchVM();
            break;
          }
          await SeekVM(currentPosition);
          if (tempPaused)
            break;
          IsPaused = false;
          await ResumeVM();
          break;
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Closes any open swipe row and then toggles delete mode; unlike the tap handlers, it carries on
  /// after closing the row.
  /// </summary>
  public async Task Edit()
  {
    try
    {
      AmendSwipe();
      HasDelete = !hasDelete;
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Toggles voicemail playback for a tapped record and shows its transcription.
  /// </summary>
  public async Task ItemRecordTapped(activityRecord activityRecord)
  {
    // A transcription of "(empty)" counts as none, and "{SUBMITTED}" shows a progress message
    // instead of the text.
    if (!string.IsNullOrEmpty(activityRecord.transcription) && activityRecord.transcription != "(empty)")
    {
      activityRecord.TranscriptionGrid = true;
      if (activityRecord.transcription == "{SUBMITTED}")
        activityRecord.TranscriptionUIText = "Transcription in Progress...";
      else
        activityRecord.TranscriptionUIText = activityRecord.transcription;
    }
    else
      activityRecord.TranscriptionGrid = false;
    // Copies the transcription state to every list entry with the same masterId, so they match
    // even when the passed record is a different instance.
    LstCalls.Where((i => i.masterId == activityRecord.masterId)).ForEach((j =>
    {
      j.TranscriptionGrid = activityRecord.TranscriptionGrid;
      j.TranscriptionUIText = activityRecord.TranscriptionUIText;
    }));
    if (AmendSwipe())
      return;
    HasDelete = false;
    try
    {
      Logger.Debug("");
      // Records without a fileName have no audio and never become oactivityRecord.
      if (string.IsNullOrWhiteSpace(activityRecord.fileName))
      {
        activityRecord.AudioInProgress = false;
        activityRecord.TranscriptionGrid = false;
      }
      else
      {
        oactivityRecord = activityRecord;
        // AudioInProgress works as the toggle: a record that is not playing starts, and a playing
        // record stops.
        if (!activityRecord.AudioInProgress)
        {
          if (!Utilities.NetworkConnected())
          {
            Utilities.ToastMessage(AppStrings.NetworkNotConected);
            LstCalls.ForEach((i =>
            {
              i.AudioInProgress = false;
            }));
            tempLstCalls = LstCalls;
            // Replacing LstCalls with a copy raises a LstCalls change, so the bound list redraws
            // the changed AudioInProgress values.
            LstCalls = new ObservableCollection<activityRecord>(tempLstCalls);
            await StopVM();
          }
          else
          {
            Utilities.ShowUserDialog("Loading voicemail...");
            LstCalls.ForEach((i =>
            {
              // Only entries sharing the tapped record's masterId are marked as playing.
              i.AudioInProgress = i.masterId == activityRecord.masterId;
            }));
            tempLstCalls = LstCalls;
            LstCalls = new ObservableCollection<activityRecord>(tempLstCalls);
            // The previous player is cleared before fetching, so its timer and position do not
            // carry over.
            await ClearPlayer();
            await FetchVM();
            Utilities.HideUserDialog();
          }
        }
        else
        {
          LstCalls.ForEach((i =>
          {
            i.AudioInProgress = false;
          }));
          tempLstCalls = LstCalls;
          LstCalls = new ObservableCollection<activityRecord>(tempLstCalls);
          await StopVM();
        }
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Loads the audio file of oactivityRecord; on success it fills the title, party text and
  /// duration and starts the position timer, and on failure it clears the record's audio and
  /// transcription flags.
  /// </summary>
  public async Task FetchVM()
  {
    try
    {
      Logger.Debug("");
      if (!Utilities.NetworkConnected())
      {
        Utilities.ToastMessage(AppStrings.NetworkNotConected);
        LstCalls.ForEach((i =>
        {
          i.AudioInProgress = false;
        }));
        tempLstCalls = LstCalls;
        LstCalls = new ObservableCollection<activityRecord>(tempLstCalls);
        await StopVM();
      }
      else if (await App.Instance.AppAudio.FetchURL(oactivityRecord.fileName))
      {
        VMTitle = oactivityRecord.startTime;
        OnPropertyChanged(nameof(OtherParty));
        OnPropertyChanged(nameof(OtherPartyPhone));
        VMDuration = App.Instance.AppAudio.oURLPlayer.Duration;
        // The duration text shows minutes and seconds; for example 95 seconds shows as 01:35.
        DurationDisplay = TimeSpan.FromSeconds(vmDuration).ToString("mm\\:ss");
        tmrAudioPositionTimer.Change(AudioPosInterval, AudioPosInterval);
      }
      else
      {
        oactivityRecord.AudioInProgress = false;
        oactivityRecord.TranscriptionGrid = false;
        Utilities.ToastMessage("Unable to play voicemail");
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// The timer is stopped before the pause, so no position update runs against a paused player.
  /// </summary>
  public async Task PauseVM()
  {
    try
    {
      tmrAudioPositionTimer.Change(-1, -1);
      App.Instance.AppAudio.PauseURL();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  public async Task ResumeVM()
  {
    try
    {
      tmrAudioPositionTimer.Change(AudioPosInterval, AudioPosInterval);
      App.Instance.AppAudio.ResumeURL();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Seeks and then rearms the timer, so the slider follows from the new position.
  /// </summary>
  public async Task SeekVM(double Position)
  {
    try
    {
      App.Instance.AppAudio.SeekURL(Position);
      tmrAudioPositionTimer.Change(AudioPosInterval, AudioPosInterval);
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  public async Task StopVM()
  {
    try
    {
      await ClearPlayer();
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Works like ClearPlayer but keeps DurationDisplay, so the end-of-playback reload keeps the
  /// duration text.
  /// </summary>
  public async Task ResetPlayer()
  {
    try
    {
      tmrAudioPositionTimer.Change(-1, -1);
      App.Instance.AppAudio.StopURL();
      VMTitle = " ";
      CurrentPosition = 0.0;
      VMDuration = 0.0;
      PositionDisplay = "00:00";
      IsPaused = true;
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Stops the timer and player and resets every display value to zero with IsPaused true; StopVM
  /// and tab changes go through here.
  /// </summary>
  public async Task ClearPlayer()
  {
    try
    {
      tmrAudioPositionTimer.Change(-1, -1);
      App.Instance.AppAudio.StopURL();
      VMTitle = " ";
      CurrentPosition = 0.0;
      VMDuration = 0.0;
      PositionDisplay = "00:00";
      DurationDisplay = "00:00";
      IsPaused = true;
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Runs on each timer tick; an active drag or a player position of zero or less skips the update.
  /// On Android and iOS, reaching within about 0.1 second of the duration resets the player and
  /// reloads the voicemail, so the next play starts from the beginning.
  /// </summary>
  public async Task AudioProgressUpdate()
  {
    try
    {
      if (!IsDragging && App.Instance.AppAudio.oURLPlayer.CurrentPosition > 0.0)
      {
        CurrentPosition = App.Instance.AppAudio.oURLPlayer.CurrentPosition;
        switch (Device.RuntimePlatform)
        {
          case "Android":
            if (Math.Round(currentPosition + 0.1, 1) < Math.Round(vmDuration, 1))
              break;
            await ResetPlayer();
            await FetchVM();
            break;
          case "iOS":
            if (Math.Round(currentPosition + 0.1, 1) < Math.Round(vmDuration, 1))
              break;
            await ResetPlayer();
            await FetchVM();
            break;
        }
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Deletes one call record after an optional confirmation, pausing any playing voicemail and
  /// suspending the app-wide recent activity timer while it runs.
  /// </summary>
  public async Task Delete(activityRecord oActivityRecord)
  {
    string Message = null;
    try
    {
      try
      {
        Logger.Trace("");
        // The periodic refresh is stopped first, so it does not fire while the confirmation is
        // open or the delete is in flight.
        App.Instance.tmrRefreshRecentActivity.Change(-1, -1);
        if (oActivityRecord?.dir.ToLower() == "inbound")
          Message = "Delete call from " + Environment.NewLine + oActivityRecord.DisplayName + "?";
        else
          Message = "Delete call to " + Environment.NewLine + oActivityRecord.DisplayName + "?";
        // DoPlayPauseResume is started without awaiting and flips the pause state of the playing
        // audio.
        if (App.Instance.AppAudio != null && App.Instance.AppAudio.oURLPlayer != null && App.Instance.AppAudio.oURLPlayer.IsPlaying)
          App.Instance.oCallsHistoryPage?.callsHistoryPageViewModel?.DoPlayPauseResume();
        bool flag = !AppSettingsPageViewModel.deleteConfirmations;
        if (!flag)
          flag = await App.Instance.oMasterDetailedPage.DisplayAlert("Delete?", Message, "Yes", "No");
        if (flag)
        {
          if (!Utilities.NetworkConnected())
          {
            Utilities.ToastMessage(AppStrings.NetworkNotConected);
          }
          else
          {
            Utilities.ShowUserDialog(AppStrings.Deleting);
            await StopVM();
            // On success the RefreshRecentActivity broadcast reaches RefreshData whenever this
            // view model is subscribed through Listen, and that method's finally hides the
            // Deleting dialog; on failure the dialog is hidden here.
            if (await App.Instance.BravetoAPI.DeleteCalls(oActivityRecord.masterId.ToString()))
              MessagingCenter.Send<AppStates>(App.Instance.AppStates, AppStates.Commands.RefreshRecentActivity.ToString());
            else
              Utilities.HideUserDialog();
          }
        }
      }
      catch (Exception ex)
      {
        Utilities.HideUserDialog();
        Logger.Error<Exception>(ex);
      }
      finally
      {
        // Rearms the recent activity timer at 60000 ms, once a minute, unless the app is sleeping.
        if (!App.Instance.AppStates.Sleeping)
          App.Instance.tmrRefreshRecentActivity.Change(60000, 60000);
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }
  }

  /// <summary>
  /// Returns true when exactly one swipe row was open and has now been closed and removed; the tap
  /// handlers use this so a tap closes the row instead of acting.
  /// </summary>
  public bool AmendSwipe()
  {
    bool flag = false;
    try
    {
      if (App.Instance.oCallsHistoryPage.swipeViews.Count == 1)
      {
        App.Instance.oCallsHistoryPage.swipeViews[0].Close();
        App.Instance.oCallsHistoryPage.swipeViews.Remove(App.Instance.oCallsHistoryPage.swipeViews[0]);
        flag = true;
      }
    }
    catch (Exception ex)
    {
      Logger.Error<Exception>(ex);
    }

    return flag;
  }
}
