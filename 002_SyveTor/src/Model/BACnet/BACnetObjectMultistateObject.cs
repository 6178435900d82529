/*
 * Models a BACnet multistate object with event-reporting properties, state texts and an unsigned
 * present value whose dropdown entries are the state texts numbered from 1. Decoded reads arrive
 * either whole through HandlePropCall or element by element through HandlePropArrayCall. The
 * element-wise path for State_Text requires element 0 first to create the lists, after which later
 * elements are appended in order. Read-only string properties pick the to-offnormal, to-fault and
 * to-normal entries out of the event message texts and timestamps. Subclasses reuse this class and
 * add their own ids and cases after the base ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// BACnetObjectMultiStateInput.
    /// </summary>
    public class BACnetObjectMultistateObject : BACnetObject
    {

        //#############################--private objects--#############################
        #region Private Objects
        private readonly BACnetPropertyObjectInt    _eventState             = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Event_State);
        /// <summary>
        /// Each wrapper is created with its display label. Value is filled later by HandlePropCall,
        /// or by the constructor for the bit arrays and the message-text list.
        /// </summary>
        private readonly BACnetPropertyObjectBool   _outOfService           = new BACnetPropertyObjectBool(StringTables.PropertyLabel.Out_Of_Service);
        private readonly BACnetPropertyObjectUInt   _numberOfStates         = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Number_Of_States);
        private readonly BACnetPropertyObjectUInt   _timeDelay              = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Time_Delay);
        private readonly BACnetPropertyObjectUInt   _notificationClass      = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Notification_Class);
        private readonly BACnetPropertyObjectBitArray _eventEnable           = new BACnetPropertyObjectBitArray(StringTables.PropertyLabel.Event_Enable);
        private readonly BACnetPropertyObjectBitArray _ackedTransitions      = new BACnetPropertyObjectBitArray(StringTables.PropertyLabel.Acked_Transitions);
        private readonly BACnetPropertyObjectInt    _notifyType             = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Notify_Type);
        private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(StringTables.PropertyLabel.Event_Time_Stamps);
        private readonly BACnetPropertyObjectListString _eventMessageText    = new BACnetPropertyObjectListString(StringTables.PropertyLabel.Event_Message_Texts);
        private readonly BACnetPropertyObjectListString _stateText           = new BACnetPropertyObjectListString(StringTables.PropertyLabel.State_Text);
        private readonly BACnetPropertyObjectUInt   _presentValue            = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Present_Value);
        #endregion

        /// <summary>
        /// A new list on each access. It is private, so a subclass that declares its own
        /// PropertyIds adds separately and does not replace this set.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds { get { return new List<eBACnetPropertyId>
        {
            eBACnetPropertyId.PresentValue,
            eBACnetPropertyId.EventState,
            eBACnetPropertyId.OutOfService,
            eBACnetPropertyId.NumberOfStates,
            eBACnetPropertyId.TimeDelay,
            eBACnetPropertyId.NotificationClass,
            eBACnetPropertyId.EventEnable,
            eBACnetPropertyId.AckedTransitions,
            eBACnetPropertyId.NotifyType,
            eBACnetPropertyId.EventTimeStamps,
            eBACnetPropertyId.StateText,
            eBACnetPropertyId.EventMessageText
        };
        }}

        //#############################--public Properties--#############################
        #region Public Properties
        public BACnetPropertyObjectInt EventState                               { get { return _eventState; } }
        public BACnetPropertyObjectBool OutOfService                            { get { return _outOfService; } }
        public BACnetPropertyObjectUInt NumberOfStates                          { get { return _numberOfStates; } }
        public BACnetPropertyObjectUInt TimeDelay                               { get { return _timeDelay; } }
        public BACnetPropertyObjectUInt NotificationClass                       { get { return _notificationClass; } }
        public BACnetPropertyObjectBitArray EventEnable                         { get { return _eventEnable; } }
        public BACnetPropertyObjectBitArray AckedTransitions                    { get { return _ackedTransitions; } }
        public BACnetPropertyObjectInt NotifyType                               { get { return _notifyType; } }
        public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps         { get { return _eventTimeStamps; } }
        public BACnetPropertyObjectListString EventMessageText                  { get { return _eventMessageText; } }
        /// <summary>
        /// Only returns a timestamp when EventTimeStamps holds exactly three entries. With null or
        /// any other count the result is an empty string, not a partial value.
        /// </summary>
        public string EventMessageTextToOffNormalTimeStamp
        {
            get
            {
                string stamp = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    stamp = EventTimeStamps.OffNormal;
                }
                return stamp;
            }
        }
        /// <summary>
        /// Uses the same exactly-three guard as the off-normal variant, but returns the Fault slot
        /// of EventTimeStamps.
        /// </summary>
        public string EventMessageTextToFaultTimeStamp
        {
            get
            {
                string stamp = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    stamp = EventTimeStamps.Fault;
                }
                return stamp;
            }
        }
        /// <summary>
        /// Holds the state names. The index of each name, plus one, is the Key used for the
        /// PresentValue dropdown.
        /// </summary>
        public BACnetPropertyObjectListString StateText                         { get { return _stateText; } }
        /// <summary>
        /// Uses the same exactly-three guard, returning the Normal slot of EventTimeStamps.
        /// </summary>
        public string EventMessageTextToNormalTimeStamp
        {
            get
            {
                string stamp = string.Empty;
                if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
                {
                    stamp = EventTimeStamps.Normal;
                }
                return stamp;
            }
        }
        /// <summary>
        /// Takes the first message text. With a null or empty list it returns an empty string.
        /// </summary>
        public string EventMessageTextToOffNormal
        {
            get
            {
                // Value starts as an empty list from the constructor, so the null check only
                // matters if a handler later assigns null.
                if (EventMessageText.Value != null && EventMessageText.Value.Any())
                {
                    return EventMessageText.Value.ToArray()[0];
                }
                else return string.Empty;
            }
        }
        /// <summary>
        /// Needs at least two entries, then returns the second. For example, ["a","b"] gives "b",
        /// and ["a"] gives an empty string.
        /// </summary>
        public string EventMessageTextToFault
        {
            get
            {
                if (EventMessageText.Value != null && EventMessageText.Value.Count >= 2)
                {
                    return EventMessageText.Value.ToArray()[1];
                }
                else return string.Empty;
            }
        }
        /// <summary>
        /// Needs at least three entries and returns the third. A list of two yields an empty
        /// string.
        /// </summary>
        public string EventMessageTextToNormal
        {
            get
            {
                if (EventMessageText.Value != null && EventMessageText.Value.Count >= 3)
                {
                    return EventMessageText.Value.ToArray()[2];
                }
                else return string.Empty;
            }
        }
        /// <summary>
        /// Wraps each uint as the Key of a new item and leaves Value at its default. For example,
        /// [5, 7] gives two items keyed 5 and 7. A null list yields an empty list rather than null.
        /// </summary>
        public static List<KeyValueObjectUInt> SetUIntListItemsSource(List<uint> lst)
        {
            List<KeyValueObjectUInt> lst2 = new List<KeyValueObjectUInt>();
            if (lst != null)
            {
                foreach (uint x in lst)
                {
                    lst2.Add(new KeyValueObjectUInt { Key = x });
                }
            }
            return lst2;
        }

        #endregion

        //#############################--constructors and initialize--#############################
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BACnetObjectMultistateObject"/> class.
        /// </summary>
        /// <param name="baseObject">The BACnetObject of the base.</param>
        /// <param name="currentProject">The selected project.</param>
        /// <param name="deviceSupportsReadPropMultiple">If set to 'true' device supports the read-property-multiple service.'</param>
        public BACnetObjectMultistateObject(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
            // Three-bit arrays, all false, one bit each for the to-offnormal, to-fault and
            // to-normal transitions, so the bits exist before any read arrives.
            _eventEnable.Value = new BitArray(3);
            _ackedTransitions.Value = new BitArray(3);
            // Starts as an empty list so that the EventMessageText getters above see Count 0
            // instead of null.
            _eventMessageText.Value = new List<string>();
        }
        #endregion
        /// <summary>
        /// The base ids are registered first, then the twelve multistate ids below, all into the
        /// same ExistingProperties collection.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var eBACnetPropertyId in PropertyIds)
            {
                ExistingProperties.Add(eBACnetPropertyId, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }
        //#############################--Handle Prop--#############################
        #region HandleProp

        //##############################--PresentValue--#############################
        #region Present Value
        public BACnetPropertyObjectUInt PresentValue { get { return _presentValue; } }
        #endregion

        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base class handles its properties first. The switch below only adds the
            // multistate-specific handling.
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.EventState:
                    HandleEventStateIntProperty(prop, EventState, Obj);
                    break;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, StringTables.PropertyLabel.Out_Of_Service, Obj);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
                case eBACnetPropertyId.NumberOfStates:
                    NumberOfStates.SetProperties(prop, StringTables.PropertyLabel.Number_Of_States, Obj);
                    NumberOfStates.Value = prop.DataToUint;
                    NotifyPropertyChanged("NumberOfStates");
                    break;
                case eBACnetPropertyId.TimeDelay:
                    // TimeDelay and NotificationClass are plain unsigned values with no list,
                    // hence eListType.None.
                    TimeDelay.SetProperties(prop, StringTables.PropertyLabel.Time_Delay, Obj, eListType.None);
                    TimeDelay.Value = prop.DataToUint;
                    NotifyPropertyChanged("TimeDelay");
                    break;
                case eBACnetPropertyId.NotificationClass:
                    NotificationClass.SetProperties(prop, StringTables.PropertyLabel.Notification_Class, Obj, eListType.None);
                    NotificationClass.Value = prop.DataToUint;
                    NotifyPropertyChanged("NotificationClass");
                    break;
                case eBACnetPropertyId.EventEnable:
                    EventEnable.SetProperties(prop, StringTables.PropertyLabel.Event_Enable, Obj, eListType.None);
                    EventEnable.Value = prop.DataToBitArray;
                    // Raises change notifications for the three per-transition names as well as
                    // EventEnable, so anything bound to a single bit also refreshes when the whole
                    // array is replaced.
                    NotifyPropertyChanged("EventEnableToOffNormal");
                    NotifyPropertyChanged("EventEnable");
                    NotifyPropertyChanged("EventEnableToFault");
                    NotifyPropertyChanged("EventEnableToNormal");
                    break;
                case eBACnetPropertyId.AckedTransitions:
                    HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
                    break;
                case eBACnetPropertyId.NotifyType:
                    // The columns are assigned before SetProperties. The dropdown entries come
                    // from GetAllNotifyTypes, with the id as Key and its description as Value.
                    NotifyType.ItemsSourceColumns = new List<DataGridColumInfo> { new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true }, new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true } };
                    NotifyType.SetProperties(prop, StringTables.PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
                    NotifyType.Value = prop.DataToInt;
                    NotifyPropertyChanged("NotifyType");
                    break;
                case eBACnetPropertyId.EventTimeStamps:
                    HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
                    break;
                case eBACnetPropertyId.EventMessageText:
                    HandleEventMessageTextProperty(prop, EventMessageText, Obj);
                    break;
                case eBACnetPropertyId.StateText:

                    // Whole-list read of State_Text. When the decoded list is null, items stays
                    // null and SetProperties receives a null item source.
                    var list = prop.DataToStringList;
                    IEnumerable<KeyValueObject> items = null;
                    if (list != null)
                    {
                        // With the default start index of 1, ["Off","On"] becomes (1,"Off") and
                        // (2,"On"), matching the 1-based numbering used for the present value.
                        items = GetStateTextItems(list);
                    }
                    StateText.SetProperties(prop, StringTables.PropertyLabel.State_Text, Obj, eListType.EditableList, items);
                    // The Value column is editable here, unlike the present-value dropdown, so
                    // state names can be changed in the grid.
                    StateText.ItemsSourceColumns = new List<DataGridColumInfo> { new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true }, new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = false } };
                    StateText.Value = list;
                    NotifyPropertyChanged("StateText");
                    // Also notifies PresentValue, because its displayed text depends on the state
                    // names. The dropdown items themselves are only built in the PresentValue case
                    // below.
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.PresentValue:
                    PresentValue.ItemsSourceColumns = new List<DataGridColumInfo> { new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true }, new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true } };

                    // The dropdown is built from whatever StateText holds when Present_Value is
                    // handled, so state texts must already be read for the entries to be filled.
                    // Otherwise items2 stays empty.
                    var items2 = new List<KeyValueObjectUInt>();
                    if (StateText != null && StateText.Value != null)
                    {
                        uint index = 0;
                        foreach (var s in StateText.Value)
                        {
                            // Keys start at 1. For example, StateText ["Off","On","Auto"] gives
                            // keys 1, 2 and 3, and a present value of 2 selects "On".
                            items2.Add(new KeyValueObjectUInt { Key = index + 1, Value = s });
                            index++;
                        }
                    }
                    PresentValue.SetProperties(prop, StringTables.PropertyLabel.Present_Value, Obj, eListType.DropDownBox, items2);
                    PresentValue.Value = prop.DataToUint;
                    NotifyPropertyChanged("PresentValue");
                    break;
            }
        }
        #endregion

        //#############################localized Properties further away from standard BACnet-messaging--#############################
        #region additional proprts
        public override void HandlePropArrayCall(BACnetProperty prop, int arrayIndex, int sizeOfArray)
        {
            // Element-wise reads of an array property. arrayIndex 0 starts a new read and
            // sizeOfArray is the element count. The base class handles its own array properties
            // first.
            base.HandlePropArrayCall(prop, arrayIndex, sizeOfArray);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.StateText:
                    // Element 0 only prepares empty item-source and value lists, sized to
                    // sizeOfArray, and sets the grid columns. No state text is stored from this
                    // call.
                    if (arrayIndex == 0)
                    {
                        StateText.SetProperties(prop, StringTables.PropertyLabel.State_Text, Obj, eListType.EditableList, new List<KeyValueObject>(sizeOfArray));
                        StateText.Value = new List<string>(sizeOfArray);
                        StateText.ItemsSourceColumns = new List<DataGridColumInfo>
						{
							new DataGridColumInfo {PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true},
							new DataGridColumInfo {PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = false}
						};
                    }
                    else
                    {
                        var val2 = prop.DataToStringList;
                        // Elements are only appended once element 0 has created ItemsSource and
                        // Value. If those lists are still null, the element is dropped without
                        // error.
                        if (val2 != null && StateText.ItemsSource != null && StateText.Value != null)
                        {
                            // Strips a surrounding ("…") wrapper. For example, ("On") has length
                            // 6, and Substring(2, 2) yields On. Strings without both markers are
                            // kept as they are.
                            var val = val2.Select(s => s.StartsWith("(\"") && s.EndsWith("\")") ? s.Substring(2, s.Length - 4) : s).ToList();
                            // Keys start at arrayIndex, so element 2 holding one string gets Key
                            // 2. The dropdown numbering therefore lines up with BACnet array
                            // positions.
                            var addLst = GetStateTextItems(val, arrayIndex);
                            StateText.ItemsSource.AddRange(addLst);
                            StateText.Value.AddRange(val);
                        }

                        // The last element has index equal to sizeOfArray. Notifications are held
                        // back until then, so the grid refreshes once with the full list.
                        if (arrayIndex == sizeOfArray)
                        {
                            NotifyPropertyChanged("StateText");
                            NotifyPropertyChanged("PresentValue");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds items keyed from index upward, with Key = index + i. For example, ["A","B"] with
        /// index 3 gives keys 3 and 4. tmpvalue must not be null, which is why callers check the
        /// list first.
        /// </summary>
        public static List<KeyValueObject> GetStateTextItems(List<string> tmpvalue, int index = 1)
        {
            return tmpvalue.Select((t, i) => new KeyValueObject { Key = index + i, Value = t }).ToList();
        }

        #endregion
    }
}
