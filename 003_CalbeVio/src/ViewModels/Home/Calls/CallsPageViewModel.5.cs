/*
 * Refreshes the outgoing-calls list on the calls page. IsInternetConnected fetches outbound
 * activity for the active public number and fills in each record's display fields from device
 * contacts. It saves the records to the local database and reloads LstAllCalls from it. It then
 * passes server and stored slices to ItemDelete and rebuilds LstOutCalls and IsOutEmpty from the
 * refreshed store. The methods share the view model's paging and sort fields, oRecentActivity,
 * oActivityRecordsOut, LstAllCalls and LstOutCalls. LoaderVM only queues Loader_VM on the main
 * thread.
 */
using MvvmHelpers.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Plugin.ContactService.Shared;
using PhoneNumbers;
using System.Net.Http;
using Xamarin.Essentials;
using CalbeVio.Views.Home.Calls;
using Application = Xamarin.Forms.Application;

namespace CalbeVio.ViewModels.Home.Calls
{
    public partial class CallsPageViewModel : ViewModelBase
    {
        public async Task IsInternetConnected()
        {
            Logger.Trace("");

            // Any missing link in this chain leaves page null, which fails the CallsPage test
            // below and ends the method.
            Page page = App.Instance?.oCallsNavPage?.Navigation?.NavigationStack?.LastOrDefault();

            // The refresh runs only while the calls page is on top of its stack. Otherwise the
            // method returns silently, and it shows the offline toast only when that page is
            // visible.
            if (page is CallsPage)
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
            }
            else
            {
                return;
            }

