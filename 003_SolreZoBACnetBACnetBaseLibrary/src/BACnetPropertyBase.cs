/*
 * Holds one property of a BACnet object: its description, an optional array index and element
 * count, and its value as a byte array. Constructors record the description and target object type
 * first, then pass the raw value through SetData, which resets the read offset and converts it
 * with the virtual ConvertToByteArray. Numbers and booleans become BitConverter bytes in the
 * machine's byte order, byte arrays pass through unchanged, and strings are parsed according to
 * the property's data type. Changes to Object, ConvertingObjectType and Elements raise
 * NotifyPropertyChanged.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;
using System.Linq.Expressions;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    public class BACnetPropertyBase : BACnetBase
    {
        BACnetPropertyDescription _propDescription = BACnetPropertyDescription.Undefined;
        BACnetObjectBase _object = null;
        int _elementCount = 0;
        byte[] _data=null;
        int _offset = 0;
        /// <summary>
        /// -1 means no array index, which is what IsIndexed tests; 0 selects the array or list
        /// size.
        /// </summary>
        int _index = -1;
        UIntPtr _ptrPropertyContent; //  pointer to xml-element property-content; 
        
        BACnetObjectType _convObjectType;
        /// <summary>
        /// The description is assigned before SetData because converting a string value reads
        /// DataType from it; the element count is set to 1 even when the conversion yields no
        /// bytes.
        /// </summary>
        public BACnetPropertyBase(BACnetPropertyDescription propdescr, object data, BACnetObjectType convObjType, object propertyData)
        {
            _propDescription = propdescr;
            _convObjectType = convObjType;
            ProperyData = propertyData;
        	SetData(data);
        	
        	// There is only a single property
        	_elementCount = 1;
        }

        public BACnetPropertyBase(BACnetPropertyDescription propdescr, object data, BACnetObjectType convObjType, int elementCount, int index, eBACnetStringType encoding, int codepage, object propertyData)
        {
            Encoding = encoding;
            CodePage = codepage;
            Init(propdescr, data, convObjType, elementCount, index, propertyData);
        }

        public BACnetPropertyBase(BACnetPropertyDescription propdescr, object data, BACnetObjectType convObjType, int elementCount, int index, object propertyData)
        {
        	Encoding = eBACnetStringType.Utf8;
        	CodePage = 0;
            Init(propdescr, data, convObjType, elementCount, index, propertyData);
        }


        /// <summary>
        /// Element count and index are kept only when the conversion produced bytes. For example,
        /// "abc" given for a Real property fails to parse, so on a new instance Elements stays 0
        /// and IsIndexed stays false.
        /// </summary>
        protected void Init(BACnetPropertyDescription propdescr, object data, BACnetObjectType convObjType, int elementCount, int index, object propertyData)
        {
            
        	_propDescription = propdescr;
        	
        	// Object type to be converted to, e.g. when the object is a distance as well as an electrical-current
        	_convObjectType = convObjType;
        	
        	// This is the byte-array which holds the actual data in it's BACnet-format
            ProperyData = propertyData;
            
            // This function stores the data in the _data-variable after converting the data into an appropriate byte-array
            SetData(data);
            
            // We store the original write property data here
            WritePropertyData = data;

            if (_data != null)
            {
            	_elementCount = elementCount;
            	
            	// _index is the array-index
            	_index = index;
            }
        }

        public eBACnetStringType Encoding { get; set; }
        public int CodePage { get; set; }
        public string EpicsString { get; set; }


        public BACnetObjectBase Object 
        { 
        	get
        	{
            	return _object;
        	}
        	set
        	{
            	// Reference comparison means assigning the same object again neither removes the
            	// property nor notifies; a previous owner has this property removed by PropertyId
            	// before being replaced.
            	if(!object.ReferenceEquals(_object, value))
            	{
            		if(_object != null)
            		{
               			_object.RemoveProperty(PropertyId);
            		}
               		_object = value;
               		NotifyPropertyChanged("Object");
            	}
        	}
        }

        #region Properties
        public BACnetPropertyId PropertyId
        {
        	get
        	{
            	return _propDescription.propertyId;
        	}
        	set
        	{
        		_propDescription.propertyId = value;
        	}
        }
        
        public BACnetDataType DataType
        {
            get
            {
            	return _propDescription.dataType;
            }
        }
        
        public BACnetPropertyDescription PropertyDescription
        {
            get
            {
            	return _propDescription;
            }
        }

        public BACnetObjectType ConvertingObjectType
        {
            get
            {
            	return _convObjectType;
            }
            set
            {
            	if(_convObjectType != value)
            	{
            		_convObjectType = value;
            		NotifyPropertyChanged("ConvertingObjectType");
            	}
            }
        }
        
        public int Elements
        {
            get
            {
                return _elementCount;
            }
            protected set
            {
            	if(_elementCount != value)
            	{
            		_elementCount = value;
            		NotifyPropertyChanged("Elements");
            	}
            }
        }

        public int Index
        {
            get
            {
                return _index;
            }
        }
        
        public int Index2
        {
            get
            {
                return _index;
            }
        }
        
        public bool IsIndexed
        {
            get
            {
                return (_index != -1);
            }
        }
        
        public bool IsArrayOrListSize
        {
            get
            {
                // Under BACnet, array index 0 addresses the element count rather than an element.
                return (_propDescription.IsArray || _propDescription.IsList) && _index == 0;
            }
        }
        
        public bool HasData
        {
            get
            {
                return _data != null;
            }
        }
        
        public UIntPtr PtrPropertyContent
        {
            get
            {
            	return _ptrPropertyContent;
            }
            set
            {
            	_ptrPropertyContent = value;
            }
        }
        
        public int Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }

        public byte[] DataToByteArray
        {
            get
            {
                return _data;
            }
        }

        #region propertyData
        public object ProperyData { get; set; }
        #endregion propertyData

        #region wprotperyData
        public object WritePropertyData { get; set; }
        #endregion wprotperyData

        #endregion
        public void SetData(object newVal)
        {
            // The offset restarts at 0 so any reading begins at the start of the new bytes.
            _offset = 0;
            _data = ConvertToByteArray(newVal);
        }

        public virtual void Clear()
        {
        }

        /// <summary>
        /// Returns null for null input, for types not listed, and for strings that fail to parse or
        /// whose data type has no case here; SetData stores that null, so HasData becomes false.
        /// </summary>
        public virtual byte[] ConvertToByteArray(object data)
        {
            byte[] newData = null;

            // if we have a prepared byte-array we just pass this thing down
            // or if data is null, then the _data-array won't be updated afterwards
            if (data is byte[])
            {
                // The array is cast, not copied, so the caller's instance becomes _data.
                newData = (byte[])data;
            }
            else if (data != null)
            {
                if (data is double)
                {
                    newData = BitConverter.GetBytes((double)data);
                }
                else if (data is bool)
                {
                    // A bool value yields one byte here, while a Boolean property given as a
                    // string yields two.
                    newData = BitConverter.GetBytes((bool)data);
                }
                else if (data is float)
                {
                    newData = BitConverter.GetBytes((float)data);
                }
                else if (data is int)
                {
                    newData = BitConverter.GetBytes((int)data);
                }
                else if (data is long)
                {
                    newData = BitConverter.GetBytes((long)data);
                }
                else if (data is short)
                {
                    newData = BitConverter.GetBytes((short)data);
                }
                else if (data is uint)
                {
                    newData = BitConverter.GetBytes((uint)data);
                }
                else if (data is ulong)
                {
                    newData = BitConverter.GetBytes((ulong)data);
                }
                else if (data is ushort)
                {
                    newData = BitConverter.GetBytes((ushort)data);
                }
                else if (data is char)
                {
                    newData = BitConverter.GetBytes((char)data);
                }
                else if (data is byte)
                {
                    newData = new byte[] { (byte) data } ;
                }
				else if (data is string)
				{
					// The target format comes from the property description rather than from the
					// value, so the same string gives different bytes for different properties.
					BACnetDataType bdt = DataType;
					switch (bdt.EnumValue)
					{
						case eBACnetDataType.Real:
							{
								float val;
								// TryParse without a format provider uses the current culture, so
								// a decimal separator that culture does not accept fails to parse;
								// "12.5" under a culture using a dot gives four bytes.
								if (float.TryParse(data.ToString(), out val))
								{
									return BitConverter.GetBytes(val);
								}
							}
						break;
						case eBACnetDataType.Double:
							{
								double val;
								if (double.TryParse(data.ToString(), out val))
								{
									return BitConverter.GetBytes(val);
								}
							}
						break;
						case eBACnetDataType.Signed:
							{
								Int64 val;
								// Signed values are parsed as 64-bit, so "-3" always produces
								// eight bytes regardless of the value's size.
								if (Int64.TryParse(data.ToString(), out val))
								{
									return BitConverter.GetBytes(val);
								}
							}
							break;
						case eBACnetDataType.Unsigned:
							{
								UInt64 val;
								if (UInt64.TryParse(data.ToString(), out val))
								{
									return BitConverter.GetBytes(val);
								}
							}
							break;
						case eBACnetDataType.Boolean:
						{
							byte val;
							// The numeric form is tried first: "1" parses as a byte and gives the
							// two-byte Int16 value 1; "true" fails that and gives 1 through bool
							// parsing; "yes" fails both and falls through to a null result.
							if (byte.TryParse(data.ToString(), out val))
							{
								return BitConverter.GetBytes((Int16)val);
							}
							bool val2;
							if (bool.TryParse(data.ToString(), out val2))
							{
								return BitConverter.GetBytes((Int16)(val2 == true ? 1 : 0));
							}
						}
							break;
						case eBACnetDataType.Enumerated:
							{
								int val;
								// Enumerated values are parsed as 32-bit ints, giving four bytes,
								// e.g. "5".
								if (int.TryParse(data.ToString(), out val))
								{
									return BitConverter.GetBytes(val);
								}
							}
							break;
					}
				}
            }
            // For a string this is still null here, since each successful parse returns directly.
            return newData;
        }
     
    }
}
