using System;
using System.Collections.Generic;
using System.Collections;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// This is what NC objecet have as Recipient List
    /// </summary>
    public class BACnetDestination
    {
        /// <summary>
        /// VaildDays as Bitstring. As an array of bool get trough ValidDays propertie
        /// </summary>
        public BitArray ValidDaysRaw;
        /// <summary>
        /// From when is this engabled
        /// </summary>
        public BACnetTime FromTime;
        /// <summary>
        /// To when is thi enabled
        /// </summary>
        public BACnetTime ToTime;
        /// <summary>
        /// If this is true we will recive confirmed notification
        /// </summary>
        public bool IssueConfNotification;
        /// <summary>
        /// To what state notifications should be transmeted.
        /// As an array of bool get trough Transitions propertie
        /// </summary>
        public BitArray Transitions;
        /// <summary>
        /// Process identifier
        /// </summary>
        public uint ProcessId;
        /// <summary>
        /// Recipient data
        /// </summary>
        public object RecipientData;
        /// <summary>
        /// The type of Recipent
        /// </summary>
        public eBACnetRecipientType RecipientType;
        /// <summary>
        /// To get a byte array that row in the packet will map to
        /// </summary>
        public byte[] ValidDaysBytes
        {
            // Packs ValidDaysRaw into one byte with index 0 (Monday, see ValidDays) at 0x80 down
            // to index 6 at 0x02; bit 0x01 stays clear. Example: only Monday and Sunday set gives
            // 0x80 + 0x02 = 0x82. ValidDaysRaw must be non-null with at least 7 bits.
            get
            {
                byte[] ret = new byte[1];

                if (ValidDaysRaw[6])
                    ret[0] += 0x02;
                if (ValidDaysRaw[5])
                    ret[0] += 0x04;
                if (ValidDaysRaw[4])
                    ret[0] += 0x08;
                if (ValidDaysRaw[3])
                    ret[0] += 0x10;
                if (ValidDaysRaw[2])
                    ret[0] += 0x20;
                if (ValidDaysRaw[1])
                    ret[0] += 0x40;
                if (ValidDaysRaw[0])
                    ret[0] += 0x80;

                return ret;
            }
        }
        /// <summary>
        /// To get a byte array that row in the packet will map to
        /// </summary>
        public byte[] TransitionsBytes
        {
            // Same packing for the three transitions: index 0 (to-off-normal) is 0x80, 1
            // (to-fault) 0x40, 2 (to-normal) 0x20, low five bits clear. Example: off-normal and
            // normal set gives 0xA0.
            get
            {
                byte[] ret = new byte[1];

                if (Transitions[2])
                    ret[0] += 0x20;
                if (Transitions[1])
                    ret[0] += 0x40;
                if (Transitions[0])
                    ret[0] += 0x80;

                return ret;
            }
        }
        /// <summary>
        /// Lengt of ValidDaysRaw
        /// </summary>
        public int ValidDaysRawLength { get { return 7; } }
        /// <summary>
        /// Lengt of TransitionsRaw
        /// </summary>
        public int TransitionsLength { get { return 3; } }

        /// <summary>
        /// Transitions to off-normal
        /// </summary>
        public bool ToOffNormal { get { return Transitions[0]; } }
        /// <summary>
        /// Transitions to fault
        /// </summary>
        public bool ToFault { get { return Transitions[1]; } }
        /// <summary>
        /// Transitions to normal
        /// </summary>
        public bool ToNormal { get { return Transitions[2]; } }

        /// <summary>
        /// Valid days
        /// </summary>
        public Dictionary<DayOfWeek, bool> ValidDays
        {
            // Index 0 maps to Monday and index 6 to Sunday, unlike System.DayOfWeek where Sunday
            // is 0. A null ValidDaysRaw yields an empty dictionary, not seven false entries.
            get
            {
                Dictionary<DayOfWeek, bool> retVal = new Dictionary<DayOfWeek, bool>();

                if (ValidDaysRaw != null)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        switch (i)
                        {
                            case 0:
                            retVal.Add(DayOfWeek.Monday, ValidDaysRaw[i]);
                            break;
                            case 1:
                            retVal.Add(DayOfWeek.Tuesday, ValidDaysRaw[i]);
                            break;
                            case 2:
                            retVal.Add(DayOfWeek.Wednesday, ValidDaysRaw[i]);
                            break;
                            case 3:
                            retVal.Add(DayOfWeek.Thursday, ValidDaysRaw[i]);
                            break;
                            case 4:
                            retVal.Add(DayOfWeek.Friday, ValidDaysRaw[i]);
                            break;
                            case 5:
                            retVal.Add(DayOfWeek.Saturday, ValidDaysRaw[i]);
                            break;
                            case 6:
                            retVal.Add(DayOfWeek.Sunday, ValidDaysRaw[i]);
                            break;
                        }
                    }
                }

                return retVal;
            }
        }

        #region Equals
        /// <summary>
        /// Determinat if two distations are identical
        /// </summary>
        /// <param name="obj">other destination</param>
        /// <returns>Trou if the same</returns>
        public override bool Equals(object obj)
        {
            BACnetDestination b = obj as BACnetDestination;
                                
            // A null RecipientData on this instance makes the result false even if the other side
            // is null too. Transitions are compared through the To* properties, so both BitArrays
            // need at least 3 bits.
            bool retVal = b != null && FromTime.Equals(b.FromTime) && ToTime.Equals(b.ToTime)
                            && ToOffNormal == b.ToOffNormal && ToNormal == b.ToNormal && ToFault == b.ToFault
                            && ProcessId == b.ProcessId && IssueConfNotification == b.IssueConfNotification
                            && RecipientType == b.RecipientType && RecipientData != null && RecipientData.Equals(b.RecipientData);

            if (retVal)
            {
                // Only the first 7 day bits are compared; both ValidDaysRaw must be non-null once
                // every other field has matched.
                for (int i = 0; i < this.ValidDaysRawLength; i++)
                {
                    if (this.ValidDaysRaw[i] != b.ValidDaysRaw[i])
                    {
                        retVal = false;
                        break;
                    }
                }
            }

            return retVal;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
