/*
 * Refreshes the Calls page from the server, one tab filter at a time. loadData first checks the
 * page, network and app state, then sends any offline-queued call deletions to the server. It
 * fetches one page of activity, compares that page's ids with the bound tab list, and stops early
 * when nothing changed. Otherwise it sets icons and display fields, saves matching records
 * locally, passes server and local subsets to ItemDelete, rebuilds lists through DbList and fills
 * any tab collection that is still empty. IsBusy, RefreshDbList, the per-tab change flags, the
 * oActivityRecords buffers and the Lst collections carry state between calls.
 */
using MvvmHelpers;
using MvvmHelpers.Commands;
using NLog;
using Plugin.ContactService.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Home.Calls
{
    public partial class CallsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// CallerName is used only in trace messages. ShowLoader true shows the loading dialog when
        /// the Calls tab is current. ShowLoader false marks a background refresh, which is skipped
        /// while another load has IsBusy set.
        /// </summary>
        async Task loadData(string CallerName, bool ShowLoader = true)
        {
            Logger.Trace($"");
            // Loads only when the Calls page is on top of the calls navigation stack, unless
            // IsActivityChanged forces a refresh. A null anywhere in the navigation chain makes
            // the type test false, so the method returns.
            if (!(App.Instance?.oCallsNavPage?.Navigation?.NavigationStack?.LastOrDefault() is CalbeVio.Views.Home.Calls.CallsPage) && !IsActivityChanged)
            {
                return;
            }
            else if (!Utilities.NetworkConnected())
            {
                // This return and the state-check returns below happen before the main try, so its
                // finally does not run and IsBusy and IsActivityChanged keep their values.
                Utilities.ToastMessage(AppStrings.NetworkNotConected);
                return;
            }
            else
            {
                try
                {
                    // Stops when the app is neither initialized nor initializing, or when it is
                    // sleeping after initialization.
                    if ((!App.Instance.AppStates.Initialized && !App.Instance.AppStates.Initializing) || (App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized))
                    {
                        Logger.Warn($"Shouldn't get here!");
                        return;
                    }

                    // Only background calls back off while a load is running; a call with
                    // ShowLoader true goes on even when IsBusy is already set.
                    if (IsBusy && ShowLoader == false)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // A failure in these state checks is logged, and loading continues.
                    Logger.Error(ex);
                }

                Logger.Trace($"CallerName: {CallerName}");
            }
            try
            {
                // IsBusy is set before the first await, so a background call that arrives during
                // any awaited step below sees the load in progress and returns.
                IsBusy = true;
                // Deletions queued while offline are sent to the server and removed from the local
                // queue, one item at a time, in queue order. If a server call throws, the outer
                // catch ends the load, and the items not yet processed stay queued for the next
                // load.
                tempmasterId = new List<OfflineThreadItem>(await App.Instance.AppDatabase?.GetOfflineItemsAsync());
                if (tempmasterId != null && tempmasterId.Count() > 0)
                {
                    foreach (var item in tempmasterId)
                    {
                        await App.Instance.BravetoAPI.DeleteCalls($"{item.masterId}");
                        await App.Instance.AppDatabase?.DeleteOfflineItemAsync(item.masterId);
                    }
                }
                // The loading dialog appears only for foreground loads while the dashboard's
                // current page title is "Calls". The call is posted to the main thread and not
                // awaited, so loading continues at once.
                if (ShowLoader && App.Instance.oHomeDashBoard.CurrentPage.Title == "Calls")
                {
                    Device.InvokeOnMainThreadAsync(() =>
                    {
                        try
                        {
                            Utilities.ShowUserDialog(AppStrings.Loading);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                        }
                    });
                }
                // The first true flag wins, in the order all, missed, out, voice; when none of
                // those is set the type is "blk". For example, with showAllOnly and showMissedOnly
                // both true the type is "all".
                string tempCallType =
                    showAllOnly ? "all" :
                    showMissedOnly ? "missed" :
                    showOutgoingOnly ? "out" :
                    showVoicemailOnly ? "voice" :
                    "blk";

                // Requests one page from the server using the view model's current number, date
                // range, paging, caller, direction, sort and first-row settings.
                oRecentActivity = await App.Instance.BravetoAPI.GetActivity(
                App.Instance.AppStates.ActivePublicNumber,
                StartDate,
                EndDate,
                PageIndex,
                PageLength,
                ANI,
                !string.IsNullOrEmpty(tempCallType) ? tempCallType : CallType,
                CallDirection,
                SortField,
                SortOrder,
                FirstRow);

                // A null response skips all processing; the finally block still clears IsBusy and
                // handles the dialog.
                if (oRecentActivity != null)
                {
                    // Takes a snapshot of the stored calls so the loop below can tell which server
                    // records are already in the local database.
                    var localRecentCalls = await App.Instance.AppDatabase?.GetItemsAsync();
                    LstAllCalls = new ObservableCollection<activityRecord>(localRecentCalls);
                    IsActivityChanged = ActivityRefresh();

                    // Change check for the All tab, which lists inbound calls that have a caller
                    // number. It compares the server page's ids with the ids in LstInCalls. The
                    // set difference is taken from the longer list, or from the server list when
                    // the counts are equal.
                    if (showAllOnly && tempCallType == "all")
                    {
                        isInFirstTimeLoading = false;
                        var filterLstCalls = oRecentActivity.activityRecords.Where(i => i.dir == "INBOUND").Where(i => !string.IsNullOrEmpty(i.ani)).Select(i => i.masterId).ToList();
                        // Example: bound ids [1,2,3] and server ids [2,3] give removeitem [1], so
                        // the tab refreshes. Bound ids [1,2] and server ids [1,3] have equal
                        // counts, so the server list is used and removeitem is [3]; this also
                        // refreshes.
                        var IncallList = LstInCalls.Select(i => i.masterId).ToList();
                        var removeitem = new List<int>();
                        // While any displayed inbound call is in progress, the comparison is
                        // skipped and a refresh is always forced, so the live call's status gets
                        // updated.
                        if (!LstInCalls.Any(i => i.subType == "inprogress"))
                        {
                            if (IncallList.Count > filterLstCalls.Count)
                            {
                                removeitem = IncallList.Except(filterLstCalls).ToList();
                            }
                            else
                            {
                                removeitem = filterLstCalls.Except(IncallList).ToList();
                            }

                            // Returns early only when both id sets match, neither is empty and no
                            // change flag is pending. Two empty lists therefore always lead to a
                            // refresh. The finally block still runs on this return.
                            if (removeitem.Count == 0
                                && IncallList.Count != 0
                                && filterLstCalls.Count != 0
                                && IncallList.Count == filterLstCalls.Count
                                && isInActivityChanged == false)
                            {
                                return;
                            }
                            else
                            {
                                // A pending change flag forces RefreshDbList on; otherwise its
                                // current value stays. The buffer is replaced with a new empty
                                // list so the loop below fills it with this page only, and the
                                // flag is cleared so the next unchanged page can return early.
                                RefreshDbList = isInActivityChanged ? isInActivityChanged : RefreshDbList;
                                oActivityRecordsIn = new List<activityRecord>();
                                isInActivityChanged = false;
                            }
                        }
                        else
                        {
                            // Refreshes while a call is in progress without clearing
                            // isInActivityChanged, so a pending change still counts on the next
                            // load.
                            RefreshDbList = true;
                            oActivityRecordsIn = new List<activityRecord>();
                        }

                    }
                    else if (showOutgoingOnly && tempCallType == "out")
                    {
                        // Same change check for the Outgoing tab, over every OUTBOUND record, with
                        // no check on the caller number.
                        isOutFirstTimeLoading = false;
                        var filterLstCalls = oRecentActivity.activityRecords.Where(i => i.dir == "OUTBOUND").Select(i => i.masterId).ToList();
                        var Outlist = LstOutCalls.Select(i => i.masterId).ToList();
                        var removeitem = new List<int>();
                        if (Outlist.Count > filterLstCalls.Count)
                        {
                            removeitem = Outlist.Except(filterLstCalls).ToList();
                        }
                        else
                        {
                            removeitem = filterLstCalls.Except(Outlist).ToList();
                        }

                        if (removeitem.Count == 0
                            && Outlist.Count != 0
                            && filterLstCalls.Count != 0
                            && Outlist.Count == filterLstCalls.Count
                            && isOutActivityChanged == false)
                        {
                            return;
                        }
                        else
                        {
                            RefreshDbList = isOutActivityChanged ? isOutActivityChanged : RefreshDbList;
                            oActivityRecordsOut = new List<activityRecord>();
                            isOutActivityChanged = false;
                        }
                    }
                    else if (showMissedOnly && tempCallType == "missed")
                    {
                        isMissedFirstTimeLoading = false;
                        // Same change check for the Missed tab, over inbound records whose subType
                        // is "missed".
                        var filterLstCalls = oRecentActivity.activityRecords.Where(i => i.dir == "INBOUND").Where(i => i.subType == "missed").Select(i => i.masterId).ToList();
                        var Misslist = LstMissedCalls.Select(i => i.masterId).ToList();
                        var removeitem = new List<int>();
                        if (Misslist.Count > filterLstCalls.Count)
                        {
                            removeitem = Misslist.Except(filterLstCalls).ToList();
                        }
                        else
                        {
                            removeitem = filterLstCalls.Except(Misslist).ToList();
                        }

                        if (removeitem.Count == 0
                            && Misslist.Count != 0
                            && filterLstCalls.Count != 0
                            && Misslist.Count == filterLstCalls.Count
                            && isMissedActivityChanged == false)
                        {
                            return;
                        }
                        else
                        {
                            RefreshDbList = isMissedActivityChanged ? isMissedActivityChanged : RefreshDbList;
                            oActivityRecordsMissed = new List<activityRecord>();
                            isMissedActivityChanged = false;
                        }
                    }
                    else if (showVoicemailOnly && tempCallType == "voice")
                    {
                        isVoiceFirstTimeLoading = false;
                        // Same change check for the Voicemail tab, over inbound records whose
                        // subType is "vm".
                        var filterLstCalls = oRecentActivity.activityRecords.Where(i => i.dir == "INBOUND").Where(i => i.subType == "vm").Select(i => i.masterId).ToList();
                        var Voicelist = LstVoiceCalls.Select(i => i.masterId).ToList();
                        var removeitem = new List<int>();
                        if (Voicelist.Count > filterLstCalls.Count)
                        {
                            removeitem = Voicelist.Except(filterLstCalls).ToList();
                        }
                        else
                        {
                            removeitem = filterLstCalls.Except(Voicelist).ToList();
                        }

                        if (removeitem.Count == 0
                            && Voicelist.Count != 0
                            && filterLstCalls.Count != 0
                            && Voicelist.Count == filterLstCalls.Count
                            && isVoiceActivityChanged == false)
                        {
                            return;
                        }
                        else
                        {
                            RefreshDbList = isVoiceActivityChanged ? isVoiceActivityChanged : RefreshDbList;
                            oActivityRecordsVoice = new List<activityRecord>();
                            isVoiceActivityChanged = false;
                        }
                    }
                    else if (showBlockedOnly && tempCallType == "blk")
                    {
                        isBlockedFirstTimeLoading = false;
                        // Same change check for the Blocked tab, over inbound records whose
                        // subType is "blk". This branch also needs showBlockedOnly, so reaching
                        // "blk" as the fallback type without that flag ends at the return below.
                        var filterLstCalls = oRecentActivity.activityRecords.Where(i => i.dir == "INBOUND").Where(i => i.subType == "blk").Select(i => i.masterId).ToList();
                        var Blockedlist = LstBlockedCalls.Select(i => i.masterId).ToList();
                        var removeitem = new List<int>();
                        if (Blockedlist.Count > filterLstCalls.Count)
                        {
                            removeitem = Blockedlist.Except(filterLstCalls).ToList();
                        }
                        else
                        {
                            removeitem = filterLstCalls.Except(Blockedlist).ToList();
                        }

                        if (removeitem.Count == 0
                            && Blockedlist.Count != 0
                            && filterLstCalls.Count != 0
                            && Blockedlist.Count == filterLstCalls.Count
                            && isBlockActivityChanged == false)
                        {
                            return;
                        }
                        else
                        {
                            RefreshDbList = isBlockActivityChanged ? isBlockActivityChanged : RefreshDbList;
                            oActivityRecordsBlocked = new List<activityRecord>();
                            isBlockActivityChanged = false;
                        }
                    }
                    else
                    {
                        // The call type and flags did not match any tab, so nothing is saved or
                        // rebuilt.
                        return;
                    }
                    Logger.Trace($"CallerName: Middle {CallerName}");

                    // Every server record gets its icons, but only records that match the current
                    // tab get display fields, go into the tab buffer and are saved locally.
                    foreach (var oActivityRecord in oRecentActivity.activityRecords)
                    {
                        // Checked against the snapshot taken before the loop. A record that is not
                        // yet stored sets RefreshDbList, and the flag is also passed to
                        // SaveItemAsync.
                        var IsInLocalDB = LstAllCalls.Any(i => i.masterId == oActivityRecord.masterId);

                        //Status Image
                        if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "missed") //missed call
                        {
                            // The first matching rule decides the icon. An inbound call in
                            // progress gets an empty image. Voicemail gets both a recording icon
                            // and a phone icon whatever its direction. Outbound calls get the
                            // outgoing icon whether or not they are in progress.
                            oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_missed.svg";
                        }
                        else if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "inprogress")
                        {
                            oActivityRecord.StatusImage = "";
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
                        else if (oActivityRecord.dir == "OUTBOUND" && oActivityRecord.subType == "inprogress")
                        {
                            oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                        }
                        else if (oActivityRecord.dir == "OUTBOUND")
                        {
                            oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                        }

                        //DisplayName and DisplayNumber
                        if (showMissedOnly)
                        {
                            if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "missed")
                            {
                                // Looks up the caller number among the device contacts. The
                                // display name falls back to the raw number when no contact is
                                // found or its name is blank. Inbound entries are marked as having
                                // an editable caller ID.
                                var (contact, phone) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                                oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(contact?.Name) ? oActivityRecord.ani : contact?.Name;
                                oActivityRecord.DisplayNumber = oActivityRecord.ani;
                                oActivityRecord.CallerIDEditable = true;
                                oActivityRecordsMissed?.Add(oActivityRecord);
                                if (IsInLocalDB == false)
                                    RefreshDbList = true;
                                await App.Instance.AppDatabase?.SaveItemAsync(oActivityRecord, IsInLocalDB);
                            }
                        }
                        else if (showVoicemailOnly)
                        {
                            if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "vm")
                            {
                                var (contact, phone) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                                oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(contact?.Name) ? oActivityRecord.ani : contact?.Name;
                                oActivityRecord.DisplayNumber = oActivityRecord.ani;
                                oActivityRecord.CallerIDEditable = true;
                                oActivityRecordsVoice?.Add(oActivityRecord);
                                if (IsInLocalDB == false)
                                    RefreshDbList = true;
                                await App.Instance.AppDatabase?.SaveItemAsync(oActivityRecord, IsInLocalDB);
                            }
                        }
                        else if (showOutgoingOnly)
                        {
                            if (oActivityRecord.dir == "OUTBOUND")
                            {
                                // For outbound calls the dialed number, destNumber, is used when
                                // present and ani otherwise, both for the contact lookup and for
                                // the displayed number. Outbound caller IDs are not editable.
                                var (contact, phone) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(!string.IsNullOrEmpty(oActivityRecord.destNumber) ? oActivityRecord.destNumber : oActivityRecord.ani);
                                oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(contact?.Name) ? !string.IsNullOrEmpty(oActivityRecord.destNumber) ? oActivityRecord.destNumber : oActivityRecord.ani : contact?.Name;
                                oActivityRecord.DisplayNumber = !string.IsNullOrEmpty(oActivityRecord.destNumber) ? oActivityRecord.destNumber : oActivityRecord.ani;
                                oActivityRecord.CallerIDEditable = false;
                                oActivityRecordsOut?.Add(oActivityRecord);
                                if (IsInLocalDB == false)
                                    RefreshDbList = true;
                                await App.Instance.AppDatabase?.SaveItemAsync(oActivityRecord, IsInLocalDB);
                            }
                        }
                        else if (showAllOnly)
                        {
                            // Uses the same inbound, caller-number test as the All change check,
                            // so the buffer matches the ids that were compared.
                            if (oActivityRecord.dir == "INBOUND" && !string.IsNullOrWhiteSpace(oActivityRecord.ani) && !string.IsNullOrEmpty(oActivityRecord.ani))
                            {
                                var (contact, phone) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                                oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(contact?.Name) ? oActivityRecord.ani : contact?.Name;
                                oActivityRecord.DisplayNumber = oActivityRecord.ani;
                                oActivityRecord.CallerIDEditable = true;
                                oActivityRecordsIn?.Add(oActivityRecord);
                                if (IsInLocalDB == false)
                                    RefreshDbList = true;
                                await App.Instance.AppDatabase?.SaveItemAsync(oActivityRecord, IsInLocalDB);
                            }
                        }
                        else if (showBlockedOnly)
                        {
                            if (oActivityRecord.dir == "INBOUND" && oActivityRecord.subType == "blk")
                            {
                                var (contact, phone) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(oActivityRecord.ani);
                                oActivityRecord.DisplayName = string.IsNullOrWhiteSpace(contact?.Name) ? oActivityRecord.ani : contact?.Name;
                                oActivityRecord.DisplayNumber = oActivityRecord.ani;
                                oActivityRecord.CallerIDEditable = true;
                                oActivityRecordsBlocked?.Add(oActivityRecord);
                                if (IsInLocalDB == false)
                                    RefreshDbList = true;
                                await App.Instance.AppDatabase?.SaveItemAsync(oActivityRecord, IsInLocalDB);
                            }
                        }
                    }                        

                    if (App.Instance.AppDatabase != null)
                    {
                        // Reloads the stored calls after the saves above, so the filtering and
                        // pruning below include records just inserted.
                        localRecentCalls = await App.Instance.AppDatabase?.GetItemsAsync();
                        LstAllCalls = new ObservableCollection<activityRecord>(localRecentCalls);
                    }

                    var _LstAllCalls = new List<activityRecord>();
                    var _LstCalls = new List<activityRecord>();

                    // When the active number equals this literal, every number is included.
                    // Otherwise each record's publicNumber is reduced to digits, '+', '#' and ','
                    // and must equal ActivePublicNumber exactly. For example, "+1 (202) 555-0100"
                    // becomes "+12025550100".
                    if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                    {
                        _LstAllCalls = LstAllCalls.ToList();
                        _LstCalls = oRecentActivity.activityRecords.ToList();
                    }
                    else
                    {
                        _LstAllCalls = LstAllCalls.Where(i => new string(i.publicNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray()) == App.Instance.AppStates.ActivePublicNumber).ToList();
                        _LstCalls = oRecentActivity.activityRecords.Where(i => new string(i.publicNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray()) == App.Instance.AppStates.ActivePublicNumber).ToList();
                    }

                    // Pruning runs only when stored calls exist for the active number. Each list
                    // holds the tab's matching records; most are reversed and then cut to
                    // PageLength. With PageLength 20 and 35 matches, this keeps the last 20 in
                    // reverse order.
                    if (_LstAllCalls != null && _LstAllCalls.Count() > 0)
                    {
                        List<activityRecord> delete = new List<activityRecord>();
                        List<activityRecord> keep = new List<activityRecord>();
                        //Delete Call
                        if (showAllOnly)
                        {
                            // For All, the server subset goes first as keep and the local subset
                            // second as delete, and showAllOnly is passed as a third argument.
                            keep = _LstCalls.Where(i => i.dir == "INBOUND" && !string.IsNullOrWhiteSpace(i.ani)).Reverse().Take(PageLength).ToList();
                            delete = _LstAllCalls.Where(i => i.dir == "INBOUND" && !string.IsNullOrWhiteSpace(i.ani)).Reverse().Take(PageLength).ToList();
                            await ItemDelete(keep, delete, showAllOnly);
                        }
                        else if (showOutgoingOnly)
                        {
                            // For Outgoing, the server subset is cut to PageLength without being
                            // reversed, and it is passed first.
                            delete = _LstCalls.Where(i => i.dir == "OUTBOUND").Take(PageLength).ToList();
                            keep = _LstAllCalls.Where(i => i.dir == "OUTBOUND").Reverse().Take(PageLength).ToList();
                            await ItemDelete(delete, keep);
                        }
                        else if (showMissedOnly)
                        {
                            delete = _LstCalls.Where(i => i.dir == "INBOUND" && i.subType == "missed").Reverse().Take(PageLength).ToList();
                            keep = _LstAllCalls.Where(i => i.dir == "INBOUND" && i.subType == "missed").Reverse().Take(PageLength).ToList();
                            await ItemDelete(delete, keep);
                        }
                        else if (showVoicemailOnly)
                        {
                            delete = _LstCalls.Where(i => i.dir == "INBOUND" && i.subType == "vm").Reverse().Take(PageLength).ToList();
                            keep = _LstAllCalls.Where(i => i.dir == "INBOUND" && i.subType == "vm").Reverse().Take(PageLength).ToList();
                            await ItemDelete(delete, keep);
                        }
                        else if (ShowBlockedOnly)
                        {
                            delete = _LstCalls.Where(i => i.dir == "INBOUND" && i.subType == "blk").Reverse().Take(PageLength).ToList();
                            keep = _LstAllCalls.Where(i => i.dir == "INBOUND" && i.subType == "blk").Reverse().Take(PageLength).ToList();
                            await ItemDelete(delete, keep);
                        }

                    }

                    // Reloads again so DbList works from the rows left after ItemDelete.
                    if (App.Instance.AppDatabase != null)
                    {
                        localRecentCalls = await App.Instance.AppDatabase?.GetItemsAsync();
                        LstAllCalls = new ObservableCollection<activityRecord>(localRecentCalls);                            
                    }                        

                    // Runs after both reloads, so the tab lists it builds come from the current
                    // database contents.
                    await DbList(false);

                    // Each tab collection that is still empty after DbList is filled from its
                    // buffer, and its empty flag is set to match. Collections that already have
                    // items are left as they are.
                    if (LstInCalls.Count == 0)
                    {
                        try
                        {
                            // A buffer that has never been created is null, and the
                            // ObservableCollection constructor then throws ArgumentNullException.
                            // This catch logs the error and leaves that collection as it was.
                            LstInCalls = new ObservableCollection<activityRecord>(oActivityRecordsIn);
                            if (LstInCalls.Count > 0)
                                IsAllEmpty = false;
                            else
                                IsAllEmpty = true;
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
                                IsOutEmpty = false;
                            else
                                IsOutEmpty = true;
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
                                IsMissedEmpty = false;
                            else
                                IsMissedEmpty = true;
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
                                IsVoiceEmpty = false;
                            else
                                IsVoiceEmpty = true;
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
                                IsBlockedEmpty = false;
                            else
                                IsBlockedEmpty = true;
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
                // Any failure in the offline sync, the API call, a database step or the pruning is
                // logged here and not rethrown, so callers never see an exception.
                Logger.Error(ex);
            }
            finally
            {
                // Runs on every exit after the main try starts, including the early unchanged
                // returns. It always releases IsBusy and clears IsActivityChanged.
                IsBusy = false;
                IsActivityChanged = false;
                // Hides the dialog after foreground loads, or after the first load while LoadNow
                // is still false. It does not hide it while the contacts page is active. Setting
                // LoadNow means later background loads leave the dialog alone, and the hide is
                // posted to the main thread without being awaited.
                if (ShowLoader || LoadNow == false)
                {
                    if (!AppConstants.InContactsPage)
                    {
                        LoadNow = true;
                        Device.InvokeOnMainThreadAsync(() =>
                        {
                            try
                            {
                                Utilities.HideUserDialog();
                            }
                            catch (Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        });
                    }
                }
            }
        }
    }
}
