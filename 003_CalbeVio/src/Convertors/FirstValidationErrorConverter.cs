/*
 * One-way binding converter that turns a collection of validation messages into its first message,
 * or null when there is nothing to show.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Globalization;

namespace CalbeVio.Convertors
{
    public class FirstValidationErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not an ICollection<string> fall through to null. For example,
            // ["Required", "Too short"] yields "Required" and an empty list yields null.
            if (value is ICollection<string> strings)
            {
                return strings.Count > 0 ?
            strings.ElementAt(0) : null;
            }

            return null;
        }

        /// <summary>
        /// Returns null, so the binding is effectively one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
