using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Convertors
{
    /// <summary>
    /// Adds one to an int, e.g. a zero-based carousel position shown as "1 of 3".
    /// </summary>
    public class AddOneConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value + 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
