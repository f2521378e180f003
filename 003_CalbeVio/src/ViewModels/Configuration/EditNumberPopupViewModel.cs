using System;
using System.Linq;
using NLog;
using static CalbeVio.Helper.AppStates;
using static CalbeVio.Helper.BravetoAPI;
using CalbeVio.ViewModels.Base;

namespace CalbeVio.ViewModels.Configuration
{
    /// <summary>
    /// Editing of one forwarding number (or of a notification e-mail address) in a popup.
    /// </summary>
    public class EditNumberPopupViewModel : ViewModelBase
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private Treatment oTreatment;
        private ConfigureDetails oConfigureDetails;
        private ForwardType oForwardType;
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

        /// <summary>
        /// Edits the forwarding number of an existing treatment.
        /// </summary>
        public EditNumberPopupViewModel(Treatment treatment, ConfigureDetails configureDetails, ForwardType forwardType)
        {
            oTreatment = treatment;
            oConfigureDetails = configureDetails;
            oForwardType = forwardType;
            ForwardingNumber = FormatPhoneNumber(treatment.detail);
            CanSave = ForwardingNumber.Length == 14;
        }

        /// <summary>
        /// Adds a new forwarding number.
        /// </summary>
        public EditNumberPopupViewModel(ConfigureDetails configureDetails, ForwardType forwardType)
        {
            oConfigureDetails = configureDetails;
            oForwardType = forwardType;
        }

        /// <summary>
        /// Edits an e-mail address of the given page's list.
        /// </summary>
        public EditNumberPopupViewModel(string emails, string pageName)
        {
            EmailAddress = emails;
            PageName = pageName;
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
                var digits = new string((number ?? "").Where(char.IsDigit).ToArray());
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
                Logger.Error(ex);
            }
            return ret;
        }
    }
}
