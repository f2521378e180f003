using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Convertors
{
    /// <summary>
    /// Negates a bool, both ways (two-way bindings such as IsChecked write the negation back).
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
