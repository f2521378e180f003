/*
 * Picks one entry out of a comma-separated list of file paths, chosen by the binding parameter,
 * for use as an image source.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace CalbeVio.Convertors
{
    public class MultiFilePathsToImageConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string _response = "";
            string _paramResponse = value as string;
            // The parameter has to be a boxed int; any other type throws InvalidCastException on
            // this cast.
            int _paramIndex = (int)parameter;

            if (!string.IsNullOrEmpty(_paramResponse))
            {
                // The comma count is the number of entries minus one. For example,
                // "a.png,b.png,c.png" has 2 commas.
                int _totalcount = _paramResponse.Count(x => x == ',');

                // Only indexes 0 to 3 are served, and only when enough entries exist. With
                // "a.png,b.png,c.png", index 2 gives "c.png" while index 3 or 4 gives "". Entries
                // are not trimmed.
                if (_paramIndex == 0 && _totalcount >= 0)
                    _response = _paramResponse.Split(',')[_paramIndex];
                else if (_paramIndex == 1 && _totalcount >= 1)
                    _response = _paramResponse.Split(',')[_paramIndex];
                else if (_paramIndex == 2 && _totalcount >= 2)
                    _response = _paramResponse.Split(',')[_paramIndex];
                else if (_paramIndex == 3 && _totalcount >= 3)
                    _response = _paramResponse.Split(',')[_paramIndex];
            }

            // A null or empty value, or an index out of range, returns an empty string rather than
            // null.
            return _response;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
