/*
 * Backs a detail view for an integer-valued BACnet object. Most value properties read a pending
 * edit first, then the value held by the typed instance, then a type default. Their setters record
 * a pending edit only when the instance and property object exist, the property has an id and, for
 * most, it is not read-only. The three-flag properties Acked_Transitions and Event_Enable are
 * split into three bool properties that rebuild the whole three-bit array on every write. Writes
 * to Present_Value carry SelectedPrio, which starts from the project's write priority and can be
 * moved onto an existing pending edit. RefreshData resets it without creating an edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet {
    /// <summary>
    /// Deatilviewcontroller for Objects
    /// </summary>
  public class DetailViewcontrollerBACnetIntegerValue :  DetailViewControllerBACnet {
      /// <summary>
      /// Copied once from the object at construction. Being a bool, it is not updated afterwards.
      /// </summary>
      private readonly bool _deviceSupportsReadPropMultiple;
      /// <summary>
      /// -1 marks that no priority has been chosen yet. The SelectedPrio getter replaces it with
      /// the project's write priority on first read.
      /// </summary>
      private int _selectedPrio = -1;
      /// <summary>
      /// Starting hidden matches the state CheckAndSetHigherPrio sets before it scans.
      /// </summary>
      private Visibility _visHigherPrio = Visibility.Hidden;
      public DetailViewcontrollerBACnetIntegerValue(BACnetObjectIntegerValue bacObj, BACnetDeviceInstance deviceInstance)
         : base((Model.BACnet.BACnetObject)bacObj, deviceInstance) {
         _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
      }

      /// <summary>
      /// Property
    /// Access to the field of the instance
    /// </summary>
      private BACnetObjectIntegerValue TypedInstance {
          // Null when Instance is not an integer value object. All the property getters
          // dereference it, so they need Instance of that type.
          get { return Instance as BACnetObjectIntegerValue; }
      }
 		
    /// <summary>
    /// Get EventMessageText_fault
    /// </summary>    
    public string EventMessageTextToFault { 
         get 
         { 
            // Read straight from the typed instance with no pending-edit lookup and no setter.
            // This text and the other event message texts and time stamps are display-only here.
            return TypedInstance.EventMessageTextToFault;
         }
      }
    /// <summary>
    /// Get EventMessageText_normal
    /// </summary>    
    public string EventMessageTextToNormal { 
         get 
         { 
            return TypedInstance.EventMessageTextToNormal;
         }
      }
    /// <summary>
    /// Get EventMessageText_off_normal
    /// </summary>    
    public string EventMessageTextToOffNormal { 
         get 
         { 
            return TypedInstance.EventMessageTextToOffNormal;
         }
      }


    /// <summary>
    /// Get EventTimeStamps
    /// </summary>    
    public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps { 
         get 
         { 
            // Exposes the property object itself. No value wrapper with pending-edit handling is
            // built for it in this class.
            return TypedInstance.EventTimeStamps;
         }
      }


    /// <summary>
    /// Get EventMessageTextTimeStamp_fault
    /// </summary>    
    public string EventMessageTextToFaultTimeStamp { 
         get 
         { 
            return TypedInstance.EventMessageTextToFaultTimeStamp;
         }
      }
    /// <summary>
    /// Get EventMessageTextTimeStamp_normal
    /// </summary>    
    public string EventMessageTextToNormalTimeStamp { 
         get 
         { 
            return TypedInstance.EventMessageTextToNormalTimeStamp;
         }
      }
    /// <summary>
    /// Get EventMessageTextTimeStamp_off_normal
    /// </summary>    
    public string EventMessageTextToOffNormalTimeStamp { 
         get 
         { 
            return TypedInstance.EventMessageTextToOffNormalTimeStamp;
         }
      }


    /// <summary>
    /// Get EventMessageText
    /// </summary>    
    public BACnetPropertyObjectListString PropertyEventMessageText { 
         get 
         { 
            return TypedInstance.EventMessageText;
         }
      }


    /// <summary>
    /// Get or Set AckedTransitions_off_normal
    /// </summary>    
    public bool AckedTransitionsToOffNormal {
         get 
         { 
            BitArray ba;
            // Bits map as index 0 to-off-normal, 1 to-fault, 2 to-normal, the same in all three
            // getters and setters. A pending array is indexed without a length check; the setters
            // here only record three-bit arrays.
            if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ba))
                                        return ba[0];
            var result = false;
            // The device value is used only when it has exactly three bits. Any other length, or a
            // missing property or value, reads as false.
            if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                result = PropertyAckedTransitions.Value[0];
            return result;
         }
         set 
         { 
         if (Instance != null && PropertyAckedTransitions != null)
            if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
            {
                // The whole three-bit array is rebuilt because the pending edit replaces the
                // property value as a unit. The other two bits are read through their getters, so
                // they come from an earlier pending edit if there is one. Example: with device
                // bits [true,false,true], setting this to false records [false,false,true]. A
                // later AckedTransitionsToNormal = false then reads bit 0 from that edit and
                // records [false,false,false].
                bool[] ba = new bool[3];
                ba[0] = value;
                ba[1] = AckedTransitionsToFault;
                ba[2] = AckedTransitionsToNormal;
                AddChangedValue(PropertyAckedTransitions, new BitArray(ba));
                // Only the off-normal name is raised. Views bound to the fault and normal flags
                // are not notified, though their bits in the edit keep their values.
                NotifyPropertyChanged("AckedTransitionsToOffNormal");
            }
         }
      }
    /// <summary>
    /// Get or Set AckedTransitions_fault
    /// </summary>    
    public bool AckedTransitionsToFault {
         get 
         { 
            BitArray ba;
            if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ba))
                                        return ba[1];
            var result = false;
            if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                result = PropertyAckedTransitions.Value[1];
            return result;
         }
         set 
         { 
         if (Instance != null && PropertyAckedTransitions != null)
            if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
            {
                // Same rebuild as the off-normal setter, with this value placed at index 1.
                bool[] ba = new bool[3];
                ba[0] = AckedTransitionsToOffNormal;
                ba[1] = value;
                ba[2] = AckedTransitionsToNormal;
                AddChangedValue(PropertyAckedTransitions, new BitArray(ba));
                NotifyPropertyChanged("AckedTransitionsToFault");
            }
         }
      }
    /// <summary>
    /// Get or Set AckedTransitions_normal
    /// </summary>    
    public bool AckedTransitionsToNormal {
         get 
         { 
            BitArray ba;
            if (TryGetChangedValueBitArray(PropertyAckedTransitions, out ba))
                                        return ba[2];
            var result = false;
            if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
                result = PropertyAckedTransitions.Value[2];
            return result;
         }
         set 
         { 
         if (Instance != null && PropertyAckedTransitions != null)
            if (PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
            {
                // Same rebuild, with this value placed at index 2.
                bool[] ba = new bool[3];
                ba[0] = AckedTransitionsToOffNormal;
                ba[1] = AckedTransitionsToFault;
                ba[2] = value;
                AddChangedValue(PropertyAckedTransitions, new BitArray(ba));
                NotifyPropertyChanged("AckedTransitionsToNormal");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set AckedTransitions
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectBitArray PropertyAckedTransitions {
         get 
         { 
            return TypedInstance.AckedTransitions;
         }
      }


    /// <summary>
    /// Get or Set NotificationClass
    /// </summary>    
    public uint NotificationClass {
         get 
         { 
            uint result;
            // A pending edit, if any, wins over the device value. The same order holds for every
            // value property with a getter lookup in this class.
            if (TryGetChangedValueUInt(PropertyNotificationClass, out result))
                return result;
            // A missing property object reads as 0 through default(uint). No check on Value is
            // needed, since it is a uint here.
            return PropertyNotificationClass != null ? PropertyNotificationClass.Value : default(uint);
         }
         set 
         { 
         if (Instance != null && PropertyNotificationClass != null)
            if (PropertyNotificationClass.PropertyId.HasValue && !PropertyNotificationClass.IsReadOnly)
            {
                AddChangedValue(PropertyNotificationClass, value);
                NotifyPropertyChanged("NotificationClass");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set NotificationClass
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectUInt PropertyNotificationClass {
         get 
         { 
            return TypedInstance.NotificationClass;
         }
      }


    /// <summary>
    /// Get or Set TimeDelay
    /// </summary>    
    public uint TimeDelay {
         get 
         { 
            uint result;
            if (TryGetChangedValueUInt(PropertyTimeDelay, out result))
                return result;
            return PropertyTimeDelay != null ? PropertyTimeDelay.Value : default(uint);
         }
         set 
         { 
         if (Instance != null && PropertyTimeDelay != null)
            if (PropertyTimeDelay.PropertyId.HasValue && !PropertyTimeDelay.IsReadOnly)
            {
                AddChangedValue(PropertyTimeDelay, value);
                NotifyPropertyChanged("TimeDelay");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set TimeDelay
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectUInt PropertyTimeDelay {
         get 
         { 
            return TypedInstance.TimeDelay;
         }
      }


    /// <summary>
    /// Get or Set OutOfService
    /// </summary>    
    public bool OutOfService {
         get 
         { 
            bool result;
            if (TryGetChangedValueBool(PropertyOutOfService, out result))
                return result;
            // Short-circuiting keeps Value from being read when the property object is missing,
            // which then reads as false.
            return PropertyOutOfService != null && PropertyOutOfService.Value;
         }
         set 
         { 
         if (Instance != null && PropertyOutOfService != null)
            if (PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
            {
                AddChangedValue(PropertyOutOfService, value);
                NotifyPropertyChanged("OutOfService");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set OutOfService
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectBool PropertyOutOfService {
         get 
         { 
            return TypedInstance.OutOfService;
         }
      }


    /// <summary>
    /// Get or Set EventEnable_to_fault
    /// </summary>    
    public bool EventEnableToFault {
         get 
         { 
            BitArray ba;
            if (TryGetChangedValueBitArray(PropertyEventEnable, out ba))
                                        return ba[1];
            var result = false;
            // Event_Enable uses the same bit layout and three-bit length check as
            // Acked_Transitions: 0 to-off-normal, 1 to-fault, 2 to-normal.
            if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                result = PropertyEventEnable.Value[1];
            return result;
         }
         set 
         { 
         if (Instance != null && PropertyEventEnable != null)
            if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
            {
                // Rebuilds all three bits from the current getters, so changing one transition
                // keeps the other two as they were, whether pending or read from the device.
                bool[] ba = new bool[3];
                ba[0] = EventEnableToOffNormal;
                ba[1] = value;
                ba[2] = EventEnableToNormal;
                AddChangedValue(PropertyEventEnable, new BitArray(ba));
                NotifyPropertyChanged("EventEnableToFault");
            }
         }
      }
    /// <summary>
    /// Get or Set EventEnable_to_normal
    /// </summary>    
    public bool EventEnableToNormal {
         get 
         { 
            BitArray ba;
            if (TryGetChangedValueBitArray(PropertyEventEnable, out ba))
                                        return ba[2];
            var result = false;
            if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                result = PropertyEventEnable.Value[2];
            return result;
         }
         set 
         { 
         if (Instance != null && PropertyEventEnable != null)
            if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
            {
                bool[] ba = new bool[3];
                ba[0] = EventEnableToOffNormal;
                ba[1] = EventEnableToFault;
                ba[2] = value;
                AddChangedValue(PropertyEventEnable, new BitArray(ba));
                NotifyPropertyChanged("EventEnableToNormal");
            }
         }
      }
    /// <summary>
    /// Get or Set EventEnable_to_off_normal
    /// </summary>    
    public bool EventEnableToOffNormal {
         get 
         { 
            BitArray ba;
            if (TryGetChangedValueBitArray(PropertyEventEnable, out ba))
                                        return ba[0];
            var result = false;
            if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
                result = PropertyEventEnable.Value[0];
            return result;
         }
         set 
         { 
         if (Instance != null && PropertyEventEnable != null)
            if (PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
            {
                bool[] ba = new bool[3];
                ba[0] = value;
                ba[1] = EventEnableToFault;
                ba[2] = EventEnableToNormal;
                AddChangedValue(PropertyEventEnable, new BitArray(ba));
                NotifyPropertyChanged("EventEnableToOffNormal");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set EventEnable
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectBitArray PropertyEventEnable {
         get 
         { 
            return TypedInstance.EventEnable;
         }
      }


    /// <summary>
    /// Get or Set NotifyType
    /// </summary>    
    public int NotifyType {
         get 
         { 
            int result;
            if (TryGetChangedValueInt(PropertyNotifyType, out result))
                return result;
            // Returns 0 when the property object is missing, the same fallback as the other int
            // properties. A 0 here therefore cannot be told apart from an absent property.
            return PropertyNotifyType != null ? PropertyNotifyType.Value : default(int);
         }
         set 
         { 
         if (Instance != null && PropertyNotifyType != null)
            if (PropertyNotifyType.PropertyId.HasValue && !PropertyNotifyType.IsReadOnly)
            {
                AddChangedValue(PropertyNotifyType, value);
                NotifyPropertyChanged("NotifyType");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set NotifyType
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectInt PropertyNotifyType {
         get 
         { 
            return TypedInstance.NotifyType;
         }
      }


    /// <summary>
    /// Get or Set EventState
    /// </summary>    
    public int EventState {
         get 
         { 
            int result;
            if (TryGetChangedValueInt(PropertyEventState, out result))
                return result;
            return PropertyEventState != null ? PropertyEventState.Value : default(int);
         }
         set 
         { 
         if (Instance != null && PropertyEventState != null)
            if (PropertyEventState.PropertyId.HasValue && !PropertyEventState.IsReadOnly)
            {
                AddChangedValue(PropertyEventState, value);
                NotifyPropertyChanged("EventState");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set EventState
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectInt PropertyEventState {
         get 
         { 
            return TypedInstance.EventState;
         }
      }


    /// <summary>
    /// Get or Set HighLimitEnable
    /// </summary>    
    public bool HighLimitEnable {
         // Read directly from the typed instance, with no pending-edit lookup. The setter does not
         // store the assigned value; it only raises a notification, so a bound view reads this
         // getter again.
         get 
         { 
            return TypedInstance.HighLimitEnable;
         }
         set 
         { 
            NotifyPropertyChanged("HighLimitEnable");
         }
      }
    /// <summary>
    /// Get or Set LowLimitEnable
    /// </summary>    
    public bool LowLimitEnable {
         get 
         { 
            return TypedInstance.LowLimitEnable;
         }
         set 
         { 
            NotifyPropertyChanged("LowLimitEnable");
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set LimitEnable
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectBitArray PropertyLimitEnable {
         get 
         { 
            // Exposed only as the property object. The two enable flags above are read from
            // separate members of the instance, not through this accessor.
            return TypedInstance.LimitEnable;
         }
      }


    /// <summary>
    /// Get or Set PriorityArray
    /// </summary>    
    public List<object> PriorityArray {
         get 
         { 
            List<object> result;
            if (TryGetChangedValueListObject(PropertyPriorityArray, out result))
                return result;
            // With no property object, a new empty list is returned. With a property object, its
            // Value is returned as is, including null, which CheckAndSetHigherPrio guards against.
            return PropertyPriorityArray!=null ? PropertyPriorityArray.Value : new List<object>();
         }
         set 
         { 
         if (Instance != null && PropertyPriorityArray != null)
            if (PropertyPriorityArray.PropertyId.HasValue && !PropertyPriorityArray.IsReadOnly)
            {
                // The list passed in becomes the pending edit. The getter then returns it ahead of
                // the device list, so CheckAndSetHigherPrio sees edited slots too.
                AddChangedValue(PropertyPriorityArray, value);
                NotifyPropertyChanged("PriorityArray");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set PriorityArray
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectListObject PropertyPriorityArray {
         get 
         { 
            // Also the source for ExistsPrioArray and, through the PriorityArray getter, for
            // CheckAndSetHigherPrio.
            return TypedInstance.PriorityArray;
         }
      }


    /// <summary>
    /// Get or Set RelinquishDefault
    /// </summary>    
    public int RelinquishDefault {
         get 
         { 
            int result;
            if (TryGetChangedValueInt(PropertyRelinquishDefault, out result))
                return result;
            return PropertyRelinquishDefault != null ? PropertyRelinquishDefault.Value : default(int);
         }
         set 
         { 
         if (Instance != null && PropertyRelinquishDefault != null)
            if (PropertyRelinquishDefault.PropertyId.HasValue && !PropertyRelinquishDefault.IsReadOnly)
            {
                AddChangedValue(PropertyRelinquishDefault, value);
                NotifyPropertyChanged("RelinquishDefault");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set RelinquishDefault
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectInt PropertyRelinquishDefault {
         get 
         { 
            return TypedInstance.RelinquishDefault;
         }
      }


    /// <summary>
    /// Get or Set PresentValue
    /// </summary>    
    public int PresentValue {
         get 
         { 
            int result;
            if (TryGetChangedValueInt(PropertyPresentValue, out result))
                return result;
            return PropertyPresentValue != null ? PropertyPresentValue.Value : default(int);
         }
         set 
         { 
         if (Instance != null && PropertyPresentValue != null)
            if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
            {
                // The priority is stamped on the property object before the edit is recorded, so
                // the write uses the priority selected at that moment. Reading SelectedPrio here
                // can initialize it from the project on first use.
                PropertyPresentValue.Priority = SelectedPrio;
                AddChangedValue(PropertyPresentValue, value);
                NotifyPropertyChanged("PresentValue");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set Present_Value
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectInt PropertyPresentValue {
         get 
         { 
            // Its Priority member is set by the PresentValue setter, SetPVNull and SelectedPrio,
            // so this object carries the write priority along with the value.
            return TypedInstance.PresentValue;
         }
      }


    /// <summary>
    /// Get or Set HighLimit
    /// </summary>    
    public int HighLimit {
         get 
         { 
            int result;
            if (TryGetChangedValueInt(PropertyHighLimit, out result))
                return result;
            return PropertyHighLimit != null ? PropertyHighLimit.Value : default(int);
         }
         set 
         { 
         if (Instance != null && PropertyHighLimit != null)
            if (PropertyHighLimit.PropertyId.HasValue && !PropertyHighLimit.IsReadOnly)
            {
                AddChangedValue(PropertyHighLimit, value);
                NotifyPropertyChanged("HighLimit");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set HighLimit
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectInt PropertyHighLimit {
         get 
         { 
            return TypedInstance.HighLimit;
         }
      }


    /// <summary>
    /// Get or Set LowLimit
    /// </summary>    
    public int LowLimit {
         get 
         { 
            int result;
            if (TryGetChangedValueInt(PropertyLowLimit, out result))
                return result;
            return PropertyLowLimit != null ? PropertyLowLimit.Value : default(int);
         }
         set 
         { 
         if (Instance != null && PropertyLowLimit != null)
            if (PropertyLowLimit.PropertyId.HasValue && !PropertyLowLimit.IsReadOnly)
            {
                AddChangedValue(PropertyLowLimit, value);
                NotifyPropertyChanged("LowLimit");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set LowLimit
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectInt PropertyLowLimit {
         get 
         { 
            return TypedInstance.LowLimit;
         }
      }


    /// <summary>
    /// Get or Set Deadband
    /// </summary>    
    public uint Deadband {
         get 
         { 
            uint result;
            if (TryGetChangedValueUInt(PropertyDeadband, out result))
                return result;
            return PropertyDeadband != null ? PropertyDeadband.Value : default(uint);
         }
         set 
         { 
         if (Instance != null && PropertyDeadband != null)
            if (PropertyDeadband.PropertyId.HasValue && !PropertyDeadband.IsReadOnly)
            {
                AddChangedValue(PropertyDeadband, value);
                NotifyPropertyChanged("Deadband");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set Deadband
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectUInt PropertyDeadband {
         get 
         { 
            return TypedInstance.Deadband;
         }
      }


    /// <summary>
    /// Get or Set CovIncrement
    /// </summary>    
    public uint CovIncrement {
         get 
         { 
            uint result;
            if (TryGetChangedValueUInt(PropertyCovIncrement, out result))
                return result;
            return PropertyCovIncrement != null ? PropertyCovIncrement.Value : default(uint);
         }
         set 
         { 
         if (Instance != null && PropertyCovIncrement != null)
            if (PropertyCovIncrement.PropertyId.HasValue && !PropertyCovIncrement.IsReadOnly)
            {
                AddChangedValue(PropertyCovIncrement, value);
                NotifyPropertyChanged("CovIncrement");
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set COV_Increment
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectUInt PropertyCovIncrement {
         get 
         { 
            return TypedInstance.CovIncrement;
         }
      }


    /// <summary>
    /// Get or Set Unit
    /// </summary>    
    public int Unit {
         get 
         { 
           int bn;
           if (TryGetChangedValueInt(PropertyUnit, out bn))
                                                return bn;                            
            // Unlike the other getters, there is no null check, so PropertyUnit must exist.
            // Convert.ToInt32 turns its value into the int the view binds to.
            return Convert.ToInt32(PropertyUnit.Value);
         }
         set 
         { 
         // This setter checks only for an id, not IsReadOnly, and raises no change notification
         // after recording the edit.
         if (Instance != null && PropertyUnit != null)
            if (PropertyUnit.PropertyId.HasValue)
            {
                AddChangedValue(PropertyUnit, value);
            }
         }
      }
    /// <summary>
    /// Property
    /// <summary>
    /// Get or Set Unit
    /// </summary>
    /// </summary>
    public BACnetPropertyObjectInt PropertyUnit {
         get 
         { 
            return TypedInstance.Unit;
         }
      }


    /// <summary>
    /// Notify All
    /// </summary>    
    public override void NotifyAll() {
         // Runs the base notifications first, then one per name below. SelectedPrio and
         // VisHigherPrio are not in the list and are raised only from their own setters.
         base.NotifyAll();
            NotifyPropertyChanged("EventMessageTextToFault");            
            NotifyPropertyChanged("EventMessageTextToNormal");            
            NotifyPropertyChanged("EventMessageTextToOffNormal");            
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");            
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");            
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");            
            NotifyPropertyChanged("AckedTransitionsToFault");            
            NotifyPropertyChanged("AckedTransitionsToNormal");            
            NotifyPropertyChanged("AckedTransitionsToOffNormal");            
            NotifyPropertyChanged("NotificationClass");            
            NotifyPropertyChanged("TimeDelay");            
            NotifyPropertyChanged("OutOfService");            
            NotifyPropertyChanged("EventEnableToFault");            
            NotifyPropertyChanged("EventEnableToNormal");            
            NotifyPropertyChanged("EventEnableToOffNormal");            
            NotifyPropertyChanged("NotifyType");            
            NotifyPropertyChanged("EventState");            
            NotifyPropertyChanged("PriorityArray");            
            NotifyPropertyChanged("RelinquishDefault");            
            NotifyPropertyChanged("PresentValue");            
            NotifyPropertyChanged("HighLimitEnable");            
            NotifyPropertyChanged("LowLimitEnable");            
            NotifyPropertyChanged("HighLimit");            
            NotifyPropertyChanged("LowLimit");            
            NotifyPropertyChanged("Unit");            
            NotifyPropertyChanged("Units");            
            NotifyPropertyChanged("Deadband");            
            NotifyPropertyChanged("CovIncrement");
         NotifyPropertyChanged("ShowPVTextBox");
         NotifyPropertyChanged("HidePVTextBox");
      }

      public bool ExistsPrioArray {
          // Reads Exists on the property object without a null check, so it needs
          // PropertyPriorityArray to be present.
          get {return PropertyPriorityArray.Exists;}}

      /// <summary>
      /// Records a null Present_Value at the selected priority; under BACnet, writing null at a
      /// priority relinquishes that slot. It uses the same guards as the PresentValue setter.
      /// </summary>
      public void SetPVNull() {
         if (Instance != null && PropertyPresentValue != null)
         if (PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
         {
            // Priority is set before the edit is recorded, matching the PresentValue setter, so
            // the null goes to the priority shown in the view.
            PropertyPresentValue.Priority = SelectedPrio;
            AddChangedValue(PropertyPresentValue, null);
            NotifyPropertyChanged("PresentValue");
         }
      }

      /// <summary>
      /// Check if there is a higher priority then the given
      /// and set visibility of information-sign
      /// </summary>
      /// <param name="prioToCheck"></param>
      public void CheckAndSetHigherPrio(int prioToCheck) {
         // Reset first, so the sign stays hidden whenever no higher slot is set or the check is
         // skipped.
         VisHigherPrio = Visibility.Hidden;
         var pa = PriorityArray;

         // A null array, or a priority beyond the array length, leaves the sign hidden.
         if(pa != null)
         if (prioToCheck <= pa.Count) {
             // Index i holds priority i+1, so the loop scans priorities 1 up to prioToCheck-1, the
             // ones that outrank the priority being checked. Example: prioToCheck 8 with a value
             // at index 4 (priority 5) makes the sign visible. With prioToCheck 1 or less, nothing
             // is scanned.
             for(int i = 0 ; i < prioToCheck - 1; i++) {
                 // Any non-null entry counts as a commanded slot. The first one found is enough,
                 // so the loop stops there.
                 if (pa[i] != null) {
                     VisHigherPrio = Visibility.Visible;
                     break;
                 } 
             }
         }
      }

    /// <summary>
    /// Priority used for Present_Value writes, shared by the PresentValue setter and SetPVNull.
    /// </summary>
    public int SelectedPrio {
          get {
              // Lazy default: the first read takes the project's write priority and caches it. A
              // later change in the project is picked up only through RefreshData.
              if (_selectedPrio == -1)
                  _selectedPrio = (int)CurrentProject.WritePropertyPriority; // set to default priority
              return _selectedPrio;
          }
          set {
              // Stored before the branch below, because the PresentValue setter reads SelectedPrio
              // and must see the new priority.
              _selectedPrio = value;

              // update prio also when  value already changed for another prio
              if (!IsRefreshing) {
                  // When Present_Value already has a pending edit, only its priority is moved. The
                  // loop finds the key equal to PropertyPresentValue and sets Priority on it.
                  if(ChangedValues.ContainsKey(PropertyPresentValue)) {
                      foreach (var bn in ChangedValues.Keys) {
                          if (bn == PropertyPresentValue)
                              (PropertyPresentValue).Priority = value;
                      }
                  }
                  else {
                      // With no pending edit, assigning the current value to itself goes through
                      // the setter. The setter stamps the new priority and records an edit, so a
                      // change of priority alone is queued for writing.
                      PresentValue = PresentValue; // do it this way, so also the changed color will be set to be sure
                  }
              }
              // Raised on every assignment, including while refreshing.
              NotifyPropertyChanged("SelectedPrio");
          }
      }

      /// <summary>
      /// Drives the information sign for a higher commanded priority. It is set only by
      /// CheckAndSetHigherPrio in this class.
      /// </summary>
      public Visibility VisHigherPrio {
          get { return _visHigherPrio; }
          // A notification is raised on every assignment even if the value is unchanged, so
          // CheckAndSetHigherPrio can raise Hidden and then Visible in one call.
          set {
              _visHigherPrio = value;
              NotifyPropertyChanged("VisHigherPrio");
          }
      }

      /// <summary>
      /// Refreshing aktive
      /// </summary>
      private bool IsRefreshing { get; set; }

      /// <summary>
      /// Refresh data from the ui
      /// </summary>
      public override void RefreshData() {
          // The flag must be set before the priority reset, so the SelectedPrio setter skips the
          // PresentValue branch and refreshing creates no pending edit.
          IsRefreshing = true;
          SelectedPrio = (int)CurrentProject.WritePropertyPriority; // set to default priority
          IsRefreshing = false;
          // The base refresh runs only after the priority has been reset and the flag cleared.
          base.RefreshData();
      }
  }
}
