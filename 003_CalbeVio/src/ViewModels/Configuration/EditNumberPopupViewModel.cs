/*
 * Drives a popup that edits one entry of the configure page: a number that calls are forwarded to,
 * the user a web phone or app forward rings, or a notification or fax e-mail list. The constructor
 * used picks the mode. The treatment constructors leave PageName null, and the forward type then
 * decides between number and user; the e-mail constructor sets PageName. Save checks the network,
 * validates the input and sends the change to the server for the mode in force. It then writes the
 * result into the configure page's view model and closes the popup; a failed save leaves the popup
 * open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;
using Rg.Plugins.Popup.Services;
using CalbeVio.Helper;
using static CalbeVio.Helper.AppStates;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;
using Xamarin.Forms;

namespace CalbeVio.ViewModels.Configuration
{
    /// <summary>
    /// Editing of one forwarding number (or of a notification e-mail address) in a popup.
    /// </summary>
    public class EditNumberPopupViewModel : ViewModelBase
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null when adding or editing e-mails; SaveTreatment then sends an empty id and shows the
        /// adding text.
        /// </summary>
        private Treatment oTreatment;
        private ConfigureDetails oConfigureDetails;
        private ForwardType oForwardType;
        /// <summary>
        /// Set only by the e-mail constructor; a non-null value is what makes IsEmail true, and
        /// "Fax Receipt" selects the fax list.
        /// </summary>
        private string PageName;

        private string forwardingNumber;
        public string ForwardingNumber
        {
            get => forwardingNumber;
            set
            {
                if (string.Equals(forwardingNumber, value, StringComparison.Ordinal))
                    return;
                forwardingNumber = value;
                OnPropertyChanged(nameof(ForwardingNumber));
            }
        }

        private string emailAddress;
        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                if (string.Equals(emailAddress, value, StringComparison.Ordinal))
                    return;
                emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        /// <summary>
        /// Set from the number's length by the edit constructor and to true for e-mails; SaveTapped
        /// does not read it.
        /// </summary>
        private bool canSave;
        public bool CanSave
        {
            get => canSave;
            set
            {
                if (canSave == value)
                    return;
                canSave = value;
                OnPropertyChanged(nameof(CanSave));
            }
        }

        private string alias;

        public string Alias
        {
            get => alias;
            set
            {
                if (string.Equals(alias, value, StringComparison.Ordinal))
                    return;

                alias = value;
                OnPropertyChanged(nameof(Alias));
            }
        }

        /// <summary>
        /// How long the forwarding number rings, in seconds.
        /// </summary>
        public List<int> SecondsList { get; } = Enumerable.Range(1, 12).Select(i => i * 5).ToList();

        /// <summary>
        /// Defaults to 20, one of SecondsList's values 5, 10 and so on up to 60.
        /// </summary>
        private int selectedSeconds = 20;

        public int SelectedSeconds
        {
            get => selectedSeconds;
            set
            {
                if (selectedSeconds == value)
                    return;

                selectedSeconds = value;
                OnPropertyChanged(nameof(SelectedSeconds));
            }
        }

        /// <summary>
        /// Who the web phone or this app rings for: the signed-in user.
        /// </summary>
        public List<string> UserList { get; } = new List<string>();

        private string selectedUser;
        /// <summary>The user the web phone or this app rings for; Save needs one.</summary>
        public string SelectedUser
        {
            get => selectedUser;
            set
            {
                if (string.Equals(selectedUser, value, StringComparison.Ordinal))
                    return;
                selectedUser = value;
                OnPropertyChanged(nameof(SelectedUser));
                // IsUserSelected is computed from SelectedUser, so its change is raised here as
                // well.
                OnPropertyChanged(nameof(IsUserSelected));
            }
        }

        public bool IsUserSelected => !string.IsNullOrEmpty(SelectedUser);

        public string PopupTitle { get; }

        /// <summary>The popup edits a forwarding number, a web phone or app user, or e-mail addresses.</summary>
        public bool IsForwardingNumber => PageName == null && oForwardType == ForwardType.ToNumber;

        /// <summary>
        /// Every forward type other than ToNumber falls here when no page name is set.
        /// </summary>
        public bool IsWebDialer => PageName == null && oForwardType != ForwardType.ToNumber;

        public bool IsEmail => PageName != null;

        public Command CmdSave { get; }

        public Command CmdCancel { get; }

        /// <summary>
        /// Edits the forwarding number of an existing treatment.
        /// </summary>
        public EditNumberPopupViewModel(Treatment treatment, ConfigureDetails configureDetails, ForwardType forwardType)
        {
            oTreatment = treatment;
            oConfigureDetails = configureDetails;
            oForwardType = forwardType;
            // "5551234567" becomes "(555) 123-4567", which is 14 characters, so CanSave is true
            // only when formatting yields all ten digits.
            ForwardingNumber = FormatPhoneNumber(treatment.detail);
            CanSave = ForwardingNumber.Length == 14;
            Alias = treatment.alias;
            // A stored ring time outside the list, e.g. 7, keeps the 20-second default so the
            // picker can show it.
            if (SecondsList.Contains(treatment.secsToRing))
                SelectedSeconds = treatment.secsToRing;
            PopupTitle = AppStrings.EditForwardingNumber;
            CmdSave = new Command(SaveTapped);
            CmdCancel = new Command(CancelTapped);
            UserListInit();
        }

        /// <summary>
        /// Adds a new forwarding number.
        /// </summary>
        public EditNumberPopupViewModel(ConfigureDetails configureDetails, ForwardType forwardType)
        {
            oConfigureDetails = configureDetails;
            oForwardType = forwardType;
            PopupTitle = AppStrings.AddForwardingNumber;
            CmdSave = new Command(SaveTapped);
            CmdCancel = new Command(CancelTapped);
            UserListInit();
        }

        /// <summary>
        /// Edits an e-mail address of the given page's list.
        /// </summary>
        public EditNumberPopupViewModel(string emails, string pageName)
        {
            EmailAddress = emails;
            PageName = pageName;
            PopupTitle = "Edit Email";
            // E-mail mode starts out savable; validity is checked on save instead.
            CanSave = true;
            CmdSave = new Command(SaveTapped);
            CmdCancel = new Command(CancelTapped);
        }

        private void UserListInit()
        {
            // With no signed-in user name, the list stays empty and SelectedUser stays null, so a
            // save in user mode does nothing and the popup stays open.
            string userName = App.Instance?.BravetoAPI?.oUser?.userName;
            if (!string.IsNullOrEmpty(userName))
            {
                UserList.Add(userName);
                SelectedUser = userName;
            }
        }

        private async void CancelTapped(object obj)
        {
            // Cancel only closes the popup and sends nothing to the server.
            try
            {
                if (PopupNavigation.Instance.PopupStack.Any())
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
        /// Saves the forwarding number (new or edited), the user whose web phone or app calls are sent to, or the
        /// e-mail addresses, and closes the popup.
        /// </summary>
        private async void SaveTapped(object obj)
        {
            try
            {
                // Nothing is validated or sent while offline, and the popup stays open.
                if (!Utilities.NetworkConnected())
                {
                    Utilities.ToastMessage(AppStrings.NetworkNotConected);
                    return;
                }
                // Stays false in user mode without a selected user, which leaves the popup open.
                bool saved = false;
                if (IsEmail)
                {
                    saved = await SaveEmails();
                }
                else if (IsForwardingNumber)
                {
                    saved = await SaveForwardingNumber();
                }
                else if (IsWebDialer && IsUserSelected)
                {
                    // Calls sent to the app or the web phone ring the chosen user: a forwarding treatment to that user,
                    // named after the choice unless it has a name.
                    string name = !string.IsNullOrEmpty(Alias) ? Alias : oForwardType == ForwardType.CalbeVio ? "App" : "Web Phone";
                    // An empty alias becomes "App" for CalbeVio and "Web Phone" for every other
                    // user forward type.
                    saved = await SaveTreatment(SelectedUser, name);
                }
                if (saved && PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                // A throw can come while the progress dialog is showing, so the dialog is hidden
                // here too.
                Utilities.HideUserDialog();
                Logger.Error(ex);
            }
        }

        private async Task<bool> SaveForwardingNumber()
        {
            // "(555) 123-4567" gives "5551234567"; any other count, such as 11 digits with a
            // leading 1, is refused with a toast.
            string digits = new string((ForwardingNumber ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length != 10)
            {
                Utilities.ToastMessage(AppStrings.TenDigitNumberRequired);
                return false;
            }
            // A missing alias is sent as an empty string.
            return await SaveTreatment(digits, Alias ?? "");
        }

        /// <summary>
        /// Adds or edits the forwarding treatment to privateNumber (a number, or the user of the web phone or app).
        /// </summary>
        private async Task<bool> SaveTreatment(string privateNumber, string alias)
        {
            Utilities.ShowUserDialog(oTreatment == null ? AppStrings.AddingForwardingNo : AppStrings.UpdatingForwardingNo);
            // An empty id asks for a new treatment; otherwise the edited treatment's id is sent.
            // The returned list is taken as the updated treatments, and null is handled as a
            // failure.
            var treatments = await App.Instance.BravetoAPI.EditForwardingNumber(oTreatment?.id ?? "", oConfigureDetails.format10Digit, alias, privateNumber, SelectedSeconds);
            Utilities.HideUserDialog();
            if (treatments == null)
            {
                Utilities.ToastMessage(AppStrings.TryAgainMessage);
                return false;
            }
            var oConfigurePageViewModel = App.Instance.oConfigurePage.oConfigurePageViewModel;
            // The cached list is replaced first, so the rebuilt forwarding list and later reads
            // see the same data; ConfigureSettingChanged is then set to true.
            oConfigurePageViewModel.oAllConfigureDetails.treatments = treatments;
            oConfigurePageViewModel.LoadForwardCallDetails(treatments, oConfigurePageViewModel.oAllConfigureDetails.routeCallSubTreatment);
            oConfigurePageViewModel.ConfigureSettingChanged = true;
            return true;
        }

        private async Task<bool> SaveEmails()
        {
            string emails = (EmailAddress ?? "").Trim();
            if (emails.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Any(e => !Utilities.isValidEmail(e.Trim())))
            {
                Utilities.ToastMessage(AppStrings.ValidEmail);
                return false;
            }
            var oConfigurePageViewModel = App.Instance.oConfigurePage.oConfigurePageViewModel;
            // The public number comes from the configure page's cached details, not from a field
            // of this popup.
            string publicNumber = oConfigurePageViewModel.oAllConfigureDetails.format10Digit;
            Utilities.ShowUserDialog(AppStrings.Updating);
            // Only the exact page name "Fax Receipt" uses the fax call; any other name edits the
            // call notification e-mails.
            bool saved = PageName == "Fax Receipt"
                ? await App.Instance.BravetoAPI.EditDeleteFaxEmail(publicNumber, emails)
                : await App.Instance.BravetoAPI.EditDeleteNotificationEmail(publicNumber, emails);
            Utilities.HideUserDialog();
            if (!saved)
            {
                Utilities.ToastMessage(AppStrings.TryAgainMessage);
                return false;
            }
            if (PageName == "Fax Receipt")
            {
                // The cache is updated only after the server accepted the list, and the matching
                // section of the configure page is then refreshed from it.
                oConfigurePageViewModel.oAllConfigureDetails.faxEmailAddress = emails;
                oConfigurePageViewModel.FaxStatusUpdate(oConfigurePageViewModel.oAllConfigureDetails);
            }
            else
            {
                oConfigurePageViewModel.oAllConfigureDetails.forwardingEmail = emails;
                oConfigurePageViewModel.CallNotificationStatusUpdate(oConfigurePageViewModel.oAllConfigureDetails);
            }
            return true;
        }

        /// <summary>
        /// Formats the digits typed so far as a US number, "(555) 123-4567" once all ten are
        /// there (a leading country code 1 is dropped). No separator is added after the last
        /// digit, so deleting works as typed.
        /// </summary>
        public string FormatPhoneNumber(string number)
        {
            string ret = "";
            try
            {
                // Traces: "15551234567" drops the 1 and gives "(555) 123-4567"; "55512" gives
                // "(555) 12"; "555" gives "(555"; "555123456789" is cut to its first ten digits.
                var digits = new string((number ?? "").Where(char.IsDigit).ToArray());
                // The leading 1 is dropped only beyond ten digits, so a ten-digit number starting
                // with 1 keeps it.
                if (digits.Length > 10 && digits[0] == '1')
                {
                    digits = digits.Substring(1);
                }
                if (digits.Length > 10)
                {
                    digits = digits.Substring(0, 10);
                }

                if (digits.Length == 0)
                    ret = "";
                else if (digits.Length <= 3)
                    ret = "(" + digits;
                else if (digits.Length <= 6)
                    ret = "(" + digits.Substring(0, 3) + ") " + digits.Substring(3);
                else
                    ret = "(" + digits.Substring(0, 3) + ") " + digits.Substring(3, 3) + "-" + digits.Substring(6);
            }
            catch (Exception ex)
            {
                // Any error yields an empty string, which the edit constructor's length check then
                // treats as not savable.
                Logger.Error(ex);
            }
            return ret;
        }
    }
}
