using System;
using System.Linq;
using CalbeVio.Droid.Classes;

namespace CalbeVio.Droid.Twilio
{
    public partial class CallInProgressActivity
    {
        /// <summary>
        /// A US number as the call screen shows it: "+15185551234" or "5185551234" gives "(518) 555-1234". Anything
        /// that is not a 10-digit US number (with or without the leading 1) comes back as it was.
        /// </summary>
        private string FormatUSPhoneNumber(string phoneNumber)
        {
            try
            {
                if (string.IsNullOrEmpty(phoneNumber))
                {
                    return phoneNumber;
                }

                string digits = new string(phoneNumber.Where(char.IsDigit).ToArray());
                if (digits.Length == 11 && digits[0] == '1')
                {
                    digits = digits.Substring(1);
                }
                if (digits.Length != 10)
                {
                    return phoneNumber;
                }

                return "(" + digits.Substring(0, 3) + ") " + digits.Substring(3, 3) + "-" + digits.Substring(6);
            }
            catch (Exception ex)
            {
                LogService.ErrorLog(TAG, ex);
                return phoneNumber;
            }
        }
    }
}