            try
            {
                // Runs when the app is initialized or initializing, but not when it is both
                // sleeping and initialized. For example, Initializing with Sleeping still
                // proceeds, while Initialized with Sleeping skips the fetch.
                if ((App.Instance.AppStates.Initialized || App.Instance.AppStates.Initializing) &&
                    !(App.Instance.AppStates.Sleeping && App.Instance.AppStates.Initialized))
                {
                    // The literals "out" and "outbound" and the paging and sort fields go straight
                    // to the API. A null result skips everything below.
                    var rslt = await App.Instance.BravetoAPI
                        .GetActivity(App.Instance.AppStates.ActivePublicNumber,
                        StartDate, EndDate, PageIndex, PageLength, ANI, "out", "outbound", SortField, SortOrder, FirstRow);

                    oRecentActivity = rslt;

                    if (oRecentActivity != null)
                    {
                        #region Getting Difference b/w two lists

                        List<int> outGoingLocalList = oRecentActivity.activityRecords.Where(i => i.dir == "OUTBOUND").Select(i=> i.masterId).ToList();
                        List<int> LstOutCallsLocalList = LstOutCalls.Select(i => i.masterId).ToList();

                        List<int> mylist = new List<int>();

                        // The set difference is taken from the longer id list against the shorter
                        // one. Except also collapses duplicate ids.
                        if (LstOutCallsLocalList.Count > outGoingLocalList.Count)
                        {
                            mylist = LstOutCallsLocalList.Except(outGoingLocalList).ToList();
                        }
                        else
                        {
                            mylist = outGoingLocalList.Except(LstOutCallsLocalList).ToList();
                        }

                        // Returns early without touching the database or the UI when both lists
                        // are non-empty, the same length and hold the same ids. For example, local
                        // [1,2,3] against server [3,2,1] returns, while local [1,2] against server
                        // [1,2,3] gives [3] and continues.
                        if (mylist.Count == 0 & LstOutCallsLocalList.Count != 0 & outGoingLocalList.Count != 0)
                            if (LstOutCallsLocalList.Count == outGoingLocalList.Count)
                            {
                                return;
                        }
                        #endregion

                        oActivityRecordsOut = new List<activityRecord>();
                        foreach (var oActivityRecord in oRecentActivity.activityRecords)
                        {
                            // Checked against LstAllCalls as it was before this refresh reloads
                            // it, then handed to SaveItemAsync.
                            bool isExisting = LstAllCalls.Any(i => i.masterId.Equals(oActivityRecord.masterId));

                            if (oActivityRecord.dir == "OUTBOUND")
                            {
                                oActivityRecord.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                            }

                            if (oActivityRecord.dir == "OUTBOUND")
                            {
                                // The number used for lookup and display is destNumber, falling
                                // back to ani when destNumber is null or empty. DisplayName uses
                                // the contact's name only when it is not blank.
                                var (CallingContact, PhoneNumber) = DeviceContacts.GetContactAndPhoneFromPhoneNumber(string.IsNullOrEmpty(oActivityRecord.destNumber) ? oActivityRecord.ani : oActivityRecord.destNumber);
                                Contact contact = CallingContact;
                                oActivityRecord.DisplayName = (!string.IsNullOrWhiteSpace(contact?.Name)) ? contact?.Name : (string.IsNullOrEmpty(oActivityRecord.destNumber) ? oActivityRecord.ani : oActivityRecord.destNumber);
                                oActivityRecord.DisplayNumber = string.IsNullOrEmpty(oActivityRecord.destNumber) ? oActivityRecord.ani : oActivityRecord.destNumber;
                                oActivityRecord.CallerIDEditable = false;

                                oActivityRecordsOut?.Add(oActivityRecord);

                                if (App.Instance.AppDatabase != null)
                                    await App.Instance.AppDatabase.SaveItemAsync(oActivityRecord, isExisting);
                            }
                        }

                        if (App.Instance.AppDatabase != null)
                        {
                            // The reload from the database makes LstAllCalls include the records
                            // saved just above.
                            var lstitems = await App.Instance.AppDatabase?.GetItemsAsync();
                            LstAllCalls = new ObservableCollection<activityRecord>(lstitems);
                        }

                        List<activityRecord> Syncedlstitems = new List<activityRecord>();
                        List<activityRecord> unsyncedlstitems = new List<activityRecord>();

                        // Only the exact "All Vumbers" value disables filtering by public number.
                        if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                        {
                            Syncedlstitems = LstAllCalls.ToList();
                            unsyncedlstitems = oRecentActivity.activityRecords.ToList();
                        }
                        else
                        {
                            // publicNumber is stripped to digits, '+', '#' and ',' before an exact
                            // comparison, so "(555) 123-4567" becomes "5551234567".
                            Syncedlstitems = LstAllCalls.Where(i => new string(i.publicNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray()) == App.Instance.AppStates.ActivePublicNumber).ToList();
                            unsyncedlstitems = oRecentActivity.activityRecords.Where(i => new string(i.publicNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray()) == App.Instance.AppStates.ActivePublicNumber).ToList();
                        }


                        if (Syncedlstitems != null && Syncedlstitems.Count() > 0)
                        {
                            List<activityRecord> StoredOutgoingCallRecordsInDB = new List<activityRecord>();
                            List<activityRecord> NewOutgoingCallRecordsFromServerApi = new List<activityRecord>();
                            NewOutgoingCallRecordsFromServerApi = unsyncedlstitems.Where(i => i.dir == "OUTBOUND").Take(PageLength).ToList();
                            // Reverse followed by Take keeps the last PageLength stored outbound
                            // records, last first.
                            StoredOutgoingCallRecordsInDB = Syncedlstitems.Where(i => i.dir == "OUTBOUND").Reverse().Take(PageLength).ToList();


                            // ItemDelete receives at most PageLength server records and PageLength
                            // stored records, with false as the third argument.
                            await ItemDelete(NewOutgoingCallRecordsFromServerApi, StoredOutgoingCallRecordsInDB, false);
                        }

                        var OutgoingCallsListWithStatus = new List<activityRecord>();

                        if (App.Instance.AppStates.ActivePublicNumber == "All Vumbers")
                        {
                            OutgoingCallsListWithStatus = LstAllCalls.ToList();
                        }
                        else
                        {
                            // LstAllCalls is filtered again after ItemDelete instead of reusing
                            // Syncedlstitems, so the list shown is read after that call returns.
                            OutgoingCallsListWithStatus = LstAllCalls.Where(i => new string(i.publicNumber.Where(c => char.IsDigit(c) || c == '+' || c == '#' || c == ',').ToArray()) == App.Instance.AppStates.ActivePublicNumber).ToList();
                        }

                        var filterdLstCallOut = new List<activityRecord>();

                        // Uses the same reverse-then-take slice as the one passed to ItemDelete.
                        filterdLstCallOut = OutgoingCallsListWithStatus.Where(i => i.dir == "OUTBOUND").Reverse().Take(PageLength).ToList();

                        LstOutCalls = new ObservableCollection<activityRecord>(filterdLstCallOut);

                        if (filterdLstCallOut != null && filterdLstCallOut.Count() > 0)
                        {
                            // These records come from LstAllCalls, not from the list annotated
                            // during the fetch, so StatusImage is set on them here.
                            foreach (var rec in filterdLstCallOut)
                            {
                                if (rec.dir == "OUTBOUND")
                                {
                                    rec.StatusImage = "resource://CalbeVio.Resource.ic_call_outgoing.svg";
                                }
                            }
                        }

                        // When no stored record matches, the outbound records from this fetch are
                        // shown instead. IsOutEmpty then follows that fallback list's count.
                        if(LstOutCalls.Count == 0)
                        {
                            try
                            {
                                LstOutCalls = new ObservableCollection<activityRecord>(oActivityRecordsOut);

                                if (LstOutCalls.Count > 0)
                                    IsOutEmpty = false;
                                else
                                    IsOutEmpty = true;
                            }
                            catch(Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        }
                        else
                        {
                            try
                            {
                                IsOutEmpty = false;
                            }
                            catch(Exception ex)
                            {
                                Logger.Error(ex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the refresh is logged here and never reaches the caller.
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// No awaited work happens here. The method returns as soon as Loader_VM is queued, and the
        /// catch only covers the queueing, not exceptions thrown inside Loader_VM.
        /// </summary>
        public async Task LoaderVM()
        {
            try
            {
                Logger.Trace("");

                Device.BeginInvokeOnMainThread(Loader_VM);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
