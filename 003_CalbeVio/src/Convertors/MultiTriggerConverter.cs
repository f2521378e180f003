using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Convertors
{
    /// <summary>
    /// An entry's text to whether it is filled in, for a trigger that waits on several entries.
    /// </summary>
    public class MultiTriggerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
