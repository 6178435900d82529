using System.Globalization;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// BACnet date. Year is the full year; 255 in a field means unspecified (ASHRAE 135-2012,
    /// 20.2.12), and so does a value below 1, which is what a date holds whose field was never set
    /// or was decoded from "any".
    /// </summary>
    public class BACnetDate
    {
        private static readonly string[] _dayNames = { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
        private static readonly string[] _monthNames = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December", "Odd", "Even" };

        public int Year { get; set; }
        public int Month { get; set; }
        public int DayOfMonth { get; set; }

        /// <summary>
        /// 1 = Monday to 7 = Sunday.
        /// </summary>
        public int DayOfWeek { get; set; }

        /// <summary>
        /// A new date with every field unspecified on each read, so callers may change it.
        /// </summary>
        public static BACnetDate UnspecifiedDate
        {
            get { return new BACnetDate { Year = 255, Month = 255, DayOfMonth = 255, DayOfWeek = 255 }; }
        }

        /// <summary>
        /// True for 255 and for values below 1.
        /// </summary>
        public static bool IsDateValueUnspecified(int value)
        {
            return value < 1 || value == 255;
        }

        /// <summary>
        /// True for a year below 1 (the stack's 65535 read as a 16-bit signed number is -1), for 255
        /// and for the stack's own unspecified year, BACnetConstants.UnspecifiedYear.
        /// </summary>
        public static bool IsYearValueUnspecified(int year)
        {
            return year < 1 || year == 255 || year == BACnetConstants.UnspecifiedYear;
        }

        /// <summary>
        /// 1 gives "Monday" to 7 "Sunday"; any other value gives "*".
        /// </summary>
        public static string GetDayOfWeekEnglishExpression(int dayOfWeek)
        {
            return (dayOfWeek >= 1 && dayOfWeek <= 7) ? _dayNames[dayOfWeek - 1] : "*";
        }

        /// <summary>
        /// 1 gives "January" to 12 "December", 13 "Odd" and 14 "Even"; any other value gives "*".
        /// </summary>
        public static string GetMonthEnglishExpression(int month)
        {
            return (month >= 1 && month <= 14) ? _monthNames[month - 1] : "*";
        }

        /// <summary>
        /// EPICS text without brackets, e.g. "Monday,24-January-2011"; unspecified fields give "*".
        /// </summary>
        public string CreateEPICSWithoutType()
        {
            string day = IsDateValueUnspecified(DayOfMonth) ? "*" : DayOfMonth.ToString(CultureInfo.InvariantCulture);
            string year = IsYearValueUnspecified(Year) ? "*" : Year.ToString(CultureInfo.InvariantCulture);
            return string.Format("{0},{1}-{2}-{3}", GetDayOfWeekEnglishExpression(DayOfWeek), day,
                GetMonthEnglishExpression(Month), year);
        }
    }
}
