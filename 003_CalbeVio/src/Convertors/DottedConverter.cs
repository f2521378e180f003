using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Convertors
{
    /// <summary>
    /// Cuts a text longer than MaxLength characters to its first MaxLength characters followed
    /// by "...", so a long nickname fits the toolbar.
    /// </summary>
    public class DottedConverter : IValueConverter
    {
        private const int MaxLength = 15;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value as string;

            if (text != null && text.Length > MaxLength)
                return text.Substring(0, MaxLength) + "...";

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
