/*
 * Flattens one BACnet log record into text and flag properties for export. The constructor does
 * all the work. It formats the record's timestamp into separate date, time and weekday strings and
 * maps the first four status flag bits to nullable booleans. It then switches on the record type
 * and casts the record to the matching subtype to fill the failure fields, the three log status
 * booleans or the LogDatum text. Properties that the chosen case does not touch stay null or
 * false.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Tools;
using SyveTor.StringTables;
using System;
using System.Globalization;
using System.Windows;
using System.Collections;

namespace SyveTor.Model
{
    /// <summary>
    /// Exporteigenschaften Logrecord - zerlegter Logrecord
    /// </summary>
    public class LogRecordExportProperties
    {
        /// <summary>
        /// Typ des Records
        /// </summary>
        public eBACnetLogRecordType RecordType { get; set; }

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
        
        /// <summary>
        /// In Alarm Flag
        /// </summary>
        public bool? InAlarm { get; set; }

        /// <summary>
        /// Störungsflag
        /// </summary>
        public bool? Fault { get; set; }

        /// <summary>
        /// Übersteuerungstatus Flag
        /// </summary>
        public bool? Overridden { get; set; }

        /// <summary>
        /// Außer Betrieb Flag
        /// </summary>
        public bool? OutOfService { get; set; }

        /// <summary>
        /// Protokollierungsstatus deaktiviert
        /// </summary>
        public bool LogDisabled { get; set; }

        /// <summary>
        /// Protokollpuffer/Logbuffer gelöscht
        /// </summary>
        public bool LogBufferPurgedDisabled { get; set; }

        /// <summary>
        /// Protokollierung wurde unterbrochen/Logging interrupted
        /// </summary>
        public bool LogInterrupted { get; set; }

        /// <summary>
        /// Aufgetretene Fehlfunktion
        /// </summary>
        public string Function { get; set; }

        /// <summary>
        /// Fehlertyp
        /// </summary>
        public string Failure { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Logdatenpaket
        /// </summary>
        public string LogDatum { get; set; }

        /// <summary>
        /// Datum eines BACnetDatetimes
        /// </summary>
        /// <param name="t">Datetime</param>
        /// <returns>Datestring</returns>
        private string BACnetDateToDate(BACnetDateTime t)
        {
            // Wenn BACnetDate leer ist, dann fehler ergeben sich bereits beim Aktualisieren der Liste
            string retVal = string.Empty;
            // Any day value of 32 or more cannot be a calendar day, so the method returns an empty
            // string instead of a partial date.
            if (t.Date.DayOfMonth < 32)
            {
                string day = t.Date.DayOfMonth.ToString("D2", CultureInfo.InvariantCulture);
                string month = t.Date.Month.ToString("D2", CultureInfo.InvariantCulture);
                string year = t.Date.Year.ToString(CultureInfo.InvariantCulture);
                // Month comes first, so month 3 and day 7 give "03-07-" followed by the year,
                // which is not padded.
                retVal = String.Format("{0}-{1}-{2}", month, day, year);
            }
            return retVal;
        }

        /// <summary>
        /// Zeit eines BACnetDatetimes
        /// </summary>
        /// <param name="t">Datetime</param>
        /// <returns>Zeitstring</returns>
        private string BACnetDateToTime(BACnetDateTime t)
        {
            // Wenn BACnetDate leer ist, dann fehler ergeben sich bereits beim Aktualisieren der Liste
            string retVal = string.Empty;
            // Unlike the date, there is no range check here. Each part is padded to at least two
            // digits, so hour 7, minute 5 and second 0 give "07:05:00"; longer values pass through
            // unchanged.
            string hour = t.Time.Hour.ToString("D2", CultureInfo.InvariantCulture);
            string minute = t.Time.Minute.ToString("D2", CultureInfo.InvariantCulture);
            string second = t.Time.Second.ToString("D2", CultureInfo.InvariantCulture);
            retVal = String.Format("{0}:{1}:{2}", hour, minute, second);
            return retVal;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="rec">Zu zerkrümelnder Logrecord</param>
        public LogRecordExportProperties(BACnetLogRecord rec)
        {
            RecordType = rec.RecordType;
            DateStamp = BACnetDateToDate(rec.TimeStamp);
            TimeStamp = BACnetDateToTime(rec.TimeStamp);
            // The weekday comes from the timestamp's DayOfWeek through the BACnetDate helper and
            // ignores the day check above, so it is filled even when DateStamp is empty.
            WeekDay = BACnetDate.GetDayOfWeekEnglishExpression(rec.TimeStamp.Date.DayOfWeek);
            // Only an array with at least four bits is read, using indexes 0 to 3. A null or
            // shorter array sets all four flags to null, which keeps "no flags available" apart
            // from false.
            if (rec.StatusFlags != null && rec.StatusFlags.Length > 3)
            {
                BitArray _flags = rec.StatusFlags;
                InAlarm = _flags[0];
                Fault = _flags[1];
                Overridden = _flags[2];
                OutOfService = _flags[3];
            }
            else
            {
                InAlarm = Fault = Overridden = OutOfService = null;
            }

            BACnetLogRecordFailure fail;
            BACnetLogRecordBitString bits; 
            BACnetLogRecordTimeChange timechg;
            BACnetLogRecordReal lreal;
            BACnetLogRecordBool lbool;
            BACnetLogRecordStatus status;
            BACnetLogRecordSigned sint;
            BACnetLogRecordUnsigned luint;
            BACnetLogRecordEnum eint;

            // Each case casts the record to the subtype that its RecordType names. If the cast
            // yields null, that case sets nothing. Record types without a case leave every
            // value-related property unset.
            switch (rec.RecordType)
            {
                case eBACnetLogRecordType.Null:
                    // Null records get the literal text "NULL", so they can be told apart from
                    // records whose value could not be read.
                    LogDatum = "NULL";
                    break;
                case eBACnetLogRecordType.Failure:
                    fail = rec as BACnetLogRecordFailure;
                    if (fail != null)
                    {
                        // Failure records fill only Function, Failure and Status, and LogDatum
                        // stays null.
                        Function = fail.Value.Function;
                        Failure = fail.Value.Failure.ToString();
                        Status = fail.Value.Status.ToString();
                    }
                    break;
                case eBACnetLogRecordType.BitString:
                    bits = rec as BACnetLogRecordBitString;
                    if (bits != null)
                    {
                        // LogDatum starts as null, and concatenating null with a string keeps just
                        // the string. Each element is therefore appended followed by " / ":
                        // elements A and B build "A / B / ".
                        foreach (var val in bits.Value)
                        {
                            LogDatum += val + " / ";
                        }
                        // The trailing " / " is cut off, so "A / B / " becomes "A / B". With no
                        // elements, LogDatum stays null and the check skips the trim.
                        if (LogDatum != null && LogDatum.Length > 3)
                            LogDatum = LogDatum.Substring(0, LogDatum.Length - 3);
                    }
                    break;
                case eBACnetLogRecordType.TimeChange:
                    timechg = rec as BACnetLogRecordTimeChange;
                    if (timechg != null)
                        LogDatum = timechg.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case eBACnetLogRecordType.Real:
                    lreal = rec as BACnetLogRecordReal;
                    if (lreal != null)
                        LogDatum = lreal.Value.ToString(string.Format("F{0}",Settings.Resolution), CultureInfo.InvariantCulture);
                    break;
                case eBACnetLogRecordType.Bool:
                    lbool = rec as BACnetLogRecordBool;
                    if (lbool != null)
                        LogDatum = lbool.Value == true ? Resources.LogRecordDisplayView_LogRecordDisplayView_Wahr : Resources.LogRecordDisplayView_LogRecordDisplayView_Falsch;
                    break;
                case eBACnetLogRecordType.Status:
                    status = rec as BACnetLogRecordStatus;
                    // Only a status array of exactly three bits is read. Otherwise the three log
                    // flags keep their default of false, and LogDatum stays null for status
                    // records in every case.
                    if (status != null && status.Value.Length == 3)
                    {
                        LogDisabled = status.Value[0];
                        LogBufferPurgedDisabled = status.Value[1];
                        LogInterrupted = status.Value[2];
                    }
                    break;
                case eBACnetLogRecordType.Signed:
                    sint = rec as BACnetLogRecordSigned;
                    if (sint != null)
                        LogDatum = sint.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case eBACnetLogRecordType.Unsigned:
                    luint = rec as BACnetLogRecordUnsigned;
                    if (luint != null)
                        LogDatum = luint.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case eBACnetLogRecordType.Enum:
                    eint = rec as BACnetLogRecordEnum;
                    if (eint != null)
                        LogDatum = eint.Value.ToString(CultureInfo.InvariantCulture);
                    break;
                case eBACnetLogRecordType.Any:
                    BACnetLogRecordAny any = rec as BACnetLogRecordAny;
                    if (any != null)
                        LogDatum = any.ValueToString();
                    break;
            }
           
        }

    }
}
