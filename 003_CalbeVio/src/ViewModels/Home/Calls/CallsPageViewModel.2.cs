/*
 * Runs the calls list screen. It builds the screen's commands and sizes, loads call activity from
 * the server and the local database, filters it into the current tab and opens the call history
 * page for a chosen call. Server requests go through ApiService callbacks (onNoInternet, onError,
 * always, onSuccess) instead of awaited results, and completion is announced over MessagingCenter.
 * LstAllCalls holds the merged inbound and outbound records, while LstCalls and
 * oRecentActivity.activityRecords hold the subset for the active filter flag, which DbList
 * rebuilds. ItemDelete drops local rows the server no longer returns, and Clear sends server clear
 * and sync requests in batches of 100 before wiping the local database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmHelpers;
using NLog;
using Plugin.ContactService.Shared;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Interfaces;
using CalbeVio.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Home.Calls
{
    public partial class CallsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// One static NLog logger shared by all instances; the empty Trace calls at the top of
        /// methods only record that the method ran.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        #region Methods

        /// <summary>
        /// Binds each command to its handler, sizes icons and row padding as percentages of the
        /// screen, builds the tabs and sets the default filter to all inbound calls, then calls
        /// Listen(true). An exception is logged and swallowed, so a failure part-way leaves every
        /// later property in this block unset.
        /// </summary>
        private async void InitializeViewModel()
        {
            try
            {
                Logger.Trace("");
                ListCallItemSelected = new Command(ListCallItemTapped);
                CmdCallerNameEdit = new Command(CallerNameEditTapped);
                CmdDelete = new Command<activityRecord>(OnDeleteItem);
                CmdCall = new Command(CallTapped);
                CmdText = new Command(TextTapped);
                CallIconWidthHeight = App.PercentageWithScreen(8);
                CallMessageIconWidthHeight = App.PercentageWithScreen(20);
                DeleteIconWidthHeight = App.PercentageWithScreen(7);
                // 2% of the screen, turned into an absolute GridLength for the list rows' top and
                // bottom spacing.
                double rowHeight = App.PercentageWithScreen(2);
                LstRowTopBottomHeight = new GridLength(rowHeight);
                CreateTabList();
                EmptyListView = "resource://CalbeVio.Resource.img_emptylist.svg";
                CallType = "all";
                CallDirection = "inbound";
                OptionSelectionChangedCommand = new Command(OnOptionSelectionChanged);
                Listen(true);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Returns true when the merged call list and oRecentActivity disagree, or when the list
        /// holds an editable outbound call; exceptions are logged and leave the result as computed
        /// so far.
        /// </summary>
        private bool ActivityRefresh()
        {
            Logger.Trace("");
            bool refresh = false;
            try
            {
                // A record counts only when oRecentActivity has an entry with the same masterId
                // and at least one listed field differs. For example, masterId 5 with duration 30
                // here and 45 there gives true, and a masterId missing from oRecentActivity is
                // ignored. A null LstAllCalls gives false.
                refresh = LstAllCalls?.Any(i => oRecentActivity.activityRecords.Any(j => j.masterId == i.masterId && (j.ani != i.ani
                      || j.callerIdName != i.callerIdName
                      || j.publicNumber != i.publicNumber
                      || j.pnAlias != i.pnAlias
                      || j.pN164 != i.pN164
                      || j.destNumber != i.destNumber
                      || j.ppnAlias != i.ppnAlias
                      || j.startTimeUtc != i.startTimeUtc
                      || j.startTime != i.startTime
                      || j.duration != i.duration
                      || j.dir != i.dir
                      || j.subType != i.subType
                      || j.type != i.type
                      || j.subStatus != i.subStatus
                      || j.flag != i.flag
                      || j.newContact != i.newContact
                      || j.recorded != i.recorded
                      || j.fileName != i.fileName
                      || j.transcription != i.transcription))) ?? false;

                // DbList sets CallerIDEditable on every outbound record it loads, so any such
                // record in LstAllCalls makes this loop report true.
                foreach (var item in LstAllCalls)
                {
                    try
                    {
                        if (item.dir == "OUTBOUND" && item.CallerIDEditable && !refresh)
                        {
                            refresh = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return refresh;
        }

        /// <summary>
        /// Deletes local rows, by masterId, that the server list no longer contains. When isInCalls
        /// is set, only the newest slice of the local list, as long as the server list, is
        /// compared. Each deletion sets RefreshDbList, and nothing here sets it back to false.
        /// </summary>
        async Task ItemDelete(List<CalbeVio.Helper.BravetoAPI.activityRecord> apifinalList, List<CalbeVio.Helper.BravetoAPI.activityRecord> localdbfinalList, bool isInCalls = false)
        {
            try
            {
                Logger.Trace("");
                var listTempWithOutBlockCalls = localdbfinalList.Select(i => i.masterId);
                var apilistTemp = apifinalList.Select(i => i.masterId);
                // When the server returned no records, the else branch deletes every local record.
                if (apilistTemp != null && apilistTemp.Count() > 0)
                {
                    if (isInCalls)
                    {
                        // Compares only as many local ids as the server sent. For example, local
                        // [9,8,7,6] and server [9,7] take [9,8], so only 8 is deleted.
                        var exceptList = listTempWithOutBlockCalls.Take(apilistTemp.Count()).Where(i => !apilistTemp.Contains(i));
                        if (exceptList != null && exceptList.Count() > 0)
                        {
                            foreach (var item in exceptList)
                            {
                                await App.Instance.AppDatabase?.DeleteItemMasterIdAsync(item);
                                RefreshDbList = true;
                            }
                        }
                    }
                    else
                    {
                        var exceptList = new List<int>();
                        // Plain set difference over the whole local list. With the same data,
                        // local [9,8,7,6] minus server [9,7] deletes 8 and 6.
                        exceptList = listTempWithOutBlockCalls.Except(apilistTemp).ToList();
                        if (exceptList != null && exceptList.Count() > 0)
                        {
                            foreach (var item in exceptList)
                            {
                                await App.Instance.AppDatabase?.DeleteItemMasterIdAsync(item);
                                RefreshDbList = true;
                            }
                        }
                    }
                }
                else if (localdbfinalList != null && localdbfinalList.Count() > 0)
                {
                    // Empty server result: every local record is removed one masterId at a time.
                    foreach (var item in localdbfinalList)
                    {
                        await App.Instance.AppDatabase?.DeleteItemMasterIdAsync(item.masterId);
                        RefreshDbList = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Reloads call activity for the outbound window from the server. Each failure path falls
        /// back to the records cached in the local database, and each outcome hides the loading
        /// dialog.
        /// </summary>
        async Task FetchOutbound()
        {
            Logger.Trace("");
            try
            {
                // Checked before the loading dialog appears, so an offline device only sees the
                // message.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        Utilities.ShowMessage(AppStrings.NoInternet);
                        Utilities.HideUserDialog();
                    });
                    return;
                }
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    Utilities.ShowUserDialog(AppStrings.Loading);
                });

                // Requests activity from now back Constants.OutboundDays days. The call is not
                // awaited here, so callers learn of completion through the
                // FetchOutboundCallsCompleted message sent from the callbacks.
                ApiService.Instance.ActivityRecent(DateTime.Now, DateTime.Now.AddDays(Constants.OutboundDays * -1),
                       onNoInternet: () =>
                       {
                           // Offline or failed requests redraw the list from the locally stored
                           // records and call log configuration.
                           refreshlist(App.Instance.AppDatabase?.oCallsConfig.lstactivityRecord, App.Instance.AppDatabase?.CallLogConfigStore, true);
                           Utilities.ShowMessage(AppStrings.NoInternet);
                           Utilities.HideUserDialog();
                       },
                       onError: () =>
                       {
                           refreshlist(App.Instance.AppDatabase?.oCallsConfig.lstactivityRecord, App.Instance.AppDatabase?.CallLogConfigStore, true);
                           Utilities.ShowMessage(AppStrings.UnknownError);
                           Utilities.HideUserDialog();
                       },
                       always: () =>
                       {
                           // Runs whatever the outcome, so the dialog is dismissed and listeners
                           // are told the fetch ended even after an error.
                           Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                           {
                               Utilities.HideUserDialog();
                               MessagingCenter.Send(App.Instance.Hub, Constants.FetchOutboundCallsCompleted);
                           });
                       },
                       onSuccess: async (result) =>
                       {
                           if (result.error?.Code == Constants.APICODESUCCESS)
                           {
                               RecentActivity olocalRecentActivity = App.Instance.AppDatabase?.oCallsConfig;

                               List<activityRecord> lstactivityRecord = olocalRecentActivity.lstactivityRecord;
                               string CallLogConfigStore = App.Instance.AppDatabase?.CallLogConfigStore;
                               // The dialog is hidden and completion announced only after the call
                               // log has been rebuilt from the server result.
                               bool suceess = await RefreshCallLogData(result);
                               Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                               {
                                   Utilities.HideUserDialog();
                                   MessagingCenter.Send(App.Instance.Hub, Constants.FetchOutboundCallsCompleted);
                               });
                           }
                           else if (result.error?.Code == Constants.Sessionexpired)
                           {
                               // An expired session still redraws from local data, shows the
                               // server's message and then asks the app to log out.
                               refreshlist(App.Instance.AppDatabase?.oCallsConfig.lstactivityRecord, App.Instance.AppDatabase?.CallLogConfigStore, true);
                               Utilities.ShowMessage(result.error.Msg);
                               Application.Current.SendAction(Core.Constants.AppActions.Logout);
                           }
                           else
                           {
                               // Any other server code keeps the cached list, shows the server's
                               // message and still signals completion.
                               refreshlist(App.Instance.AppDatabase?.oCallsConfig.lstactivityRecord, App.Instance.AppDatabase?.CallLogConfigStore, true);
                               Utilities.ShowMessage(result.error.Msg);
                               Utilities.HideUserDialog();
                               MessagingCenter.Send(App.Instance.Hub, Constants.FetchOutboundCallsCompleted);
                           }
                       });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }



        #region Commands
        /// <summary>
        /// Opens the call history page for selectedItem, handing it the current filter flags and
        /// activity so that page shows the same view. It always returns false.
        /// </summary>
        private bool TestHandleFunc()
        {
            Logger.Trace("");
            try
            {
                // Works only while the shared history page has no Parent, that is, while it is not
                // attached to a navigation stack; a repeat tap while it is shown does nothing.
                if (App.Instance.oCallsHistoryPage.Parent == null)
                {
                    var callsHistoryPageViewModel = App.Instance.oCallsHistoryPage.callsHistoryPageViewModel;
                    // Only non-outbound calls show the block controls.
                    callsHistoryPageViewModel.IsBlockGridVisible = selectedItem.dir == "OUTBOUND" ? false : true;
                    callsHistoryPageViewModel.oactivityRecord = selectedItem;
                    callsHistoryPageViewModel.oRecentActivity = oRecentActivity;
                    callsHistoryPageViewModel.ShowMissedOnly = ShowMissedOnly;
                    callsHistoryPageViewModel.ShowOutgoingOnly = ShowOutgoingOnly;
                    callsHistoryPageViewModel.ShowVoicemailOnly = ShowVoicemailOnly;
                    callsHistoryPageViewModel.ShowBlockedOnly = ShowBlockedOnly;
                    callsHistoryPageViewModel.ShowAllOnly = ShowAllOnly;
                    callsHistoryPageViewModel.CallType = CallType;
                    callsHistoryPageViewModel.CallDirection = CallDirection;
                    // With no caller ID name, the raw ani number is used as the display name.
                    callsHistoryPageViewModel.CallerIdName = !string.IsNullOrEmpty(selectedItem.callerIdName) ? selectedItem.callerIdName : selectedItem.ani;
                    callsHistoryPageViewModel.CallerIDEditable = selectedItem.CallerIDEditable;
                    callsHistoryPageViewModel.OutBoundAni = selectedItem.ani;
                    // Raised by hand because OtherParty depends on values set directly just above.
                    callsHistoryPageViewModel.OnPropertyChanged("OtherParty");
                    Utilities.ShowUserDialog(AppStrings.Loading);
                    // The list row's star weight grows as fewer panels show: 100 with both caller
                    // ID and voice player visible, 116 with caller ID only, 136 with neither.
                    callsHistoryPageViewModel.LstRowDefinition = callsHistoryPageViewModel.IsCallerIDVisible && callsHistoryPageViewModel.IsVoicePlayerVisible ? new GridLength(100, GridUnitType.Star) : callsHistoryPageViewModel.IsCallerIDVisible ? new GridLength(116, GridUnitType.Star) : new GridLength(136, GridUnitType.Star);

                    // Not awaited, so RefreshData(true) starts as soon as the push is requested.
                    Navigation.PushAsync(App.Instance.oCallsHistoryPage, AppConstants.IsAnimated);
                    callsHistoryPageViewModel.RefreshData(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return false;
        }

        /// <summary>
        /// async void adapter so the Command&lt;activityRecord&gt; bound to delete can await
        /// Delete.
        /// </summary>
        async void OnDeleteItem(activityRecord x)
        {
            await Delete(x);
        }
        #endregion Commands

        #region Swith Tab

        /// <summary>
        /// Recolours the tab titles in the selection and empties the current lists so the newly
        /// chosen tab starts from nothing.
        /// </summary>
        async void OnOptionSelectionChanged(object obj)
        {
            try
            {
                Logger.Trace("");
                // obj must be an ObservableCollection<object>; any other argument makes the cast
                // throw, and the exception is logged.
                var x = ((System.Collections.ObjectModel.ObservableCollection<object>)obj);
                foreach (var item in x)
                {
                    // Each CarouselButtonItemTitle in the collection gets the primary colour.
                    if (item is CalbeVio.Components.CarouselButton.CarouselButtonItemTitle)
                        ((CalbeVio.Components.CarouselButton.CarouselButtonItemTitle)item).TitleTextColor = Color.FromHex(Constants.ColorPrimary);
                    else
                        ((CalbeVio.Components.CarouselButton.CarouselButtonItemTitle)item).TitleTextColor = Color.FromHex(Constants.ColorPrimary_Alpha_70);
                }
                // The list and view are cleared on the main thread because they are bound to the
                // UI.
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
        /// Closes the one open swipe row in the tab that matches the active filter and returns true
        /// if it did, so the caller can tell that a row was shut.
        /// </summary>
        public bool AmendSwipe()
        {
            bool amended = false;
            try
            {
                Logger.Trace("");
                // Flags are tested in the order all, outgoing, missed, voicemail, blocked, and
                // only the first one set is handled.
                if (showAllOnly)
                {
                    // Acts only when exactly one swipe view is tracked; with none or several,
                    // nothing is closed.
                    if (App.Instance.oCallsPage.allCallsView.swipeViews.Count == 1)
                    {
                        // The row is closed before it is dropped from the tracking list, so no
                        // reference to an open row remains.
                        App.Instance.oCallsPage.allCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.allCallsView.swipeViews.Remove(App.Instance.oCallsPage.allCallsView.swipeViews[0]);
                        amended = true;
                    }
                }
                else if (showOutgoingOnly)
                {
                    if (App.Instance.oCallsPage.outCallsView.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsPage.outCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.outCallsView.swipeViews.Remove(App.Instance.oCallsPage.outCallsView.swipeViews[0]);
                        amended = true;
                    }
                }
                else if (ShowMissedOnly)
                {
                    if (App.Instance.oCallsPage.missedCallsView.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsPage.missedCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.missedCallsView.swipeViews.Remove(App.Instance.oCallsPage.missedCallsView.swipeViews[0]);
                        amended = true;
                    }
                }
                else if (showVoicemailOnly)
                {
                    if (App.Instance.oCallsPage.voiceCallsView.swipeViews.Count == 1)
                    {
                        App.Instance.oCallsPage.voiceCallsView.swipeViews[0].Close();
                        App.Instance.oCallsPage.voiceCallsView.swipeViews.Remove(App.Instance.oCallsPage.voiceCallsView.swipeViews[0]);
                        amended = true;
                    }
                }
                else if (showBlockedOnly && App.Instance.oCallsPage.blockedCallsView.swipeViews.Count == 1)
                {
                    App.Instance.oCallsPage.blockedCallsView.swipeViews[0].Close();
                    App.Instance.oCallsPage.blockedCallsView.swipeViews.Remove(App.Instance.oCallsPage.blockedCallsView.swipeViews[0]);
                    amended = true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return amended;
        }

        #endregion
        //When Service calls this based on time interval check if  Initialized
        #region RefreshContacts
        public async Task RefreshContactsData([CallerMemberName] string CallerName = "")
        {
            try
            {
                // Returns early when the app is both sleeping and initialized; the finally block
                // still runs, so IsBusy is cleared and the dialog rule still applies.
                if (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized)
                {
                    Logger.Warn("Shouldn't get here!");
                    return;
                }
                // CallerMemberName fills CallerName with the calling member, so the log shows who
                // asked for the refresh.
                Logger.Debug("CallerName: " + CallerName);
                int trys = 0;
                // Waits for a running device contact fetch, at most 150 checks of 200 ms, about 30
                // seconds, then goes on even if it is still running.
                while (DeviceContacts.Retrieving && trys++ < 150)
                {
                    await Task.Delay(200);
                    // trys is 1, 6, 11, … here, so "Waiting..." is logged once per five checks,
                    // about once a second.
                    if ((trys % 5) == 1)
                        Logger.Debug("Waiting...");
                }
                IsBusy = true;
                // The copy into ItemsGrouped is queued on the main thread, not awaited, so the
                // method reaches its finally block without waiting for it.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        ItemsGrouped.Clear();
                        foreach (var item in DeviceContacts.oContactListGrouped)
                        {
                            ItemsGrouped.Add(item);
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
                // The loading dialog is dismissed only on the contacts page and only once device
                // contacts have been retrieved.
                if (AppConstants.InContactsPage)
                {
                    if (DeviceContacts.Retrieved)
                    {
                        Utilities.HideUserDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a contacts reload by sending the RefreshContacts command, as a string, to
        /// listeners of AppStates over MessagingCenter.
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
            // Yield makes the returned Task finish asynchronously even though the send above is
            // synchronous.
            await Task.Yield();
        }


        #endregion

        #region Delete and Clear
        /// <summary>
        /// Fetches recent activity, asks the server to clear and sync the returned records in
        /// batches of 100, then wipes the local call database and empties the list. The request is
        /// not awaited, so the finally block runs right away, and the success path hides its own
        /// dialog.
        /// </summary>
        public async Task Clear()
        {
            Logger.Trace("");
            try
            {
                ApiService.Instance.ActivityRecent(DateTime.Now, DateTime.Now.AddDays(1),// We need some time frame.
                 onNoInternet: () =>
                 {
                     Utilities.ShowMessage(AppStrings.NoInternet);
                 },
                 onError: () =>
                 {
                     Utilities.ShowMessage(AppStrings.UnknownError);

                 },
                 always: () =>
                 {
                 },
                 onSuccess: async (result) =>
                 {
                     if (result.error?.Code == Constants.APICODESUCCESS)
                     {
                         // The batching, database wipe and list updates run on the main thread
                         // because they end in UI changes.
                         Application.Current.Dispatcher.BeginInvokeOnMainThread(async () =>
                         {
                             try
                             {
                                 Utilities.ShowUserDialog(AppStrings.Loading);
                                 var oRecentActivity = new RecentActivity();
                                 try
                                 {
                                     // Consumes result.activityRecords 100 at a time. For example,
                                     // 250 records give batches of 100, 100 and 50, so three
                                     // ClearActivity requests, each with a comma-separated list of
                                     // recordIds.
                                     while (result.activityRecords != null && result.activityRecords.Count > 0)
                                     {
                                         var recordlstIds = string.Empty;
                                         var lstRecords = result.activityRecords.Take(100);
                                         Logger.Debug($"result.activityRecords Count Totoal {result.activityRecords.Count} ");
                                         oRecentActivity.activityRecords = lstRecords.ToList();
                                         recordlstIds = string.Join(",", oRecentActivity.activityRecords.Select(x => x.recordId).ToList());
                                         // Removing by recordId shrinks the list by at least the
                                         // batch just taken, so the loop always ends.
                                         result.activityRecords.RemoveAll(x => oRecentActivity.activityRecords.Select(x => x.recordId).ToList().Contains(x.recordId));
                                         Logger.Debug($"result.activityRecords Count Totoal {result.activityRecords.Count} All Records stored in the List = True");
                                         try
                                         {
                                             if (recordlstIds?.Length > 0)
                                             {
                                                 // Each request is started without waiting for a
                                                 // reply, so a failure only shows a message and the
                                                 // next batch goes ahead.
                                                 ApiService.Instance.ClearActivity(recordlstIds,
                                                     onError: (statusCode, resultString) =>
                                                     {
                                                         Utilities.ShowMessage(AppStrings.UnknownError);
                                                     },
                                                     onSuccess: (resultModal) =>
                                                     {
                                                         Logger.Debug($"result.extra.errors==null (recordlstIds)");
                                                     });
                                             }
                                         }
                                         catch (Exception ex)
                                         {
                                             Logger.Error(ex);
                                         }
                                     }
                                 }
                                 catch (Exception ex)
                                 {
                                     Logger.Error(ex);
                                 }
                                 #region Calllog_delete
                                 try
                                 {
                                     // Same 100-record batching over activityRecentData, this time
                                     // sent through SyncActivity.
                                     while (result.activityRecentData != null && result.activityRecentData.Count > 0)
                                     {
                                         var oactivityRecord = result.activityRecentData.Take(100).ToList();
                                         // The same RecentActivity object is reused; each batch
                                         // replaces its activityRecords list.
                                         oRecentActivity.activityRecords = oactivityRecord;
                                         result.activityRecentData.RemoveAll(x => oRecentActivity.activityRecords.Select(x => x.recordId).ToList().Contains(x.recordId));
                                         try
                                         {
                                             ApiService.Instance.SyncActivity(oRecentActivity,
                                                 onNoInternet: () => { },
                                                 onError: (resultError) => { },
                                                 onSuccess: (result) =>
                                                 {
                                                     if (result.error?.Code == Constants.APICODESUCCESS)
                                                     {
                                                         if (result.extra?.errors == null)
                                                         {
                                                             Logger.Debug($"result.extra.errors==null ");
                                                         }
                                                         else
                                                         {
                                                             // Records the server rejects are removed from the
                                                             // outgoing batch by recordId and logged with the
                                                             // server's message and device name.
                                                             result.extra.errors.ForEach(value =>
                                                             {
                                                                 oRecentActivity.activityRecords.RemoveAll(x => x.recordId == value.recordId);
                                                                 Logger.Debug($"Record Content removed["
                                                                     + $" recordId:{value.recordId} message:{value.message},"
                                                                     + $" deviceName:{value.deviceName}"
                                                                     + $" {result.extra?.errors == null}]");
                                                             });
                                                         }
                                                     }
                                                 });

                                         }
                                         catch (Exception ex)
                                         {
                                             Logger.Error(ex);
                                         }
                                     }
                                 }
                                 catch (Exception ex)
                                 {
                                     Logger.Error(ex);
                                 }
                                 #endregion Calllog_delete
                                 try
                                 {
                                     // The local wipe runs right after the requests are started,
                                     // without waiting for their replies.
                                     await App.Instance.AppDatabase?.DeleteAllItemsAsync();
                                     await App.Instance.AppDatabase?.ClearAll();
                                 }
                                 catch (Exception ex)
                                 {
                                     Logger.Error(ex);
                                 }
                                 LstCalls.Clear();
                                 // The empty-list text is chosen from the outgoing and blocked
                                 // flags.
                                 if (showOutgoingOnly)
                                 {
                                     if (ShowBlockedOnly)
                                     {
                                         View.LblEmptyText = AppStrings.CallListEmpty;
                                     }
                                     else
                                     {
                                         View.LblEmptyText = AppStrings.BlockedcallsEmpty;
                                     }
                                 }
                                 else
                                 {
                                     View.LblEmptyText = AppStrings.CallListEmpty;
                                 }
                             }
                             catch (Exception ex)
                             {
                                 Logger.Error(ex);
                             }
                             Utilities.HideUserDialog();
                         });
                     }
                     else if (result.error?.Code == Constants.Sessionexpired)
                     {
                         Utilities.ShowMessage(result.error.Msg);
                         // On an expired session, the server message is shown and logout is
                         // requested.
                         Application.Current.SendAction(Core.Constants.AppActions.Logout);
                     }
                     else
                     {
                         Utilities.ShowMessage(result.error.Msg);
                     }
                 });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Runs as soon as the request has been issued, on the main thread, so a dialog
                // left open is always dismissed.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    Utilities.HideUserDialog();
                });
            }
        }
        #endregion Delete and Clear

        #region DB

        /// <summary>
        /// When Equal is false, rebuilds LstAllCalls from the database and live calls. Either way,
        /// it then fills LstCalls and oRecentActivity with the subset for the active filter. The
        /// whole body runs on the main thread because these lists feed the UI.
        /// </summary>
        public async Task DbList(bool Equal)
        {
            await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
            {
                try
                {
                    List<activityRecord> AlllstCalls = new List<activityRecord>();
                    // With Equal true, the existing merged list is reused and only the filtering
                    // below runs.
                    List<activityRecord> DonelstCalls = LstAllCalls.ToList();
                    RecentActivity call = App.Instance.AppDatabase?.oCallsConfig;
                    List<activityRecord> lstactivityRecord = call.lstactivityRecord;
                    if (!Equal)
                    {
                        LstAllCalls.Clear();
                        // Live outbound calls still in progress are shown ahead of stored history,
                        // mixed in by masterId.
                        var ActiveCalls = App.Instance.oCallsPage.sActiveCallList.Where(i => i.subType == "inprogress" && i.dir == "OUTBOUND")?.ToList();
                        AlllstCalls.AddRange(ActiveCalls);

                        // Inbound and outbound are limited separately, newest first by masterId,
                        // so the list holds up to InboundsRecordLimit plus OutboundsRecordLimit
                        // stored records. Inbound records with no ani are skipped.
                        AlllstCalls.AddRange(lstactivityRecord.Where(i => i.dir == "INBOUND" && !string.IsNullOrEmpty(i.ani)).OrderByDescending(i => i.masterId).Take(Constants.InboundsRecordLimit));
                        AlllstCalls.AddRange(lstactivityRecord.Where(i => i.dir == "OUTBOUND").OrderByDescending(i => i.masterId).Take(Constants.OutboundsRecordLimit));

                        // The merged list is sorted newest first, and every outbound record is
                        // made caller-ID editable before it goes into LstAllCalls.
                        DonelstCalls = AlllstCalls.OrderByDescending(i => i.masterId).ToList();
                        foreach (var item in DonelstCalls)
                        {
                            if (item.dir == "OUTBOUND")
                                item.CallerIDEditable = true;

                            LstAllCalls.Add(item);
                        }
                    }
                    // Only missed, voicemail, blocked and outgoing have a branch, checked in that
                    // order; with none of them set, only LstAllCalls changes here.
                    if (ShowMissedOnly)
                    {
                        LstCalls.Clear();
                        // Missed calls are inbound records with subType "missed"; voicemail uses
                        // "vm" and blocked "blk" below.
                        LstCalls = View.SerializeCopyTest(DonelstCalls.Where(i => i.dir == "INBOUND" && i.subType == "missed").OrderByDescending(i => i.masterId).ToList());
                        oRecentActivity.activityRecords.Clear();
                        oRecentActivity.activityRecords = DonelstCalls.Where(i => i.dir == "INBOUND" && i.subType == "missed").OrderByDescending(i => i.masterId).ToList();
                        // Handing the filtered list to the view makes it reload its rows.
                        View.ReloadAddItems = LstCalls;
                    }
                    else if (showVoicemailOnly)
                    {
                        LstCalls.Clear();
                        LstCalls = View.SerializeCopyTest(DonelstCalls.Where(i => i.dir == "INBOUND" && i.subType == "vm").OrderByDescending(i => i.masterId).ToList());
                        oRecentActivity.activityRecords.Clear();
                        oRecentActivity.activityRecords = DonelstCalls.Where(i => i.dir == "INBOUND" && i.subType == "vm").OrderByDescending(i => i.masterId).ToList();
                        View.ReloadAddItems = LstCalls;
                    }
                    else if (showBlockedOnly)
                    {
                        LstCalls.Clear();
                        LstCalls = View.SerializeCopyTest(DonelstCalls.Where(i => i.dir == "INBOUND" && i.subType == "blk").OrderByDescending(i => i.masterId).ToList());
                        oRecentActivity.activityRecords.Clear();
                        oRecentActivity.activityRecords = DonelstCalls.Where(i => i.dir == "INBOUND" && i.subType == "blk").OrderByDescending(i => i.masterId).ToList();
                        View.ReloadAddItems = LstCalls;
                    }
                    else if (showOutgoingOnly)
                    {
                        LstCalls.Clear();
                        // Outgoing calls match when the public number, stripped to digits, '+',
                        // '#' and ',', equals the active public number. For example, "+1 (234)
                        // 567" becomes "+1234567".
                        LstCalls = View.SerializeCopyTest(DonelstCalls.Where(i => new String(i.publicNumber.Where(c => Char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray()) == App.Instance.AppStates.ActivePublicNumber && i.dir == "OUTBOUND")?.OrderByDescending(i => i.masterId)?.ToList());
                        oRecentActivity.activityRecords.Clear();
                        oRecentActivity.activityRecords = DonelstCalls.Where(i => new String(i.publicNumber.Where(c => Char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray()) == App.Instance.AppStates.ActivePublicNumber && i.dir == "OUTBOUND")?.OrderByDescending(i => i.masterId)?.ToList();
                        View.ReloadAddItems = LstCalls;
                    }

                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            });
        }
        #endregion


        #endregion
    }
}
