/*
 * Drives the list of the user's active numbers. GetActivePublicNumbers copies the cached
 * App.Instance.BravetoAPI.oVirtualNumbersWithDetail into LstActiveNumbers, while
 * RefreshActivePublicNumbers refetches that cache, patching the list in place when its size is
 * unchanged and rebuilding it otherwise. UpdateActivePublicNumbers runs on items to fill their
 * display strings and to set their checked state from the ConfigurePage view model, so that page's
 * state feeds back into this list. Tapping a number loads its configure details, recreates the
 * shared configuration pages on App.Instance, and pushes ConfigurePage. The add command fetches
 * plan and add info first, then opens either number search or an upgrade popup. Loading dialogs
 * shown by these commands are hidden in finally blocks; RefreshActivePublicNumbers does this only
 * when passed true.
 */
using MvvmHelpers;
using NLog;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CalbeVio.Helper;
using CalbeVio.ViewModels.Base;
using CalbeVio.Views.Popup;
using Xamarin.Forms;
using static CalbeVio.Helper.BravetoAPI;

namespace CalbeVio.ViewModels.Menu
{
    public class MyNumbersViewModel : ViewModelBase
    {
        private readonly static Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds the result of GetAddBravetoInfo in AddActive; its pnMaximum decides between
        /// opening number search and showing the plan popup.
        /// </summary>
        private BravetoAPI.AddBraveto _addBraveto;
        public BravetoAPI.AddBraveto oAddBravetoInfo { get { return _addBraveto; } set { if (Equals(_addBraveto, value)) { return; } _addBraveto = value; OnPropertyChanged("oAddBravetoInfo"); } }
        /// <summary>
        /// Starts true, so the list is visible before the first load sets LstActiveNumbers.
        /// </summary>
        bool isListVisible = true;
        /// <summary>
        /// Initialised empty so the Count comparison in RefreshActivePublicNumbers has a collection
        /// to work with on its first run.
        /// </summary>
        ObservableCollection<CalbeVio.Helper.BravetoAPI.VirtualNumberWithDetail> lstActiveNumbers = new ObservableCollection<VirtualNumberWithDetail>();
        private ConfigureDetails _configureDetails;
        private INavigation _navigation;
        private Command _ConfigureSelected;
        private Command _CmdOpenCustomPicker;
        private Command _CmdaddActive;

