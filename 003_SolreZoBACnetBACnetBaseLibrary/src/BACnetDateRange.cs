/*
 * Pairs a start and an end BACnetDate, both created by the constructor so neither is null after
 * construction. It decodes them from a 32-byte buffer and writes them as an EPICS pair.
 */
using System;
using System.Text;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public class BACnetDateRange
    {
        private BACnetDate _start;
        private BACnetDate _end;

        public BACnetDate Start
        {
            get { return _start; }
            set { _start = value; }
        }

        public BACnetDate End
        {
            get { return _end; }
            set { _end = value; }
        }

        public BACnetDateRange()
        {
            this.Start = new BACnetDate();
            this.End = new BACnetDate();
        }

        public void FromByteArray(byte[] arr)
        {
            // Buffers under 32 bytes are ignored. Each date takes 16 bytes: year as an unsigned
            // 16-bit value at 0, month at 4, day of month at 8 and day of week at 12; the end date
            // repeats this from 16. Reading always starts at index 0.
            if (arr.Length < 32)
                return;

            Start.DayOfMonth = arr[8];
            End.DayOfMonth = arr[24];
            Start.DayOfWeek = arr[12];
            End.DayOfWeek = arr[28];
            Start.Month = arr[4];
            End.Month = arr[20];
            Start.Year = BitConverter.ToUInt16(arr, 0);
            End.Year = BitConverter.ToUInt16(arr, 16);
        }

        public string CreateEPICS()
        {
            StringBuilder sb = new StringBuilder();
            // The result has the form "((start),(end))".
            sb.Append("((");
            sb.Append(Start.CreateEPICSWithoutType());
            sb.Append("),(");            
            sb.Append(End.CreateEPICSWithoutType());
            sb.Append("))");
            return sb.ToString();
        }
    }
}
