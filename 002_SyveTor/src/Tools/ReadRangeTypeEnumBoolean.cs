/*
 * Binds a radio-button group to one value: a button is checked when its ConverterParameter equals
 * the bound value, and checking it writes that parameter back.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace SyveTor.Tools
{
    public class ReadRangeTypeEnumBoolean : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (parameter.Equals(value))
            {
                return true;
            }
            return false;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool)value)
            {
                return parameter;
            }
            // UnsetValue keeps an unchecked button from changing the source.
            return DependencyProperty.UnsetValue;
        }
    }
}
