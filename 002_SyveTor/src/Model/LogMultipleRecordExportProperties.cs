/*
 * Splits one trend-log-multiple record into flat fields for export: date and time as fixed
 * invariant text, the three status flags as booleans, the time change as text, and the logged
 * values as the same texts the display rows use. Fields that do not belong to the record's type
 * keep their default values.
 */
using System.Collections.Generic;
using System.Globalization;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model
{
    /// <summary>
    /// Exporteigenschaften Logrecord eines Trendlog-Multiple - zerlegter Logrecord
    /// </summary>
    public class LogMultipleRecordExportProperties
    {
        public eBACnetLogMultipleRecordType RecordType { get; set; }

        /// <summary>
        /// Datumsstempel (MM-DD-YYYY)
        /// </summary>
        public string DateStamp { get; set; }

        /// <summary>
        /// Zeitstempel (HH:mm:ss)
        /// </summary>
        public string TimeStamp { get; set; }

        /// <summary>
        /// Wochentag
        /// </summary>
        public string WeekDay { get; set; }

        public bool LogDisabled { get; set; }

        public bool LogBufferPurgedDisabled { get; set; }

        public bool LogInterrupted { get; set; }

        /// <summary>
        /// Zeitänderung; leer ausser bei Records dieses Typs
        /// </summary>
        public string TimeChange { get; set; }

        /// <summary>
        /// Geloggte Werte
        /// </summary>
        public List<string> LogDataList { get; set; }

        public LogMultipleRecordExportProperties(BACnetLogMultipleRecord rec)
        {
            RecordType = rec.RecordType;
            var date = rec.TimeStamp.Date;
            var time = rec.TimeStamp.Time;
            // A day of 32 or more gives an empty date; month 3 and day 7 give "03-07-" followed by
            // the year.
            DateStamp = date.DayOfMonth < 32
                ? string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D2}-{2}", date.Month, date.DayOfMonth, date.Year)
                : string.Empty;
            // Each part is padded to two digits, so 9, 5 and 3 give "09:05:03"; hundredths are
            // dropped.
            TimeStamp = string.Format(CultureInfo.InvariantCulture, "{0:D2}:{1:D2}:{2:D2}", time.Hour, time.Minute, time.Second);
            WeekDay = BACnetDate.GetDayOfWeekEnglishExpression(date.DayOfWeek);
            LogDataList = LogMultipleRecordDisplayView.GetLogDataList(rec);
            // A status with a flag count other than three leaves all three flags false.
            if (rec.RecordType == eBACnetLogMultipleRecordType.Status && rec.Status != null && rec.Status.Length == 3)
            {
                LogDisabled = rec.Status[0];
                LogBufferPurgedDisabled = rec.Status[1];
                LogInterrupted = rec.Status[2];
            }
            if (rec.RecordType == eBACnetLogMultipleRecordType.TimeChange)
            {
                TimeChange = rec.TimeChange.ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
