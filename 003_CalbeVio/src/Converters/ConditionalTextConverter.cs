using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Converters
{
    /// <summary>
    /// Gives a text for a value: for a bool with a "TextIfFalse|TextIfTrue" parameter, the text
    /// for that condition; any other value as its text (null stays null), ready for the next
    /// converter of a ValueConverterGroup, such as StringToPhoneConverter.
    /// </summary>
    public class ConditionalTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool condition && parameter is string texts)
            {
                string[] parts = texts.Split('|');
                if (parts.Length == 2)
                    return condition ? parts[1] : parts[0];
            }

            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
