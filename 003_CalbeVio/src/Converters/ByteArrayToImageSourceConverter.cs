using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace CalbeVio.Converters
{
    /// <summary>
    /// Shows image bytes (e.g. a shared contact's photo) as an ImageSource; no bytes give no image.
    /// </summary>
    public class ByteArrayToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            byte[] bytes = value as byte[];

            if (bytes == null || bytes.Length == 0)
                return null;

            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
