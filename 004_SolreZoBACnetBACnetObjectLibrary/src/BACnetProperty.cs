using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// A property value of a BACnet object, with typed views of its data.
    /// <para>Numbers, booleans and enumerated values are read from DataToByteArray (machine byte
    /// order, 1, 2, 4 or 8 bytes); strings from their UTF-8 bytes; structured values and lists from
    /// ProperyData.</para>
    /// </summary>
    public class BACnetProperty : BACnetPropertyBase
    {
        /// <summary>
        /// Copies a property as received from the client.
        /// </summary>
        /// <param name="prop">The received property.</param>
        public BACnetProperty(BACnetPropertyBase prop)
            : base(prop.PropertyDescription, prop.DataToByteArray, prop.ConvertingObjectType, prop.Elements, prop.Index,
                   prop.Encoding, prop.CodePage, prop.ProperyData)
        {
            EpicsString = prop.EpicsString;
            PtrPropertyContent = prop.PtrPropertyContent;
        }

        /// <summary>
        /// Creates a property to be written.
        /// </summary>
        /// <param name="descr">Description of the property.</param>
        /// <param name="newVal">The value; structured values and lists are kept as ProperyData.</param>
        /// <param name="objType">Object type the value is converted for.</param>
        /// <param name="numberOfElements">Number of elements.</param>
        /// <param name="arrayIndex">Array index, or -1.</param>
        /// <param name="encoding">String encoding.</param>
        /// <param name="codepage">Code page of the string encoding.</param>
        public BACnetProperty(BACnetPropertyDescription descr, object newVal, BACnetObjectType objType, int numberOfElements,
                              int arrayIndex, eBACnetStringType encoding, int codepage)
            : base(descr, newVal, objType, numberOfElements, arrayIndex, encoding, codepage, newVal)
        {
        }

        /// <summary>
        /// Strings that are no number of the property's data type are kept as their UTF-8 bytes.
        /// </summary>
        public override byte[] ConvertToByteArray(object data)
        {
            var bytes = base.ConvertToByteArray(data);
            var text = data as string;
            if (bytes == null && text != null) bytes = System.Text.Encoding.UTF8.GetBytes(text);
            return bytes;
        }

        #region Numbers

        public bool DataToBoolean
        {
            get { return HasData && DataToByteArray.Any(b => b != 0); }
        }

        public int DataToInt
        {
            get { return (int) DataToInt64(); }
        }

        public uint DataToUint
        {
            get { return (uint) DataToInt64(); }
        }

        public ushort DataToUShort
        {
            get { return (ushort) DataToInt64(); }
        }

        public int DataToEnumerated
        {
            get { return (int) DataToInt64(); }
        }

        public float DataToFloat
        {
            get { return HasData && DataToByteArray.Length == 4 ? BitConverter.ToSingle(DataToByteArray, 0) : (float) DataToDouble; }
        }

        public double DataToDouble
        {
            get
            {
                if (!HasData || DataToByteArray.Length < 4) return 0;
                return DataToByteArray.Length < 8 ? BitConverter.ToSingle(DataToByteArray, 0) : BitConverter.ToDouble(DataToByteArray, 0);
            }
        }

        /// <summary>
        /// The integer in the data, by its length; 0 without data.
        /// </summary>
        private long DataToInt64()
        {
            var data = DataToByteArray;
            if (data == null || data.Length == 0) return 0;
            if (data.Length >= 8) return BitConverter.ToInt64(data, 0);
            if (data.Length >= 4) return BitConverter.ToUInt32(data, 0);
            if (data.Length >= 2) return BitConverter.ToUInt16(data, 0);
            return data[0];
        }
        #endregion Numbers

        #region Strings and structured values

        public string DataToString
        {
            get
            {
                if (HasData) return System.Text.Encoding.UTF8.GetString(DataToByteArray).TrimEnd('\0');
                return ProperyData == null ? string.Empty : ProperyData.ToString();
            }
        }

        public BitArray DataToBitArray
        {
            get { return ProperyData as BitArray; }
        }

        public BACnetDate DataToBACnetDate
        {
            get { return ProperyData as BACnetDate; }
        }

        public BACnetTime DataToBACnetTime
        {
            get { return ProperyData as BACnetTime; }
        }

        public BACnetDateTime DataToBACnetDateTime
        {
            get { return ProperyData as BACnetDateTime; }
        }

        public BACnetDateRange DataToBACnetDateRange
        {
            get { return ProperyData as BACnetDateRange; }
        }

        public BACnetWeeklySchedule DataToWeeklySchedule
        {
            get
            {
                return ProperyData as BACnetWeeklySchedule ??
                       new BACnetWeeklySchedule { DailySchedules = DataToList<BACnetDailySchedule>().ToArray() };
            }
        }

        public BACnetExceptionSchedule DataToExceptionSchedule
        {
            get
            {
                return ProperyData as BACnetExceptionSchedule ??
                       new BACnetExceptionSchedule { SpecialEvents = DataToList<BACnetSpecialEvent>() };
            }
        }
        #endregion Strings and structured values

        #region Lists

        public List<string> DataToStringList
        {
            get { return DataToList<string>(); }
        }

        public List<uint> DataToUintList
        {
            get { return DataToObjects().Select(Convert.ToUInt32).ToList(); }
        }

        public List<BACnetObjectId> DataToObjectList
        {
            get { return DataToList<BACnetObjectId>(); }
        }

        /// <summary>
        /// The 16 slots of a priority array; a slot without a value is null.
        /// </summary>
        public List<object> DataToPriorityArray
        {
            get { return DataToObjects(); }
        }

        public List<object> DataToLogRecords
        {
            get { return DataToObjects(); }
        }

        public List<BACnetCalendarEntry> DataToCalendarEntryList
        {
            get { return DataToList<BACnetCalendarEntry>(); }
        }

        public BACnetTimeStamp[] DataToTimeStampArray
        {
            get { return DataToList<BACnetTimeStamp>().ToArray(); }
        }

        public List<BACnetDestination> DataToDestinationList
        {
            get { return DataToList<BACnetDestination>(); }
        }

        public List<BACnetRecipient> DataToBACnetRecipientList
        {
            get { return DataToList<BACnetRecipient>(); }
        }

        public List<BACnetAddressBinding> DataToAddressBindingList
        {
            get { return DataToList<BACnetAddressBinding>(); }
        }

        public List<BACnetDevObjPropReference> DataToDevObjectPropertyReferenceList
        {
            get { return DataToList<BACnetDevObjPropReference>(); }
        }

        public List<BACnetDevObjReference> DataToDeviceObjectReferenceList
        {
            get { return DataToList<BACnetDevObjReference>(); }
        }

        public List<BACnetVtSession> DataToVtSessionsList
        {
            get { return DataToList<BACnetVtSession>(); }
        }

        /// <summary>
        /// The elements of ProperyData: a list gives its elements, a single value one element,
        /// no value none.
        /// </summary>
        private List<object> DataToObjects()
        {
            var list = ProperyData as IEnumerable;
            if (list != null && !(ProperyData is string)) return list.Cast<object>().ToList();
            return ProperyData == null ? new List<object>() : new List<object> { ProperyData };
        }

        private List<T> DataToList<T>()
        {
            return DataToObjects().OfType<T>().ToList();
        }
        #endregion Lists
    }
}
