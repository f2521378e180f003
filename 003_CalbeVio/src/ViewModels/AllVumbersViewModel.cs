/*
 * Backs a selectable list of virtual numbers built from the numbers cached on
 * App.Instance.BravetoAPI, flagging the entry equal to AppSettings.ActivePublicNumber. The
 * constructor fills the list from that cache, then starts CheckAndUpdateVirtualNumber without
 * awaiting it, so the refresh from the API can finish after construction returns. The refresh
 * makes sure an "All Vumbers" entry heads the shared number array, edits the list in place or
 * rebuilds it, refreshes contacts and saves the array to AppSettings. Setting
 * SelectedVirtualNumber calls DeviceNumberSelect, which may switch the active number, reset the
 * home navigation stack and close the top popup.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NLog;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using CalbeVio.Models;
using CalbeVio.ViewModels.Settings;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Linq;
using Newtonsoft.Json;

namespace CalbeVio.ViewModels
{
    public class AllVumbersViewModel : ViewModelBase
    {
        /// <summary>
        /// Every method with a try block logs the exception here and never rethrows, so callers see
        /// no failures.
        /// </summary>
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private INavigation navigation;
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// When true, the list keeps the "All Vumbers" entry, and picking an item changes and saves
        /// the active number. When false, entries with that nickname are filtered out, and a pick
        /// only updates the toolbar text and AppConstants.AllVumbersResult.
        /// </summary>
        public bool ShowAllVirtualNumber;

        private ObservableCollection<VirtualItem> lstVirtualNumbers = new ObservableCollection<VirtualItem>();
        public ObservableCollection<VirtualItem> LstVirtualNumbers
        {
            get { return lstVirtualNumbers; }
            set
            {

                // PropertyChanged is raised even when the same instance is assigned again.
                if (lstVirtualNumbers != value)
                {
                    lstVirtualNumbers = value;
                }
                OnPropertyChanged();
            }
        }

        private VirtualItem selectedVirtualNumber;
        public VirtualItem SelectedVirtualNumber
        {
            get => selectedVirtualNumber;
            set
            {
                if (selectedVirtualNumber != value)
                {
                    selectedVirtualNumber = value;
                    OnPropertyChanged();
                    // DeviceNumberSelect is async void, so this setter returns before any popup
                    // closes; its errors are logged inside it.
                    DeviceNumberSelect();
                }
            }
        }

        private string toolbarItemText;
        public string ToolbarItemText
        {
            get { return toolbarItemText; }
            set
            {
                if (toolbarItemText != value)
                {
                    toolbarItemText = value;
                    OnPropertyChanged("ToolbarItemText");
                }
            }
        }
        public AllVumbersViewModel(INavigation navigation,bool ShowAll)
        {
            try
            {
                ShowAllVirtualNumber = ShowAll;
                // The list is filled from the cached array first, because
                // CheckAndUpdateVirtualNumber compares its fresh data with this list to choose
                // between an in-place update and a rebuild.
                GetVisualNumberList();
                CheckAndUpdateVirtualNumber();
                this.Navigation = navigation;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        private void GetVisualNumberList()
        {
            try
            {
                // With no cached numbers the list stays empty; the later refresh then finds a
                // count mismatch and rebuilds it.
                if (App.Instance.BravetoAPI?.oVirtualNumbers != null)
                {
                    if (!string.IsNullOrEmpty(App.Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt))
                    {
                        ToolbarItemText = App.Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt;
                    }
                    if (ShowAllVirtualNumber)
                    {
                        // The display name falls back to the number when the nickname is blank,
                        // e.g. NickName "" with number "5551234" shows "5551234".
                        VirtualItem[] ohomeViewModels = (from x in App.Instance.BravetoAPI.oVirtualNumbers select new VirtualItem { StrVirtualName = string.IsNullOrWhiteSpace(x.NickName) ? x.number : x.NickName, StrVirtualNumber = x.number }).ToArray();
                        foreach (VirtualItem oHomeViewModel in ohomeViewModels)
                        {
                            // boolImage is true only for the item whose number equals the active
                            // public number, which flags the current choice.
                            LstVirtualNumbers.Add(new VirtualItem { StrVirtualName = oHomeViewModel.StrVirtualName, StrVirtualNumber = oHomeViewModel.StrVirtualNumber, boolImage = (oHomeViewModel.StrVirtualNumber == AppSettings.ActivePublicNumber) });
                        }
                    }
                    else
                    {
                        // The filter tests NickName, not number, so any entry nicknamed "All
                        // Vumbers" is dropped.
                        VirtualItem[] ohomeViewModels = (from x in App.Instance.BravetoAPI.oVirtualNumbers where x.NickName != "All Vumbers" select new VirtualItem { StrVirtualName = string.IsNullOrWhiteSpace(x.NickName) ? x.number : x.NickName, StrVirtualNumber = x.number }).ToArray();

                        foreach (VirtualItem oHomeViewModel in new ObservableCollection<VirtualItem>(ohomeViewModels))
                        {
                            LstVirtualNumbers.Add(new VirtualItem { StrVirtualName = oHomeViewModel.StrVirtualName, StrVirtualNumber = oHomeViewModel.StrVirtualNumber, boolImage = (oHomeViewModel.StrVirtualNumber == AppSettings.ActivePublicNumber) });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }


        }

        private async void DeviceNumberSelect()
        {
            try
            {

                // A null selection, or one with an empty name or number, changes no state and only
                // reaches the popup close below.
                if (SelectedVirtualNumber != null && !String.IsNullOrEmpty(SelectedVirtualNumber.StrVirtualName) && !String.IsNullOrEmpty(SelectedVirtualNumber.StrVirtualNumber))
                {
                    // Picking the number that is already active changes nothing; the popup is
                    // closed and the method returns early.
                    if(AppSettings.ActivePublicNumber!= SelectedVirtualNumber.StrVirtualNumber)
                    {
                        App.Instance.oCallsPage.oCallsPageViewModel.IsFirstTimeLoading();
                        AppConstants.AllVumbersResult = SelectedVirtualNumber.StrVirtualName;
                        // The toolbar text is replaced only when it already has a value.
                        if (App.Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt != null)
                        {
                            App.Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt = SelectedVirtualNumber.StrVirtualName;
                        }
                        // Only in show-all mode is the choice written to both AppSettings and
                        // AppStates, saved, and the home navigation stack reset.
                        if (ShowAllVirtualNumber)
                        {
                            AppSettings.ActivePublicNumber = App.Instance.AppStates.ActivePublicNumber = SelectedVirtualNumber.StrVirtualNumber;
                            AppSettings.ActivePublicNumberNickName = App.Instance.AppStates.ActivePublicNumberNickName = SelectedVirtualNumber.StrVirtualName;
                            AppSettings.Save();
                            App.Instance.oHomeDashBoard.ResetNavigationStack();
                        }
                    }
                    else
                    {
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            await PopupNavigation.Instance.PopAsync();
                        }
                        return;
                    }

                }
                // Reached after a switch or an invalid selection; the top popup is closed only if
                // one is open.
                if(PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAsync();
                }
               
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        /// <summary>
        /// Contains no await, so it runs to completion synchronously. If the removed number is the
        /// active one, the "All Vumbers" placeholder is used as both the active number and
        /// nickname. Other numbers are ignored.
        /// </summary>
        public async Task RemovedVirtualNumber(string RemovedVirtualNumber)
        {

            try
            {
                if (App.Instance.AppStates.ActivePublicNumber == RemovedVirtualNumber)
                {
                    string toolBarText = "All Vumbers";
                    if (App.Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt != null)
                    {
                        App.Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt = toolBarText;
                    }
                    // As in DeviceNumberSelect, settings are changed and saved only in show-all
                    // mode.
                    if (ShowAllVirtualNumber)
                    {
                        AppSettings.ActivePublicNumber = App.Instance.AppStates.ActivePublicNumber = toolBarText;
                        AppSettings.ActivePublicNumberNickName = App.Instance.AppStates.ActivePublicNumberNickName = toolBarText;
                        AppSettings.Save();
                        App.Instance.oHomeDashBoard.ResetNavigationStack();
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
                // The user dialog is hidden whether or not an error occurred.
                Utilities.HideUserDialog();
            }


        }

        public async Task CheckAndUpdateVirtualNumber()
        {
            try
            {
                // Without an API object or an authenticated session, the list stays as built from
                // the cache and nothing is saved.
                if (App.Instance.BravetoAPI == null || (!App.Instance.AppStates.Authenticated))
                {
                    return;
                }

                await App.Instance.BravetoAPI.GetVirtualNumbers();

                if (App.Instance.BravetoAPI.oVirtualNumbers == null)
                {
                    // Thrown so the catch logs it and the save at the end is skipped.
                    throw new Exception("oVirtualNumbers is null");
                }
                var oVirtualNumbers = App.Instance.BravetoAPI.oVirtualNumbers.ToList();

                // The placeholder is looked up by number. It is inserted at index 0 only when
                // missing, and the array is written back so later calls to GetVisualNumberList see
                // it.
                if (!oVirtualNumbers.Any(i => i.number == "All Vumbers"))
                {
                    oVirtualNumbers.Insert(0, new Helper.BravetoAPI.VirtualNumber { NickName = "All Vumbers", number = "All Vumbers" });
                }
                App.Instance.BravetoAPI.oVirtualNumbers = oVirtualNumbers.ToArray();

                VirtualItem[] oHomeViewModelNew;
                if (ShowAllVirtualNumber)
                {
                    oHomeViewModelNew = (from x in App.Instance.BravetoAPI.oVirtualNumbers select new VirtualItem { StrVirtualName = string.IsNullOrWhiteSpace(x.NickName) ? x.number : x.NickName, StrVirtualNumber = x.number,boolImage = (x.number == AppSettings.ActivePublicNumber)?true:false }).ToArray();
                }
                else
                {
                    oHomeViewModelNew = (from x in App.Instance.BravetoAPI.oVirtualNumbers where x.NickName != "All Vumbers" select new VirtualItem { StrVirtualName = string.IsNullOrWhiteSpace(x.NickName) ? x.number : x.NickName, StrVirtualNumber = x.number,boolImage = (x.number == AppSettings.ActivePublicNumber)? true : false }).ToArray();

                }

                // A change in count means numbers were added or removed, and the list is rebuilt
                // below. An equal count leads to a comparison by position.
                bool anyChanges = (oHomeViewModelNew.Count() != LstVirtualNumbers.Count());
                if (!anyChanges)
                {
                    //compare number by number to see if any changes
                    bool ChangesInNumber = false;
                    bool ChangesInNickName = false;
                    // The inner loop acts only when i == j, so each new item is compared with the
                    // list item at the same index. Example: list [All Vumbers, A, B] against new
                    // [All Vumbers, A, C] updates index 2 in place and sets ChangesInNumber.
                    // boolImage is not compared here.
                    for (int i = 0; i < oHomeViewModelNew.Count(); i++)
                    {
                        for (int j = 0; j < LstVirtualNumbers.Count(); j++)
                        {
                            if (i == j)
                            {
                                if (LstVirtualNumbers[j].StrVirtualName != oHomeViewModelNew[i].StrVirtualName)
                                {
                                    LstVirtualNumbers[j].StrVirtualName = oHomeViewModelNew[i].StrVirtualName;
                                    ChangesInNickName = true;
                                }
                                if (LstVirtualNumbers[j].StrVirtualNumber != oHomeViewModelNew[i].StrVirtualNumber)
                                {
                                    LstVirtualNumbers[j].StrVirtualNumber = oHomeViewModelNew[i].StrVirtualNumber;
                                    ChangesInNumber = true;
                                }
                            }
                        }
                    }

                    if (ChangesInNickName || ChangesInNumber)
                    {

                        // Runs only when the active number is a real number. If that number has
                        // vanished, the first array entry becomes active; that is the placeholder
                        // whenever it was just inserted. The flags are then recomputed.
                        if (AppSettings.ActivePublicNumber != "All Vumbers")
                        {
                            if (!App.Instance.BravetoAPI.oVirtualNumbers.Any(i => i.number.Equals(AppSettings.ActivePublicNumber)))
                            {
                                AppSettings.ActivePublicNumber = App.Instance.AppStates.ActivePublicNumber = App.Instance.BravetoAPI.oVirtualNumbers[0]?.number;
                                AppSettings.ActivePublicNumberNickName = App.Instance.AppStates.ActivePublicNumberNickName = App.Instance.BravetoAPI.oVirtualNumbers[0]?.NickName;
                                LstVirtualNumbers.ForEach(i => { i.boolImage = (i.StrVirtualNumber == AppSettings.ActivePublicNumber); });
                            }
                            else
                            {
                                // This branch runs only when the active number is present in the
                                // array, so the lookup finds an entry.
                                var oVirtualNumber = App.Instance.BravetoAPI.oVirtualNumbers.FirstOrDefault(i => i.number == AppSettings.ActivePublicNumber);

                                var toolBarText = !string.IsNullOrEmpty(oVirtualNumber.NickName) ? oVirtualNumber.NickName : oVirtualNumber.number;
                                LstVirtualNumbers.ForEach(i => { i.boolImage = (i.StrVirtualNumber == AppSettings.ActivePublicNumber); });
                                AppSettings.ActivePublicNumberNickName = App.Instance.AppStates.ActivePublicNumberNickName = toolBarText;
                            }
                            // The toolbar shows AppStates.ActivePublicNumberFriendly after the
                            // nickname above has been updated.
                            App.Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt = App.Instance.AppStates.ActivePublicNumberFriendly;

                        }

                        // Update the contacts display
                        if (AppSettingsPageViewModel.useContacts && AppSettingsPageViewModel.addVumbersToContacts)
                        {
                            await App.Instance.SetupContacts();
                            // Contacts are fetched again only when a number changed, not just a
                            // nickname, and no retrieval is already running.
                            if (AppSettingsPageViewModel.useContacts && !DeviceContacts.Retrieving && ChangesInNumber)
                            {
                                await DeviceContacts.GetContactsAsync("CheckAndUpdateVirtualNumber");
                                MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshContactsDisplay.ToString());
                            }
                        }

                    }
                }



                if (anyChanges)
                {
                    //new insert or removal - replace entire array

                    // Get the nickname based on the public number
                    var oVirtualNumber = App.Instance.BravetoAPI.oVirtualNumbers.FirstOrDefault(i => i.number == AppSettings.ActivePublicNumber);

                    // The nickname is refreshed only if the active number still exists. Unlike the
                    // equal-count branch, there is no fallback to the first entry.
                    if (oVirtualNumber != null)
                    {
                        var toolBarText = !string.IsNullOrEmpty(oVirtualNumber.NickName) ? oVirtualNumber.NickName : oVirtualNumber.number;
                        AppSettings.ActivePublicNumberNickName = App.Instance.AppStates.ActivePublicNumberNickName = toolBarText;
                        App.Instance.oHomeDashBoard.ohomeDashBoardViewModel.ToolBarTxt = App.Instance.AppStates.ActivePublicNumberFriendly;
                    }
                    // Assigning a fresh collection raises PropertyChanged through the setter.
                    // GetVisualNumberList then refills it and recomputes every boolImage flag.
                    LstVirtualNumbers = new ObservableCollection<VirtualItem>();
                    GetVisualNumberList();
                    if (AppSettingsPageViewModel.useContacts && AppSettingsPageViewModel.addVumbersToContacts)
                    {
                        await App.Instance.SetupContacts();
                        // Unlike the equal-count branch, contacts are fetched again whether or not
                        // a number itself changed.
                        if (AppSettingsPageViewModel.useContacts && !DeviceContacts.Retrieving)
                        {
                            await DeviceContacts.GetContactsAsync("CheckAndUpdateVirtualNumber");
                            MessagingCenter.Send(App.Instance.AppStates, AppStates.Commands.RefreshContactsDisplay.ToString());
                        }
                    }
                }

                // Runs whether or not anything changed. The saved array includes the "All Vumbers"
                // placeholder.
                AppSettings.VirtualNumbersSerialized = JsonConvert.SerializeObject(App.Instance.BravetoAPI.oVirtualNumbers);
                await AppSettings.Save();
            }
            catch (Exception ex)
            {   
                Logger.Error(ex);
            }
        }
    }
}
