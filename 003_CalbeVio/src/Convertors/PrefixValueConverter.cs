/*
 * Truncates the bound value's text to the number of characters given by the binding parameter, for
 * one-way display.
 */
using System;
using Xamarin.Forms;

namespace CalbeVio.Convertors
{
    public class PrefixValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null values become an empty string, so the result is never null.
            string name = value?.ToString() ?? string.Empty;
            int count;

            // The parameter is read with ToString, so it must not be null. For example, "Jonathan"
            // with "3" becomes "Jon", while a non-numeric parameter or shorter text returns the
            // whole text.
            if (int.TryParse(parameter.ToString(), out count) && name.Length > count)
            {
                return name.Substring(0, count);
            }
            return name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
