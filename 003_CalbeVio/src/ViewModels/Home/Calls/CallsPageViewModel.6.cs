/*
 * Rebuilds the call list for the calls page from LstAllCalls. Records are first narrowed to the
 * active public number, then to whichever tab flag is set first (missed, voicemail, outgoing,
 * inbound with caller number, blocked). Each result is cut to the last PageLength entries in
 * reverse order, stored in that tab's collection and empty flag, and given a status icon before
 * being published as LstCalls. RefreshDbList forces a rebuild that would otherwise be skipped, and
 * it is cleared when the method exits.
 */
using MvvmHelpers;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views.Home.Calls;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Home.Calls
{
    public partial class CallsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// When Equal is true and LstCalls already has items, the method returns without
        /// rebuilding.
        /// </summary>
        public void RefreshCalls(bool Equal = false)
        {
            CallsPageViewModel.Logger.Trace("");
            CallsPageViewModel callsPageViewModel = this;
            try
            {
                // The rebuild is skipped in two cases: Equal is set and LstCalls is non-empty, or
                // oRecentActivity holds at least one activity record and RefreshDbList is false.
                // The finally block still runs on this return, so RefreshDbList is reset even when
                // nothing is rebuilt.
                if ((Equal && this.LstCalls.Count != 0) || ((callsPageViewModel.oRecentActivity == null || callsPageViewModel.oRecentActivity.activityRecords == null ? false : callsPageViewModel.oRecentActivity.activityRecords.Count<CalbeVio.Helper.BravetoAPI.activityRecord>() > 0) && !this.RefreshDbList))
                {
                    return;
                }
                List<CalbeVio.Helper.BravetoAPI.activityRecord> list = new List<CalbeVio.Helper.BravetoAPI.activityRecord>();
                // Any value other than this literal is treated as a specific number to filter by.
                if (App.Instance.AppStates.ActivePublicNumber != "All Vumbers")
                {
                    string PublicNumber = App.Instance.AppStates.ActivePublicNumber;
                    // Each record's publicNumber is reduced to digits, '+', '#' and ',' and then
                    // compared exactly with the active number. For example, "(555) 010-2000"
                    // becomes "5550102000" and matches only that exact string. A null publicNumber
                    // makes the query throw, and the outer catch logs it.
                    list = (
                        from i in this.LstAllCalls
                        where (new string((
                            from c in i.publicNumber
                            where char.IsDigit(c) || c == '+' || c == '#' || c == ','
                            select c).ToArray<char>()) == PublicNumber)
                        select i).ToList<CalbeVio.Helper.BravetoAPI.activityRecord>();
                }
                else
                {
                    // ToList makes a new list, so the filtering below never changes LstAllCalls
                    // itself.
                    list = this.LstAllCalls.ToList<CalbeVio.Helper.BravetoAPI.activityRecord>();
                }
                // If no tab flag is set, list2 stays empty and LstCalls ends up as an empty
                // collection.
                List<CalbeVio.Helper.BravetoAPI.activityRecord> list2 = new List<CalbeVio.Helper.BravetoAPI.activityRecord>();
                // The flags are tested in this order and only the first true one is used, so each
                // call updates at most one tab's collection.
                if (this.showMissedOnly)
                {
                    // Reverse followed by Take keeps the last PageLength matches, last first. With
                    // matches r1..r5 and PageLength 3, the result is r5, r4, r3.
                    list2 = (
                        from i in ((IEnumerable<CalbeVio.Helper.BravetoAPI.activityRecord>)list).Where<CalbeVio.Helper.BravetoAPI.activityRecord>((CalbeVio.Helper.BravetoAPI.activityRecord i) =>
                        {
                            if (!(i.dir == "INBOUND"))
                            {
                                return false;
                            }
                            return i.subType == "missed";
                        })
                        select i).Reverse<CalbeVio.Helper.BravetoAPI.activityRecord>().Take<CalbeVio.Helper.BravetoAPI.activityRecord>(this.PageLength).ToList<CalbeVio.Helper.BravetoAPI.activityRecord>();
                    this.LstMissedCalls = new ObservableCollection<CalbeVio.Helper.BravetoAPI.activityRecord>(list2);
                    if (this.LstMissedCalls != null)
                    {
                        try
                        {
                            this.IsMissedEmpty = this.LstMissedCalls.Count == 0;
                        }
                        catch (Exception exception1)
                        {
                            Exception exception = exception1;
                            CallsPageViewModel.Logger.Error(exception);
                        }
                    }
                }
                else if (this.showVoicemailOnly)
                {
                    // Voicemail means inbound records with subType "vm"; they are trimmed the same
                    // way as missed calls.
                    list2 = (
                        from i in ((IEnumerable<CalbeVio.Helper.BravetoAPI.activityRecord>)list).Where<CalbeVio.Helper.BravetoAPI.activityRecord>((CalbeVio.Helper.BravetoAPI.activityRecord i) =>
                        {
                            if (!(i.dir == "INBOUND"))
                            {
                                return false;
                            }
                            return i.subType == "vm";
                        })
                        select i).Reverse<CalbeVio.Helper.BravetoAPI.activityRecord>().Take<CalbeVio.Helper.BravetoAPI.activityRecord>(this.PageLength).ToList<CalbeVio.Helper.BravetoAPI.activityRecord>();
                    this.LstVoiceCalls = new ObservableCollection<CalbeVio.Helper.BravetoAPI.activityRecord>(list2);
                    if (this.LstVoiceCalls != null)
                    {
                        try
                        {
                            this.IsVoiceEmpty = this.LstVoiceCalls.Count == 0;
                        }
                        catch (Exception exception3)
                        {
                            Exception exception2 = exception3;
                            CallsPageViewModel.Logger.Error(exception2);
                        }
                    }
                }
                else if (this.showOutgoingOnly)
                {
                    // Outgoing applies no subType test, so outbound records of every subType are
                    // kept, including in-progress ones.
                    list2 = (
                        from i in ((IEnumerable<CalbeVio.Helper.BravetoAPI.activityRecord>)list).Where<CalbeVio.Helper.BravetoAPI.activityRecord>((CalbeVio.Helper.BravetoAPI.activityRecord i) => i.dir == "OUTBOUND")
                        select i).Reverse<CalbeVio.Helper.BravetoAPI.activityRecord>().Take<CalbeVio.Helper.BravetoAPI.activityRecord>(this.PageLength).ToList<CalbeVio.Helper.BravetoAPI.activityRecord>();
                    this.LstOutCalls = new ObservableCollection<CalbeVio.Helper.BravetoAPI.activityRecord>(list2);
                    if (this.LstOutCalls != null)
                    {
                        try
                        {
                            this.IsOutEmpty = this.LstOutCalls.Count == 0;
                        }
                        catch (Exception exception5)
                        {
                            Exception exception4 = exception5;
                            CallsPageViewModel.Logger.Error(exception4);
                        }
                    }
                }
                else if (this.showAllOnly)
                {
                    // This branch keeps only inbound records whose ani is not blank, and it fills
                    // LstInCalls and IsAllEmpty.
                    list2 = (
                        from i in ((IEnumerable<CalbeVio.Helper.BravetoAPI.activityRecord>)list).Where<CalbeVio.Helper.BravetoAPI.activityRecord>((CalbeVio.Helper.BravetoAPI.activityRecord i) =>
                        {
                            if (!(i.dir == "INBOUND"))
                            {
                                return false;
                            }
                            return !string.IsNullOrWhiteSpace(i.ani);
                        })
                        select i).Reverse<CalbeVio.Helper.BravetoAPI.activityRecord>().Take<CalbeVio.Helper.BravetoAPI.activityRecord>(this.PageLength).ToList<CalbeVio.Helper.BravetoAPI.activityRecord>();
                    this.LstInCalls = new ObservableCollection<CalbeVio.Helper.BravetoAPI.activityRecord>(list2);
                    if (this.LstInCalls != null)
                    {
                        try
                        {
                            this.IsAllEmpty = this.LstInCalls.Count == 0;
                        }
                        catch (Exception exception7)
                        {
                            Exception exception6 = exception7;
                            CallsPageViewModel.Logger.Error(exception6);
                        }
                    }
                }
                else if (this.ShowBlockedOnly)
                {
                    // Blocked means inbound records with subType "blk".
                    list2 = (
                        from i in ((IEnumerable<CalbeVio.Helper.BravetoAPI.activityRecord>)list).Where<CalbeVio.Helper.BravetoAPI.activityRecord>((CalbeVio.Helper.BravetoAPI.activityRecord i) =>
                        {
                            if (!(i.dir == "INBOUND"))
                            {
                                return false;
                            }
                            return i.subType == "blk";
                        })
                        select i).Reverse<CalbeVio.Helper.BravetoAPI.activityRecord>().Take<CalbeVio.Helper.BravetoAPI.activityRecord>(this.PageLength).ToList<CalbeVio.Helper.BravetoAPI.activityRecord>();
                    this.LstBlockedCalls = new ObservableCollection<CalbeVio.Helper.BravetoAPI.activityRecord>(list2);
                    if (this.LstBlockedCalls != null)
                    {
                        try
                        {
                            this.IsBlockedEmpty = this.LstBlockedCalls.Count == 0;
                        }
                        catch (Exception exception9)
                        {
                            Exception exception8 = exception9;
                            CallsPageViewModel.Logger.Error(exception8);
                        }
                    }
                }
                // Assigning StatusImage in this loop compiles only because activityRecord is a
                // reference type. The icons are therefore set on the shared record objects and
                // also show up in LstAllCalls.
                if (list2 != null && list2.Count<CalbeVio.Helper.BravetoAPI.activityRecord>() > 0)
                {
                    foreach (CalbeVio.Helper.BravetoAPI.activityRecord activityRecord in list2)
                    {
                        // The order of these checks matters. Missed and in-progress inbound
                        // records are matched before the general inbound case. The "vm" and "blk"
                        // checks do not look at direction. A record that matches no branch keeps
                        // whatever StatusImage it had before.
                        if (activityRecord.dir == "INBOUND" && activityRecord.subType == "missed")
                        {
                            activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_missed.svg";
                        }
                        else if (activityRecord.dir == "INBOUND" && activityRecord.subType == "inprogress")
                        {
                            // An in-progress inbound call gets an empty image rather than the
                            // generic inbound icon below.
                            activityRecord.StatusImage = "";
                        }
                        else if (activityRecord.subType == "vm")
                        {
                            activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_phone.svg";
                        }
                        else if (activityRecord.subType == "blk")
                        {
                            activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_blocked.svg";
                        }
                        else if (activityRecord.dir == "INBOUND")
                        {
                            activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_in.svg";
                        }
                        else if (activityRecord.dir == "OUTBOUND" && activityRecord.subType == "inprogress")
                        {
                            // Both outbound branches set the same icon, so in-progress and
                            // finished outgoing calls look the same.
                            activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                        }
                        else if (activityRecord.dir == "OUTBOUND")
                        {
                            activityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                        }
                    }
                }
                // LstCalls is replaced with a new collection instead of being edited in place.
                this.LstCalls = new ObservableCollection<CalbeVio.Helper.BravetoAPI.activityRecord>(list2);
            }
            catch (Exception exception10)
            {
                // Any exception is logged and swallowed. Collections and flags assigned before the
                // failure keep their new values, and LstCalls keeps its previous one.
                CallsPageViewModel.Logger.Error(exception10);
            }
            finally
            {
                // RefreshDbList is cleared on every exit, including the early return and failures,
                // so one forced refresh applies to a single call only.
                this.RefreshDbList = false;
            }
        }
    }
}
