/*
 * Holds one log-multiple-record entry of the "any" kind and turns its value into text. The entry
 * carries a decoded Value with its BACnetDataType and element count, plus raw UnknownValue bytes.
 * ValueToString picks a formatting rule from the data type. It returns an empty string when there
 * are no elements, when no value is set, or when the value does not match the expected type.
 */
using System;
using System.Linq;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public class BACnetLogMultipleRecordAny : BACnetLogMultipleRecordLogDataEntry
    {
        #region public fields

        /// <summary>
        /// Raw bytes for a value whose type has no case in ValueToString; they are shown as
        /// hyphen-separated hex pairs, e.g. {0x0A, 0xFF} becomes "0A-FF".
        /// </summary>
        public byte[] UnknownValue;

        #endregion

        #region constructors

        public BACnetLogMultipleRecordAny()
            : base(eBACnetLogMultipleRecordDataEntryType.Any)
        {

        }

        #endregion

        #region properties

        public object Value { get; set; }
        public BACnetDataType DataType { get; set; }
        /// <summary>
        /// ValueToString yields an empty string unless this is above zero.
        /// </summary>
        public int Elements { get; set; }

        #endregion

        public string ValueToString()
        {
            string valueString = string.Empty;

            // Setting either Value or UnknownValue passes this check, so the typed cases below
            // still test Value themselves.
            if (this.Elements > 0 && (this.Value != null || this.UnknownValue!= null))
            {
                switch (this.DataType.EnumValue)
                {
                    case eBACnetDataType.OctetString:
                        if (this.Value is BACnetOctetString)
                            valueString = this.Value.ToString();
                        break;
                    case eBACnetDataType.CharString:
                        // "as string" gives null for a non-string Value; the final "??" turns that
                        // into an empty string.
                        valueString = this.Value as string;
                        break;
                    case eBACnetDataType.Date:
                        BACnetDate date = this.Value as BACnetDate;
                        if (date != null)
                        {
                            // Only year, month and day are used, and they are formatted with the
                            // current culture's short date pattern.
                            DateTime dateTime = new DateTime(date.Year, date.Month, date.DayOfMonth);
                            valueString = dateTime.ToShortDateString();
                        }
                        break;
                    case eBACnetDataType.Time:
                        BACnetTime time = this.Value as BACnetTime;
                        if (time != null)
                        {
                            valueString = time.TimeToString();
                        }
                        break;
                    case eBACnetDataType.ObjectIdentifier:
                        if (this.Value is BACnetObjectId)
                            valueString = ((BACnetObjectId)this.Value).ToString();
                        break;
                    case eBACnetDataType.Unsigned:
                        if (this.Value != null)
                        {
                            // Unboxing needs Value to be boxed exactly as ulong; a boxed int or
                            // uint throws InvalidCastException. The same holds for the long, float
                            // and double cases.
                            ulong uVal = (ulong)this.Value;
                            valueString = uVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        break;
                    case eBACnetDataType.Signed:
                        if (this.Value != null)
                        {
                            long sVal = (long)this.Value;
                            valueString = sVal.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        break;
                    case eBACnetDataType.Real:
                        if (this.Value != null)
                        {
                            float rVal = (float)this.Value;
                            // "F2" rounds to two decimals with a '.' separator, e.g. 21.456f gives
                            // "21.46".
                            valueString = rVal.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        break;
                    case eBACnetDataType.Double:
                        if (this.Value != null)
                        {
                            double dblVal = (double)this.Value;
                            valueString = dblVal.ToString("F2", System.Globalization.CultureInfo.InvariantCulture);
                        }
                        break;
                    default:
                        if (this.UnknownValue != null)
                        {
                            // Any type without its own case is rendered from the raw bytes, even
                            // when Value is set.
                            valueString = BitConverter.ToString(this.UnknownValue);
                        }
                        break;
                }
            }
            return valueString ?? string.Empty;
        }
    }
}
