/*
 * Wraps a base-library BACnet object as a command object and exposes five of its BACnet properties
 * as bindable property objects. InitExistingPropertiesDictionary runs the base setup first and
 * then flags these five ids as present. HandlePropCall receives each property read from the device
 * and lets the base handle it first. It then converts the raw data for the matching id into its
 * property object and raises a change notification named after the public property. The property
 * objects are readonly fields created with the instance, so each read updates the same object
 * rather than replacing it.
 */
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class BACnetObjectCommand : BACnetObject
    {
        /// <summary>
        /// Each property object is built with its display label; the same label is passed again to
        /// SetProperties when a value arrives.
        /// </summary>
        private readonly BACnetPropertyObjectUInt _presentValue = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectBool _inProcess = new BACnetPropertyObjectBool(StringTables.PropertyLabel.In_Process);
        private readonly BACnetPropertyObjectBool _allWritesSuccessful = new BACnetPropertyObjectBool(StringTables.PropertyLabel.All_Writes_Successful);
        private readonly BACnetPropertyObjectString _action = new BACnetPropertyObjectString(StringTables.PropertyLabel.Action);
        private readonly BACnetPropertyObjectListString _actionText = new BACnetPropertyObjectListString(StringTables.PropertyLabel.Action_Text);


        #region Properties
        
        /// <summary>
        /// A new list is built on every access. These are the ids this class flags as existing, and
        /// each has a matching case in HandlePropCall.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>
                           {
                               eBACnetPropertyId.PresentValue,
                               eBACnetPropertyId.InProcess,
                               eBACnetPropertyId.AllWritesSuccessful,
                               eBACnetPropertyId.Action,
                               eBACnetPropertyId.ActionText
                           };
            }
        }

        #region BACnet Properties

        public BACnetPropertyObjectUInt PresentValue
        {
            get { return _presentValue; }
        }

        public BACnetPropertyObjectBool InProcess
        {
            get { return _inProcess; }
        }

        public BACnetPropertyObjectBool AllWritesSuccessful
        {
            get { return _allWritesSuccessful; }
        }

        public BACnetPropertyObjectString Action
        {
            get { return _action; }
        }

        public BACnetPropertyObjectListString ActionText
        {
            get { return _actionText; }
        }
        #endregion

        #endregion

        #region Construction

        #region Constructor

        public BACnetObjectCommand(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }



        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// The base entries are added first, then this type's five ids, each with the value true. A
        /// single notification afterwards tells listeners the whole collection changed.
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
            // The base handler sees every property, including ones this switch ignores. Ids with
            // no case here pass through without further effect.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.PresentValue:
                    // SetProperties attaches the raw property and Obj to the property object
                    // before the decoded value is assigned.
                    PresentValue.SetProperties(prop, StringTables.PropertyLabel.Present_Value, Obj);
                    PresentValue.Value = prop.DataToUint;
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.InProcess:
                    InProcess.SetProperties(prop, StringTables.PropertyLabel.In_Process, Obj);
                    InProcess.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("InProcess");
                    break;
                case eBACnetPropertyId.AllWritesSuccessful:
                    AllWritesSuccessful.SetProperties(prop, StringTables.PropertyLabel.All_Writes_Successful, Obj);
                    AllWritesSuccessful.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("AllWritesSuccessful");
                    break;
                case eBACnetPropertyId.ActionText:
                    // A null string list leaves itemSource null. Otherwise each text gets a
                    // 1-based key from its position, so ["Open", "Close"] becomes {1, "Open"} and
                    // {2, "Close"}.
                    var actionText = prop.DataToStringList;
                    IEnumerable<KeyValueObject> itemSource = null;

                    if (actionText != null)
                    {
                        itemSource = actionText.Select((t, i) => new KeyValueObject { Key = i + 1, Value = t }).ToList();
                    }
                    
                    ActionText.SetProperties(prop, StringTables.PropertyLabel.Action_Text, Obj, eListType.EditableList, itemSource);
                    // Both grid columns are read-only and bind by name, so "Key" and "Value" must
                    // match the KeyValueObject member names.
                    ActionText.ItemsSourceColumns = new List<DataGridColumInfo>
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
                    // Value holds the raw list, which may be null, apart from the keyed rows built
                    // for the grid.
                    ActionText.Value = actionText;
                    NotifyPropertyChanged("ActionText");
                    break;
                // Action is not decoded. Obj renders the property as EPICS text into prop, which
                // is read back from prop.EpicsString, so CreateEpicString must run before that
                // read. WriteEpicsString marks the value as EPICS text.
                case eBACnetPropertyId.Action:
                    Action.SetProperties(prop, StringTables.PropertyLabel.Action, Obj);
                    Obj.CreateEpicString(Obj.ObjectId, prop);
                    Action.Value = prop.EpicsString;
                    Action.WriteEpicsString = true;
                    NotifyPropertyChanged("Action");
                    break;
            }
        }

        #endregion

        #endregion


    }
}
