/*
 * Models a BACnet Access Rights object on top of the project's BACnetObject base.
 * InitExistingPropertiesDictionary marks five property ids as present. HandlePropCall receives
 * each property read from the device and lets the base class handle it first. It then matches the
 * id to one of five wrapper fields, sets that wrapper's metadata, stores the decoded value and
 * raises a change notice under the getter's name. The two access-rule properties and Accompaniment
 * are stored as strings built by CreateEpicString rather than as typed values.
 */
using SolreZo.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Collections.Generic;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectAccessRights:BACnetObject
    {
        /// <summary>
        /// Each wrapper is created once with its display label and never replaced. HandlePropCall
        /// overwrites its value and metadata in place, so anything bound to the getters keeps
        /// pointing at the same instance.
        /// </summary>
        private readonly BACnetPropertyObjectUInt _globalIdentifier =
            new BACnetPropertyObjectUInt(PropertyLabel.Global_Identifier);

        private readonly BACnetPropertyObjectString _accompaniment =
            new BACnetPropertyObjectString(PropertyLabel.Accompaniment);

        private readonly BACnetPropertyObjectBool _enable =
            new BACnetPropertyObjectBool(PropertyLabel.Enable);

        private readonly BACnetPropertyObjectString _negativeAccessRules =
            new BACnetPropertyObjectString(PropertyLabel.Negative_Access_Rules);

        private readonly BACnetPropertyObjectString _positiveAccessRules =
            new BACnetPropertyObjectString(PropertyLabel.Positive_Access_Rules);

        public BACnetObjectAccessRights(
            SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, 
            Project currentProject, 
            bool deviceSupportsReadPropMultiple) 
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {}

        /// <summary>
        /// Builds a new five-entry list on each read. These are exactly the ids this class adds to
        /// ExistingProperties, and each one has a matching case in HandlePropCall.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.GlobalIdentifier,
                    eBACnetPropertyId.Enable,
                    eBACnetPropertyId.Accompaniment,
                    eBACnetPropertyId.NegativeAccessRules,
                    eBACnetPropertyId.PositiveAccessRules
                };
            }
        }

        public BACnetPropertyObjectUInt GlobalIdentifier
        {
            get { return _globalIdentifier; }
        }

        public BACnetPropertyObjectString Accompaniment
        {
            get { return _accompaniment; }
        }

        public BACnetPropertyObjectBool Enable
        {
            get { return _enable; }
        }

        public BACnetPropertyObjectString NegativeAccessRules
        {
            get { return _negativeAccessRules; }
        }

        public BACnetPropertyObjectString PositiveAccessRules
        {
            get { return _positiveAccessRules; }
        }

        public override void InitExistingPropertiesDictionary()
        {
            // The base entries are added first, then these five. The ExistingProperties notice is
            // raised only after all of them are in, so listeners see the complete set.
            base.InitExistingPropertiesDictionary();

            foreach (eBACnetPropertyId propId in PropertyIds)
            {
                ExistingProperties.Add(propId, true);
            }

            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base class processes the property first. Ids that match no case below fall
            // through the switch with nothing more done here.
            base.HandlePropCall(prop);

            var propId = prop.PropertyId;

            switch (propId.EnumValue)
            {
                case eBACnetPropertyId.GlobalIdentifier:
                {
                    // SetProperties runs before the value is assigned, with eListType.None and no
                    // item list, because the value is shown as a plain field rather than a
                    // drop-down.
                    GlobalIdentifier.SetProperties(prop, PropertyLabel.Global_Identifier, Obj, eListType.None, null);
                    GlobalIdentifier.Value = prop.DataToUint;
                    NotifyPropertyChanged("GlobalIdentifier");

                    break;
                }

                case eBACnetPropertyId.Enable:
                {
                    Enable.SetProperties(prop, PropertyLabel.Enable, Obj, eListType.None, null);
                    Enable.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("Enable");

                    break;
                }

                case eBACnetPropertyId.Accompaniment:
                {
                    Accompaniment.SetProperties(prop, PropertyLabel.Accompaniment, Obj, eListType.None, null);
                    // CreateEpicString is called before prop.EpicsString is read, with the object
                    // id and the constant 8192u. The resulting string, not a typed decode, becomes
                    // the value, and WriteEpicsString is then set to true on the wrapper. Both
                    // access-rule cases repeat these same three steps.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    Accompaniment.Value = prop.EpicsString;
                    Accompaniment.WriteEpicsString = true;
                    NotifyPropertyChanged("Accompaniment");

                    break;
                }

                case eBACnetPropertyId.NegativeAccessRules:
                {
                    NegativeAccessRules.SetProperties(prop, PropertyLabel.Negative_Access_Rules, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    NegativeAccessRules.Value = prop.EpicsString;
                    NegativeAccessRules.WriteEpicsString = true;
                    NotifyPropertyChanged("NegativeAccessRules");

                    break;
                }

                case eBACnetPropertyId.PositiveAccessRules:
                {
                    PositiveAccessRules.SetProperties(prop, PropertyLabel.Positive_Access_Rules, Obj, eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    PositiveAccessRules.Value = prop.EpicsString;
                    PositiveAccessRules.WriteEpicsString = true;
                    NotifyPropertyChanged("PositiveAccessRules");

                    break;
                }
            }
        }
    }
}
