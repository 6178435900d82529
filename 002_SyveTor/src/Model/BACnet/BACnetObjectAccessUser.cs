/*
 * Models a BACnet Access User object on top of the shared BACnetObject base. Eight property
 * wrappers are created once per instance and exposed through getter-only properties.
 * InitExistingPropertiesDictionary marks their ids as present, and HandlePropCall fills the
 * matching wrapper whenever a property value arrives. Each handled case sets the wrapper's
 * metadata with SetProperties, stores the decoded value and raises a change notification under the
 * wrapper's property name. The three reference-list properties are presented as editable lists
 * with two read-only grid columns.
 */
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectAccessUser : BACnetObject
    {
        /// <summary>
        /// The wrappers are allocated up front with their display labels, so bindings see a
        /// non-null object before any value is read. HandlePropCall then fills them in place.
        /// </summary>
        private readonly BACnetPropertyObjectUInt _globalIdentifier = new BACnetPropertyObjectUInt(PropertyLabel.Global_Identifier);
        private readonly BACnetPropertyObjectString _userName = new BACnetPropertyObjectString(PropertyLabel.User_Name);
        private readonly BACnetPropertyObjectString _userExternalIdentifier = new BACnetPropertyObjectString(PropertyLabel.User_External_Identifier);
        private readonly BACnetPropertyObjectString _userInformationReference = new BACnetPropertyObjectString(PropertyLabel.User_Information_Reference);
        private readonly BACnetPropertyObjectString _userType = new BACnetPropertyObjectString(PropertyLabel.User_Type);
        private readonly BACnetPropertyObjectListBACnetDevObjReference _members = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Members);
        private readonly BACnetPropertyObjectListBACnetDevObjReference _memberOf = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Member_Of);
        private readonly BACnetPropertyObjectListBACnetDevObjReference _credentials = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Credentials);

        /// <summary>
        /// All three arguments are passed straight to the base. This class adds no state beyond the
        /// wrappers.
        /// </summary>
        public BACnetObjectAccessUser(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
                : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// The ids handled in HandlePropCall below. A new list is built on every access.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId> 
                { 
                    eBACnetPropertyId.GlobalIdentifier,
                    eBACnetPropertyId.UserName,
                    eBACnetPropertyId.UserExternalIdentifier,
                    eBACnetPropertyId.UserInformationReference,
                    eBACnetPropertyId.UserType,
                    eBACnetPropertyId.Members,
                    eBACnetPropertyId.MemberOf,
                    eBACnetPropertyId.Credentials
                };
            }
        }

        /// <summary>
        /// Each getter returns the same wrapper instance every time, so bindings and HandlePropCall
        /// work on one shared object per property.
        /// </summary>
        public BACnetPropertyObjectUInt GlobalIdentifier { get { return _globalIdentifier; } }

        public BACnetPropertyObjectString UserName { get { return _userName; } }

        public BACnetPropertyObjectString UserExternalIdentifier { get { return _userExternalIdentifier; } }

        public BACnetPropertyObjectString UserInformationReference { get { return _userInformationReference; } }

        public BACnetPropertyObjectString UserType { get { return _userType; } }

        public BACnetPropertyObjectListBACnetDevObjReference Members { get { return _members; } }

        public BACnetPropertyObjectListBACnetDevObjReference MemberOf { get { return _memberOf; } }

        public BACnetPropertyObjectListBACnetDevObjReference Credentials { get { return _credentials; } }
        
        #region Overrides

        public override void InitExistingPropertiesDictionary()
        {
            // Base entries are added first, then every id from PropertyIds is marked true.
            base.InitExistingPropertiesDictionary();
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }
            // A single notification is raised after all ids are added, not one per id.
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base sees every property first. Ids that do not match a case below get no
            // further handling here.
            base.HandlePropCall(prop);
            BACnetPropertyId propertyId = prop.PropertyId;

            switch (propertyId.EnumValue)
            {
                
                // The scalar cases share one pattern: SetProperties records the source property,
                // the label, the owning object and eListType.None. The decoded value is then
                // stored and a notification raised.
                case eBACnetPropertyId.GlobalIdentifier:
                    GlobalIdentifier.SetProperties(prop, PropertyLabel.Global_Identifier, Obj, eListType.None);
                    GlobalIdentifier.Value = prop.DataToUint;
                    NotifyPropertyChanged("GlobalIdentifier");
                    break;
                case eBACnetPropertyId.UserName:
                    UserName.SetProperties(prop, PropertyLabel.User_Name, Obj, eListType.None);
                    UserName.Value = prop.DataToString;
                    NotifyPropertyChanged("UserName");
                    break;
                case eBACnetPropertyId.UserExternalIdentifier:
                    UserExternalIdentifier.SetProperties(prop, PropertyLabel.User_External_Identifier, Obj, eListType.None);
                    UserExternalIdentifier.Value = prop.DataToString;
                    NotifyPropertyChanged("UserExternalIdentifier");
                    break;
                case eBACnetPropertyId.UserInformationReference:
                    UserInformationReference.SetProperties(prop, PropertyLabel.User_Information_Reference, Obj, eListType.None);
                    UserInformationReference.Value = prop.DataToString;
                    NotifyPropertyChanged("UserInformationReference");
                    break;
                case eBACnetPropertyId.UserType:
                    UserType.SetProperties(prop, PropertyLabel.User_Type, Obj, eListType.None);
                    // User Type is stored as EPICS text rather than decoded data. CreateEpicString
                    // on the owning object is called first, then prop.EpicsString is read, and
                    // WriteEpicsString marks that the wrapper holds such text.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    UserType.Value = prop.EpicsString;
                    UserType.WriteEpicsString = true;
                    NotifyPropertyChanged("UserType");
                    break;
                case eBACnetPropertyId.Members:

                    // The list cases read the device-object reference list once. The same list is
                    // passed to SetProperties as the original list and also assigned as the
                    // current Value.
                    var valueList = prop.DataToDeviceObjectReferenceList;
                    var origValueList = valueList;
                    // Defines two grid columns, object id and device id, both read-only. The
                    // column setup is assigned before SetProperties, which marks the property as
                    // eListType.EditableList.
                    Members.ItemsSourceColumns = new List<DataGridColumInfo>
                                                              {
                                                                  new DataGridColumInfo
                                                                      {
                                                                          PropertyName = "ObjectId",
                                                                          Header = Resources.ObjectId,
                                                                          IsReadOnly = true
                                                                      },
                                                                  new DataGridColumInfo
                                                                      {
                                                                          PropertyName = "DeviceId",
                                                                          Header = Resources.DeviceId,
                                                                          IsReadOnly = true
                                                                      }
                                                              };
                    Members.SetProperties(prop, PropertyLabel.Members, Obj, eListType.EditableList, origValueList);
                    Members.Value = valueList;
                    NotifyPropertyChanged("Members");
                    break;
                case eBACnetPropertyId.MemberOf:

                    // Same handling as Members, applied to the Member Of list with its own label.
                    var valueList1 = prop.DataToDeviceObjectReferenceList;
                    var origValueList1 = valueList1;
                    MemberOf.ItemsSourceColumns = new List<DataGridColumInfo>
                                                              {
                                                                  new DataGridColumInfo
                                                                      {
                                                                          PropertyName = "ObjectId",
                                                                          Header = Resources.ObjectId,
                                                                          IsReadOnly = true
                                                                      },
                                                                  new DataGridColumInfo
                                                                      {
                                                                          PropertyName = "DeviceId",
                                                                          Header = Resources.DeviceId,
                                                                          IsReadOnly = true
                                                                      }
                                                              };
                    MemberOf.SetProperties(prop, PropertyLabel.Member_Of, Obj, eListType.EditableList, origValueList1);
                    MemberOf.Value = valueList1;
                    NotifyPropertyChanged("MemberOf");
                    break;
                case eBACnetPropertyId.Credentials:

                    // Same handling as Members, applied to the Credentials list with its own
                    // label.
                    var valueList2 = prop.DataToDeviceObjectReferenceList;
                    var origValueList2 = valueList2;
                    Credentials.ItemsSourceColumns = new List<DataGridColumInfo>
                                                              {
                                                                  new DataGridColumInfo
                                                                      {
                                                                          PropertyName = "ObjectId",
                                                                          Header = Resources.ObjectId,
                                                                          IsReadOnly = true
                                                                      },
                                                                  new DataGridColumInfo
                                                                      {
                                                                          PropertyName = "DeviceId",
                                                                          Header = Resources.DeviceId,
                                                                          IsReadOnly = true
                                                                      }
                                                              };
                    Credentials.SetProperties(prop, PropertyLabel.Credentials, Obj, eListType.EditableList, origValueList2);
                    Credentials.Value = valueList2;
                    NotifyPropertyChanged("Credentials");
                    break;
            }
        }

        #endregion
    }
}
