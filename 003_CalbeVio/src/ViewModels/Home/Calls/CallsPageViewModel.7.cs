/*
 * Switches the calls page between its call-list tabs when a tab is chosen. It acts only while the
 * calls page is on top of the calls navigation stack, and it ignores a tap on the tab that is
 * already selected. Each tab index turns on exactly one list's Show and Visible flags, sets the
 * CallType and CallDirection strings, and raises RefreshDbList. The tab's data is reloaded only
 * when that tab is on its first load or its activity flag is set. In that case an empty list is
 * first filled from the local database for the active public number, and RefreshData is then
 * called with true if the list is still empty.
 */
using PhoneNumbers;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Base;
using CalbeVio.ViewModels.Menu;
using Xamarin.Essentials;
using Xamarin.Forms;
using TinyMessenger;

namespace CalbeVio.ViewModels.Home.Calls
{
    public partial class CallsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Because the method is async void, its caller cannot await it or see its exceptions, so
        /// every failure, including those from the awaited loads, is caught and logged at the end.
        /// </summary>
        private async void OnTabChanged(object obj)
        {
            try
            {
                // Any null link in the chain makes currPage null, so the type check below fails
                // and the method does nothing when the calls page is not the top page.
                var currPage = App.Instance?.oCallsNavPage?.Navigation?.NavigationStack?.LastOrDefault();
                if(currPage is Views.Home.Calls.CallsPage)
                {
                    // Runs before the repeated-tab check, so tapping the current tab again still
                    // passes through here and clears HasDelete.
                    AmendSwipe();
                    if (HasDelete)
                        HasDelete = false;

                    // The parameter is parsed from its string form, for example "3" becomes 3. A
                    // non-numeric value throws FormatException and a null parameter throws
                    // NullReferenceException, and both are caught and logged below.
                    var selectedIndex = Convert.ToInt32(obj.ToString());
                    // Tapping the tab that is already selected returns early, so it neither resets
                    // the flags nor reloads data.
                    if (SelectedTabIndex.Equals(selectedIndex))
                        return;

                    // The new index is stored before the lookup below. If that lookup throws,
                    // SelectedTabIndex keeps the new value even though no filter flags were
                    // changed.
                    SelectedTabIndex = selectedIndex;
                    // Indexing throws ArgumentOutOfRangeException when selectedIndex is outside
                    // RibbonOptions. The default branch can therefore only run for an index that
                    // RibbonOptions actually holds.
                    var selectedOptions = RibbonOptions[selectedIndex];
                    switch (selectedIndex)
                    {
                        // Index 0 is the "all" tab, and it is queried with the inbound direction.
                        case 0:
                            ShowMissedOnly = ShowVoicemailOnly = ShowOutgoingOnly = ShowBlockedOnly = false;
                            ShowAllOnly = true;
                            MissedVisible = ShowMissedOnly;
                            VoiceVisible = ShowVoicemailOnly;
                            OutVisible = ShowOutgoingOnly;
                            AllVisible = ShowAllOnly;
                            BlockedVisible = ShowBlockedOnly;
                            CallType = "all";
                            CallDirection = "inbound";
                            // RefreshDbList is raised before any load on every tab, including tabs
                            // that then return early without reloading.
                            RefreshDbList = true;
                            // Data is reloaded only on the tab's first load or after its activity
                            // flag was set. Otherwise the list already shown is kept.
                            if (isInFirstTimeLoading || isInActivityChanged)
                            {
                                if (LstInCalls != null && LstInCalls.Count > 0)
                                {
                                    IsAllEmpty = false;
                                    // ConfigureAwait(false) lets the rest of the method resume on
                                    // a thread-pool thread rather than the UI thread.
                                    await RefreshData().ConfigureAwait(false);
                                }
                                else
                                {
                                    IsAllEmpty = true;
                                    // The list was empty, so the local database is loaded for the
                                    // active public number first. The list count is then checked
                                    // again to choose which refresh to run.
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber);
                                    // If the database load filled the list, a normal refresh runs.
                                    // If the list is still empty, RefreshData(true) runs instead.
                                    if (LstInCalls != null && LstInCalls.Count > 0)
                                    {
                                        await RefreshData().ConfigureAwait(false);
                                    }
                                    else
                                        await RefreshData(true).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                // The method already ends after this switch, so returning here
                                // when busy only skips the debug line below.
                                if(IsBusy)
                                    return;
                            }
                            break;
                        // Index 1 is the outgoing tab, and it is the only tab that uses the
                        // "outbound" direction.
                        case 1:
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
                            if (isOutFirstTimeLoading || isOutActivityChanged)
                            {
                                if (LstOutCalls != null && LstOutCalls.Count > 0)
                                {
                                    IsOutEmpty = false;
                                    await RefreshData().ConfigureAwait(false);
                                }
                                else
                                {
                                    // Only the outgoing tab shows a loading dialog, and only while
                                    // FirstTimeOutLoading is set, before its database load starts.
                                    if (FirstTimeOutLoading)
                                        Utilities.ShowUserDialog(AppStrings.Loading);
                                    IsOutEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber);
                                    if (LstOutCalls != null && LstOutCalls.Count > 0)
                                        await RefreshData().ConfigureAwait(false);
                                    else
                                        await RefreshData(true).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                if (IsBusy)
                                    return;
                            }
                            break;
                        // Index 2 is the missed tab. It follows the same load sequence as the
                        // others, using LstMissedCalls and IsMissedEmpty.
                        case 2:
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
                            // The missed tab has its own first-load and activity flags, so each
                            // tab decides separately whether it needs a reload.
                            if (isMissedFirstTimeLoading || isMissedActivityChanged)
                            {
                                if (LstMissedCalls != null && LstMissedCalls.Count > 0)
                                {
                                    IsMissedEmpty = false;
                                    await RefreshData().ConfigureAwait(false);
                                }
                                else
                                {
                                    IsMissedEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber);
                                    if (LstMissedCalls != null && LstMissedCalls.Count > 0)
                                        await RefreshData().ConfigureAwait(false);
                                    else
                                        await RefreshData(true).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                if (IsBusy)
                                    return;
                            }
                            break;
                        // Index 3 is the voicemail tab, with CallType "vm". Its reload sequence
                        // uses LstVoiceCalls and IsVoiceEmpty.
                        case 3:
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
                            if (isVoiceFirstTimeLoading || isVoiceActivityChanged)
                            {
                                if (LstVoiceCalls != null && LstVoiceCalls.Count > 0)
                                {
                                    IsVoiceEmpty = false;
                                    await RefreshData().ConfigureAwait(false);
                                }
                                else
                                {
                                    IsVoiceEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber);
                                    if (LstVoiceCalls != null && LstVoiceCalls.Count > 0)
                                        await RefreshData().ConfigureAwait(false);
                                    else
                                        await RefreshData(true).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                if (IsBusy)
                                    return;
                            }
                            break;
                        // Index 4 is the blocked tab, with CallType "blk". Its reload sequence
                        // uses LstBlockedCalls and IsBlockedEmpty.
                        case 4:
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
                            // The blocked tab's activity flag is isBlockActivityChanged, which is
                            // named differently from the pattern the other tabs follow.
                            if (isBlockedFirstTimeLoading || isBlockActivityChanged)
                            {
                                if (LstBlockedCalls != null && LstBlockedCalls.Count > 0)
                                {
                                    IsBlockedEmpty = false;
                                    await RefreshData().ConfigureAwait(false);
                                }
                                else
                                {
                                    IsBlockedEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber);
                                    if (LstBlockedCalls != null && LstBlockedCalls.Count > 0)
                                        await RefreshData().ConfigureAwait(false);
                                    else
                                        await RefreshData(true).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                if (IsBusy)
                                    return;
                            }
                            break;
                        // Any other index gets the same settings and load steps as index 0, so an
                        // unexpected but valid index shows the all-calls list.
                        default:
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
                            // This check reuses the all tab's flags, so a reload here also depends
                            // on, and affects, the state of tab 0.
                            if (isInFirstTimeLoading || isInActivityChanged)
                            {
                                if (LstInCalls != null && LstInCalls.Count > 0)
                                {
                                    IsAllEmpty = false;
                                    await RefreshData().ConfigureAwait(false);
                                }
                                else
                                {
                                    IsAllEmpty = true;
                                    await LocalDbInitLoading(App.Instance.AppStates.ActivePublicNumber);
                                    if (LstInCalls != null && LstInCalls.Count > 0)
                                        await RefreshData().ConfigureAwait(false);
                                    else
                                        await RefreshData(true).ConfigureAwait(false);
                                }
                            }
                            else
                            {
                                if (IsBusy)
                                    return;
                            }
                            break;
                    }


                    // Reached only when no early return fired and no exception was thrown.
                    System.Diagnostics.Debug.WriteLine("Finish All!");
                }
                
            }
            catch(Exception e)
            {
                // The exception is logged and not rethrown. Any flags or properties already set
                // before the failure keep their new values.
                Logger.Error(e);
            }
        }
    }
}
