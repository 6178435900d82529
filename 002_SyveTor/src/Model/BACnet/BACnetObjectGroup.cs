/*
 * Wraps a library BACnet group object for display, exposing its member list and its present value
 * as string holders. InitExistingPropertiesDictionary adds both property ids as present, on top of
 * the base entries. HandlePropCall fills the matching holder whenever a value arrives from the
 * library object. Both values are stored as text built by the object's CreateEpicString call
 * rather than as typed data, and the present value is marked read-only.
 */
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model.BACnet {
    /// <summary>
    /// BACnet object Group
    /// </summary>
    public class BACnetObjectGroup : BACnetObject {        
        #region member variables
        /// <summary>
        /// Holders that bindings read through the getters below. Because they are readonly, each
        /// getter returns the same instance for the object's lifetime, and HandlePropCall updates
        /// that instance in place.
        /// </summary>
        private readonly BACnetPropertyObjectString _listOfGroupMembers = new BACnetPropertyObjectString(PropertyLabel.List_Of_Group_Members);
        private readonly BACnetPropertyObjectString _presentValue = new BACnetPropertyObjectString(PropertyLabel.Present_Value);
        #endregion

        #region constructors

        /// <summary>
        /// Init a new BACnetObjectGroup instance
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="currentProject"></param>
        /// <param name="deviceSupportsReadPropMultiple"></param>
        public BACnetObjectGroup(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple) {
        }
        #endregion

        #region private members
        /// <summary>
        /// Property ids this object type adds to the base set. A new list is built on every read.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds {
            get {
                return new List<eBACnetPropertyId> {
                    eBACnetPropertyId.GroupMembersList,
                    eBACnetPropertyId.PresentValue
                };
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// list of group members
        /// </summary>
        public BACnetPropertyObjectString ListOfGroupMembers {
            get { return _listOfGroupMembers; }
        }
        /// <summary>
        /// present value
        /// </summary>
        public BACnetPropertyObjectString PresentValue {
            get { return _presentValue; }
        }
        #endregion

        #region public member method
        /// <summary>
        /// initialize properties dictionary
        /// </summary>
        public override void InitExistingPropertiesDictionary() {
            // The base entries go in first. The two group ids are then added as present, and a
            // single notification tells bindings that the whole dictionary changed.
            base.InitExistingPropertiesDictionary();
            foreach (var id in PropertyIds) {
                ExistingProperties.Add(id, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// handle the prop calls
        /// </summary>
        /// <param name="prop"></param>
        public override void HandlePropCall(SolreZo.BACnet.BACnetObjectLibrary.BACnetProperty prop) {
            // The base handles shared properties first. Ids that match no case below get only that
            // base handling.
            base.HandlePropCall(prop);
            var propId = prop.PropertyId;

            switch (propId.EnumValue) {
                #region List Of Group Members
                case eBACnetPropertyId.GroupMembersList:
                    ListOfGroupMembers.SetProperties(prop, PropertyLabel.List_Of_Group_Members, Obj);
                    // Builds text on prop from the received value and the object id. The next line
                    // reads it back from prop.EpicsString, so this call must run before that read.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
                    ListOfGroupMembers.Value = prop.EpicsString;
                    ListOfGroupMembers.WriteEpicsString = true;
                    NotifyPropertyChanged("ListOfGroupMembers");
                    break;
                #endregion 
                #region Present Value
                case eBACnetPropertyId.PresentValue:
                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192);
                    PresentValue.Value = prop.EpicsString;
                    PresentValue.WriteEpicsString = true;
                    // Present value is marked read-only after SetProperties and the text
                    // assignment have run.
                    PresentValue.IsReadOnly = true;
                    NotifyPropertyChanged("PresentValue");
                    break;
                #endregion  
            }
        }
        #endregion

    }
}
