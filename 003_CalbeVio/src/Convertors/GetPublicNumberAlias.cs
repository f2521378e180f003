/*
 * One-way converter that shows a phone number's nickname in place of the number when it matches
 * one of the app's virtual numbers. Otherwise the bound value passes through untouched.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using CalbeVio.Helper;

namespace CalbeVio.Convertors
{
    public class GetPublicNumberAlias : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string _response = null;

            if (value != null)
            {
                // Each virtual number is compared against the bound value after StripNonNumeric,
                // so punctuation in the displayed value does not prevent a match. The first match
                // wins.
                foreach (BravetoAPI.VirtualNumber obj in App.Instance.BravetoAPI.oVirtualNumbers)
                {
                    if (obj.number == Utilities.StripNonNumeric(value.ToString(), true))
                    {
                        _response = obj.NickName;
                        break;
                    }
                }

                // A missing or blank nickname falls back to the original value object, not the
                // stripped digits.
                if (!string.IsNullOrWhiteSpace(_response))
                    return _response;

                return value;
            }
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
