using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model
{
    /// <summary>
    /// Read-only display row built once from a trend-log-multiple record: the status or time
    /// change as LogDatum, the logged values as LogDataList.
    /// </summary>
    public class LogMultipleRecordDisplayView
    {
        public eBACnetLogMultipleRecordType RecordType { get; set; }

        public DateTime? DateTimeStamp { get; set; }

        /// <summary>
        /// Weekday of Record
        /// </summary>
        public string WeekDay { get; set; }

        public string LogDatum { get; set; }

        /// <summary>
        /// One text per logged value, in the order of the log's properties.
        /// </summary>
        public List<string> LogDataList { get; set; }

        public LogMultipleRecordDisplayView(BACnetLogMultipleRecord rec)
        {
            RecordType = rec.RecordType;
            DateTimeStamp = BACnet.BACnetObject.BacnetDateTimeToDateTime(rec.TimeStamp);
            WeekDay = BACnetDate.GetDayOfWeekEnglishExpression(rec.TimeStamp.Date.DayOfWeek);
            LogDataList = GetLogDataList(rec);
            switch (rec.RecordType)
            {
                case eBACnetLogMultipleRecordType.Status:
                    // Only a status of exactly three flags is shown, as for single records.
                    if (rec.Status != null && rec.Status.Length == 3)
                    {
                        LogDatum = Resources.LogDisabled + ": " + rec.Status[0] + " / "
                                   + Resources.LogRecordDisplayView_LogRecordDisplayView_BufferPurged + ": " + rec.Status[1] + " / "
                                   + Resources.LogInterrupted + ": " + rec.Status[2];
                    }
                    break;
                case eBACnetLogMultipleRecordType.TimeChange:
                    LogDatum = rec.TimeChange.ToString(CultureInfo.InvariantCulture);
                    break;
            }
        }

        /// <summary>
        /// A value of a type without a text of its own shows its entry type.
        /// </summary>
        internal static List<string> GetLogDataList(BACnetLogMultipleRecord rec)
        {
            if (rec.LogData == null)
            {
                return new List<string>();
            }
            return rec.LogData.Select(entry => entry is BACnetLogMultipleRecordAny any ? any.ValueToString() : entry.EntryType.ToString()).ToList();
        }
    }
}
