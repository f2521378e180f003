/*
 * A popup view model that lists call-forwarding options and applies the one the user taps. The
 * constructor stores the list and the current configuration details and wires CmdSelectedItem to
 * SelectedItemTapped. A tap first checks connectivity, then shows a loading dialog. It then
 * fetches the forwarding treatment for the number's E.164 form and the item's status. On a
 * non-null result, it hands that result to the shared configure page view model and moves the
 * check mark to the tapped item. In every path, success, offline, ignored parameter or exception,
 * it ends by closing the top popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using NLog;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.Models;
using CalbeVio.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Configuration
{
    public class CallForwardingPopupViewModel : ViewModelBase
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Starts as an empty collection, but the constructor replaces it with the caller's
        /// instance.
        /// </summary>
        ObservableCollection<CallForwardingItems> lstItems = new ObservableCollection<CallForwardingItems>();
        #region Public Properties
        public ObservableCollection<CallForwardingItems> LstItems
        {
            get
            {
                return lstItems;
            }
            set
            {
                // Assigning the same instance again raises no PropertyChanged.
                if (Equals(this.LstItems, value))
                    return;

                this.lstItems = value;
                OnPropertyChanged("LstItems");
            }
        }

        string title;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // Ordinal comparison, so only an exact character change notifies the view.
                if (string.Equals(this.title, value, StringComparison.Ordinal))
                    return;

                this.title = value;
                OnPropertyChanged("Title");
            }
        }
        /// <summary>
        /// Holds the last result of GetForwardingType, which is null when that call returned null.
        /// </summary>
        List<Treatment> treatment;
        public List<Treatment> oTreatment
        {
            get
            {
                return treatment;
            }
            set
            {
                if (Equals(this.oTreatment, value))
                    return;

                this.treatment = value;
                OnPropertyChanged("oTreatment");
            }
        }
        ConfigureDetails configureDetails;
        public ConfigureDetails oConfigureDetails
        {
            get
            {
                return configureDetails;
            }
            set
            {
                if (Equals(this.configureDetails, value))
                    return;

                this.configureDetails = value;
                OnPropertyChanged("oConfigureDetails");
            }
        }
        #endregion
        #region Command
        private Command cmdSelectedItem;
        public Command CmdSelectedItem
        {
            get
            {
                return cmdSelectedItem;
            }
            set
            {
                if (Equals(this.cmdSelectedItem, value))
                    return;

                this.cmdSelectedItem = value;
                OnPropertyChanged("CmdSelectedItem");
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The caller's collection is kept as-is, so IsChecked changes made on a tap are seen by
        /// anyone sharing it; configureDetails must be non-null before a tap, since its formatE164
        /// is read then.
        /// </summary>
        public CallForwardingPopupViewModel(ObservableCollection<CallForwardingItems> lstItems, ConfigureDetails configureDetails)
        {
            LstItems = lstItems;
            this.oConfigureDetails = configureDetails;
            CmdSelectedItem = new Command(SelectedItemTapped);
        }
        #endregion
        #region ExecuteMethods
        /// <summary>
        /// popped records whether the try block already closed the popup, so the finally block
        /// never pops a second one.
        /// </summary>
        private async void SelectedItemTapped(object obj)
        {
            bool popped = false;
            try
            {
                if (Utilities.NetworkConnected())
                {
                    // A parameter of any other type yields null, so nothing loads, yet the finally
                    // block still closes the popup.
                    CallForwardingItems selectedItem = obj as CallForwardingItems;
                    if (selectedItem != null)
                    {
                        Utilities.ShowUserDialog(AppStrings.Loading);
                        oTreatment = await App.Instance.BravetoAPI.GetForwardingType(oConfigureDetails.formatE164, selectedItem.Status);
                        if(oTreatment != null)
                        {
                            // The tapped status is recorded on the shared configure page view
                            // model before the refresh is awaited.
                            App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails.routeCallSubTreatment = selectedItem.Status;
                            await App.Instance.oConfigurePage.oConfigurePageViewModel.RefreshForwardCallDetails(oTreatment, selectedItem);
                        }
                        // Radio-style selection matched by Title: with three items, tapping the
                        // second sets only that one to true. A null treatment leaves the previous
                        // check mark unchanged.
                        if (oTreatment != null)
                        foreach (var item in LstItems)
                        {
                            if (item.Title == selectedItem.Title)
                            {
                                item.IsChecked = true;
                            }
                            else
                            {
                                item.IsChecked = false;
                            }
                        }
                        // The loading dialog is hidden before the popup is popped.
                        Utilities.HideUserDialog();
                        if (PopupNavigation.Instance.PopupStack.Any())
                        {
                            popped = true;
                            await PopupNavigation.Instance.PopAsync();
                        }
                    }
                }
                else
                {
                    // When offline, no API call is made; the finally block still closes the popup.
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                }
            }
            catch (Exception ex)
            {
                // Hides the dialog left open by a failed call, logs the error, and shows its
                // message to the user.
                Utilities.HideUserDialog();
                Logger.Error(ex);
                Utilities.ToastMessage(ex.Message);
            }

            finally
            {
                // Runs after every path, so the popup is closed even when an early branch or an
                // exception skipped the pop above.
                if (!popped && PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
        }
        #endregion
      }
}
