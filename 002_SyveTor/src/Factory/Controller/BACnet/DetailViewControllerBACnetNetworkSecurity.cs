/*
 * Exposes the properties of a BACnet network security object to a detail view as bindable values
 * that support staged edits. Each editable value pairs a typed wrapper property, read live from
 * the wrapped model object, with a plain-valued property. That property's getter prefers a change
 * staged through AddChangedValue over the wrapper's stored value, and its setter stages a new
 * change and raises a change notification. Values are only staged here; this class does not write
 * them to the device. NotifyAll raises notifications for all of these values plus the common
 * object fields so that bindings refresh together.
 */
using SyveTor.Model.BACnet;
using SyveTor.StringTables;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetNetworkSecurity : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copied once at construction from the model object. Because it is a bool value, later
        /// changes to the object's flag are not seen here.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        public DetailViewControllerBACnetNetworkSecurity(BACnetObjectNetworkSecurity bacObj)
            : base(bacObj)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        /// <summary>
        /// Instance cast with as, so this is null when Instance is null or of another type. The
        /// Property* getters dereference it without a check, so they need Instance to be a
        /// BACnetObjectNetworkSecurity.
        /// </summary>
        private BACnetObjectNetworkSecurity TypedInstance
        {
            get
            {
                return Instance as BACnetObjectNetworkSecurity;
            }
        }

        /// <summary>
        /// The getter checks three things in order: a staged edit wins, then the wrapper's current
        /// Value, then an empty string when the wrapper or its Value is null. Bindings therefore
        /// never receive null. The other string properties below follow the same pattern.
        /// </summary>
        public string KeySets
        {
            get
            {   
                string retVal;
                if (TryGetChangedValueString(PropertyKeySets, out retVal))
                {                    
                    return retVal;
                }
                return PropertyKeySets != null && PropertyKeySets.Value != null ? PropertyKeySets.Value : string.Empty;                
            }
            set
            {
                // Edits are dropped without any notification when there is no instance or wrapper,
                // when the wrapper has no PropertyId, or when it is read-only. The value is not
                // compared first, so re-entering the current value still stages a change.
                if (Instance == null || PropertyKeySets == null) return;

                if (PropertyKeySets.PropertyId == null || PropertyKeySets.IsReadOnly) return;
                // Stages the edit instead of assigning the wrapper's Value. PropertyKeySets.Value
                // keeps the value last read, while the getter above returns the staged edit.
                AddChangedValue(PropertyKeySets, value);                
                
                // The string must match the property name exactly, or bound views will not
                // refresh.
                NotifyPropertyChanged("KeySets");
            }
        }

        /// <summary>
        /// Typed wrapper for the key sets, fetched from the model on every access. It carries the
        /// read value, the PropertyId and the read-only flag that the setter checks.
        /// </summary>
        public BACnetPropertyObjectString PropertyKeySets
        {
            get
            {
                return TypedInstance.KeySets;
            }
        }

        /// <summary>
        /// Same pattern as KeySets: a staged edit first, then the wrapper's value, then an empty
        /// string.
        /// </summary>
        public string SupportedSecurityAlgorithms
        {
            get
            {   
                string retVal;
                if (TryGetChangedValueString(PropertySupportedSecurityAlgorithms, out retVal))
                {                    
                    return retVal;
                }
                return PropertySupportedSecurityAlgorithms != null && PropertySupportedSecurityAlgorithms.Value != null ? PropertySupportedSecurityAlgorithms.Value : string.Empty;                
            }
            set
            {
                if (Instance == null || PropertySupportedSecurityAlgorithms == null) return;

                if (PropertySupportedSecurityAlgorithms.PropertyId == null || PropertySupportedSecurityAlgorithms.IsReadOnly) return;
                AddChangedValue(PropertySupportedSecurityAlgorithms, value);                
                
                NotifyPropertyChanged("SupportedSecurityAlgorithms");
            }
        }

        public BACnetPropertyObjectString PropertySupportedSecurityAlgorithms
        {
            get
            {
                return TypedInstance.SupportedSecurityAlgorithms;
            }
        }

        /// <summary>
        /// Same staged-edit-first pattern, with an empty-string fallback.
        /// </summary>
        public string NetworkAccessSecurityPolicies
        {
            get
            {   
                string retVal;
                if (TryGetChangedValueString(PropertyNetworkAccessSecurityPolicies, out retVal))
                {                    
                    return retVal;
                }
                return PropertyNetworkAccessSecurityPolicies != null && PropertyNetworkAccessSecurityPolicies.Value != null ? PropertyNetworkAccessSecurityPolicies.Value : string.Empty;                
            }
            set
            {
                if (Instance == null || PropertyNetworkAccessSecurityPolicies == null) return;

                if (PropertyNetworkAccessSecurityPolicies.PropertyId == null || PropertyNetworkAccessSecurityPolicies.IsReadOnly) return;
                AddChangedValue(PropertyNetworkAccessSecurityPolicies, value);                
                
                NotifyPropertyChanged("NetworkAccessSecurityPolicies");
            }
        }

        public BACnetPropertyObjectString PropertyNetworkAccessSecurityPolicies
        {
            get
            {
                return TypedInstance.NetworkAccessSecurityPolicies;
            }
        }

        /// <summary>
        /// Same staged-edit-first pattern, with an empty-string fallback.
        /// </summary>
        public string LastKeyServer
        {
            get
            {   
                string retVal;
                if (TryGetChangedValueString(PropertyLastKeyServer, out retVal))
                {                    
                    return retVal;
                }
                return PropertyLastKeyServer != null && PropertyLastKeyServer.Value != null ? PropertyLastKeyServer.Value : string.Empty;                
            }
            set
            {
                if (Instance == null || PropertyLastKeyServer == null) return;

                if (PropertyLastKeyServer.PropertyId == null || PropertyLastKeyServer.IsReadOnly) return;
                AddChangedValue(PropertyLastKeyServer, value);                
                
                NotifyPropertyChanged("LastKeyServer");
            }
        }

        public BACnetPropertyObjectString PropertyLastKeyServer
        {
            get
            {
                return TypedInstance.LastKeyServer;
            }
        }

        /// <summary>
        /// For the unsigned numbers, the fallback is 0 when the wrapper is null, so a missing
        /// property and a real zero look the same to a binding.
        /// </summary>
        public uint SecurityTimeWindow
        {
            get
            {   
                uint retVal;
                if (TryGetChangedValueUInt(PropertySecurityTimeWindow, out retVal))
                {                    
                    return retVal;
                }
                return PropertySecurityTimeWindow != null ? PropertySecurityTimeWindow.Value : 0;                
            }
            set
            {
                if (Instance == null || PropertySecurityTimeWindow == null) return;

                if (PropertySecurityTimeWindow.PropertyId == null || PropertySecurityTimeWindow.IsReadOnly) return;
                AddChangedValue(PropertySecurityTimeWindow, value);                
                
                NotifyPropertyChanged("SecurityTimeWindow");
            }
        }

        public BACnetPropertyObjectUInt PropertySecurityTimeWindow
        {
            get
            {
                return TypedInstance.SecurityTimeWindow;
            }
        }

        /// <summary>
        /// Same pattern as SecurityTimeWindow: staged uint edit, then the wrapper value, then 0.
        /// </summary>
        public uint PacketReorderTime
        {
            get
            {   
                uint retVal;
                if (TryGetChangedValueUInt(PropertyPacketReorderTime, out retVal))
                {                    
                    return retVal;
                }
                return PropertyPacketReorderTime != null ? PropertyPacketReorderTime.Value : 0;                
            }
            set
            {
                if (Instance == null || PropertyPacketReorderTime == null) return;

                if (PropertyPacketReorderTime.PropertyId == null || PropertyPacketReorderTime.IsReadOnly) return;
                AddChangedValue(PropertyPacketReorderTime, value);                
                
                NotifyPropertyChanged("PacketReorderTime");
            }
        }

        public BACnetPropertyObjectUInt PropertyPacketReorderTime
        {
            get
            {
                return TypedInstance.PacketReorderTime;
            }
        }

        /// <summary>
        /// Same pattern as SecurityTimeWindow: staged uint edit, then the wrapper value, then 0.
        /// </summary>
        public uint DistributionKeyRevision
        {
            get
            {   
                uint retVal;
                if (TryGetChangedValueUInt(PropertyDistributionKeyRevision, out retVal))
                {                    
                    return retVal;
                }
                return PropertyDistributionKeyRevision != null ? PropertyDistributionKeyRevision.Value : 0;                
            }
            set
            {
                if (Instance == null || PropertyDistributionKeyRevision == null) return;

                if (PropertyDistributionKeyRevision.PropertyId == null || PropertyDistributionKeyRevision.IsReadOnly) return;
                AddChangedValue(PropertyDistributionKeyRevision, value);                
                
                NotifyPropertyChanged("DistributionKeyRevision");
            }
        }

        public BACnetPropertyObjectUInt PropertyDistributionKeyRevision
        {
            get
            {
                return TypedInstance.DistributionKeyRevision;
            }
        }

        /// <summary>
        /// Same pattern using the ushort staging helper. It reads 0 when the wrapper is missing.
        /// </summary>
        public ushort UpdateKeySetTimeout
        {
            get
            {   
                ushort retVal;
                if (TryGetChangedValueUShort(PropertyUpdateKeySetTimeout, out retVal))
                {                    
                    return retVal;
                }
                return PropertyUpdateKeySetTimeout != null ? PropertyUpdateKeySetTimeout.Value : (ushort)0;                
            }
            set
            {
                if (Instance == null || PropertyUpdateKeySetTimeout == null) return;

                if (PropertyUpdateKeySetTimeout.PropertyId == null || PropertyUpdateKeySetTimeout.IsReadOnly) return;
                AddChangedValue(PropertyUpdateKeySetTimeout, value);                
                
                NotifyPropertyChanged("UpdateKeySetTimeout");
            }
        }

        public BACnetPropertyObjectUshort PropertyUpdateKeySetTimeout
        {
            get
            {
                return TypedInstance.UpdateKeySetTimeout;
            }
        }

        /// <summary>
        /// Same ushort pattern as UpdateKeySetTimeout.
        /// </summary>
        public ushort SecurityPduTimeout
        {
            get
            {   
                ushort retVal;
                if (TryGetChangedValueUShort(PropertySecurityPduTimeout, out retVal))
                {                    
                    return retVal;
                }
                return PropertySecurityPduTimeout != null ? PropertySecurityPduTimeout.Value : (ushort)0;                
            }
            set
            {
                if (Instance == null || PropertySecurityPduTimeout == null) return;

                if (PropertySecurityPduTimeout.PropertyId == null || PropertySecurityPduTimeout.IsReadOnly) return;
                AddChangedValue(PropertySecurityPduTimeout, value);                
                
                NotifyPropertyChanged("SecurityPduTimeout");
            }
        }

        public BACnetPropertyObjectUshort PropertySecurityPduTimeout
        {
            get
            {
                return TypedInstance.SecurityPduTimeout;
            }
        }

        /// <summary>
        /// Without a staged edit, this reads false when the wrapper is null and the wrapper's Value
        /// otherwise. For example, no edit and a wrapper holding true gives true.
        /// </summary>
        public bool DoNotHide
        {
            get
            {   
                bool retVal;
                if (TryGetChangedValueBool(PropertyDoNotHide, out retVal))
                {                    
                    return retVal;
                }
                return PropertyDoNotHide != null && PropertyDoNotHide.Value;                
            }
            set
            {
                if (Instance == null || PropertyDoNotHide == null) return;

                if (PropertyDoNotHide.PropertyId == null || PropertyDoNotHide.IsReadOnly) return;
                AddChangedValue(PropertyDoNotHide, value);                
                
                NotifyPropertyChanged("DoNotHide");
            }
        }

        public BACnetPropertyObjectBool PropertyDoNotHide
        {
            get
            {
                return TypedInstance.DoNotHide;
            }
        }

        /// <summary>
        /// There is no setter, so the view cannot stage edits through this controller. It shows a
        /// staged value if one exists, otherwise the wrapper's value, or 0 when the wrapper is
        /// missing.
        /// </summary>
        public int BaseDeviceSecurityPolicy
        {
            get
            {   
                int retVal;
                if (TryGetChangedValueInt(PropertyBaseDeviceSecurityPolicy, out retVal))
                {                    
                    return retVal;
                }
                return PropertyBaseDeviceSecurityPolicy != null ? PropertyBaseDeviceSecurityPolicy.Value : 0;                
            }

        }

        public BACnetPropertyObjectInt PropertyBaseDeviceSecurityPolicy
        {
            get
            {
                return TypedInstance.BaseDeviceSecurityPolicy;
            }
        }

        /// <summary>
        /// Raises the base notifications first, then one for each property of this class, then the
        /// common object fields, so every binding on the view re-reads its value.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();

            NotifyPropertyChanged("KeySets");
            NotifyPropertyChanged("SupportedSecurityAlgorithms");
            NotifyPropertyChanged("NetworkAccessSecurityPolicies");
            NotifyPropertyChanged("LastKeyServer");
            NotifyPropertyChanged("");
            NotifyPropertyChanged("SecurityTimeWindow");
            NotifyPropertyChanged("PacketReorderTime");
            NotifyPropertyChanged("DistributionKeyRevision");
            NotifyPropertyChanged("UpdateKeySetTimeout");
            NotifyPropertyChanged("SecurityPduTimeout");
            NotifyPropertyChanged("DoNotHide");
            NotifyPropertyChanged("BaseDeviceSecurityPolicy");
          
            // These common object fields are raised again here, after base.NotifyAll has run.
            NotifyPropertyChanged("InstanceNumber");
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("ObjectType");
            NotifyPropertyChanged("Description");
            NotifyPropertyChanged("ProfileName");
        }
    }
}
