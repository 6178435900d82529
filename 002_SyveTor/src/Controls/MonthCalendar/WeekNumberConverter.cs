/*
 * Multi-binding converter that returns the week number for a weekday column of a calendar month.
 * It takes the week rule from the binding culture and leaves the calculation to
 * CalendarDataGenerator.GetWeekNumber.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SyveTor.Controls.MonthCalendar
{
	public sealed class WeekNumberConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			if (values == null)
			{
				throw new ArgumentNullException("values");
			}
			if (values.Length != 2)
			{
				throw new ArgumentException("Wrong argument number.");
			}
			// Values of any other types, like a -1 from the generator, give -1.
			if ((values[0] is DayOfWeek && values[1] is DateTime))
			{
				DayOfWeek dayOfWeek = (DayOfWeek)values[0];
				DateTime dt = (DateTime)values[1];
				// The converter parameter must be an integer in string form; it is passed on as
				// the generator's fifth argument.
				int value = int.Parse((string)parameter, CultureInfo.InvariantCulture);
				// The bounds cover the whole month of dt: from midnight on day 1 up to one second
				// before midnight on day 1 of the following month.
				DateTime minDate = new DateTime(dt.Year, dt.Month, 1);
				DateTime maxDate = minDate.AddMonths(1).AddSeconds(-1.0);
				int weekNumber = CalendarDataGenerator.GetWeekNumber(dt.Year, dt.Month, dayOfWeek, culture.DateTimeFormat.CalendarWeekRule, value, minDate, maxDate);
				if (weekNumber != -1)
				{
					return weekNumber;
				}
			}
			return -1;
		}

		/// <summary>
		/// One-way only; nothing is converted back.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
