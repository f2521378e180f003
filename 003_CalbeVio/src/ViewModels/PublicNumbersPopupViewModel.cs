/*
 * Drives a popup that lists public numbers and lets the user switch the number the configure page
 * works on. The constructor keeps the caller's collection by reference and wires CmdSelectedNumber
 * to NumberSelected. It also sets display flags for the empty, single and many cases. Choosing a
 * different number updates App.Instance.oConfigurePage.oConfigurePageViewModel: the active number,
 * the check marks, TempActivePublicNumbersList, the blocked caller list when that page is on top,
 * and the configure details and status. If loading fails, the active number and check marks are
 * rolled back and a toast is shown. Choosing the current number only closes the popup.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using NLog;
using System.Collections.ObjectModel;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views;
using Xamarin.Forms.Xaml;
using CalbeVio.Helper;
using Acr.UserDialogs;

namespace CalbeVio.ViewModels
{
    public class PublicNumbersPopupViewModel : ViewModelBase
    {
        ObservableCollection<VirtualNumberWithDetail> lstPublicNumbers = new ObservableCollection<VirtualNumberWithDetail>();
        public ObservableCollection<VirtualNumberWithDetail> LstPublicNumbers
        {
            get
            {
                return lstPublicNumbers;
            }
            set
            {
                if (Equals(LstPublicNumbers, value))
                {
                    return;
                }
                lstPublicNumbers = value;
                OnPropertyChanged(nameof(LstPublicNumbers));
            }
        }

        bool lessNumberGrid;
        public bool LessNumberGrid
        {
            get
            {
                return lessNumberGrid;
            }

            set
            {
                if (lessNumberGrid == value)
                {
                    return;
                }

                lessNumberGrid = value;
                this.OnPropertyChanged(nameof(LessNumberGrid));
            }
        }

        Command cmdSelectedNumber;

        public Command CmdSelectedNumber
        {
            get
            {
                return cmdSelectedNumber;
            }

            set
            {
                if (Equals(cmdSelectedNumber, value))
                {
                    return;
                }

                cmdSelectedNumber = value;
                this.OnPropertyChanged(nameof(CmdSelectedNumber));
            }
        }

        bool isListVisible;
        public bool IsListVisible
        {
            get
            {
                return isListVisible;
            }
            set
            {
                if (isListVisible == value)
                {
                    return;
                }

                isListVisible = value;
                this.OnPropertyChanged(nameof(IsListVisible));
            }
        }
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();

        string pageName;
        public string PageName
        {
            get
            {
                return pageName;
            }
            set
            {
                if (string.Equals(pageName, value, StringComparison.Ordinal))
                {
                    return;
                }
                pageName = value;
                OnPropertyChanged(nameof(PageName));
            }
        }

        public PublicNumbersPopupViewModel(ObservableCollection<VirtualNumberWithDetail> lstActiveNumber, string pagename)
        {
            try
            {
                // Assigns the reference, so IsChecked changes made in NumberSelected are visible
                // to whoever passed the collection in.
                LstPublicNumbers = lstActiveNumber;
                PageName = pagename;
                CmdSelectedNumber = new Command(NumberSelected);
                RefreshActivePublicNumberList();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Counts map to flags. With 0 items, IsListVisible is set to true. With exactly 1 item
        /// (the only count the else-if can see), LessNumberGrid is set to true and IsListVisible to
        /// false. With 2 or more items, only IsListVisible is set to false. LessNumberGrid is never
        /// set back to false here.
        /// </summary>
        public void RefreshActivePublicNumberList()
        {
            try
            {
                if (LstPublicNumbers.Count == 0)
                {
                    IsListVisible = true;
                }
                else if (LstPublicNumbers.Count <= 1)
                {
                    LessNumberGrid = true;
                    IsListVisible = false;
                }
                else
                {
                    IsListVisible = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Declared async void to fit the Action&lt;object&gt; taken by Command. No caller awaits
        /// it, so exceptions are handled only by the catch below.
        /// </summary>
        async void NumberSelected(object obj)
        {
            // Declared outside the try so the catch can tell whether the active number was already
            // replaced and what to restore.
            string previousNumber = null;
            bool numberChanged = false;
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }

                // Parameters that are not VirtualNumberWithDetail fall through and do nothing,
                // leaving the popup open.
                if (obj is VirtualNumberWithDetail item)
                {
                    if (item.number != App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber)
                    {
                        Utilities.ShowUserDialog(AppStrings.Loading);
                        if (App.Instance.oConfigurePage.oConfigurePageViewModel.SaveVisible)
                        {
                            App.Instance.oConfigurePage.oConfigurePageViewModel.SaveVisible = false;
                        }
                        // The previous number is captured before it is overwritten, and
                        // numberChanged is raised at the same point, so any exception from here on
                        // triggers the rollback in the catch.
                        previousNumber = App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber;
                        numberChanged = true;
                        App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber = item.number;
                        // Every item whose number equals the choice is checked and all others are
                        // cleared, so repeated numbers in the list would all end up checked.
                        foreach (var item2 in LstPublicNumbers)
                        {
                            if (item.number == item2.number)
                            {
                                item2.IsChecked = true;
                            }
                            else
                            {
                                item2.IsChecked = false;
                            }
                        }
                        // A new List copies the item references as they are now, so later
                        // IsChecked changes on those items still show through it.
                        App.Instance.oConfigurePage.oConfigurePageViewModel.TempActivePublicNumbersList = new List<VirtualNumberWithDetail>(LstPublicNumbers);
                        if (!string.IsNullOrEmpty(item.number))
                        {
                            // The blocked caller list is reloaded only when BlockedCallersListPage
                            // is the top page of the configure page's navigation stack. Any null
                            // link in the chain skips the reload.
                            if (App.Instance?.oConfigurePage?.Navigation?.NavigationStack?.LastOrDefault() is BlockedCallersListPage)
                            {
                                await App.Instance.oConfigurePage.oConfigurePageViewModel.GetBlockCallerList(item.number);
                            }
                            var ConfigureDetailsCleaner = App.Instance.oConfigurePage.oConfigurePageViewModel;
                            // A null result is turned into an exception so it takes the same
                            // rollback path as a failed call, instead of storing null details.
                            ConfigureDetailsCleaner.oAllConfigureDetails = await App.Instance.BravetoAPI.GetConfigureDetails(item.number) ?? throw new InvalidOperationException("No configure details for " + item.number);
                            ConfigureDetailsCleaner = null;
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.StatusUpdate(App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails);
                        }
                        // The popup is popped only on success. The failure path only hides the
                        // loading dialog and leaves the popup open.
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            await PopupNavigation.Instance.PopAsync();
                        }
                        Utilities.HideUserDialog();
                    }
                    else
                    {
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            await PopupNavigation.Instance.PopAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.HideUserDialog();
                Logger.Error(ex);
                if (numberChanged)
                {
                    // Restores the active number, the check marks and TempActivePublicNumbersList
                    // to their state before this selection.
                    App.Instance.oConfigurePage.oConfigurePageViewModel.ActiveSelectedPublicNumber = previousNumber;
                    foreach (var item2 in LstPublicNumbers)
                    {
                        item2.IsChecked = item2.number == previousNumber;
                    }
                    App.Instance.oConfigurePage.oConfigurePageViewModel.TempActivePublicNumbersList = new List<VirtualNumberWithDetail>(LstPublicNumbers);
                    Utilities.ToastMessage("Unable to load details for the selected number.");
                }
            }
        }
    }
}
