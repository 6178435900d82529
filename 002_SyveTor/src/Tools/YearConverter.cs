/*
 * Shows an unspecified BACnet year as "*" and turns an empty or "*" entry back into the
 * unspecified-year constant. Any other value passes through unchanged in both directions, leaving
 * its conversion to the binding.
 */
using System;
using System.Windows.Data;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Tools
{
    public class YearConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only int values are checked; a boxed value of any other type is returned as it is.
            if (value is int)
            {
                int year = (int)value;
                if (BACnetDate.IsYearValueUnspecified(year))
                {
                    return "*";
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string str_value = value.ToString();
            
            if (str_value == string.Empty || str_value == "*")
            {
                return BACnetConstants.UnspecifiedYear;
            }
            
            return value;
        }
    }
}
