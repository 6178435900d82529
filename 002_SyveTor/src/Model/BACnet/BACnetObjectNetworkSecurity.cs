/*
 * Wraps a base-library BACnet object as a network-security object with eleven BACnet properties,
 * each held in a readonly property object. InitExistingPropertiesDictionary flags all eleven as
 * present on top of the base set, and HandlePropCall has a case for every one of them. Those cases
 * fall into three groups. Numeric and boolean values are decoded directly.
 * BaseDeviceSecurityPolicy is an integer shown as a drop-down filled from the factory's security
 * levels. KeySets, SupportedSecurityAlgorithms, NetworkAccessSecurityPolicies and LastKeyServer
 * are not decoded; Obj renders them as EPICS text. DistributionKeyRevision, KeySets and
 * SupportedSecurityAlgorithms are forced read-only after being set up. The base handler always
 * runs before this switch.
 */
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectNetworkSecurity : BACnetObject
    {
        /// <summary>
        /// The three uint objects take DataToUint, while the two timeouts use ushort objects and
        /// DataToUShort. The four structured properties are held as strings because they carry
        /// EPICS text.
        /// </summary>
        private readonly BACnetPropertyObjectUInt _securityTimeWindow = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Security_Time_Window);
        private readonly BACnetPropertyObjectUInt _packetReorderTime = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Packet_Reorder_Time);
        private readonly BACnetPropertyObjectUInt _distributionKeyRevision = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Distribution_Key_Revision);
        private readonly BACnetPropertyObjectString _keySets = new BACnetPropertyObjectString(StringTables.PropertyLabel.Key_Sets);
        private readonly BACnetPropertyObjectString _lastKeyServer = new BACnetPropertyObjectString(StringTables.PropertyLabel.Last_Key_Server);
        private readonly BACnetPropertyObjectUshort _updateKeySetTimeout = new BACnetPropertyObjectUshort(StringTables.PropertyLabel.Update_Key_Set_Timeout);
        private readonly BACnetPropertyObjectUshort _securityPduTimeout = new BACnetPropertyObjectUshort(StringTables.PropertyLabel.Security_PDU_Timeout);
        private readonly BACnetPropertyObjectString _supportedSecurityAlgorithms = new BACnetPropertyObjectString(StringTables.PropertyLabel.Supported_Security_Algorithms);
        private readonly BACnetPropertyObjectBool _doNotHide = new BACnetPropertyObjectBool(StringTables.PropertyLabel.Do_Not_Hide);
        private readonly BACnetPropertyObjectString _networkAccessSecurityPolicies = new BACnetPropertyObjectString(StringTables.PropertyLabel.Network_Access_Security_Policies);
        /// <summary>
        /// This one is an int, holding the selected key of the security-level drop-down.
        /// </summary>
        private readonly BACnetPropertyObjectInt _baseDeviceSecurityPolicy = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Base_Device_Security_Policy);

        #region Properties
        
        /// <summary>
        /// The eleven ids here match the eleven property objects and the eleven cases in
        /// HandlePropCall. Keep all three in step when a property is added.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                           {
                               eBACnetPropertyId.SecurityTimeWindow,
                               eBACnetPropertyId.PacketReorderTime,
                               eBACnetPropertyId.DistributionKeyRevision,
                               eBACnetPropertyId.KeySets,
                               eBACnetPropertyId.LastKeyServer,
                               eBACnetPropertyId.UpdateKeySetTimeout,
                               eBACnetPropertyId.SecurityPduTimeout,
                               eBACnetPropertyId.SupportedSecurityAlgorithms,
                               eBACnetPropertyId.DoNotHide,
                               eBACnetPropertyId.NetworkAccessSecurityPolicies,
                               eBACnetPropertyId.BaseDeviceSecurityPolicy
                           };
            }
        }

        #region BACnet Properties

        public BACnetPropertyObjectUInt SecurityTimeWindow
        {
            get { return _securityTimeWindow; }
        }

        public BACnetPropertyObjectUInt PacketReorderTime
        {
            get { return _packetReorderTime; }
        }

        public BACnetPropertyObjectUInt DistributionKeyRevision
        {
            get { return _distributionKeyRevision; }
        }

        public BACnetPropertyObjectString KeySets
        {
            get { return _keySets; }
        }

        public BACnetPropertyObjectString LastKeyServer
        {
            get { return _lastKeyServer; }
        }

        public BACnetPropertyObjectUshort UpdateKeySetTimeout
        {
            get { return _updateKeySetTimeout; }
        }

        public BACnetPropertyObjectUshort SecurityPduTimeout
        {
            get { return _securityPduTimeout; }
        }

        public BACnetPropertyObjectString SupportedSecurityAlgorithms
        {
            get { return _supportedSecurityAlgorithms; }
        }

        public BACnetPropertyObjectBool DoNotHide
        {
            get { return _doNotHide; }
        }

        public BACnetPropertyObjectString NetworkAccessSecurityPolicies
        {
            get { return _networkAccessSecurityPolicies; }
        }

        public BACnetPropertyObjectInt BaseDeviceSecurityPolicy
        {
            get { return _baseDeviceSecurityPolicy; }
        }
        #endregion

        #endregion

        #region Construction

        #region Constructor

        public BACnetObjectNetworkSecurity(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }



        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// The base entries are added first, then every id from PropertyIds with the value true.
        /// One notification follows for the collection.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }


        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handler processes every property first. This switch then updates only the
            // eleven security properties and ignores any other id.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.SecurityTimeWindow:
                    SecurityTimeWindow.SetProperties(prop, StringTables.PropertyLabel.Security_Time_Window, Obj);
                    // Each simple case follows the same order: SetProperties with the raw property
                    // and Obj, assign the decoded value, then notify under the public property
                    // name.
                    SecurityTimeWindow.Value = prop.DataToUint;
                    NotifyPropertyChanged("SecurityTimeWindow");
                    break;
                case eBACnetPropertyId.PacketReorderTime:
                    PacketReorderTime.SetProperties(prop, StringTables.PropertyLabel.Packet_Reorder_Time, Obj);
                    PacketReorderTime.Value = prop.DataToUint;
                    NotifyPropertyChanged("PacketReorderTime");
                    break;
                case eBACnetPropertyId.DistributionKeyRevision:
                    DistributionKeyRevision.SetProperties(prop, StringTables.PropertyLabel.Distribution_Key_Revision, Obj);
                    DistributionKeyRevision.Value = prop.DataToUint;
                    // Among the numeric properties, only DistributionKeyRevision is forced
                    // read-only. The flag is assigned after SetProperties has run.
                    DistributionKeyRevision.IsReadOnly = true;
                    NotifyPropertyChanged("DistributionKeyRevision");
                    break;
                case eBACnetPropertyId.UpdateKeySetTimeout:
                    UpdateKeySetTimeout.SetProperties(prop, StringTables.PropertyLabel.Update_Key_Set_Timeout, Obj);
                    // The ushort decoder is used here to match the ushort property object;
                    // SecurityPduTimeout below does the same.
                    UpdateKeySetTimeout.Value = prop.DataToUShort;
                    NotifyPropertyChanged("UpdateKeySetTimeout");
                    break;
                case eBACnetPropertyId.SecurityPduTimeout:
                    SecurityPduTimeout.SetProperties(prop, StringTables.PropertyLabel.Security_PDU_Timeout, Obj);
                    SecurityPduTimeout.Value = prop.DataToUShort;
                    NotifyPropertyChanged("SecurityPduTimeout");
                    break;
                case eBACnetPropertyId.DoNotHide:
                    DoNotHide.SetProperties(prop, StringTables.PropertyLabel.Do_Not_Hide, Obj);
                    DoNotHide.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("DoNotHide");
                    break;
                case eBACnetPropertyId.BaseDeviceSecurityPolicy:
                    // The read-only Key and Value columns are assigned before SetProperties in
                    // this case, unlike the list cases in the other object types.
                    BaseDeviceSecurityPolicy.ItemsSourceColumns = new List<DataGridColumInfo>
                                                                    {
                                                                        new DataGridColumInfo
                                                                        {
                                                                            PropertyName = "Key",
                                                                            Header = StringTables.Resources.ID,
                                                                            IsReadOnly = true
                                                                        },
                                                                        new DataGridColumInfo
                                                                        {
                                                                            PropertyName = "Value",
                                                                            Header = StringTables.Resources.Description1,
                                                                            IsReadOnly = true
                                                                        }
                                                                    };
                    // The factory's security-level entries are turned into drop-down items with
                    // key and value swapped: an entry {Key = A, Value = B} becomes an item {Key =
                    // B, Value = A}. The item keys therefore come from the level values.
                    var securityLevels = BACnetObjectFactory.GetBACnetSecurityLevels();
                    var items = securityLevels.Select(item => new KeyValueObject { Key = item.Value, Value = item.Key }).ToList();
                    BaseDeviceSecurityPolicy.SetProperties(prop, StringTables.PropertyLabel.Base_Device_Security_Policy, Obj, eListType.DropDownBox, items);
                    // The selected value is the raw integer from DataToInt, set after the
                    // drop-down items are attached.
                    BaseDeviceSecurityPolicy.Value = prop.DataToInt;
                    NotifyPropertyChanged("BaseDeviceSecurityPolicy");
                    break;

                // KeySets is not decoded into fields. Obj writes EPICS text into prop, which is
                // then read from prop.EpicsString, so CreateEpicString must come first. The result
                // is shown as text and locked read-only.
                case eBACnetPropertyId.KeySets:
                    KeySets.SetProperties(prop, StringTables.PropertyLabel.Key_Sets, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    KeySets.Value = prop.EpicsString;
                    KeySets.WriteEpicsString = true;
                    KeySets.IsReadOnly = true;

                    NotifyPropertyChanged("KeySets");
                    break;
                // This case follows the same EPICS path as KeySets and is also forced read-only
                // after the text is assigned.
                case eBACnetPropertyId.SupportedSecurityAlgorithms:
                    SupportedSecurityAlgorithms.SetProperties(prop, StringTables.PropertyLabel.Supported_Security_Algorithms, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    SupportedSecurityAlgorithms.Value = prop.EpicsString;
                    SupportedSecurityAlgorithms.WriteEpicsString = true;
                    SupportedSecurityAlgorithms.IsReadOnly = true;

                    NotifyPropertyChanged("SupportedSecurityAlgorithms");
                    break;
                // This case is also rendered as EPICS text, but unlike KeySets and
                // SupportedSecurityAlgorithms its read-only flag is left as SetProperties set it.
                case eBACnetPropertyId.NetworkAccessSecurityPolicies:
                    NetworkAccessSecurityPolicies.SetProperties(prop, StringTables.PropertyLabel.Network_Access_Security_Policies, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    NetworkAccessSecurityPolicies.Value = prop.EpicsString;
                    NetworkAccessSecurityPolicies.WriteEpicsString = true;

                    NotifyPropertyChanged("NetworkAccessSecurityPolicies");
                    break;
                // LastKeyServer uses the same EPICS path and, like NetworkAccessSecurityPolicies,
                // is not forced read-only here.
                case eBACnetPropertyId.LastKeyServer:
                    LastKeyServer.SetProperties(prop, StringTables.PropertyLabel.Last_Key_Server, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    LastKeyServer.Value = prop.EpicsString;
                    LastKeyServer.WriteEpicsString = true;

                    NotifyPropertyChanged("LastKeyServer");
                    break;
            }
        }

        #endregion

        #endregion
    }
}
