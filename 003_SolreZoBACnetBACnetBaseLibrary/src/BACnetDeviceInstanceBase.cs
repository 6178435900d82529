using System;
using System.Collections.Generic;
using System.Linq;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// This class represents the base class for device instance.
    /// <para>It contains collection of objects. </para>
    /// <para>Derive this class for create an object model in your project.</para>
    /// </summary>
    public class BACnetDeviceInstanceBase : BACnetBase, ICloneable
    {
        #region private
        /// <summary>
        /// Device instance number.
        /// </summary>
        private UInt32 _deviceNumber;

        /// <summary>
        /// Device vendor Id.
        /// </summary>
        private UInt64 _vendorId;

        /// <summary>
        /// Device address.
        /// </summary>
        private BACnetAddress _addr;

        /// <summary>
        /// Collection of all objects in device instance.
        /// </summary>
        private DictionaryMt<BACnetObjectId,BACnetObjectBase > _objects = new DictionaryMt<BACnetObjectId,BACnetObjectBase>();
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public BACnetDeviceInstanceBase()
        {
        }

        #region public
        /// <summary>
        /// Device instance number.
        /// </summary>
        public UInt32 InstNumber
        {
            // Stored as given; not checked against BACnetConstants.BACnet_MIN_DEVICE_INST or
            // BACnet_MAX_DEVICE_INST.
            get { return _deviceNumber; }
            set { _deviceNumber = value; }
        }

        /// <summary>
        /// A generic APDU length to be applied in the absence of more specific information. This
        ///  value is meant to be used initially by nodes that wish to read the object list and
        ///  other configuration information from other nodes. After making contact with other
        ///  nodes, they could record the more specific information in the Segmentation_Supported
        ///  and Max_APDU_Length_Accepted properties of the Device object to avoid further use
        ///  of this generic value.  
        /// </summary>
        public UInt32 MaxAPDULengthAccepted 
        {
            // Backed by the ApduProperties struct, so assigning ApduProperties later replaces this
            // value as well.
            get { return _apduProperties.nMaxLength; }
            set { _apduProperties.nMaxLength = value; }
        }

        /// <summary>
        /// Segmentation supported. 
        /// </summary>
        public eBACnetSegmentation SegmentationSupported
        {
            // Kept as a raw UInt32 in ApduProperties; the cast does not check that the value is a
            // defined eBACnetSegmentation member.
            get { return (eBACnetSegmentation)_apduProperties.eSegmentation; }
            set { _apduProperties.eSegmentation = (UInt32)value; }
        }

        /// <summary>
        /// Device vendor Id.
        /// </summary>
        public UInt64 VendorId  
        {
            get { return _vendorId; }
            set { _vendorId = value; }
        }

        /// <summary>
        /// APDU properties that are applied for this device.
        /// </summary>
        public BACnetApduProperties ApduProperties
        {
            // Returns a copy of the struct; to change one field, change a local copy and assign
            // the whole struct back.
            get { return _apduProperties ; }
            set { _apduProperties = value; }
        }
        /// <summary>
        /// Default builds a new struct on each read, so every device starts with its own settings.
        /// </summary>
        protected BACnetApduProperties _apduProperties = BACnetApduProperties.Default;

        /// <summary>
        /// BACnet address.
        /// 
        /// Normal contains: 
        ///             - len = 4, adr = { 192, 168, 1, 20 } 
        ///             - len = 1, adr = { 0x80 }
        ///             
        /// Routed:    
        ///             - net = 205, len = 4, adr = { 192, 168 ,2, 23 }
        ///             - net = 205, len = 1, adr = { 3 }       
        ///             - net = 205, len = 0
        /// 
        /// IP : udp, bip, sc no difference because 0xBAC0 or 0xBABC       
        /// </summary> 
        public BACnetAddress Addr
        {
            get { return _addr; }
            set { _addr = value; }
        }

        /// <summary>
        /// Collection of all objects in device instance.
        /// </summary>
        public IDictionary<BACnetObjectId, BACnetObjectBase> Objects
        {
            // This is the internal collection itself; adding through it bypasses AddObject, so the
            // object's Device is not set.
            get { return _objects; }
        }
        #endregion

        /// <summary>
        /// Add object. The object internaly knows its device.
        /// </summary>
        /// <param name="obj">BACnet object instance.</param>
        /// <returns></returns>
        public bool AddObject(BACnetObjectBase obj)
        {
            return AddObject(obj, false);
        }

        /// <summary>
        /// Add object. The object internaly knows its device.
        /// </summary>
        /// <param name="obj">BACnet object instance.</param>
        /// <param name="replace">True = replace already added object.</param>
        /// <returns></returns>
        public bool AddObject(BACnetObjectBase obj,bool replace)
        {
            bool bret = false;
            bool succ = false;
            if (obj != null)
            {
                BACnetObjectId id = obj.ObjectId;
                if (!replace)
                {
                    succ = _objects.ContainsKey(id);
                }
                if (!succ)
                {
                    _objects[id] = obj;
                    // Assigning Device first detaches the object from any other device that held
                    // it.
                    obj.Device = this;
                    bret = true;
                }
            }
            return bret;
        }

        /// <summary>
        /// Remove object. 
        /// </summary>
        /// <param name="obj">BACnet object instance.</param>
        public void RemoveObject(BACnetObjectBase obj)
        {
            if (obj != null)
            {
                BACnetObjectId id = obj.ObjectId;
                // Removes only the exact instance stored under this id and owned by this device;
                // another object with the same id is left in place.
                if (Object.ReferenceEquals(obj.Device, this) && _objects.ContainsKey(id) && Object.ReferenceEquals(obj, _objects[id]))
                {
                    // The entry is removed before Device is cleared, because the Device setter
                    // calls back into RemoveObject, which then finds no entry and returns.
                    _objects.Remove(id);
                    obj.Device = null;
                }
            }
        }

        /// <summary>
        /// The indexer of objects.
        /// </summary>
        /// <param name="id">BACnet object Id</param>
        /// <returns></returns>
        public BACnetObjectBase this[BACnetObjectId id]
        {
            get
            {
                BACnetObjectBase obj;
                if (!_objects.TryGetValue(id, out obj))
                    obj = null;
                return obj;
            }
            set
            {
                // A non-null value is stored under its own ObjectId, replacing any entry there; id
                // is used only when value is null, to find the object to remove.
                if (value != null)
                {
                    AddObject(value, true);
                }
                else
                {
                    BACnetObjectBase obj = this[id];
                    if (obj != null)
                        RemoveObject(obj);
                }
            }
        }

        /// <summary>
        /// The indexer of objects.
        /// </summary>
        /// <param name="name">BACnet object name</param>
        /// <returns></returns>
        public BACnetObjectBase this[string name]
        {
            get
            {
                BACnetObjectBase found = null;
                foreach (KeyValuePair<BACnetObjectId, BACnetObjectBase> pair in _objects)
                {
                    // Ordinal, case-sensitive match; the first match in enumeration order wins,
                    // and null is returned when none matches.
                    if (pair.Value != null && string.Compare(pair.Value.ObjectName, name, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.CompareOptions.Ordinal) == 0)
                    {
                        found = pair.Value;
                        break;
                    }
                }
                return found;
            }
        }

        /// <summary>
        /// Find objects with desired type.
        /// </summary>
        /// <typeparam name="T">Type of object.</typeparam>
        /// <returns>List of finded objects.</returns>
        public IEnumerable<T> GetObjects<T>() where T : BACnetObjectBase
        {
            // Builds a new list, so the result is a snapshot that later changes to Objects do not
            // affect.
            List<T> ret = new List<T>();

            foreach (KeyValuePair<BACnetObjectId, BACnetObjectBase> pair in _objects)
            {
                if (pair.Value is T)
                    ret.Add(pair.Value as T);
            }
            
            return ret;
        }

        /// <summary>
        /// Clone this object to new one.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Creates the base type and copies only device settings; the clone's Objects starts
            // empty.
            BACnetDeviceInstanceBase obj = new BACnetDeviceInstanceBase();
            CopyTo(obj);
            return obj;
        }

        /// <summary>
        /// Copy this object to dest.
        /// </summary>
        /// <param name="dest"></param>
        public void CopyTo(BACnetDeviceInstanceBase dest)
        {
            dest.InstNumber = InstNumber;
            dest.MaxAPDULengthAccepted = MaxAPDULengthAccepted;
            // Struct assignment copies the settings, so later changes to one device's
            // ApduProperties do not reach the other.
            dest.ApduProperties = ApduProperties;
            dest.SegmentationSupported = SegmentationSupported;
            dest.VendorId = VendorId;

            BACnetAddress addr = new BACnetAddress();
            addr.net = Addr.net;
            addr.len = Addr.len;
            if (Addr.adr != null)
            {
                // The adr bytes are cloned so the two devices do not share one address buffer.
                addr.adr = (byte[])Addr.adr.Clone();
            }
            dest.Addr = addr;
        }
    }
}
