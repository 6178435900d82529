/*
 * Passes through only the four state names IsInAlarmState, IsOutOfService, IsOverridden and
 * IsInFaultState; null or any other value becomes an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SyveTor.Views
{
    [ValueConversion(typeof(object), typeof(int))]
    public class StateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Compares the value's ToString, so enum values with these names match too.
            var res = value.ToString();
            if (res != "IsInAlarmState" 
                && res != "IsOutOfService" 
                && res != "IsOverridden"
                && res != "IsInFaultState") 
            {
                res = string.Empty;
            }

            return res;
        }

        /// <summary>
        /// One-way only; converting back throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("ConvertBack not supported");
        }
    }
}
