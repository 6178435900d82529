using System;
using System.Collections.Generic;

namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// This class represents a base class for the BACnet object.
    /// This class is used for comunication with devices. And it is usefull
    /// base class to create a object model.
    /// </summary>
    public class BACnetObjectBase : BACnetBase
    {
        #region Private
        /// <summary>
        /// BACnet object type.
        /// </summary>
        private BACnetObjectType _type;

        /// <summary>
        /// BACnet object instance number (unique for object type in device).
        /// </summary>
        private UInt32 _instNumber;

        /// <summary>
        /// BACnet object name.
        /// </summary>
        private string _name;

        /// <summary>
        /// The device instance for this object.
        /// </summary>
        private BACnetDeviceInstanceBase _device;

        /// <summary>
        /// Collection of all properties BACnet object. 
        /// </summary>
        private readonly DictionaryMt<BACnetPropertyId, BACnetPropertyBase> _properties = new DictionaryMt<BACnetPropertyId, BACnetPropertyBase>();
        #endregion


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">BACnet object id (The pair of object type and instance number).</param>
        /// <param name="name">BACnet object name.</param>
        public BACnetObjectBase(BACnetObjectId id, string name)
        {
            // ObjectId is rebuilt from these two fields on every read rather than stored.
            this._type = id.type;
            this._instNumber = id.instNumber;
            this._name = name;
        }

        /// <summary>
        /// BACnet object name.
        /// </summary>
        public string ObjectName 
        { 
            get { return _name; } 
            set { _name = value; } 
        }

        /// <summary>
        /// BACnet object instance number (unique for object type in device).
        /// </summary>
        public UInt32 InstanceNumber
        {
            get { return _instNumber; }
            // ObjectId, the key in the device's Objects, follows this value; changing it while the
            // object is in a device leaves it under its old key, where RemoveObject no longer
            // finds it.
            set { _instNumber = value; }
        }

        /// <summary>
        /// BACnet object type.
        /// </summary>
        public BACnetObjectType ObjectType 
        {
            get { return this._type; }
            protected set { this._type = value; }
        }

        /// <summary>
        /// The device instance for this object.
        /// </summary>
        public BACnetDeviceInstanceBase Device
        {
            get { return _device;}
            internal set 
            {
                // Detach from the old device before _device changes, since RemoveObject only
                // removes an object whose Device is still that device. That call sets Device to
                // null and re-enters this setter, so _device may already be null below.
                if (_device != null && !Object.ReferenceEquals(_device, value))
                    _device.RemoveObject(this);

                // PropertyChanged for Device is raised only when the reference actually changes.
                if(!Object.ReferenceEquals(_device,value))
                {
                    _device = value;
                    NotifyPropertyChanged("Device");
                }
            }
        }
        
        /// <summary>
        /// BACnet object id (The pair of object type and instance number).
        /// </summary>
        public BACnetObjectId ObjectId
        {
            get 
            { 
                return new BACnetObjectId(){type=this._type, instNumber=this._instNumber}; 
            }
            internal set
            {
                _instNumber = value.instNumber;
                _type = value.type;
            }
        }

        /// <summary>
        /// The indexer of properties.
        /// </summary>
        /// <param name="id">BACnet property id.</param>
        /// <returns></returns>
        public BACnetPropertyBase this[BACnetPropertyId id]
        {
            get 
            {
                BACnetPropertyBase ret = null;
                if (this._properties.ContainsKey(id))
                    ret = this._properties[id];
                return ret;
            }            
            set 
            {
                // The lock is held across lookup, detach and store.
                lock (_properties.SyncRoot)
                {
                    BACnetPropertyBase ret;
                    bool isExists = _properties.TryGetValue(id, out ret);
                    // Assigning the property already stored under id does nothing; otherwise the
                    // old one is detached by clearing its Object before the new one is attached.
                    if (!isExists || !Object.ReferenceEquals(_properties[id], value))
                    {
                        if (isExists && ret != null)
                        {
                            ret.Object = null;
                        }
                        // Assigning null keeps the key with a null entry; only RemoveProperty
                        // removes the key.
                        _properties[id] = value;
                        if (value != null)
                        {
                            value.Object = this;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove desired property.
        /// </summary>
        /// <param name="id">The BACnet property id.</param>
        internal void RemoveProperty(BACnetPropertyId id)
        {
            BACnetPropertyBase bp;
            if (_properties.TryGetValue(id, out bp) )            
            {
                // The property's data is cleared before it is dropped from the collection.
                if (bp != null)
                    bp.Clear();
                this._properties.Remove(id);
            }
        }

        /// <summary>
        /// Clear this object data.
        /// </summary>
        public virtual void Clear()
        {
            // Clears each property's data but keeps the properties in the collection; null entries
            // are skipped.
            foreach (KeyValuePair<BACnetPropertyId, BACnetPropertyBase> pair in this._properties)
            {
                if (pair.Value != null)
                {
                    pair.Value.Clear();
                }
            }            
        }

    }
}
