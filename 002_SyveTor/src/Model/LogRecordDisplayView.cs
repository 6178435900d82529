/*
 * Converts a single BACnet log record into display strings, all in the constructor. The timestamp
 * is kept both as text and as a nullable DateTime. The weekday comes from the record's date, the
 * four status flags are spelled out with resource labels, and the value is formatted according to
 * the record's type. Numbers and booleans inside values and flags are formatted with the invariant
 * culture, so only the resource labels change with the UI language.
 */
using System;
using System.Collections;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.StringTables;
using SyveTor.Tools;

namespace SyveTor.Model
{
    public class LogRecordDisplayView
    {
        public eBACnetLogRecordType RecordType { get; set; }

        /// <summary>
        /// BACnetDateTime as Text
        /// </summary>
        public string TimeStamp { get; set; }

        /// <summary>
        /// Stays null when the record carries no status flags or fewer than four bits.
        /// </summary>
        public string StatusFlags { get; set; }

        /// <summary>
        /// Stays null for an unhandled record type, or when the record's runtime class does not
        /// match its RecordType.
        /// </summary>
        public string LogDatum { get; set; }

        public DateTime? DateTimeStamp { get; set; }

        /// <summary>
        /// Weekday of Record
        /// </summary>
        public string WeekDay { get; set; }

        public LogRecordDisplayView(SolreZo.BACnet.BACnetBaseLibrary.BACnetLogRecord rec) 
        {
            this.RecordType = rec.RecordType;
            
            this.TimeStamp = SyveTor.Model.BACnet.BACnetObject.BacnetDateTimeToString(rec.TimeStamp);
            this.DateTimeStamp = SyveTor.Model.BACnet.BACnetObject.BacnetDateTimeToDateTime(rec.TimeStamp);

            // Only the date part of the timestamp feeds the weekday; the time part is not used.
            this.WeekDay = BACnetDate.GetDayOfWeekEnglishExpression(rec.TimeStamp.Date.DayOfWeek);
            // Bits 0 to 3 are read, so at least four bits are required. Shorter or null arrays are
            // skipped rather than throwing. Example: bits true,false,false,false give "<InAlarm
            // label>: True / <Fault label>: False / <Overridden label>: False / <OutOfService
            // label>: False".
            if (rec.StatusFlags != null && rec.StatusFlags.Length > 3)
            {
                BitArray bits = rec.StatusFlags;
                this.StatusFlags=Resources.LogRecordDisplayView_LogRecordDisplayView_InAlarm+": "+bits[0].ToString(System.Globalization.CultureInfo.InvariantCulture)+" / "
                    +Resources.LogRecordDisplayView_LogRecordDisplayView_Fault+": "+bits[1].ToString(System.Globalization.CultureInfo.InvariantCulture)+" / "
                    +Resources.LogRecordDisplayView_LogRecordDisplayView_Overridden+": "+bits[2].ToString(System.Globalization.CultureInfo.InvariantCulture)+" / "
                    +Resources.LogRecordDisplayView_LogRecordDisplayView_OutOfService+": "+bits[3].ToString(System.Globalization.CultureInfo.InvariantCulture);
                               
            }
            // Each case casts with "as" and checks for null, so a mismatched record leaves
            // LogDatum unset instead of throwing.
            switch (rec.RecordType)
            {
                case eBACnetLogRecordType.Null:
                    this.LogDatum = "NULL";
                    break;
                case eBACnetLogRecordType.Failure:
                    BACnetLogRecordFailure f = rec as BACnetLogRecordFailure;
                    if (f != null)
                    {
                        this.LogDatum =
                            Resources.LogRecordDisplayView_LogRecordDisplayView_Function+": " + f.Value.Function + " / " +
                            Resources.LogRecordDisplayView_LogRecordDisplayView_Failure+": " + f.Value.Failure + " / " +
                            Resources.LogRecordDisplayView_LogRecordDisplayView_Status+": " + f.Value.Status;
                    }
                    break;
                case eBACnetLogRecordType.BitString:
                    BACnetLogRecordBitString bstring = rec as BACnetLogRecordBitString;
                    if (bstring != null)
                    {
                        // LogDatum starts null here, and concatenating onto null acts like an
                        // empty string. Each bit is appended with a trailing " / ". Example: bits
                        // true,false build "True / False / ".
                        foreach (bool b in bstring.Value) this.LogDatum += b + " / ";
                        // Cuts the final " / ", so "True / False / " becomes "True / False". The
                        // length guard also covers an empty bit string, which leaves LogDatum
                        // null.
                        if (this.LogDatum != null && this.LogDatum.Length > 3) this.LogDatum = this.LogDatum.Substring(0, this.LogDatum.Length - 3);
                    }
                    break;
                case eBACnetLogRecordType.TimeChange:
                    BACnetLogRecordTimeChange change = rec as BACnetLogRecordTimeChange;
                    if (change != null)
                    {
                        this.LogDatum = change.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    break;
                case eBACnetLogRecordType.Real:
                    BACnetLogRecordReal real = rec as BACnetLogRecordReal;
                    if (real != null)
                    {
                        // Settings.Resolution sets the number of decimal places in a fixed-point
                        // format. Example: with Resolution 2, a value of 3.14159 becomes "3.14".
                        this.LogDatum = real.Value.ToString("F" + Settings.Resolution, 
                                                             System.Globalization.CultureInfo.InvariantCulture);
                    }
                    break;
                case eBACnetLogRecordType.Bool:
                    BACnetLogRecordBool logbool = rec as BACnetLogRecordBool;
                    if (logbool!=null)
                    {
                       // The displayed word is one of two resource labels chosen by the boolean
                       // value, so it is localized, unlike the bits in the flags above.
                       this.LogDatum=logbool.Value?Resources.LogRecordDisplayView_LogRecordDisplayView_Wahr:Resources.LogRecordDisplayView_LogRecordDisplayView_Falsch;
                    }
                    break;

                case eBACnetLogRecordType.Status:
                    BACnetLogRecordStatus status = rec as BACnetLogRecordStatus;
                    // Exactly three entries are required, read in order as disabled, buffer purged
                    // and interrupted. Any other length leaves LogDatum null.
                    if (status != null && status.Value.Length == 3)
                    {
                        this.LogDatum = Resources.LogDisabled + ": " + status.Value[0] + " / ";
                        this.LogDatum += Resources.LogRecordDisplayView_LogRecordDisplayView_BufferPurged + ": " + status.Value[1] + " / ";
                        this.LogDatum += Resources.LogInterrupted + ": " + status.Value[2];
                    }
                    break;

                case eBACnetLogRecordType.Signed:
                    BACnetLogRecordSigned signed = rec as BACnetLogRecordSigned;
                    if (signed!=null)
                    {
                        this.LogDatum=signed.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    break;
                case eBACnetLogRecordType.Unsigned:
                    BACnetLogRecordUnsigned unsigned = rec as BACnetLogRecordUnsigned;
                    if (unsigned != null)
                    {
                        this.LogDatum = unsigned.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    break;
                case eBACnetLogRecordType.Enum:
                    BACnetLogRecordEnum logEnum = rec as BACnetLogRecordEnum;
                    if (logEnum != null)
                    {
                        this.LogDatum = logEnum.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    }
                    break;
                case eBACnetLogRecordType.Any:
                    BACnetLogRecordAny anyEnum = rec as BACnetLogRecordAny;
                    if (anyEnum != null)
                    {
                        // Formatting is left to the record itself, since an Any value has no fixed
                        // type that could be handled here.
                        this.LogDatum = anyEnum.ValueToString();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
