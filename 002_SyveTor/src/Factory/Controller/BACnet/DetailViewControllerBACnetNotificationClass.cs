/*
 * Exposes the properties of a BACnet notification class object to a detail view, and lays edits
 * that have not yet been written on top of the values read from the device. Each getter first asks
 * the base class for a pending changed value. It falls back to the model property's current value
 * only when there is none. Each setter records a change through AddChangedValue and raises a
 * notification, but only when the object and the property exist, the property has an id and it is
 * not read-only. The three acknowledgement flags share one three-bit array, so each of their
 * setters rebuilds the whole array from the other two getters.
 */
using System.Collections;
using System.Collections.Generic;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetNotificationClass : DetailViewControllerBACnet
    {
        private readonly bool _deviceSupportsReadPropMultiple;

        public DetailViewControllerBACnetNotificationClass(BACnetObjectNotificationClass bacObj) : base(bacObj)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        #region Helper Properties

        /// <summary>
        /// Casts the generic Instance held by the base controller; the as-cast yields null when
        /// Instance is some other object type, and every Property getter below reads through it.
        /// </summary>
        private BACnetObjectNotificationClass TypedInstance
        {
            get { return Instance as BACnetObjectNotificationClass; }
        }


        public uint NotificationClass
        {
            get
            {
                uint u;
                // A pending edit wins over the device value, so the view shows what will be
                // written rather than what was last read; with neither available the result is 0.
                if (TryGetChangedValueUInt(PropertyNotificationClass, out u))
                    return u;
                return PropertyNotificationClass != null ? PropertyNotificationClass.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyNotificationClass != null)
                {
                    // Edits to a property that has no id or is marked read-only are dropped
                    // silently, and no notification is raised.
                    if (PropertyNotificationClass.PropertyId != null && !PropertyNotificationClass.IsReadOnly)
                    {
                        AddChangedValue(PropertyNotificationClass, value);
                        NotifyPropertyChanged("NotificationClass");
                    }
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyNotificationClass
        {
            get { return TypedInstance.NotificationClass; }
        }

        public List<uint> Priority
        {
            get
            {
                List<uint> priority;
                // When a pending priority list exists, the display texts are rebuilt from it on
                // every read so the property's ItemsSource matches the edited values; a pending
                // null list is returned as null and ItemsSource is left alone.
                if (TryGetChangedValueListUInt(PropertyPriority, out priority))
                {
                    if (priority != null)
                    {
                        var prios = new List<KeyValueObjectUIntPriority>();
                        BACnetObjectNotificationClass.GetPriorityArrayTexts(prios, priority);
                        PropertyPriority.ItemsSource = prios;
                    }
                    return priority;
                }
                if (PropertyPriority != null && PropertyPriority.Value != null)
                    return PropertyPriority.Value;
                // Falls back to a new empty list, not null, when the property or its value is
                // missing.
                return new List<uint>();
            }
        }

        public BACnetPropertyObjectListUIntPriority PropertyPriority
        {
            get { return TypedInstance.Priority; }
        }

        public bool AckRequiredToOffNormal
        {
            get
            {
                BitArray value;
                if (TryGetChangedValueBitArray(PropertyAckRequired, out value))
                {
                    // Bit 0 of the pending array is the to-offnormal flag, bit 1 to-fault and bit
                    // 2 to-normal, matching the order in which the setters build it.
                    return (bool) value[0];
                }
                var retVal = false;
                // The device value is used only when it holds exactly three bits; any other length
                // reads as false.
                if (PropertyAckRequired != null && PropertyAckRequired.Value != null && PropertyAckRequired.Value.Count == 3)
                    retVal = PropertyAckRequired.Value[0];
                return retVal;
            }
            set
            {
                if (Instance != null && PropertyAckRequired != null)
                {
                    if (PropertyAckRequired.PropertyId != null && !PropertyAckRequired.IsReadOnly)
                    {
                        // The new value goes in position 0 and the whole array is rebuilt, because
                        // the pending change replaces the entire property rather than one bit.
                        var arr = new[] {value, AckRequiredToFault, AckRequiredToNormal};
                        AddChangedValue(PropertyAckRequired, new BitArray(arr));
                        NotifyPropertyChanged("AckRequiredToOffNormal");
                    }
                }
            }
        }

        public bool AckRequiredToFault
        {
            get
            {
                BitArray value;
                if (TryGetChangedValueBitArray(PropertyAckRequired, out value))
                {
                    return (bool) value[1];
                }
                var retVal = false;
                if (PropertyAckRequired != null && PropertyAckRequired.Value != null && PropertyAckRequired.Value.Count == 3)
                    retVal = PropertyAckRequired.Value[1];
                return retVal;
            }
            set
            {
                if (Instance != null && PropertyAckRequired != null)
                {
                    if (PropertyAckRequired.PropertyId != null && !PropertyAckRequired.IsReadOnly)
                    {
                        // The other two flags come from their getters, which prefer pending edits,
                        // so successive edits accumulate: with device bits true,false,false,
                        // setting this to true stores true,true,false, and a later
                        // AckRequiredToNormal = true stores true,true,true.
                        var arr = new[] {AckRequiredToOffNormal, value, AckRequiredToNormal};
                        AddChangedValue(PropertyAckRequired, new BitArray(arr));
                        NotifyPropertyChanged("AckRequiredToFault");
                    }
                }
            }
        }

        public bool AckRequiredToNormal
        {
            get
            {
                BitArray value;
                if (TryGetChangedValueBitArray(PropertyAckRequired, out value))
                {
                    return (bool) value[2];
                }
                var retVal = false;
                if (PropertyAckRequired != null && PropertyAckRequired.Value != null && PropertyAckRequired.Value.Count == 3)
                    retVal = PropertyAckRequired.Value[2];
                return retVal;
            }
            set
            {
                if (Instance != null && PropertyAckRequired != null)
                {
                    if (PropertyAckRequired.PropertyId != null && !PropertyAckRequired.IsReadOnly)
                    {
                        var arr = new[] { AckRequiredToOffNormal, AckRequiredToFault, value };
                        AddChangedValue(PropertyAckRequired, new BitArray(arr));
                        NotifyPropertyChanged("AckRequiredToNormal");
                    }
                }
            }
        }

        public BACnetPropertyObjectBitArray PropertyAckRequired
        {
            get { return TypedInstance.AckRequired; }
        }


        public List<BACnetDestination> RecipientList
        {
            get
            {
                List<BACnetDestination> recipientList;
                // A pending recipient list is wrapped entry by entry in BACnetDestinationDisplay
                // objects and installed as the property's ItemsSource on each read, so the grid
                // shows the edited destinations.
                if (TryGetChangedValueDestinations(PropertyRecipientList, out recipientList))
                {
                    if (recipientList != null)
                    {
                        var _recipientList = new List<BACnetDestinationDisplay>();
                        foreach (var r in recipientList)
                        {
                            _recipientList.Add(new BACnetDestinationDisplay(r));
                        }
                        PropertyRecipientList.ItemsSource = _recipientList;
                    }
                    return recipientList;
                }
                if (PropertyRecipientList != null && PropertyRecipientList.Value != null)
                    return PropertyRecipientList.Value;
                // Unlike Priority, this returns null rather than an empty list when no value is
                // available, so callers must handle null.
                return null;
            }
            set
            {
                if (Instance != null && PropertyRecipientList != null)
                {
                    if (PropertyRecipientList.PropertyId != null && !PropertyRecipientList.IsReadOnly)
                    {
                        AddChangedValue(PropertyRecipientList, value);
                        NotifyPropertyChanged("RecipientList");
                    }
                }
            }
        }

        public BACnetPropertyObjectListBACnetDestination PropertyRecipientList
        {
            get { return TypedInstance.RecipientList; }
        }

        #endregion

        /// <summary>
        /// Runs the base notifications first, then raises one notification for each of the six
        /// properties this controller adds, so a bound view re-reads each getter and picks up
        /// pending edits.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("NotificationClass");
            NotifyPropertyChanged("Priority");
            NotifyPropertyChanged("AckRequiredToNormal");
            NotifyPropertyChanged("AckRequiredToFault");
            NotifyPropertyChanged("AckRequiredToOffNormal");
            NotifyPropertyChanged("RecipientList");

        }
    }
}
