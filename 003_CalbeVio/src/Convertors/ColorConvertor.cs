using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Convertors
{
    /// <summary>
    /// A field's validity to the colour of its error text: red while it is not valid.
    /// </summary>
    public class ColorConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool valid && !valid ? Color.Red : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
