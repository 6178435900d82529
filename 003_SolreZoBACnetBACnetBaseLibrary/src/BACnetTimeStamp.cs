/*
 * Represents a BACnet time stamp holding a sequence number, a time, or a date plus a time, with
 * Tag naming which fields count. Constructors fill it with all fields at -1, from another stamp,
 * from separate integers or from a DateTime. FromByteArray decodes a 24-byte buffer into the
 * existing Time and Date objects, and ToString prints only the fields the tag selects.
 * GetDayOfWeek and Reverse are static helpers not tied to an instance.
 */
using System;
using System.Globalization;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public class BACnetTimeStamp
    {
        private eBACnetTimeStampType _tag;
        private int _seqNumber;
        private BACnetTime _time;
        private BACnetDate _date;
        public eBACnetTimeStampType Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public int SeqNumber
        {
            get { return _seqNumber; }
            set { _seqNumber = value; }
        }

        public BACnetTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public BACnetDate Date
        {
            get { return _date; }
            set { _date = value; }
        }

        public BACnetTimeStamp()
        {
            // Every number starts at -1 and Tag at Unspecified, so ToString falls back to the type
            // name until a known tag is set.
            Tag = eBACnetTimeStampType.Unspecified;
            SeqNumber = -1;
            BACnetTime _time = new BACnetTime
            {
                Hour = -1,
                Minute = -1,
                Second = -1,
                Hundredths = -1
            };
            this.Time = _time;
            BACnetDate _date = new BACnetDate
            {
                DayOfMonth = -1,
                DayOfWeek = -1,
                Month = -1,
                Year = -1
            };
            this.Date = _date;
        }

        public BACnetTimeStamp(BACnetTimeStamp timeStamp)
        {
            // New Time and Date objects are built, so changing one stamp later does not change the
            // other.
            Tag = timeStamp.Tag;
            SeqNumber = timeStamp.SeqNumber;
            BACnetTime _time = new BACnetTime
            {
                Hour = timeStamp.Time.Hour,
                Minute = timeStamp.Time.Minute,
                Second = timeStamp.Time.Second,
                Hundredths = timeStamp.Time.Hundredths
            };
            Time = _time;
            BACnetDate _date = new BACnetDate
            {
                DayOfMonth = timeStamp.Date.DayOfMonth,
                DayOfWeek = timeStamp.Date.DayOfWeek,
                Month = timeStamp.Date.Month,
                Year = timeStamp.Date.Year
            };
            Date = _date;

        }

        public BACnetTimeStamp(int tsTag, int tsSeqNo, int tHour, int tMin, int tSec, int tHundredths,
            int tsDayOfMonth, int tsDayOfWeek, int tsMonth, int tsYear,
            int tsHour, int tsMin, int tsSec, int tsHundredths)
        {

            Tag = (eBACnetTimeStampType)tsTag;
            SeqNumber = tsSeqNo;
            // A Time stamp takes its time from the t parameters. Every other tag, including
            // DateTime, takes it from the ts parameters, so the unused group is ignored.
            if (Tag != eBACnetTimeStampType.Time)
            {
                BACnetTime _time = new BACnetTime
                {
                    Hour = tsHour,
                    Minute = tsMin,
                    Second = tsSec,
                    Hundredths = tsHundredths
                };
                Time = _time;
            }
            else
            {
                BACnetTime _time = new BACnetTime
                {
                    Hour = tHour,
                    Minute = tMin,
                    Second = tSec,
                    Hundredths = tHundredths
                };
                Time = _time;
            }
            BACnetDate _date = new BACnetDate
            {
                DayOfMonth = tsDayOfMonth,
                DayOfWeek = tsDayOfWeek,
                Month = tsMonth,
                Year = tsYear
            };
            Date = _date;
        }

        public BACnetTimeStamp(int tsTag, int tsSeqNo, DateTime dateTime)
        {
            Tag = (eBACnetTimeStampType)tsTag;
            SeqNumber = tsSeqNo;

            // Hundredths are milliseconds divided by ten and truncated, so 456 ms gives 45. The
            // day of week uses the numbering from GetDayOfWeek, not the .NET one.
            BACnetTime _time = new BACnetTime
            {
                Hour = dateTime.Hour,
                Minute = dateTime.Minute,
                Second = dateTime.Second,
                Hundredths = dateTime.Millisecond / 10
            };
            this.Time = _time;

            BACnetDate _date = new BACnetDate
            {
                DayOfMonth = dateTime.Day,
                DayOfWeek = GetDayOfWeek(dateTime),
                Month = dateTime.Month,
                Year = dateTime.Year
            };
            this.Date = _date;
        }

        /// <summary>
        /// Maps the .NET Sunday-first DayOfWeek to Monday 1 through Sunday 7, so Sunday, which is 0
        /// in .NET, becomes 7.
        /// </summary>
        public static int GetDayOfWeek(DateTime dt)
        {
            int retVal = 0;
            switch (dt.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    retVal = 1;
                    break;
                case DayOfWeek.Tuesday:
                    retVal = 2;
                    break;
                case DayOfWeek.Wednesday:
                    retVal = 3;
                    break;
                case DayOfWeek.Thursday:
                    retVal = 4;
                    break;
                case DayOfWeek.Friday:
                    retVal = 5;
                    break;
                case DayOfWeek.Saturday:
                    retVal = 6;
                    break;
                case DayOfWeek.Sunday:
                    retVal = 7;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Reverses the bit order of a byte. The mask walks from bit 7 down to bit 0, and each set
        /// input bit is pushed in at the top of outByte, which shifts right every step. The first
        /// bit read therefore ends lowest: 0x80 becomes 0x01 and 0x06 becomes 0x60.
        /// </summary>
        public static byte Reverse(byte inByte)
        {
            byte outByte = 0;
            byte maskOut = 0;
            maskOut = 0x80;

            for (; System.Convert.ToInt32(maskOut) > 0; maskOut >>= 1)
            {
                outByte >>= 1;
                byte s = (byte)(inByte & maskOut);
                if (s != 0)
                    outByte |= 0x80;
            }

            return outByte;
        }

        public void FromByteArray(byte[] arr, int startIndex)
        {
            // Needs 24 bytes from startIndex; shorter buffers leave the stamp unchanged. The tag
            // is a 32-bit value at offset 0.
            if ((arr.Length - startIndex) >= 24)
            {
                Tag = (eBACnetTimeStampType)BitConverter.ToInt32(arr, startIndex);

                // For a tag not listed below, only Tag changes.
                switch (Tag)
                {
                    case eBACnetTimeStampType.SeqNumber:
                        SeqNumber = BitConverter.ToInt32(arr, startIndex + 4);
                        break;
                    case eBACnetTimeStampType.Time:
                        // The time bytes are hour, minute, second and hundredths at offsets 4 to
                        // 7, written into the existing Time object.
                        Time.Hour = arr[startIndex + 4];
                        Time.Minute = arr[startIndex + 5];
                        Time.Second = arr[startIndex + 6];
                        Time.Hundredths = arr[startIndex + 7];
                        break;
                    case eBACnetTimeStampType.DateTime:
                        // Date-time layout: year as 16 bits at 4, month as 32 bits at 8, day of
                        // month byte at 12, day of week as 32 bits at 16, then the four time bytes
                        // at 20 to 23.
                        Date.Year = BitConverter.ToInt16(arr, startIndex + 4);
                        Date.Month = BitConverter.ToInt32(arr, startIndex + 8);
                        Date.DayOfMonth = arr[startIndex + 12];
                        Date.DayOfWeek = BitConverter.ToInt32(arr, startIndex + 16);

                        Time.Hour = arr[startIndex + 20];
                        Time.Minute = arr[startIndex + 21];
                        Time.Second = arr[startIndex + 22];
                        Time.Hundredths = arr[startIndex + 23];
                        break;
                }
            }
        }

        public override string ToString()
        {
            string retVal;
            switch (Tag)
            {
                case eBACnetTimeStampType.SeqNumber:
                    retVal = SeqNumber.ToString(CultureInfo.InvariantCulture);
                    break;
                case eBACnetTimeStampType.Time:
                    retVal = Time.TimeToString();
                    break;
                case eBACnetTimeStampType.DateTime:
                    // The result puts the date text in parentheses, then a comma, then the time.
                    retVal = "(" + Date.CreateEPICSWithoutType() + ")," + Time.TimeToString();
                    break;
                default:
                    retVal = base.ToString();
                    break;

            }
            return retVal;
        }
    }
}
