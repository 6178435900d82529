/*
 * Wraps BACnet properties from the base library in typed objects that carry a caption, UI settings
 * and a display text. Each subclass declares or inherits a typed Value and often an ItemsSource
 * list. SetProperties copies identity and flags from the library property and keeps itemsSource
 * only when it has the subclass's expected list type. ValueAsString routes the Value through
 * GetTextForValue, which subclasses override to show lookup text, element counts, bit strings or
 * EPICS text. The bit-array class also converts between BitArray and comma-separated T/F strings.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Text;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Tools.ObservableCollectionMt;
using Media = System.Windows.Media;

namespace SyveTor.Model.BACnet
{
    #region BACnetPropertyObject

    /// <summary>
    /// Common base holding the library property reference, the owning library object and flags that
    /// callers set; it has no Value of its own, so each concrete subclass declares or inherits a
    /// typed Value and overrides ValueAsString to format it.
    /// </summary>
    public abstract class BACnetPropertyObject
    {
        /// <summary>
        /// -1 is the starting priority until a caller assigns one; 300 by 300 is the default edit
        /// dialog size.
        /// </summary>
        private int _priority = -1;
        private int _editDialogWidth = 300;
        private int _editDialogHeight = 300;
        /// <summary>
        /// Set by SetProperties; the EPICs getter reads the EPICS text back from this object after
        /// asking the library object to build it.
        /// </summary>
        public BACnetProperty Property; //Referenz


        /// <summary>
        /// New instances are writable, cannot add or remove entries and are not commandable;
        /// Exists, SendToNetwork, WriteEpicsString and WriteNullValue stay false until
        /// SetProperties or a caller sets them.
        /// </summary>
        public BACnetPropertyObject(string caption)
        {
            this.IsReadOnly = false;
            this.Caption = caption;
            
            this.CanAddAndRemove = false;
            this.IsCommandable = false;
        }

        public int Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
            }
        }
        public eBACnetPropertyId? PropertyId { get; set; }
        public String Caption { get; set; }
        public String EPICs
        {
            get
            {
                // Returns null when no library object is attached; otherwise it has the library
                // object write the EPICS string for its own id into Property and returns that
                // text, so Property must be set as well.
                if (this.BaseLibObject != null)
                {
                    BaseLibObject.CreateEpicString(BaseLibObject.ObjectId, this.Property, 8192u);

                    return this.Property.EpicsString;
                }
                else
                {
                    return null;
                }
            }
        }
        public int EditDialogWidth
        {
            get
            {
                return _editDialogWidth;
            }
            set
            {
                _editDialogWidth = value;
            }
        }
        public int EditDialogHeight
        {
            get
            {
                return _editDialogHeight;
            }
            set
            {
                _editDialogHeight = value;
            }
        }

        /// <summary>
        /// Indicates whether or not this property is existing on this object.
        /// </summary>
        public bool Exists { get; set; }

        public bool CanAddAndRemove { get; set; }

        public bool WriteEpicsString { get; set; }

        public bool WriteNullValue { get; set; }

        public bool IsCommandable { get; set; }

        public bool SendToNetwork { get; set; }

        public SolreZo.BACnet.BACnetObjectLibrary.BACnetObject BaseLibObject { get; set; }

        public bool IsReadOnly { get; set; }

        public eListType ListType { get; set; }

        /// <summary>
        /// Column descriptions that the list-edit dialog turns into grid columns; SetProperties
        /// does not fill them, so a caller must assign them separately.
        /// </summary>
        public List<DataGridColumInfo> ItemsSourceColumns { get; set; }

        /// <summary>
        /// Sets all properties of this class isntance based on the property from baselib and some 
        /// miscellaneous additional properties
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="caption"></param>
        /// <param name="obj"></param>
        /// <param name="listType"></param>
        /// <param name="itemsSource"></param>
        public virtual void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject obj, eListType listType = eListType.None, object itemsSource = null)
        {
            // Marks the wrapper as existing and network-bound with EPICS writing off; the base
            // ignores itemsSource, which subclasses cast to their own list type.
            this.Exists = true;
            this.Caption = caption;
            // The library id is cast to the enum, so an id with no named member still yields an
            // enum value.
            this.PropertyId = (eBACnetPropertyId)prop.PropertyId;
            this.Property = prop;

            this.ListType = listType;
            this.BaseLibObject = obj;

            this.SendToNetwork = true;
            this.WriteEpicsString = false;
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public virtual string GetTextForValue(object value)
        {
            // The base gives an empty string for null, whereas most subclasses override this to
            // return "NULL".
            if (value != null)
            {
                return value.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public virtual string ValueAsString
        {
            get
            {
                // Passes the wrapper itself, so without an override the text is this object's
                // ToString; each subclass here uses an override that passes its Value instead.
                return this.GetTextForValue(this);
            }
        }
    }

    #endregion

    #region UINT

    /// <summary>
    /// Unsigned value with an optional key/text list used to label known values.
    /// </summary>
    public class BACnetPropertyObjectUInt : BACnetPropertyObject
    {
        public BACnetPropertyObjectUInt(string caption) : base(caption) { }

        public UInt32 Value { get; set; }
        
        public List<KeyValueObjectUInt> ItemsSource { get; set; }

        public override void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj, eListType listType = eListType.None, object itemsSource = null)
        {
            base.SetProperties(prop, caption, Obj, listType, itemsSource);

            // ItemsSource is replaced only when itemsSource is a List<KeyValueObjectUInt>; null or
            // another type leaves the previous list in place, and the other subclasses follow the
            // same rule for their own list types.
            var list = itemsSource as List<KeyValueObjectUInt>;
            if (list != null)
            {
                ItemsSource = list;
            }
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string GetTextForValue(object value)
        {
            // Null gives "NULL" rather than the base's empty string.
            if (value != null)
            {
                // Only UInt32 values are looked up: with an entry {Key 3, Value "Auto"}, a value
                // of 3 gives "3 => Auto", and an empty text gives "3". No match or a non-UInt32
                // value falls back to plain ToString, and the first entry wins if keys repeat.
                if (value is UInt32)
                {
                    if (ItemsSource != null)
                    {
                        UInt32 valueToUse = (UInt32)value;

						var item = ItemsSource.FirstOrDefault(p => (p.Key == valueToUse));
                        if (item != null)
                        {
                            if (!String.IsNullOrEmpty(item.Value))
                            {
                                return item.Key.ToString() + " => " + item.Value;
                            }
                            else
                            {
                                return item.Key.ToString();
                            }
                        }
                    }
                }

                return base.GetTextForValue(value);
            }
            else
            {
                return "NULL";
            }
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }

        /// <summary>
        /// ToString gives the same text as ValueAsString.
        /// </summary>
        public override string ToString()
        {
            return GetTextForValue(Value);
        }
    }

    #endregion

    #region INT

    public class BACnetPropertyObjectInt : BACnetPropertyObject
    {
        public BACnetPropertyObjectInt(string caption) : base(caption) { }

        public Int32 Value { get; set; }
        
        public List<KeyValueObject> ItemsSource { get; set; }

        public override void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject obj, eListType listType = eListType.None, object itemsSource = null)
        {
            base.SetProperties(prop, caption, obj, listType, itemsSource);

            var list = itemsSource as List<KeyValueObject>;
            if (list != null)
            {
                ItemsSource = list;
            }
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string GetTextForValue(object value)
        {
            if (value != null)
            {
                // Accepts either a raw int or another Int wrapper, whose Value is used; any other
                // type leaves 0, so it is looked up as key 0.
                int valueToUse = 0;
                if (value is Int32)
                {
                    valueToUse = (int)value;
                }
                else if (value is BACnetPropertyObjectInt)
                {
                    valueToUse = ((BACnetPropertyObjectInt)value).Value;
                }

                if (ItemsSource != null)
                {
                    // A match is shown as "[Key, Value]", e.g. 2 with text "Off" gives "[2, Off]";
                    // without a match or list, the value's own ToString is returned.
                    var item = ItemsSource.FirstOrDefault(p => (p.Key == valueToUse));
                    if (item != null)
                    {
                        return "[" + item.Key + ", " + item.Value + "]";
                    }
                }

                return base.GetTextForValue(value);
            }
            else
            {
                return "NULL";
            }
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region USHORT

    public class BACnetPropertyObjectUshort : BACnetPropertyObject
    {
        public BACnetPropertyObjectUshort(string caption) : base(caption) { }

        public UInt16 Value { get; set; }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                // A UInt16 is never null, so this yields the base's ToString text, e.g. 42 gives
                // "42".
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region BYTE

    public class BACnetPropertyObjectByte : BACnetPropertyObject
    {
        public BACnetPropertyObjectByte(string caption) : base(caption) {  }

        public Byte Value { get; set; }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                // Same path as the other numeric wrappers: the byte's decimal ToString.
                return this.GetTextForValue(this.Value);
            }
        }
    }

    #endregion

    #region Boolean

    public class BACnetPropertyObjectBool : BACnetPropertyObject
    {
        public BACnetPropertyObjectBool(string caption) : base(caption) { }

        public Boolean Value { get; set; }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                // Boolean.ToString gives "True" or "False".
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region String

    public class BACnetPropertyObjectString : BACnetPropertyObject
    {
        public BACnetPropertyObjectString(string caption) : base(caption) { }

        public String Value { get; set; }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string GetTextForValue(object value)
        {
            // Unlike the base, null shows as "NULL", so an unset string is distinguishable from an
            // empty one.
            return value == null ? "NULL" : value.ToString();
        }
    }
    #endregion

    #region BACnetDeviceStatus

    public class BACnetPropertyObjectDeviceStatus : BACnetPropertyObject
    {
        public BACnetPropertyObjectDeviceStatus(string caption) : base(caption) { }

        public eBACnetDeviceStatus Value { get; set; }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                // Enum ToString gives the member name, or the number if the value has no named
                // member.
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region BACnetObjectType

    public class BACnetPropertyObjectBACnetObjectType : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetObjectType(string caption) : base(caption) { }

        public BACnetObjectType Value { get; set; }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                BACnetObjectType type = Value;
                // Proprietary types show the inner Value with a "proprietary-" prefix, so if the
                // inner Value prints as 600 the text is "proprietary-600"; standard types use the
                // wrapper's own ToString.
                if (type.IsProprietary)
                {
                    return string.Format("proprietary-{0}", this.GetTextForValue(Value.Value));
                }
                else
                {
                    return this.GetTextForValue(Value);
                }
            }
        }
    }
    #endregion

    #region BitArray

    public class BACnetPropertyObjectBitArray : BACnetPropertyObject
    {
        public BACnetPropertyObjectBitArray(string caption) : base(caption) { }

        public BitArray Value { get; set; }

        public List<KeyValueObjectBool> ItemsSource { get; set; }

        public override void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj, eListType listType = eListType.None, object itemsSource = null)
        {
            base.SetProperties(prop, caption, Obj, listType, itemsSource);

            // Expects a List<KeyValueObjectBool>; with any other argument ItemsSource keeps its
            // previous value.
            var list = itemsSource as List<KeyValueObjectBool>;
            if (list != null)
            {
                ItemsSource = list;
            }
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string GetTextForValue(object value)
        {
            if (value == null)
            {
                return "NULL";
            }

            // When ItemsSource is set, the text counts its true entries and ignores value, e.g.
            // three entries with two true give "2 " plus the InUse resource text; otherwise a
            // BitArray prints as T/F letters.
            if (ItemsSource != null)
            {
                int cnt = ItemsSource.Count(p => p.Value == true);
                return cnt + " " + StringTables.Resources.InUse;
            }

            if (value is BitArray)
            {
                BitArray valueToUse = (BitArray)value;
                return BACnetPropertyObjectBitArray.ConvertBitArrayToBitString(valueToUse);
            }
            else
            {
                return base.GetTextForValue(value);
            }
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }

        /// <summary>
        /// Creates an epics string from a bit array.
        /// </summary>
        /// <param name="bitArray">The bit array.</param>
        /// <returns></returns>
        public static string CreateEpicsStringFromBitArray(BitArray bitArray)
        {
            // A null array gives an empty string; otherwise each bit becomes T or F, e.g.
            // {true,false,true} gives "[8] (T,F,T)", with the last comma removed before the
            // closing parenthesis.
            StringBuilder sb = new StringBuilder();
            if (bitArray != null)
            {
                sb.Append("[8] (");
                foreach (bool item in bitArray)
                {
                    sb.Append((item == true) ? "T," : "F,");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts the bit array to human readable string.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <returns></returns>
        public static string ConvertBitArrayToBitString(BitArray array)
        {
            // Same letters without prefix or parentheses, e.g. {false,true} gives "F,T"; the
            // length check keeps an empty array from removing a character, so it yields "".
            StringBuilder sb = new StringBuilder();
            if (array != null)
            {
                foreach (bool item in array)
                {
                    sb.Append((item == true) ? "T," : "F,");
                }
                if (sb.Length > 0)
                    sb.Remove(sb.Length - 1, 1);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts the bit string to bitarray.
        /// </summary>
        /// <param name="bitString">The bit string.</param>
        /// <returns></returns>
        public static BitArray ConvertBitStringToBitArray(string bitString)
        {
            // Inverse of ConvertBitArrayToBitString: one bit per comma-separated item, true only
            // for "T" in either case. There is no trimming, so "T,f, T" gives true, false, false,
            // and an empty string still splits into one item and yields a single false bit.
            string[] values = bitString.Split(new char[] { ',' });
            BitArray bitArray = new BitArray(values.Length);
            int i = 0;
            foreach (var item in values)
            {
                bitArray[i] = item.ToUpper() == "T";
                i++;
            }

            return bitArray;
        }
    }

    #endregion

    #region BACnetTimeStamp

    public class BACnetPropertyObjectBACnetTimeStamp : BACnetPropertyObject
    {
        public BACnetPropertyObjectBACnetTimeStamp(string caption) : base(caption) { }

        /// <summary>
        /// Formatted through BACnetTimeStamp's own ToString via the base method.
        /// </summary>
        public BACnetTimeStamp Value { get; set; }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region List<string>

    public class BACnetPropertyObjectListString : BACnetPropertyObject
    {
        public BACnetPropertyObjectListString(string caption) : base(caption) { }

        public List<String> Value { get; set; }

        public List<KeyValueObject> ItemsSource { get; set; }

        public override void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject obj, eListType listType = eListType.None, object itemsSource = null)
        {
            base.SetProperties(prop, caption, obj, listType, itemsSource);

            var list = itemsSource as List<KeyValueObject>;
            if (list != null)
            {
                ItemsSource = list;
            }
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string GetTextForValue(object value)
        {
            // The text ignores value and reports the ItemsSource count, e.g. 4 entries give "4 "
            // plus the Elements resource text; without a list it reports 0.
            if (ItemsSource != null)
            {
                return this.ItemsSource.Count + " " + StringTables.Resources.Elements;
            }
            else
            {
                return "0 " + StringTables.Resources.Elements;
            }
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region List<object>

    public class BACnetPropertyObjectListObject : BACnetPropertyObject
    {
        public BACnetPropertyObjectListObject(string caption) : base(caption)
        {

        }

        public List<object> Value { get; set; }

        public List<KeyValueObject> ItemsSource { get; set; }

        public override void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject obj, eListType listType = eListType.None, object itemsSource = null)
        {
            base.SetProperties(prop, caption, obj, listType, itemsSource);

            var list = itemsSource as List<KeyValueObject>;
            if (list != null)
            {
                ItemsSource = list;
            }
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string GetTextForValue(object value)
        {
            if (ItemsSource != null)
            {
                // Counts only entries whose text is non-empty, so slots with empty text are not
                // reported as in use; without ItemsSource, the value's own ToString is used.
                var itemsWithValues = this.ItemsSource.Count(p => !string.IsNullOrEmpty(p.Value));
                return itemsWithValues + " " + StringTables.Resources.InUse;
            }

            return base.GetTextForValue(value);
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region List<boject> PriorityArray

    /// <summary>
    /// Reuses the in-use count text of the object-list class; PresentValue and UsePattern are plain
    /// settable properties with no logic in this class.
    /// </summary>
    public class BACnetPropertyObjectListObjectPriorityArray : BACnetPropertyObjectListObject
    {
        public BACnetPropertyObjectListObjectPriorityArray(string caption) : base(caption)
        {

        }

        /// <summary>
        /// Gets or sets the present value.
        /// </summary>
        /// <value>
        /// The present value.
        /// </value>
        public BACnetPropertyObject PresentValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use pattern].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use pattern]; otherwise, <c>false</c>.
        /// </value>
        public bool UsePattern { get; set; }
    }
    #endregion

    #region List<BACnetCalendarEntry>

    public class BACnetPropertyObjectListBACnetCalendarEntry : BACnetPropertyObject
    {
        public BACnetPropertyObjectListBACnetCalendarEntry(string caption)
            : base(caption)
        {

        }

        public List<BACnetCalendarEntry> Value { get; set; }

        public ObservableCollectionMt<CalendarEntryDisplay> ItemsSource { get; set; }

        public override void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj, eListType listType = eListType.None, object itemsSource = null)
        {
            base.SetProperties(prop, caption, Obj, listType, itemsSource);

            // Expects an ObservableCollectionMt rather than a List, so a List argument leaves
            // ItemsSource unchanged.
            var list = itemsSource as ObservableCollectionMt<CalendarEntryDisplay>;
            if (list != null)
            {
                ItemsSource = list;
            }
        }

        public override string GetTextForValue(object value)
        {
            // A list of calendar entries is turned into EPICS text by the calendar object's
            // builder; ItemsSource plays no part in the text.
            if (value != null && value is List<BACnetCalendarEntry>)
            {
                return BACnetObjectCalendarObject.BuildEpicsStringForDateList((value as List<BACnetCalendarEntry>));
            }

            return base.GetTextForValue(value);
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region List<BACnetRecipient>

    public class BACnetPropertyObjectListBACnetRecipient : BACnetPropertyObject
    {
        public BACnetPropertyObjectListBACnetRecipient(string caption) : base(caption)
        {

        }

        public List<BACnetRecipient> Value { get; set; }

        public List<BACnetRecipientDisplay> ItemsSource { get; set; }

        public override void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject Obj, eListType listType = eListType.None, object itemsSource = null)
        {
            base.SetProperties(prop, caption, Obj, listType, itemsSource);

            var list = itemsSource as List<BACnetRecipientDisplay>;
            if (list != null)
            {
                ItemsSource = list;
            }
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string GetTextForValue(object value)
        {
            // Reports the number of display entries in ItemsSource, not of Value, and falls back
            // to the value's ToString only when no display list was given.
            if (ItemsSource != null)
            {
                return this.ItemsSource.Count + " " + StringTables.Resources.Elements;
            }

            return base.GetTextForValue(value);
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }
    }
    #endregion

    #region List<BACnetDevObjReference> -> ObjectCollection/ListDevives

    public class BACnetPropertyObjectListBACnetDevObjReference : BACnetPropertyObject
    {
        public BACnetPropertyObjectListBACnetDevObjReference(string caption) : base(caption)
        {

        }

        public List<BACnetDevObjReference> Value { get; set; }

        public List<BACnetDevObjRefDisplay> ItemsSource { get; set; }

        public override void SetProperties(BACnetProperty prop, string caption, SolreZo.BACnet.BACnetObjectLibrary.BACnetObject obj, eListType listType = eListType.None, object itemsSource = null)
        {
            base.SetProperties(prop, caption, obj, listType, itemsSource);

            var list = itemsSource as List<BACnetDevObjRefDisplay>;
            if (list != null)
            {
                ItemsSource = list;
            }
        }

        /// <summary>
        /// Gets the text for value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string GetTextForValue(object value)
        {
            // Same count text as the recipient list: the number of display entries plus the
            // Elements resource text.
            if (ItemsSource != null)
            {
                return this.ItemsSource.Count + " " + StringTables.Resources.Elements;
            }

            return base.GetTextForValue(value);
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <value>The value as string.</value>
        public override string ValueAsString
        {
            get
            {
                return this.GetTextForValue(this.Value);
            }
        }
    }

    #endregion
}
