/*
 * Models a BACnet access-credential object on top of the shared BACnetObject base, keeping one
 * readonly holder for each of its 21 credential properties. InitExistingPropertiesDictionary
 * registers the ids in PropertyIds after the base set. HandlePropCall sends each incoming
 * BACnetProperty first to the base and then, by id, to the matching holder. Counters, identifiers,
 * flags and times are converted from the property data into uint, int, bool or BACnet date-time
 * values, while the eight string-held properties go through SetEpicsString and are kept as EPICS
 * text. Every update ends with a change notification carrying the public getter's name.
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Model of a BACnet access-credential object. Enumerations, references and lists are shown
    /// and written back as EPICS text.
    /// </summary>
    public class BACnetObjectAccessCredentials : BACnetObject
    {
        /// <summary>
        /// Each holder is created once here with its caption label and, being readonly, is never
        /// replaced; HandlePropCall only refills it, so anything bound to a getter below keeps the
        /// same instance across updates.
        /// </summary>
        private readonly BACnetPropertyObjectUInt _globalIdentifier = new BACnetPropertyObjectUInt(PropertyLabel.Global_Identifier);
        private readonly BACnetPropertyObjectUInt _absenteeLimit = new BACnetPropertyObjectUInt(PropertyLabel.Absentee_Limit);
        private readonly BACnetPropertyObjectInt _credentialStatus = new BACnetPropertyObjectInt(PropertyLabel.Credential_Status);
        /// <summary>
        /// Activation, expiry and last use are kept as BACnet date-times, assigned straight from
        /// prop.DataToBACnetDateTime.
        /// </summary>
        private readonly BACnetPropertyObjectBACnetDateTime _activationTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Activation_Time);
        private readonly BACnetPropertyObjectBACnetDateTime _expiryTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Expiry_Time);
        private readonly BACnetPropertyObjectBACnetDateTime _lastUseTime = new BACnetPropertyObjectBACnetDateTime(PropertyLabel.Last_Use_Time);
        private readonly BACnetPropertyObjectInt _daysRemaining = new BACnetPropertyObjectInt(PropertyLabel.Days_Remaining);
        private readonly BACnetPropertyObjectInt _usesRemaining = new BACnetPropertyObjectInt(PropertyLabel.Uses_Remaining);
        /// <summary>
        /// These eight string holders never get a typed value; SetEpicsString gives each the EPICS
        /// text of its property and sets its write flag.
        /// </summary>
        private readonly BACnetPropertyObjectString _lastAccessPoint = new BACnetPropertyObjectString(PropertyLabel.Last_Access_Point);
        private readonly BACnetPropertyObjectString _belongsTo = new BACnetPropertyObjectString(PropertyLabel.Belongs_To);
        private readonly BACnetPropertyObjectString _lastAccessEvent = new BACnetPropertyObjectString(PropertyLabel.Last_Access_Event);
        private readonly BACnetPropertyObjectString _credentialDisable = new BACnetPropertyObjectString(PropertyLabel.Credential_Disable);
        private readonly BACnetPropertyObjectString _threatAuthority = new BACnetPropertyObjectString(PropertyLabel.Threat_Authority);
        private readonly BACnetPropertyObjectString _reasonForDisable = new BACnetPropertyObjectString(PropertyLabel.Reason_For_Disable);
        private readonly BACnetPropertyObjectString _authenticationFactors = new BACnetPropertyObjectString(PropertyLabel.Authentication_Factors);
        private readonly BACnetPropertyObjectString _assignedAccessRights = new BACnetPropertyObjectString(PropertyLabel.Assigned_Access_Rights);
        /// <summary>
        /// The five flags are each filled from prop.DataToBoolean.
        /// </summary>
        private readonly BACnetPropertyObjectBool _traceFlag = new BACnetPropertyObjectBool(PropertyLabel.Trace_Flag);
        private readonly BACnetPropertyObjectBool _extendedTimeEnable = new BACnetPropertyObjectBool(PropertyLabel.Extended_Time_Enable);
        private readonly BACnetPropertyObjectBool _masterExemption = new BACnetPropertyObjectBool(PropertyLabel.Master_Exemption);
        private readonly BACnetPropertyObjectBool _passbackExemption = new BACnetPropertyObjectBool(PropertyLabel.Passback_Exemption);
        private readonly BACnetPropertyObjectBool _occupancyExemption = new BACnetPropertyObjectBool(PropertyLabel.Occupancy_Exemption);

        /// <summary>
        /// Has no work of its own: C# runs the field initializers above before the base
        /// constructor, so every holder already exists if base construction reaches the overrides
        /// below.
        /// </summary>
        public BACnetObjectAccessCredentials(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// The property ids this type adds on top of the base object; each has a case in
        /// HandlePropCall.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds => new List<eBACnetPropertyId>
            {
                eBACnetPropertyId.GlobalIdentifier,
                eBACnetPropertyId.CredentialStatus,
                eBACnetPropertyId.ReasonForDisable,
                eBACnetPropertyId.AuthenticationFactors,
                eBACnetPropertyId.ActivationTime,
                eBACnetPropertyId.ExpiryTime,
                eBACnetPropertyId.CredentialDisable,
                eBACnetPropertyId.DaysRemaining,
                eBACnetPropertyId.UsesRemaining,
                eBACnetPropertyId.AbsenteeLimit,
                eBACnetPropertyId.BelongsTo,
                eBACnetPropertyId.AssignedAccessRights,
                eBACnetPropertyId.LastAccessPoint,
                eBACnetPropertyId.LastAccessEvent,
                eBACnetPropertyId.LastUseTime,
                eBACnetPropertyId.TraceFlag,
                eBACnetPropertyId.ThreatAuthority,
                eBACnetPropertyId.ExtendedTimeEnable,
                eBACnetPropertyId.MasterExemption,
                eBACnetPropertyId.PassbackExemption,
                eBACnetPropertyId.OccupancyExemption
            };

        /// <summary>
        /// The getters hand out the readonly instances, so callers see later updates in place
        /// rather than new objects.
        /// </summary>
        public BACnetPropertyObjectUInt GlobalIdentifier => _globalIdentifier;

        public BACnetPropertyObjectUInt AbsenteeLimit => _absenteeLimit;

        public BACnetPropertyObjectInt CredentialStatus => _credentialStatus;

        public BACnetPropertyObjectBACnetDateTime ActivationTime => _activationTime;

        public BACnetPropertyObjectBACnetDateTime ExpiryTime => _expiryTime;

        public BACnetPropertyObjectBACnetDateTime LastUseTime => _lastUseTime;

        public BACnetPropertyObjectInt DaysRemaining => _daysRemaining;

        public BACnetPropertyObjectInt UsesRemaining => _usesRemaining;

        public BACnetPropertyObjectString LastAccessPoint => _lastAccessPoint;

        public BACnetPropertyObjectString BelongsTo => _belongsTo;

        public BACnetPropertyObjectString LastAccessEvent => _lastAccessEvent;

        public BACnetPropertyObjectString CredentialDisable => _credentialDisable;

        public BACnetPropertyObjectString ThreatAuthority => _threatAuthority;

        public BACnetPropertyObjectString ReasonForDisable => _reasonForDisable;

        public BACnetPropertyObjectString AuthenticationFactors => _authenticationFactors;

        public BACnetPropertyObjectString AssignedAccessRights => _assignedAccessRights;

        public BACnetPropertyObjectBool TraceFlag => _traceFlag;

        public BACnetPropertyObjectBool ExtendedTimeEnable => _extendedTimeEnable;

        public BACnetPropertyObjectBool MasterExemption => _masterExemption;

        public BACnetPropertyObjectBool PassbackExemption => _passbackExemption;

        public BACnetPropertyObjectBool OccupancyExemption => _occupancyExemption;

        /// <summary>
        /// Extends the base set of existing properties with this type's ids, each flagged true.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // Runs first so the base entries are in place before this type's ids are added to the
            // same collection.
            base.InitExistingPropertiesDictionary();
            // PropertyIds builds a new list on every access, so each run of this loop reads a
            // fresh copy of the 21 ids.
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }
            // Sends one notification after all additions rather than one per id, so listeners see
            // the complete set.
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Fills the matching holder from one property value read from the device.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handles shared properties first; an id with no case below then does nothing
            // more here.
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                // Each typed case keeps the same order: SetProperties ties the holder to prop, its
                // caption and Obj, the value is converted from prop, and the change is raised with
                // the getter's name, which has to be updated with the getter if it is renamed.
                case eBACnetPropertyId.GlobalIdentifier:
                    GlobalIdentifier.SetProperties(prop, PropertyLabel.Global_Identifier, Obj, eListType.None);
                    GlobalIdentifier.Value = prop.DataToUint;
                    NotifyPropertyChanged("GlobalIdentifier");
                    break;
                // The identifier and absentee limit are unsigned, read with prop.DataToUint.
                case eBACnetPropertyId.AbsenteeLimit:
                    AbsenteeLimit.SetProperties(prop, PropertyLabel.Absentee_Limit, Obj, eListType.None);
                    AbsenteeLimit.Value = prop.DataToUint;
                    NotifyPropertyChanged("AbsenteeLimit");
                    break;
                case eBACnetPropertyId.CredentialStatus:
                    CredentialStatus.SetProperties(prop, PropertyLabel.Credential_Status, Obj, eListType.None);
                    // The credential status is read as an enumerated value and stored as a number
                    // in the int holder.
                    CredentialStatus.Value = prop.DataToEnumerated;
                    NotifyPropertyChanged("CredentialStatus");
                    break;
                // The three time cases assign the decoded BACnet date-time directly, with no
                // further conversion.
                case eBACnetPropertyId.ActivationTime:
                    ActivationTime.SetProperties(prop, PropertyLabel.Activation_Time, Obj, eListType.None);
                    ActivationTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("ActivationTime");
                    break;
                case eBACnetPropertyId.ExpiryTime:
                    ExpiryTime.SetProperties(prop, PropertyLabel.Expiry_Time, Obj, eListType.None);
                    ExpiryTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("ExpiryTime");
                    break;
                case eBACnetPropertyId.LastUseTime:
                    LastUseTime.SetProperties(prop, PropertyLabel.Last_Use_Time, Obj, eListType.None);
                    LastUseTime.Value = prop.DataToBACnetDateTime;
                    NotifyPropertyChanged("LastUseTime");
                    break;
                // Days and uses remaining are signed ints from prop.DataToInt, unlike the two
                // unsigned values above.
                case eBACnetPropertyId.DaysRemaining:
                    DaysRemaining.SetProperties(prop, PropertyLabel.Days_Remaining, Obj, eListType.None);
                    DaysRemaining.Value = prop.DataToInt;
                    NotifyPropertyChanged("DaysRemaining");
                    break;
                case eBACnetPropertyId.UsesRemaining:
                    UsesRemaining.SetProperties(prop, PropertyLabel.Uses_Remaining, Obj, eListType.None);
                    UsesRemaining.Value = prop.DataToInt;
                    NotifyPropertyChanged("UsesRemaining");
                    break;
                // From here the eight text-held properties share SetEpicsString, each passing its
                // getter's name for the notification.
                case eBACnetPropertyId.LastAccessPoint:
                    SetEpicsString(LastAccessPoint, prop, PropertyLabel.Last_Access_Point, "LastAccessPoint");
                    break;
                case eBACnetPropertyId.BelongsTo:
                    SetEpicsString(BelongsTo, prop, PropertyLabel.Belongs_To, "BelongsTo");
                    break;
                case eBACnetPropertyId.LastAccessEvent:
                    SetEpicsString(LastAccessEvent, prop, PropertyLabel.Last_Access_Event, "LastAccessEvent");
                    break;
                case eBACnetPropertyId.CredentialDisable:
                    SetEpicsString(CredentialDisable, prop, PropertyLabel.Credential_Disable, "CredentialDisable");
                    break;
                case eBACnetPropertyId.ThreatAuthority:
                    SetEpicsString(ThreatAuthority, prop, PropertyLabel.Threat_Authority, "ThreatAuthority");
                    break;
                case eBACnetPropertyId.ReasonForDisable:
                    SetEpicsString(ReasonForDisable, prop, PropertyLabel.Reason_For_Disable, "ReasonForDisable");
                    break;
                case eBACnetPropertyId.AuthenticationFactors:
                    SetEpicsString(AuthenticationFactors, prop, PropertyLabel.Authentication_Factors, "AuthenticationFactors");
                    break;
                case eBACnetPropertyId.AssignedAccessRights:
                    SetEpicsString(AssignedAccessRights, prop, PropertyLabel.Assigned_Access_Rights, "AssignedAccessRights");
                    break;
                // The five flag cases close the switch, each converting with prop.DataToBoolean.
                case eBACnetPropertyId.TraceFlag:
                    TraceFlag.SetProperties(prop, PropertyLabel.Trace_Flag, Obj, eListType.None);
                    TraceFlag.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("TraceFlag");
                    break;
                case eBACnetPropertyId.ExtendedTimeEnable:
                    ExtendedTimeEnable.SetProperties(prop, PropertyLabel.Extended_Time_Enable, Obj, eListType.None);
                    ExtendedTimeEnable.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("ExtendedTimeEnable");
                    break;
                case eBACnetPropertyId.MasterExemption:
                    MasterExemption.SetProperties(prop, PropertyLabel.Master_Exemption, Obj, eListType.None);
                    MasterExemption.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("MasterExemption");
                    break;
                case eBACnetPropertyId.PassbackExemption:
                    PassbackExemption.SetProperties(prop, PropertyLabel.Passback_Exemption, Obj, eListType.None);
                    PassbackExemption.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("PassbackExemption");
                    break;
                case eBACnetPropertyId.OccupancyExemption:
                    OccupancyExemption.SetProperties(prop, PropertyLabel.Occupancy_Exemption, Obj, eListType.None);
                    OccupancyExemption.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OccupancyExemption");
                    break;
            }
        }

        /// <summary>
        /// Shows the property as its EPICS text and marks it to be written back in that form. The
        /// text is built on prop before it is read.
        /// </summary>
        private void SetEpicsString(BACnetPropertyObjectString holder, BACnetProperty prop, string caption, string name)
        {
            // Binds the holder to prop, its caption and Obj, as the typed cases do, before any
            // text has been built.
            holder.SetProperties(prop, caption, Obj, eListType.None);
            // Passes the wrapped object's own id, so the text is built for the object this model
            // represents.
            Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
            holder.Value = prop.EpicsString;
            holder.WriteEpicsString = true;
            // Raised last, after the value and the write flag are both set, so a listener that
            // reacts reads both already updated.
            NotifyPropertyChanged(name);
        }
    }
}