        public MyNumbersViewModel(INavigation navigation)
        {
            try
            {
                Navigation = navigation;
                ConfigureSelected = new Command(ConfigureTapped);
                CmdOpenCustomPicker = new Command(OpenCustomPicker);
                CmdaddActive = new Command(AddActive);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
        public ConfigureDetails oConfigureDetails { get { return _configureDetails; } set { if (Equals(_configureDetails, value)) { return; } _configureDetails = value; OnPropertyChanged("oConfigureDetails"); } }
        public INavigation Navigation { get { return _navigation; } set { if (Equals(_navigation, value)) { return; } _navigation = value; OnPropertyChanged("Navigation"); } }
        public Command ConfigureSelected { get { return _ConfigureSelected; } private set { if (Equals(_ConfigureSelected, value)) { return; } _ConfigureSelected = value; OnPropertyChanged("ConfigureSelected"); } }
        public Command CmdOpenCustomPicker { get { return _CmdOpenCustomPicker; } set { if (Equals(_CmdOpenCustomPicker, value)) { return; } _CmdOpenCustomPicker = value; OnPropertyChanged("CmdOpenCustomPicker"); } }
        public Command CmdaddActive { get { return _CmdaddActive; } set { if (Equals(_CmdaddActive, value)) { return; } _CmdaddActive = value; OnPropertyChanged("CmdaddActive"); } }

        /// <summary>
        /// Each read of this property builds a new Command. When offline, it stops the refresh
        /// indicator and shows a toast. When online, it clears IsRefreshing at once so the modal
        /// loading dialog takes over. That dialog is then hidden by the finally block of
        /// RefreshActivePublicNumbers(true).
        /// </summary>
        public ICommand CmdRefreshData
        {
            get
            {
                return new Command(async () =>
                {
                    if (!Utilities.NetworkConnected())
                    {
                        IsRefreshing = false;
                        Utilities.ToastMessage(AppStrings.NetworkNotConected);
                        return;
                    }
                    IsRefreshing = false;
                    Utilities.ShowUserDialog(AppStrings.Loading);
                    await RefreshActivePublicNumbers(true);
                    IsRefreshing = false;
                });
            }
        }

        public bool IsListVisible
        {
            get => isListVisible;

            set
            {
                if (isListVisible == value)
                {
                    return;
                }

                isListVisible = value;
                OnPropertyChanged(nameof(IsListVisible));
            }
        }

        public ObservableCollection<VirtualNumberWithDetail> LstActiveNumbers
        {
            get => lstActiveNumbers;

            set
            {
                if (Equals(LstActiveNumbers, value))
                {
                    return;
                }
                lstActiveNumbers = value;
                // Visibility is recomputed only when the whole collection is replaced. In-place
                // RemoveAt and Insert calls do not update it. For example, assigning an empty
                // collection sets IsListVisible to false.
                IsListVisible = lstActiveNumbers != null && lstActiveNumbers.Count() > 0 ? true : false;
                OnPropertyChanged(nameof(LstActiveNumbers));
            }
        }

        public string myNumbersCount;

        /// <summary>
        /// Set by GetActivePublicNumbers to the count in parentheses; for example, three numbers
        /// give "(3)".
        /// </summary>
        public string MyNumbersCount
        {
            get => myNumbersCount;

            set
            {
                if (string.Equals(myNumbersCount, value, StringComparison.Ordinal))
                {
                    return;
                }
                myNumbersCount = value;
                OnPropertyChanged(nameof(MyNumbersCount));
            }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }

            set
            {
                if (_isRefreshing == value)
                {
                    return;
                }

                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        /// <summary>
        /// Copies the cached numbers into a new collection, so this list has its own collection
        /// while sharing the item objects with the cache. Each item is then formatted, and the
        /// count text is updated. A null cache yields an empty list, IsListVisible false, and
        /// "(0)".
        /// </summary>
        public void GetActivePublicNumbers()
        {
            try
            {
                if (App.Instance.BravetoAPI.oVirtualNumbersWithDetail != null)
                {
                    LstActiveNumbers = new ObservableCollection<VirtualNumberWithDetail>(App.Instance.BravetoAPI.oVirtualNumbersWithDetail);
                }
                else
                {
                    LstActiveNumbers = new ObservableCollection<VirtualNumberWithDetail>();
                }
                foreach (var iCount in LstActiveNumbers)
                {
                    UpdateActivePublicNumbers(iCount);
                }
                MyNumbersCount = "(" + LstActiveNumbers.Count().ToString() + ")";
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Guards against overlapping taps while a push is in progress. It is cleared in the
        /// finally block after the push call returns, whether or not the push succeeded.
        /// </summary>
        bool isCustomPickerOpen = false;

        private async void OpenCustomPicker(object obj)
        {
            try
            {
                if (isCustomPickerOpen)
                {
                    return;
                }
                isCustomPickerOpen = true;
                // The as-cast passes null to the popup when the parameter is not a
                // VirtualNumberWithDetail.
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ForwardingNoPopupPage(obj as VirtualNumberWithDetail));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                isCustomPickerOpen = false;
            }
        }

        // Navigate to ConfigurePage for the Selected Number
        private async void ConfigureTapped(object obj)
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                Logger.Trace("");
                if (obj == null)
                {
                    return;
                }

                Utilities.ShowUserDialog(AppStrings.Loading);
                VirtualNumberWithDetail VirtualNumber = obj as VirtualNumberWithDetail;
                // When number is null or empty, the fetch is skipped and the null check below sees
                // whatever oConfigureDetails already held.
                if (!string.IsNullOrEmpty(VirtualNumber.number))
                {
                    oConfigureDetails = await App.Instance.BravetoAPI.GetConfigureDetails(VirtualNumber.number);
                }
                if (oConfigureDetails == null)
                {
                    Utilities.ToastMessage("Something went wrong. Please try again...");
                    return;
                }
                VirtualNumber.IsChecked = true;
                // Must run before the push, because it creates the oConfigurePage instance that is
                // then checked and pushed.
                PageInitialization();
                if (App.Instance.oConfigurePage.Parent == null)
                {
                    await Navigation.PushAsync(App.Instance.oConfigurePage, AppSettings.Animations);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                Utilities.HideUserDialog();
            }
            finally
            {
                Utilities.HideUserDialog();
            }
        }

        /// <summary>
        /// Each call replaces every shared configuration page on App.Instance with a new instance.
        /// ConfigurePage receives the current lstActiveNumbers collection itself.
        /// </summary>
        private void PageInitialization()
        {
            try
            {
                App.Instance.oConfigurePage = new Views.ConfigurePage(lstActiveNumbers);
                App.Instance.oVoiceMailPage = new Views.VoiceMailPage();
                App.Instance.oConfigureSettingsPage = new Views.ConfigureSettingsPage();
                App.Instance.oBusinessHoursPage = new Views.Configuration.BusinessHoursPage();
                App.Instance.oCallForwardingPage = new Views.Configuration.CallForwardingPage();
                App.Instance.oCallRecordingPage = new Views.Configuration.CallRecordingPage();
                App.Instance.oCallNotificationPage = new Views.Configuration.CallNotificationPage();
                App.Instance.oTextMessagingPage = new Views.Configuration.TextMessagingPage();
                App.Instance.oFaxReceiptPage = new Views.Configuration.FaxReceiptPage();
                App.Instance.oBlockedCallersListPage = new Views.BlockedCallersListPage();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// When the refetched count equals the list's count, the nested loops act only where i
        /// equals j, so items are compared index by index. Each fresh item is formatted before
        /// comparison so both sides carry display fields. For example, with three items where only
        /// index 1 differs, index 1 is removed and the fresh item inserted in its place, leaving
        /// indexes 0 and 2 untouched. If the counts differ, for example 4 fetched against 3 shown,
        /// GetActivePublicNumbers rebuilds everything. A null cache yields an empty list.
        /// </summary>
        public async Task RefreshActivePublicNumbers(bool IsBusy)
        {
            try
            {
                await App.Instance.BravetoAPI.GetVirtualNumbersWithDetails();
                if (App.Instance.BravetoAPI.oVirtualNumbersWithDetail != null)
                {
                    if (App.Instance.BravetoAPI.oVirtualNumbersWithDetail.Count() == LstActiveNumbers.Count())
                    {
                        for (int i = 0; i < LstActiveNumbers.Count(); i++)
                        {
                            for (int j = 0; j < App.Instance.BravetoAPI.oVirtualNumbersWithDetail.Count(); j++)
                            {
                                if (i == j)
                                {
                                    UpdateActivePublicNumbers(App.Instance.BravetoAPI.oVirtualNumbersWithDetail[j]);
                                    if (!AppConstants.JSONEquals(LstActiveNumbers[i], App.Instance.BravetoAPI.oVirtualNumbersWithDetail[j]))
                                    {
                                        Logger.Trace("");
                                        // Replacing at the same index keeps every other item's
                                        // position stable in the bound list.
                                        LstActiveNumbers.RemoveAt(i);
                                        LstActiveNumbers.Insert(i, App.Instance.BravetoAPI.oVirtualNumbersWithDetail[j]);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        GetActivePublicNumbers();
                    }
                }
                else
                {
                    LstActiveNumbers = new ObservableCollection<VirtualNumberWithDetail>();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            finally
            {
                // Pass true only when the caller showed the loading dialog, as CmdRefreshData
                // does.
                if (IsBusy)
                {
                    Utilities.HideUserDialog(); // End Of Busy indicator
                }
            }
        }

        /// <summary>
        /// Any number not already in "(555) 123-4567" or "555-123-4567" form is rebuilt from its
        /// first three digits, the next three, and the rest; for example, "5551234567" becomes
        /// "(555) 123-4567". Numbers that already match keep their existing UsFormatNumber. A
        /// number shorter than six characters makes Substring throw, which is caught, leaving the
        /// remaining fields unset.
        /// </summary>
        public void UpdateActivePublicNumbers(VirtualNumberWithDetail virtualNumberWithDetail)
        {
            try
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(virtualNumberWithDetail.number, @"^(\([0-9]{3}\) |[0-9]{3}-)[0-9]{3}-[0-9]{4}$"))
                {
                    virtualNumberWithDetail.UsFormatNumber = string.Format("({0}) {1}-{2}", virtualNumberWithDetail.number.Substring(0, 3), virtualNumberWithDetail.number.Substring(3, 3), virtualNumberWithDetail.number.Substring(6));
                }
                // With a nickname the result reads, for example, "(555) 123-4567 - Office";
                // without one it is just the formatted number.
                if (!string.IsNullOrEmpty(virtualNumberWithDetail.NickName))
                {
                    virtualNumberWithDetail.FormattedNumberNickName = virtualNumberWithDetail.UsFormatNumber + " - " + virtualNumberWithDetail.NickName;
                }
                else
                {
                    virtualNumberWithDetail.FormattedNumberNickName = virtualNumberWithDetail.UsFormatNumber;
                }
                // IsChecked is changed only once a ConfigurePage with a view model exists;
                // otherwise it keeps its current value.
                if (App.Instance.oConfigurePage?.oConfigurePageViewModel != null)
                {
                    if (App.Instance.oConfigurePage.oConfigurePageViewModel.TempActivePublicNumbersList != null && App.Instance.oConfigurePage.oConfigurePageViewModel.TempActivePublicNumbersList.Count > 0)
                    {
                        // An item is checked when its number equals that of the first checked
                        // entry in the temporary list. If no entry there is checked, the
                        // comparison is against null, so every item ends up unchecked.
                        virtualNumberWithDetail.IsChecked = App.Instance.oConfigurePage.oConfigurePageViewModel.TempActivePublicNumbersList.FirstOrDefault(i => i.IsChecked == true)?.number == virtualNumberWithDetail.number;
                    }
                    else
                    {
                        // With no temporary list, the item is checked when its number equals the
                        // loaded configuration's format10Digit.
                        virtualNumberWithDetail.IsChecked = App.Instance.oConfigurePage.oConfigurePageViewModel.oAllConfigureDetails.format10Digit == virtualNumberWithDetail.number;
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// The plan is fetched only when not already cached; it is then kept in memory and also
        /// serialised into AppSettings. Early returns still pass through the finally block, so the
        /// loading dialog is always hidden.
        /// </summary>
        private async void AddActive()
        {
            try
            {
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                Utilities.ShowUserDialog(AppStrings.Loading);
                if (App.Instance.BravetoAPI.oPlan == null)
                {
                    App.Instance.BravetoAPI.oPlan = await App.Instance.BravetoAPI.GetPlanInfo();
                    if (App.Instance.BravetoAPI.oPlan == null)
                    {
                        Utilities.ToastMessage("Please try again...");
                        return;
                    }
                    AppSettings.UserPlanSerialized = Newtonsoft.Json.JsonConvert.SerializeObject(App.Instance.BravetoAPI.oPlan);
                    AppSettings.SaveUserPlan();
                }

                oAddBravetoInfo = await App.Instance.BravetoAPI.GetAddBravetoInfo();
                if (oAddBravetoInfo != null)
                {
                    // A pnMaximum of zero shows the plan popup, passing whether a trial is active.
                    // Any other value opens a freshly created SearchNumberPage.
                    if (oAddBravetoInfo.pnMaximum != 0)
                    {
                        App.Instance.oSearchNumberPage = new Views.AddBraveto.SearchNumberPage();
                        if (App.Instance.oSearchNumberPage.Parent == null)
                        {
                            await Navigation.PushAsync(App.Instance.oSearchNumberPage, AppSettings.Animations);
                        }
                    }
                    else
                    {
                        await Navigation.PushPopupAsync(new UpdatePlanAlertPopup(false, App.Instance.BravetoAPI.oPlan.trialActive));
                    }
                }
                else
                {
                    Utilities.ToastMessage("Please try again...");
                }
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
}
