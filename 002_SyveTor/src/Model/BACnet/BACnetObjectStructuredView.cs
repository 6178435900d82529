/*
 * Wraps a library BACnet object as a structured-view model with four extra properties: node
 * subtype, node type, subordinate list and subordinate annotations.
 * InitExistingPropertiesDictionary marks those four as present after the base entries.
 * HandlePropCall then fills them one at a time as property reads arrive. Each incoming property is
 * routed by its id to its property object, which gets grid columns, an items source and a typed
 * value, followed by a change notification under that property's name.
 * SaveSubordinateAnnotationsToDevice writes the annotations back using the project's write
 * priority and APDU wait turns.
 */
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectStructuredView : BACnetObject
    {
        #region --- Properties ---
        /// <summary>
        /// A new list is built on every get. These four ids are exactly the ones
        /// InitExistingPropertiesDictionary marks as present and HandlePropCall has cases for.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                           {
                               eBACnetPropertyId.NodeSubtype,
                               eBACnetPropertyId.NodeType,
                               eBACnetPropertyId.SubordinateList,
                               eBACnetPropertyId.SubordinateAnnotations
                           };
            }
        }

        #region --- BACnet-Properties ---

        /// <summary>
        /// Each property object is created once with its label. HandlePropCall passes the same
        /// label again through SetProperties on every read.
        /// </summary>
        private readonly BACnetPropertyObjectString _nodeSubtype = new BACnetPropertyObjectString(PropertyLabel.Node_Subtype);

        public BACnetPropertyObjectString NodeSubtype
        {
            get { return _nodeSubtype; }
        }

        private readonly BACnetPropertyObjectUInt _nodeType = new BACnetPropertyObjectUInt(PropertyLabel.Node_Type);

        public BACnetPropertyObjectUInt NodeType
        {
            get { return _nodeType; }
        }

        private readonly BACnetPropertyObjectListBACnetDevObjReference _subordinateList = new BACnetPropertyObjectListBACnetDevObjReference(PropertyLabel.Subordinate_List);

        public BACnetPropertyObjectListBACnetDevObjReference SubordinateList
        {
            get { return _subordinateList; }
        }

        private readonly BACnetPropertyObjectListString _subordinateAnnotations = new BACnetPropertyObjectListString(PropertyLabel.Subordinate_Annotations);
        
        public BACnetPropertyObjectListString SubordinateAnnotations
        {
            get { return _subordinateAnnotations; }
        }
        #endregion --- BACnet-Properties ---

        #endregion --- Properties ---

        #region --- Construction ---

        public BACnetObjectStructuredView(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        #endregion

        #region --- Methods & Functions ---

        /// <summary>
        /// The base runs first so its entries are in place before the four structured-view ids are
        /// added. A single notification for the whole dictionary follows the loop.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();

            foreach (var propId in PropertyIds)
            {
                ExistingProperties.Add(propId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base handles the shared properties first. Ids matched by no case below fall
            // through the switch with no further effect here.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.NodeSubtype:
                    NodeSubtype.SetProperties(prop, PropertyLabel.Node_Subtype, Obj);
                    NodeSubtype.Value = prop.DataToString;
                    NotifyPropertyChanged("NodeSubtype");
                    break;
                // Node type is shown as a drop-down whose choices come from GetAllNodeTypes. The
                // Key/Value columns show each choice's id and description.
                case eBACnetPropertyId.NodeType:
                    // Create items source
                    _nodeType.ItemsSourceColumns = new List<DataGridColumInfo>
                        {
                            new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                            new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                        };
                    NodeType.SetProperties(prop, PropertyLabel.Node_Type, Obj, eListType.DropDownBox, GetAllNodeTypes());
                    NodeType.Value = prop.DataToUint;
                    NotifyPropertyChanged("NodeType");
                    break;
                case eBACnetPropertyId.SubordinateList:
                    // The same decoded list feeds both the display rows built next and the Value
                    // set after SetProperties.
                    var deviceObjectPropertyReferenceList = prop.DataToDeviceObjectReferenceList;
                    var propItemsSourceDevObjRef = GetListOfObjectRefItemsSource(deviceObjectPropertyReferenceList);
                    SubordinateList.ItemsSourceColumns = new List<DataGridColumInfo>
                        {
                            new DataGridColumInfo {PropertyName = "ObjectId", Header = Resources.ObjectId, IsReadOnly = true},
                            new DataGridColumInfo {PropertyName = "DeviceId", Header = Resources.DeviceId, IsReadOnly = true} // IsReadOnly because not clear how to write.
                        };
                    SubordinateList.SetProperties(prop, PropertyLabel.Subordinate_List, Obj, eListType.EditableList, propItemsSourceDevObjRef);
                    SubordinateList.Value = deviceObjectPropertyReferenceList;
                    NotifyPropertyChanged("SubordinateList");
                    break;
                case eBACnetPropertyId.SubordinateAnnotations:
                    // This list may be null. In that case the items source stays empty, but Value
                    // is still set to null below.
                    var subordinateAnnotationsValue = prop.DataToStringList;

                    var propItemsSource = new List<KeyValueObject>();
                    if (subordinateAnnotationsValue != null)
                    {
                        // Keys are zero-based positions in the list, so annotations "a","b" become
                        // rows {0,"a"} and {1,"b"}.
                        int counter = 0;
                        foreach (string annotation in subordinateAnnotationsValue)
                        {
                            propItemsSource.Add(new KeyValueObject {Key = counter, Value = annotation});
                            counter++;
                        }
                    }
                    // Both columns are read-only, so the grid shows the annotations without
                    // editing them in place, even though the list type is EditableList.
                    SubordinateAnnotations.ItemsSourceColumns = new List<DataGridColumInfo>
                        {
                            new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                            new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
                        };
                    SubordinateAnnotations.SetProperties(prop, PropertyLabel.Subordinate_Annotations, Obj, eListType.EditableList, propItemsSource);
                    SubordinateAnnotations.Value = subordinateAnnotationsValue;
                    NotifyPropertyChanged("SubordinateAnnotations");
                    break;
            }
        }

        /// <summary>
        /// Static helper, also used for the subordinate list above. It returns an empty list for
        /// null input, otherwise one display wrapper per reference in the original order.
        /// </summary>
        public static List<BACnetDevObjRefDisplay> GetListOfObjectRefItemsSource(List<BACnetDevObjReference> value)
        {
            var list = new List<BACnetDevObjRefDisplay>();

            if (value != null)
            {
                list.AddRange(value.Select(v => new BACnetDevObjRefDisplay(v)));
            }

            return list;
        }

        /// <summary>
        /// Sends the current contents of the annotations property object. It does not re-read the
        /// device afterwards.
        /// </summary>
        public void SaveSubordinateAnnotationsToDevice()
        {
            // A false return from WriteProperty is reported to the user as a write error for this
            // property.
            if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.SubordinateAnnotations, _subordinateAnnotations, CurrentProject.ApduWaitTurns))
            {
                ReportWritePropertyValueUserError("SubordinateAnnotations");
            }
            // The notification is raised whether or not the write succeeded, so bound views
            // refresh in both cases.
            NotifyPropertyChanged("SubordinateAnnotations");
        }
        #endregion
    }
}
