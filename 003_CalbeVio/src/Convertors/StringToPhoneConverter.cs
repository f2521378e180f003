/*
 * Formats a bound phone number string for display in national style for the configured dialing
 * region, leaving short or non-string values as they are.
 */
using System;
using Xamarin.Forms;
using CalbeVio.Helper;
using PhoneNumbers;

namespace CalbeVio.Convertors
{
    public class StringToPhoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string _phoneNumber = value as string;

            // Non-strings and strings shorter than 10 characters are returned as the original
            // value without formatting. The length counts every character, including punctuation.
            if (string.IsNullOrEmpty(_phoneNumber) || _phoneNumber.Length < 10)
                return value;

            // Formatting is handed to PhoneNumbersFormat with AppSettings.DialingFromRegion and
            // PhoneNumberFormat.NATIONAL.
            return PhoneNumbersFormat.GetFormattedNumber(_phoneNumber, AppSettings.DialingFromRegion, PhoneNumberFormat.NATIONAL);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
