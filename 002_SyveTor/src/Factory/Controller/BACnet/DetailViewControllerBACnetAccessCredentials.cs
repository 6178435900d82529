using System;
using System.Linq;
using System.ComponentModel;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// View model for one access-credential object in the detail view. Most settings come as a
    /// pair: a plain value for binding, and a Property* member for the underlying property object.
    /// A getter returns a pending, unsaved change when there is one, and otherwise the value last
    /// read from the device. A setter only records a change; nothing is written to the device here.
    /// </summary>
    public class DetailViewControllerBACnetAccessCredentials : DetailViewControllerBACnet
    {
        /// <summary>
        /// Taken once, when the controller is built. Later changes to the object's flag are not
        /// seen.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        #region Constructor

        public DetailViewControllerBACnetAccessCredentials(BACnetObjectAccessCredentials bacnetObject, BACnetDeviceInstance deviceInstance)
            :base(bacnetObject, deviceInstance)
        {
            // Copied from the object passed in, not from Instance, so it is set even before the
            // base class has run.
            _deviceSupportsReadPropMultiple = bacnetObject.DeviceSupportsPropReadMultiple;
        }
        #endregion

        /// <summary>
        /// The 'as' cast gives null when Instance is some other object type. Every Property* getter
        /// below dereferences this without a check, so they require an access-credential object.
        /// </summary>
        private BACnetObjectAccessCredentials TypedInstance { get { return Instance as BACnetObjectAccessCredentials; } }

        /// <summary>
        /// Editable unsigned value. It reads 0 when the property object is missing and no change is
        /// pending.
        /// </summary>
        public uint GlobalIdentifier
        {
            get
            {
                uint newValue;
                // A pending edit wins over the device value, so the UI keeps showing what the user
                // typed until the change is saved or dropped.
                if (TryGetChangedValueUInt(PropertyGlobalIdentifier, out newValue))
                {
                    return newValue;
                }
                return this.PropertyGlobalIdentifier == null ? (uint)0 : this.PropertyGlobalIdentifier.Value;
            }
            set
            {
                // The edit is ignored without a property object, because there is nothing to
                // attach the change to.
                if (Instance == null || this.PropertyGlobalIdentifier == null) { return; }
                // The edit is also ignored when the property has no id or is read-only. No change
                // is queued and no notification is raised, so the binding keeps the old value.
                if (!this.PropertyGlobalIdentifier.PropertyId.HasValue || this.PropertyGlobalIdentifier.IsReadOnly) { return; }
                // The change is queued before the notification is raised. A binding that re-reads
                // the getter then finds the new value through TryGetChangedValueUInt.
                AddChangedValue(this.PropertyGlobalIdentifier, value);
                NotifyPropertyChanged("GlobalIdentifier");
            }
        }

        /// <summary>
        /// Direct access to the property object. It carries the id and read-only flag that the
        /// setter checks.
        /// </summary>
        public BACnetPropertyObjectUInt PropertyGlobalIdentifier {
            get
            {
                return TypedInstance.GlobalIdentifier;
            }
        }

        /// <summary>
        /// UInt-property
        /// Application Specific
        /// </summary>
        public uint AbsenteeLimit
        {
            get
            {
                uint newValue;
                // Same order as GlobalIdentifier: the pending change first, then the device value,
                // then 0.
                if (TryGetChangedValueUInt(PropertyAbsenteeLimit, out newValue))
                {
                    return newValue;
                }
                return this.PropertyAbsenteeLimit == null ? (uint)0 : this.PropertyAbsenteeLimit.Value;
            }
            set
            {
                // A missing, id-less or read-only property makes this setter do nothing.
                if (Instance == null || this.PropertyAbsenteeLimit == null) { return; }
                if (!this.PropertyAbsenteeLimit.PropertyId.HasValue || this.PropertyAbsenteeLimit.IsReadOnly) { return; }
                AddChangedValue(this.PropertyAbsenteeLimit, value);
                NotifyPropertyChanged("AbsenteeLimit");
            }
        }

        /// <summary>
        /// Property Absente Limit
        /// </summary>
        public BACnetPropertyObjectUInt PropertyAbsenteeLimit
        {
            get
            {
                return TypedInstance.AbsenteeLimit;
            }
        }

        /// <summary>
        /// Enumerated-property
        /// Indicates the Credential Status to be assigned a value, at a time specified by the Activation_Time property. 
        /// </summary>
        public int CredentialStatus
        {
            get
            {
                int newValue;
                // The pending change first, then the device value, then 0. So 0 is also what shows
                // when the property is absent.
                if (this.TryGetChangedValueInt(PropertyCredentialStatus, out newValue))
                {
                    return newValue;
                }
                return this.PropertyCredentialStatus == null ? 0 : this.PropertyCredentialStatus.Value;
            }
            set
            {
                // Setter guards as for the other editable values. A rejected edit leaves the
                // pending list untouched.
                if (Instance == null || this.PropertyCredentialStatus == null) { return; }
                if (!this.PropertyCredentialStatus.PropertyId.HasValue || this.PropertyCredentialStatus.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyCredentialStatus, value);
                this.NotifyPropertyChanged("CredentialStatus");
            }
        }

        public BACnetPropertyObjectInt PropertyCredentialStatus
        {
            get
            {
                return TypedInstance.CredentialStatus;
            }
        }

        /// <summary>
        /// DateTime-property
        /// The date and time at which the Credential Status is assigned its value. 
        /// </summary>
        public BACnetDateTime ActivationTime
        {
            get
            {
                BACnetDateTime newValue = null;
                // The device value is used only when no change is pending. The result is null when
                // there is no change, no property object, or no value, so bindings must accept
                // null.
                if (!TryGetChangedValueBACnetDateTime(PropertyActivationTime, out newValue) && PropertyActivationTime != null && PropertyActivationTime.Value != null){
                    newValue = PropertyActivationTime.Value;
                }
                // This property is read-only here; no setter exists, so it is never queued as a
                // change.
                return newValue;
            }
        }

        /// <summary>
        /// Property activation time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime PropertyActivationTime {
            get
            {
                return TypedInstance.ActivationTime;
            }
        }

        /// <summary>
        /// DateTime-property
        /// The date and time at which the account becomes invalid.
        /// </summary>
        public BACnetDateTime ExpiryTime
        {
            get
            {
                BACnetDateTime newValue = null;
                // Same precedence as ActivationTime: a pending change, else the device value, else
                // null.
                if (!TryGetChangedValueBACnetDateTime(PropertyExpiryTime, out newValue) && PropertyExpiryTime != null && PropertyExpiryTime.Value != null)
                {
                    newValue = PropertyExpiryTime.Value;
                }
                return newValue;
            }
        }

        /// <summary>
        /// Property Expiry time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime PropertyExpiryTime
        {
            get
            {
                return TypedInstance.ExpiryTime;
            }
        }

        /// <summary>
        /// Int-property
        /// Indicates date remaining before this credential becomes 'disabled'. Normally this is a count down to zero. 
        /// </summary>
        public int DaysRemaining
        {
            get
            {
                // Read straight from the object, with no pending-change lookup and no null
                // fallback. The DaysRemaining property object has to exist when this is bound.
                return this.TypedInstance.DaysRemaining.Value;
            }
        }

        /// <summary>
        /// Int-property
        /// Indicates number of uses remaining before this credential becomes 'disabled'. Normally this is a count down to zero. 
        /// </summary>
        public int UsesRemaining
        {
            get
            {
                int newValue;
                // The pending change first, then the device value, then 0.
                if (TryGetChangedValueInt(PropertyUsesRemaining, out newValue))
                {
                    return newValue;
                }
                return this.PropertyUsesRemaining == null ? 0 : this.PropertyUsesRemaining.Value;
            }
            set
            {
                // Edits are dropped when the property is missing, has no id or is read-only.
                if (Instance == null || this.PropertyUsesRemaining == null) { return; }
                if (!this.PropertyUsesRemaining.PropertyId.HasValue || this.PropertyUsesRemaining.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyUsesRemaining, value);
                this.NotifyPropertyChanged("UsesRemaining");
            }
        }

        /// <summary>
        /// Property Uses Remaining
        /// </summary>
        public BACnetPropertyObjectInt PropertyUsesRemaining
        {
            get
            {
                return TypedInstance.UsesRemaining;
            }
        }

        /// <summary>
        /// CharacterString-property
        /// Indicates the access point of the most resent successful array nummeric entry attempt	
        /// </summary>
        public string LastAccessPoint
        {
            get
            {
                string newValue;
                if (TryGetChangedValueString(PropertyLastAccessPoint, out newValue))
                {
                    return newValue;
                }
                // Missing property or null value both read as an empty string, so text bindings
                // never get null from here.
                return this.PropertyLastAccessPoint == null || this.PropertyLastAccessPoint.Value == null ? string.Empty : this.PropertyLastAccessPoint.Value;
            }
            set
            {
                // Setter guards as above. Note that an empty string typed by the user is queued
                // like any other value.
                if (Instance == null || this.PropertyLastAccessPoint == null) { return; }
                if (!this.PropertyLastAccessPoint.PropertyId.HasValue || this.PropertyLastAccessPoint.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyLastAccessPoint, value);
                this.NotifyPropertyChanged("LastAccessPoint");
            }
        }

        /// <summary>
        /// Property Last Access Point
        /// </summary>
        public BACnetPropertyObjectString PropertyLastAccessPoint
        {
            get
            {
                return TypedInstance.LastAccessPoint;
            }
        }

        /// <summary>
        /// CharacterString-property
        /// Description of the object or system to which access is being granted by this credential	
        /// </summary>
        public string BelongsTo
        {
            get
            {
                string newValue;
                if (TryGetChangedValueString(PropertyBelongsTo, out newValue))
                {
                    return newValue;
                }
                // A null property or null value reads as an empty string.
                return this.PropertyBelongsTo == null || this.PropertyBelongsTo.Value == null ? string.Empty : this.PropertyBelongsTo.Value;
            }
            set
            {
                if (Instance == null || this.PropertyBelongsTo == null) { return; }
                if (!this.PropertyBelongsTo.PropertyId.HasValue || this.PropertyBelongsTo.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyBelongsTo, value);
                this.NotifyPropertyChanged("BelongsTo");
            }
        }

        /// <summary>
        /// Property Belongs to
        /// </summary>
        public BACnetPropertyObjectString PropertyBelongsTo
        {
            get
            {
                return TypedInstance.BelongsTo;
            }
        }

        /// <summary>
        /// Description of the most recent access event	CharacterString-property
        /// </summary>
        public string LastAccessEvent
        {
            get
            {
                string newValue;
                if (TryGetChangedValueString(PropertyLastAccessEvent, out newValue))
                {
                    return newValue;
                }
                // A null property or null value reads as an empty string.
                return this.PropertyLastAccessEvent == null || this.PropertyLastAccessEvent.Value == null ? string.Empty : this.PropertyLastAccessEvent.Value;
            }
            set
            {
                if (Instance == null || this.PropertyLastAccessEvent == null) { return; }
                if (!this.PropertyLastAccessEvent.PropertyId.HasValue || this.PropertyLastAccessEvent.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyLastAccessEvent, value);
                this.NotifyPropertyChanged("LastAccessEvent");
            }
        }

        /// <summary>
        /// Property Last Access Event
        /// </summary>
        public BACnetPropertyObjectString PropertyLastAccessEvent
        {
            get
            {
                return TypedInstance.LastAccessEvent;
            }
        }

        /// <summary>
        /// DateTime-property
        /// Indicates date and time when Credential_Status was last assigned to the Active state. 
        /// </summary>
        public BACnetDateTime LastUseTime
        {
            get
            {
                BACnetDateTime newValue = null;
                // A pending change, else the device value, else null.
                if (!TryGetChangedValueBACnetDateTime(PropertyLastUseTime, out newValue) && PropertyLastUseTime != null && PropertyLastUseTime.Value != null)
                {
                    newValue = PropertyLastUseTime.Value;
                }
                return newValue;
            }
        }

        /// <summary>
        /// Property last use time
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime PropertyLastUseTime {
            get
            {
                return TypedInstance.LastUseTime;
            }
        }

        /// <summary>
        /// CharacterString-property
        /// Indicates whether or not this credential has been disabled and the conditions under which it may become active. 
        /// </summary>
        public string CredentialDisable
        {
            get
            {
                string newValue;
                if (TryGetChangedValueString(PropertyCredentialDisable, out newValue))
                {
                    return newValue;
                }
                // A null property or null value reads as an empty string.
                return this.PropertyCredentialDisable == null || this.PropertyCredentialDisable.Value == null ? string.Empty : this.PropertyCredentialDisable.Value;
            }
            set
            {
                // Only a present, identified, writable property accepts the edit.
                if (Instance == null || this.PropertyCredentialDisable == null) { return; }
                if (!this.PropertyCredentialDisable.PropertyId.HasValue || this.PropertyCredentialDisable.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyCredentialDisable, value);
                this.NotifyPropertyChanged("CredentialDisable");
            }
        }

        public BACnetPropertyObjectString PropertyCredentialDisable {
            get
            {
                return TypedInstance.CredentialDisable;
            }
        }

        /// <summary>
        /// Boolean-property
        /// Used by the sites to test the operation of AC and third-party systems 
        /// and still not impact the standard occupancy and passback metrics.	
        /// </summary>
        public bool TraceFlag
        {
            get
            {
                bool newValue;
                if (TryGetChangedValueBool(PropertyTraceFlag, out newValue))
                {
                    return newValue;
                }
                // A missing property reads as false, the same as a device value of false.
                return this.PropertyTraceFlag != null && this.PropertyTraceFlag.Value;
            }
            set
            {
                if (Instance == null || this.PropertyTraceFlag == null) { return; }
                if (!this.PropertyTraceFlag.PropertyId.HasValue || this.PropertyTraceFlag.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyTraceFlag, value);
                this.NotifyPropertyChanged("TraceFlag");
            }
        }

        public BACnetPropertyObjectBool PropertyTraceFlag {
            get
            {
                return TypedInstance.TraceFlag;
            }
        }

        /// <summary>
        /// Bool-property
        /// If TRUE then the time-interval parameters, in seconds format, are enabled and may be used instead of the corresponding 
        /// time-interval parameters in 'pdDays format'.
        /// </summary>
        public bool ExtendedTimeEnable
        {
            get
            {
                bool newValue;
                if (TryGetChangedValueBool(PropertyExtendedTimeEnable, out newValue))
                {
                    return newValue;
                }
                // A missing property reads as false.
                return this.PropertyExtendedTimeEnable != null && this.PropertyExtendedTimeEnable.Value;
            }
            set
            {
                if (Instance == null || this.PropertyExtendedTimeEnable == null) { return; }
                if (!this.PropertyExtendedTimeEnable.PropertyId.HasValue || this.PropertyExtendedTimeEnable.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyExtendedTimeEnable, value);
                this.NotifyPropertyChanged("ExtendedTimeEnable");
            }
        }

        public BACnetPropertyObjectBool PropertyExtendedTimeEnable {
            get
            {
                return TypedInstance.ExtendedTimeEnable;
            }
        }

        /// <summary>
        /// Boolean-property
        /// Indicates whether or not this credential may be 'not counted' in muster-reports. 
        /// This property is writable only by accounts that have Master-Exemption privileges. 
        /// This can be used to exempt private security-accounts from a muster-report.
        /// </summary>
        public bool MasterExemption
        {
            get
            {
                bool newValue;
                if (TryGetChangedValueBool(PropertyMasterExemption, out newValue))
                {
                    return newValue;
                }
                // A missing property reads as false.
                return this.PropertyMasterExemption != null && this.PropertyMasterExemption.Value;
            }
            set
            {
                // Only a present, identified, writable property accepts the edit.
                if (Instance == null || this.PropertyMasterExemption == null) { return; }
                if (!this.PropertyMasterExemption.PropertyId.HasValue || this.PropertyMasterExemption.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyMasterExemption, value);
                this.NotifyPropertyChanged("MasterExemption");
            }
        }

        public BACnetPropertyObjectBool PropertyMasterExemption {
            get
            {
                return TypedInstance.MasterExemption;
            }
        }

        /// <summary>
        /// Boolean-property
        /// Indicates whether or not this credential may be subject to passback detection systems. 
        /// This property is similar to Full_Window_Test_Exemption. 
        /// This property is writable only by accounts that have Passback-Exemption privileges.
        /// This can be an extremely important safety consideration. The individuals named on the 
        /// credentials that are being exempted must be professionals who are trained to take action by themselves in the event of
        /// an unauthorized penetration of the secure space.
        /// </summary>
        public bool PassbackExemption
        {
            get
            {
                // Read directly from the object with no pending-change lookup. The property object
                // must exist.
                return TypedInstance.PassbackExemption.Value;
            }
            set
            {
                // This setter records nothing; it only raises the notification, so the getter
                // still returns the device value.
                this.NotifyPropertyChanged("PassbackExemption");
            }
        }

        /// <summary>
        /// Boolean-property
        /// Indicates whether or not this credential may be subject to occupancy threats. 
        /// If FALSE this credential may be subject to timeouts based upon length of access-session, or number of reads, or lack of reads.
        /// </summary>
        public bool OccupancyExemption
        {
            get
            {
                bool newValue;
                // The pending change first, then the device value, then false.
                if (TryGetChangedValueBool(PropertyOccupancyExemption, out newValue))
                {
                    return newValue;
                }
                return this.PropertyOccupancyExemption != null && this.PropertyOccupancyExemption.Value;
            }
            set
            {
                if (Instance == null || this.PropertyOccupancyExemption == null) { return; }
                if (!this.PropertyOccupancyExemption.PropertyId.HasValue || this.PropertyOccupancyExemption.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyOccupancyExemption, value);
                this.NotifyPropertyChanged("OccupancyExemption");
            }
        }

        public BACnetPropertyObjectBool PropertyOccupancyExemption {
            get
            {
                return TypedInstance.OccupancyExemption;
            }
        }

        /// <summary>
        /// CharacterString-property
        /// Description of the need for this credential to be disabled immediately. (e.g. Terminated, Retired, Off on leave, etc)	
        /// </summary>
        public string ThreatAuthority
        {
            get
            {
                string newValue;
                if (TryGetChangedValueString(PropertyThreatAuthority, out newValue))
                {
                    return newValue;
                }
                // A null property or null value reads as an empty string.
                return this.PropertyThreatAuthority == null || this.PropertyThreatAuthority.Value == null ? string.Empty : this.PropertyThreatAuthority.Value;
            }
            set
            {
                if (Instance == null || this.PropertyThreatAuthority == null) { return; }
                if (!this.PropertyThreatAuthority.PropertyId.HasValue || this.PropertyThreatAuthority.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyThreatAuthority, value);
                this.NotifyPropertyChanged("ThreatAuthority");
            }
        }

        /// <summary>
        /// Property Treat Authority
        /// </summary>
        public BACnetPropertyObjectString PropertyThreatAuthority
        {
            get
            {
                return TypedInstance.ThreatAuthority;
            }
        }

        /// <summary>
        /// CharacterString-property
        /// This "Disable" reason has been added to the standard Disable and Enable reasons since it is very common in the security industry. 
        /// Implementations that are not necessary for security-clients may elect not to include this enumeration.
        /// Description of the reason for this credential to be disabled (e.g. Lost, Untrained, Failed tests, etc)
        /// </summary>
        public string ReasonForDisable
        {
            get
            {
                string newValue;
                if (TryGetChangedValueString(PropertyReasonForDisable, out newValue))
                {
                    return newValue;
                }
                // A null property or null value reads as an empty string.
                return this.PropertyReasonForDisable == null || this.PropertyReasonForDisable.Value == null ? string.Empty : this.PropertyReasonForDisable.Value;
            }
            set
            {
                if (Instance == null || this.PropertyReasonForDisable == null) { return; }
                if (!this.PropertyReasonForDisable.PropertyId.HasValue || this.PropertyReasonForDisable.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyReasonForDisable, value);
                this.NotifyPropertyChanged("ReasonForDisable");
            }
        }

        /// <summary>
        /// Property Reason for disable
        /// </summary>
        public BACnetPropertyObjectString PropertyReasonForDisable
        {
            get
            {
                return TypedInstance.ReasonForDisable;
            }
        }

        /// <summary>
        /// CharacterString-property
        /// Description of the list of authentication factors this credential requires (e.g. PIN, Card, Fingerprint, etc)	
        /// </summary>
        public string AuthenticationFactors
        {
            get
            {
                string newValue;
                if (TryGetChangedValueString(PropertyAuthenticationFactors, out newValue))
                {
                    return newValue;
                }
                // A null property or null value reads as an empty string.
                return this.PropertyAuthenticationFactors == null || this.PropertyAuthenticationFactors.Value == null ? string.Empty : this.PropertyAuthenticationFactors.Value;
            }
            set
            {
                if (Instance == null || this.PropertyAuthenticationFactors == null) { return; }
                if (!this.PropertyAuthenticationFactors.PropertyId.HasValue || this.PropertyAuthenticationFactors.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyAuthenticationFactors, value);
                this.NotifyPropertyChanged("AuthenticationFactors");
            }
        }

        /// <summary>
        /// Property Authentication factors
        /// </summary>
        public BACnetPropertyObjectString PropertyAuthenticationFactors
        {
            get
            {
                return TypedInstance.AuthenticationFactors;
            }
        }

        /// <summary>
        /// String-property
        /// Description of the set of access rights this account is authorized to exercise when the credential is presented to an access-point	
        /// </summary>
        public string AssignedAccessRights
        {
            get
            {
                string newValue;
                if (TryGetChangedValueString(PropertyAssignedAccessRights, out newValue))
                {
                    return newValue;
                }
                // A null property or null value reads as an empty string.
                return this.PropertyAssignedAccessRights == null || this.PropertyAssignedAccessRights.Value == null ? string.Empty : this.PropertyAssignedAccessRights.Value;
            }
            set
            {
                if (Instance == null || this.PropertyAssignedAccessRights == null) { return; }
                if (!this.PropertyAssignedAccessRights.PropertyId.HasValue || this.PropertyAssignedAccessRights.IsReadOnly) { return; }
                this.AddChangedValue(this.PropertyAssignedAccessRights, value);
                this.NotifyPropertyChanged("AssignedAccessRights");
            }
        }

        public BACnetPropertyObjectString PropertyAssignedAccessRights {
            get
            {
                return TypedInstance.AssignedAccessRights;
            }
        }

        /// <summary>
        /// Raises a change notification for every bound name, including the base-class ones, so the
        /// whole view refreshes after a reload. The strings must match the property names exactly;
        /// a renamed property that is not updated here will stop refreshing.
        /// </summary>
        public override void NotifyAll()
        {
            // The base notifications come first, then the names specific to this object type.
            base.NotifyAll();
            this.NotifyPropertyChanged("DataLoadedTimeStamp");
            this.NotifyPropertyChanged("Description");
            this.NotifyPropertyChanged("GlobalIdentifier");
            this.NotifyPropertyChanged("CredentialStatus");
            this.NotifyPropertyChanged("CredentialDisable");
            this.NotifyPropertyChanged("AbsenteeLimit");
            this.NotifyPropertyChanged("InstanceNumber");
            this.NotifyPropertyChanged("ActivationTime");
            this.NotifyPropertyChanged("Name");
            this.NotifyPropertyChanged("ObjectType");
            this.NotifyPropertyChanged("OutOfService");
            this.NotifyPropertyChanged("ExpiryTime");
            this.NotifyPropertyChanged("DaysRemaining");
            this.NotifyPropertyChanged("UsesRemaining");
            this.NotifyPropertyChanged("TraceFlag");
            this.NotifyPropertyChanged("Reliability");
            this.NotifyPropertyChanged("ExtendedTimeEnable");
            this.NotifyPropertyChanged("StatusFault");
            this.NotifyPropertyChanged("StatusFlags");
            this.NotifyPropertyChanged("StatusInAlarm");
            this.NotifyPropertyChanged("StatusOutOfService");
            this.NotifyPropertyChanged("StatusOverridden");
            this.NotifyPropertyChanged("MasterExemption");
            this.NotifyPropertyChanged("PassbackExemption");
            this.NotifyPropertyChanged("OccupancyExemption");
            this.NotifyPropertyChanged("LastAccessPoint");
            this.NotifyPropertyChanged("BelongsTo");
            this.NotifyPropertyChanged("LastAccessEvent");
            this.NotifyPropertyChanged("LastUseTime");
            this.NotifyPropertyChanged("ThreatAuthority");
            this.NotifyPropertyChanged("ReasonForDisable");
            this.NotifyPropertyChanged("AuthenticationFactors");
            this.NotifyPropertyChanged("AssignedAccessRights");
        }
    }
}
