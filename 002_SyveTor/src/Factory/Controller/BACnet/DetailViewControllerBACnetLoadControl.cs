/*
 * Presents the properties of a BACnet load-control object to a detail view as bindable values that
 * raise change notifications. Editable getters first ask the base controller for a pending edit of
 * the matching property object. Failing that, they use the object's current Value, and then a type
 * default such as 0, false or an empty string. Setters record an edit with AddChangedValue only
 * when the property is present, has an id and is writable, and then notify. Three-bit properties
 * appear as three booleans whose setters rebuild the whole BitArray, and NotifyAll re-announces
 * every value property after the base does.
 */
using System;
using System.Collections.Generic;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Collections;

namespace SyveTor.Factory.Controller.BACnet
{
 /// <summary>
 /// Controller for one load-control object; its only field is a copied flag, and all unsaved edits
 /// live in the base class's store (AddChangedValue and the TryGetChangedValue family), which every
 /// editable getter checks first.
 /// </summary>
 public class DetailViewControllerBACnetLoadControl : DetailViewControllerBACnet
  {
  /// <summary>
  /// Copied from the object once at construction, so a later change to the object's
  /// DeviceSupportsPropReadMultiple flag is not seen through this field.
  /// </summary>
  private readonly bool _deviceSupportsReadPropMultiple;
/// <summary>
/// Both arguments go to the base controller; every Property* getter below reaches the object
/// through the base's Instance, cast by TypedInstance, and not through the bacObj parameter.
/// </summary>
public DetailViewControllerBACnetLoadControl(BACnetObjectLoadControl bacObj, BACnetDeviceInstance deviceInstance)
    : base(bacObj, deviceInstance)
{
_deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
}
/// <summary>
/// Uses an as-cast, so if Instance is not a BACnetObjectLoadControl this yields null and every
/// Property* getter that dereferences it throws NullReferenceException rather than returning null.
/// </summary>
private BACnetObjectLoadControl TypedInstance
{
  get { return Instance as BACnetObjectLoadControl; }
}
/// <summary>
/// Get Event Message Text To Fault
///</summary>
public string EventMessageTextToFault
{
  // The event message texts and their timestamps are read straight from the object with no
  // pending-edit lookup and no setter, so they cannot be edited through this controller.
  get
    {
      return TypedInstance.EventMessageTextToFault;
    }
}
/// <summary>
/// Get Event Message Text To Normal
///</summary>
public string EventMessageTextToNormal
{
  get
    {
      return TypedInstance.EventMessageTextToNormal;
    }
}
/// <summary>
/// Get Event Message Text Off Normal
///</summary>
public string EventMessageTextToOffNormal
{
  get
    {
      return TypedInstance.EventMessageTextToOffNormal;
    }
}
/// <summary>
/// Get Property Event Time Stamps
///</summary>
public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
{
  // Exposes the whole timestamp array property object; NotifyAll raises no notification for this
  // or any other Property* member.
  get
    {
      return TypedInstance.EventTimeStamps;
    }
}
/// <summary>
/// Get EventMessageTextToFaultTimeStamp
///</summary>
public string EventMessageTextToFaultTimeStamp
{
  get
    {
      return TypedInstance.EventMessageTextToFaultTimeStamp;
    }
}
/// <summary>
/// Get EventMessageTextToNormalTimeStamp
///</summary>
public string EventMessageTextToNormalTimeStamp
{
  get
    {
      return TypedInstance.EventMessageTextToNormalTimeStamp;
    }
}
/// <summary>
/// Get EventMessageTextToOffNormalTimeStamp
///</summary>
public string EventMessageTextToOffNormalTimeStamp
{
  get
    {
      return TypedInstance.EventMessageTextToOffNormalTimeStamp;
    }
}
/// <summary>
/// Get Property Event Message Text
///</summary>
public BACnetPropertyObjectListString PropertyEventMessageText
{
  get
    {
      return TypedInstance.EventMessageText;
    }
}
/// <summary>
/// Get or set AckedTransitionsToOffNormal
///</summary>
public bool AckedTransitionsToOffNormal
{
  get
    {
    // In this class bit 0 of AckedTransitions is the to-offnormal transition, bit 1 to-fault and
    // bit 2 to-normal; all three getters and setters use that order.
    BitArray val1;
          // A pending edit wins over the stored value, so an unsaved change is shown in place of
          // the value held by the property object.
          if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out val1) == true)
          {
            //success!
            return val1[0];
          }
          else
          {
            // The stored value is used only when it holds exactly three bits; a missing property
            // object, a null value or any other length falls through to false.
            if ((this.PropertyAckedTransitions != null) &&
                (this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3))
            {
              return this.PropertyAckedTransitions.Value[0];
            }
          }
          return false;
        }
        set
        {
          // The edit is dropped with no notification when the instance or property object is
          // missing, when the property has no id, or when it is read-only.
          if (Instance != null && PropertyAckedTransitions != null)
          {
            if (PropertyAckedTransitions.PropertyId.HasValue && PropertyAckedTransitions.IsReadOnly == false)
            {
              // The edit is recorded against the single AckedTransitions property object, so all
              // three bits go in together; the two sibling bits come from their getters, which
              // prefer a pending array, so earlier edits survive. Example: stored 1,0,1; setting
              // ToFault true stores 1,1,1; setting ToNormal false next reads 1 and 1 from that
              // pending array and stores 1,1,0.
              bool[] val2 = {value, AckedTransitionsToFault, AckedTransitionsToNormal};
              this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(val2));
              // Only this name is raised, since the sibling bits were copied unchanged into the
              // new array.
              NotifyPropertyChanged("AckedTransitionsToOffNormal");
            }
          }
        }
      }
      /// <summary>
      /// Get or set AckedTransitionsToFault
      ///</summary>
      public bool AckedTransitionsToFault
      {
        get
        {
          BitArray val1;
          // Same lookup order as AckedTransitionsToOffNormal, but reads bit 1, the to-fault
          // transition.
          if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out val1) == true)
          {
            //success!
            return val1[1];
          }
          else
          {
            if ((this.PropertyAckedTransitions != null) &&
                (this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3))
            {
              return this.PropertyAckedTransitions.Value[1];
            }
          }
          return false;
        }
        set
        {
          if (Instance != null && PropertyAckedTransitions != null)
          {
            if (PropertyAckedTransitions.PropertyId.HasValue && PropertyAckedTransitions.IsReadOnly == false)
            {
              // Bit 1 is replaced; bits 0 and 2 are taken from the other two getters, so a pending
              // edit to either is carried into the new array.
              bool[] val2 = {AckedTransitionsToOffNormal, value, AckedTransitionsToNormal};
              this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(val2));
              NotifyPropertyChanged("AckedTransitionsToFault");
            }
          }
        }
      }
      /// <summary>
      /// Get or set AckedTransitionsToNormal
      ///</summary>
      public bool AckedTransitionsToNormal
      {
        get
        {
          BitArray val1;
          // Reads bit 2, the to-normal transition; a stored array of any length other than three
          // yields false.
          if (TryGetChangedValueBitArray(this.PropertyAckedTransitions, out val1) == true)
          {
            //success!
            return val1[2];
          }
          else
          {
            if ((this.PropertyAckedTransitions != null) &&
                (this.PropertyAckedTransitions.Value != null && this.PropertyAckedTransitions.Value.Count == 3))
            {
              return this.PropertyAckedTransitions.Value[2];
            }
          }
          return false;
        }
        set
        {
          if (Instance != null && PropertyAckedTransitions != null)
          {
            if (PropertyAckedTransitions.PropertyId.HasValue && PropertyAckedTransitions.IsReadOnly == false)
            {
              // Bit 2 is replaced, keeping bits 0 and 1 as the sibling getters report them.
              // Example: pending 0,1,0 from an earlier ToFault edit; setting this true stores
              // 0,1,1.
              bool[] val2 = {AckedTransitionsToOffNormal, AckedTransitionsToFault, value};
              this.AddChangedValue(this.PropertyAckedTransitions, new BitArray(val2));
              NotifyPropertyChanged("AckedTransitionsToNormal");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Acked Transitions
      ///</summary>
      public BACnetPropertyObjectBitArray PropertyAckedTransitions
      {
        // Every acked-transition getter and setter goes through this accessor, which reads
        // TypedInstance on each call rather than caching the property object.
        get
        {
          return TypedInstance.AckedTransitions;
        }
      }
      /// <summary>
      /// Get or set Notification Class
      ///</summary>
      public uint NotificationClass
      {
        get
        {
          uint val1;
          // Pending edit first, then the stored value; 0 when the property object is null, which
          // the view cannot tell apart from a stored 0.
          if (TryGetChangedValueUInt(this.PropertyNotificationClass, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyNotificationClass != null)
          {
            return this.PropertyNotificationClass.Value;
          }
          return 0;
        }
        set
        {
          // Same guard as the other setters: no instance, no property object, no property id or a
          // read-only property means the value is ignored and nothing is raised.
          if (Instance != null && PropertyNotificationClass != null)
          {
            if (PropertyNotificationClass.PropertyId.HasValue && PropertyNotificationClass.IsReadOnly == false)
            {
              this.AddChangedValue(this.PropertyNotificationClass, value);
              NotifyPropertyChanged("NotificationClass");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Notification Class
      ///</summary>
      public BACnetPropertyObjectUInt PropertyNotificationClass
      {
        get
        {
          return TypedInstance.NotificationClass;
        }
      }
      /// <summary>
      /// Get or set Time Delay
      ///</summary>
      public uint TimeDelay
      {
        get
        {
          uint val1;
          // Same pending-then-stored-then-0 order as NotificationClass; the uint type keeps
          // negative delays out at this layer.
          if (TryGetChangedValueUInt(this.PropertyTimeDelay, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyTimeDelay != null)
          {
            return this.PropertyTimeDelay.Value;
          }
          return 0;
        }
        set
        {
          if (Instance != null && PropertyTimeDelay != null)
          {
            if (PropertyTimeDelay.PropertyId.HasValue && PropertyTimeDelay.IsReadOnly == false)
            {
              // Records the new delay; it is not range-checked here, so any uint, including 0, is
              // accepted.
              this.AddChangedValue(this.PropertyTimeDelay, value);
              NotifyPropertyChanged("TimeDelay");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Time Delay
      ///</summary>
      public BACnetPropertyObjectUInt PropertyTimeDelay
      {
        get
        {
          return TypedInstance.TimeDelay;
        }
      }
      /// <summary>
      /// Get or set EventEnableToFault
      ///</summary>
      public bool EventEnableToFault
      {
        get
        {
          // EventEnable uses the same bit order as AckedTransitions: bit 0 to-offnormal, bit 1
          // to-fault, bit 2 to-normal; this getter reads bit 1.
          BitArray val1;
          if (TryGetChangedValueBitArray(this.PropertyEventEnable, out val1) == true)
          {//success!
            return val1[1];
          }
          else
          {//else unchanged
        // Only a stored array of exactly three bits is read; otherwise the getter returns false,
        // so the transition shows as not enabled.
        if ((this.PropertyEventEnable != null) &&(this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3))
            {
              return this.PropertyEventEnable.Value[1];
            }
          }
          return false;
        }
        set
        {
          if (Instance != null && PropertyEventEnable != null)
          {
            if (PropertyEventEnable.PropertyId.HasValue && PropertyEventEnable.IsReadOnly == false)
            {
              // Rebuilds all three EventEnable bits, taking to-offnormal and to-normal from their
              // getters so pending edits to them are kept. Example: stored 0,0,0 with a pending
              // 1,0,0 from EventEnableToOffNormal; setting this true stores 1,1,0.
              bool[] val2 = {EventEnableToOffNormal, value, EventEnableToNormal};
              this.AddChangedValue(this.PropertyEventEnable, new BitArray(val2));
              NotifyPropertyChanged("EventEnableToFault");
            }
          }
        }
      }
      /// <summary>
      /// Get or set EventEnableToNormal
      ///</summary>
      public bool EventEnableToNormal
      {
        get
        {
          BitArray val1;
          // Reads bit 2 of the pending array when there is one, else bit 2 of a stored three-bit
          // array.
          if (TryGetChangedValueBitArray(this.PropertyEventEnable, out val1) == true)
          {
            //success!
            return val1[2];
          }
          else
          {
            if ((this.PropertyEventEnable != null) &&
                (this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3))
            {
              return this.PropertyEventEnable.Value[2];
            }
          }
          return false;
        }
        set
        {
          if (Instance != null && PropertyEventEnable != null)
          {
            if (PropertyEventEnable.PropertyId.HasValue && PropertyEventEnable.IsReadOnly == false)
            {
              // Replaces bit 2 and copies bits 0 and 1 from the sibling getters, matching the
              // order used in the getters.
              bool[] val2 = {EventEnableToOffNormal, EventEnableToFault, value};
              this.AddChangedValue(this.PropertyEventEnable, new BitArray(val2));
              NotifyPropertyChanged("EventEnableToNormal");
            }
          }
        }
      }
      /// <summary>
      /// Get or set EventEnableToOffNormal
      ///</summary>
      public bool EventEnableToOffNormal
      {
        get
        {
          BitArray val1;
          // Reads bit 0; the same three-bit length rule applies to the stored array.
          if (TryGetChangedValueBitArray(this.PropertyEventEnable, out val1) == true)
          {
            //success!
            return val1[0];
          }
          else
          {
            if ((this.PropertyEventEnable != null) &&
                (this.PropertyEventEnable.Value != null && this.PropertyEventEnable.Value.Count == 3))
            {
              return this.PropertyEventEnable.Value[0];
            }
          }
          return false;
        }
        set
        {
          if (Instance != null && PropertyEventEnable != null)
          {
            if (PropertyEventEnable.PropertyId.HasValue && PropertyEventEnable.IsReadOnly == false)
            {
              // Replaces bit 0 and copies bits 1 and 2 from the sibling getters, so all three
              // EventEnable setters agree on bit order.
              bool[] val2 = {value, EventEnableToFault, EventEnableToNormal};
              this.AddChangedValue(this.PropertyEventEnable, new BitArray(val2));
              NotifyPropertyChanged("EventEnableToOffNormal");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Event Enable
      ///</summary>
      public BACnetPropertyObjectBitArray PropertyEventEnable
      {
        get
        {
          // All EventEnable getters and setters reach the property object through this accessor.
          return TypedInstance.EventEnable;
        }
      }
      /// <summary>
      /// Get or set Notify Type
      ///</summary>
      public int NotifyType
      {
        get
        {
          int val1;
          // NotifyType is handled as a plain int; 0 is returned both for a stored 0 and for a
          // missing property object.
          if (TryGetChangedValueInt(this.PropertyNotifyType, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyNotifyType != null)
          {
            return this.PropertyNotifyType.Value;
          }
          return 0;
        }
        set
        {
          if (Instance != null && PropertyNotifyType != null)
          {
            if (PropertyNotifyType.PropertyId.HasValue && PropertyNotifyType.IsReadOnly == false)
            {
              this.AddChangedValue(this.PropertyNotifyType, value);
              NotifyPropertyChanged("NotifyType");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Notify Type
      ///</summary>
      public BACnetPropertyObjectInt PropertyNotifyType
      {
        get
        {
          return TypedInstance.NotifyType;
        }
      }
      /// <summary>
      /// Get or set Event State
      ///</summary>
      public int EventState
      {
        get
        {
          int val1;
          // EventState follows the same int pattern: pending edit, then stored value, then 0.
          if (TryGetChangedValueInt(this.PropertyEventState, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyEventState != null)
          {
            return this.PropertyEventState.Value;
          }
          return 0;
        }
        set
        {
          // Whether an EventState edit is accepted depends only on the property object's id and
          // its IsReadOnly flag.
          if (Instance != null && PropertyEventState != null)
          {
            if (PropertyEventState.PropertyId.HasValue && PropertyEventState.IsReadOnly == false)
            {
              this.AddChangedValue(this.PropertyEventState, value);
              NotifyPropertyChanged("EventState");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Event State
      ///</summary>
      public BACnetPropertyObjectInt PropertyEventState
      {
        get
        {
          return TypedInstance.EventState;
        }
      }
      /// <summary>
      /// Get or set Present Value
      ///</summary>
      public int PresentValue
      {
        get
        {
          int val1;
          // PresentValue uses the int pattern; a pending edit is shown before the stored value.
          if (TryGetChangedValueInt(this.PropertyPresentValue, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyPresentValue != null)
          {
            return this.PropertyPresentValue.Value;
          }
          return 0;
        }
        set
        {
          if (Instance != null && PropertyPresentValue != null)
          {
            if (PropertyPresentValue.PropertyId.HasValue && PropertyPresentValue.IsReadOnly == false)
            {
              // The new value is recorded without range checks, so any int is accepted at this
              // layer.
              this.AddChangedValue(this.PropertyPresentValue, value);
              NotifyPropertyChanged("PresentValue");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Present Value
      ///</summary>
      public BACnetPropertyObjectInt PropertyPresentValue
      {
        get
        {
          return TypedInstance.PresentValue;
        }
      }
      /// <summary>
      /// Get or set Requested Shed Level
      ///</summary>
      public string RequestedShedLevel
      {
        get
        {
          string val1;
          // A pending string edit is returned as it stands; only a null stored Value is turned
          // into string.Empty below.
          if (TryGetChangedValueString(this.PropertyRequestedShedLevel, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyRequestedShedLevel != null && this.PropertyRequestedShedLevel.Value != null)
          {
            return this.PropertyRequestedShedLevel.Value;
          }
          return string.Empty;
        }
        set
        {
          if (Instance != null && PropertyRequestedShedLevel != null)
          {
            if (PropertyRequestedShedLevel.PropertyId.HasValue && PropertyRequestedShedLevel.IsReadOnly == false)
            {
              // Any string, empty ones included, is recorded without parsing or validation against
              // the shed levels.
              this.AddChangedValue(this.PropertyRequestedShedLevel, value);
              NotifyPropertyChanged("RequestedShedLevel");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Requested Shed Level
      ///</summary>
      public BACnetPropertyObjectString PropertyRequestedShedLevel
      {
        get
        {
          return TypedInstance.RequestedShedLevel;
        }
      }
      /// <summary>
      /// Get or set Expected Shed Level
      ///</summary>
      public string ExpectedShedLevel
      {
        get
        {
          string val1;
          // Same string pattern as RequestedShedLevel: pending edit, stored value, then
          // string.Empty.
          if (TryGetChangedValueString(this.PropertyExpectedShedLevel, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyExpectedShedLevel != null && this.PropertyExpectedShedLevel.Value != null)
          {
            return this.PropertyExpectedShedLevel.Value;
          }
          return string.Empty;
        }
        set
        {
          if (Instance != null && PropertyExpectedShedLevel != null)
          {
            if (PropertyExpectedShedLevel.PropertyId.HasValue && PropertyExpectedShedLevel.IsReadOnly == false)
            {
              this.AddChangedValue(this.PropertyExpectedShedLevel, value);
              NotifyPropertyChanged("ExpectedShedLevel");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Expected Shed Level
      ///</summary>
      public BACnetPropertyObjectString PropertyExpectedShedLevel
      {
        get
        {
          return TypedInstance.ExpectedShedLevel;
        }
      }
      /// <summary>
      /// Get or set Actual Shed Level
      ///</summary>
      public string ActualShedLevel
      {
        get
        {
          string val1;
          // Same string pattern; string.Empty is returned when the property object or its Value is
          // null.
          if (TryGetChangedValueString(this.PropertyActualShedLevel, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyActualShedLevel != null && this.PropertyActualShedLevel.Value != null)
          {
            return this.PropertyActualShedLevel.Value;
          }
          return string.Empty;
        }
        set
        {
          if (Instance != null && PropertyActualShedLevel != null)
          {
            if (PropertyActualShedLevel.PropertyId.HasValue && PropertyActualShedLevel.IsReadOnly == false)
            {
              this.AddChangedValue(this.PropertyActualShedLevel, value);
              NotifyPropertyChanged("ActualShedLevel");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Actual Shed Level
      ///</summary>
      public BACnetPropertyObjectString PropertyActualShedLevel
      {
        get
        {
          return TypedInstance.ActualShedLevel;
        }
      }
      /// <summary>
      /// Get Shed Levels
      ///</summary>
      public List<uint> ShedLevels
      {
        get
        {
          // Read-only list with no pending-edit lookup: with no property object or no value, a new
          // empty list is returned on each call, so items added to it are lost.
          if (this.PropertyShedLevels == null ||
              this.PropertyShedLevels.Value == null
            )
            return new List<uint>();
          return this.PropertyShedLevels.Value;
        }
      }
      /// <summary>
      /// Get Property Shed Levels
      ///</summary>
      public BACnetPropertyObjectListUInt PropertyShedLevels
      {
        get
        {
          return TypedInstance.ShedLevels;
        }
      }
      /// <summary>
      /// Get Shed Level Descriptions
      ///</summary>
      public List<string> ShedLevelDescriptions
      {
        get
        {
          // Same rule as ShedLevels: a new empty list when the property object or its value is
          // missing.
          if (this.PropertyShedLevelDescriptions == null ||
              this.PropertyShedLevelDescriptions.Value == null
            )
            return new List<string>();
          return this.PropertyShedLevelDescriptions.Value;
        }
      }
      /// <summary>
      /// Get Property Shed Level Descriptions
      ///</summary>
      public BACnetPropertyObjectListString PropertyShedLevelDescriptions
      {
        get
        {
          return TypedInstance.ShedLevelDescriptions;
        }
      }      /// <summary>
      /// Get or set StateDescription
      ///</summary>
      public string StateDescription
      {
        get
        {
          string val1;
          // StateDescription follows the string pattern, falling back to string.Empty.
          if (TryGetChangedValueString(this.PropertyStateDescription, out val1) == true)
          {
            //success!
            return val1;
          }

          if (this.PropertyStateDescription != null && this.PropertyStateDescription.Value != null)
          {
            return this.PropertyStateDescription.Value;
          }
          return string.Empty;
        }
        set
        {
          if (Instance != null && PropertyStateDescription != null)
          {
            if (PropertyStateDescription.PropertyId.HasValue && PropertyStateDescription.IsReadOnly == false)
            {
              this.AddChangedValue(this.PropertyStateDescription, value);
              NotifyPropertyChanged("StateDescription");
            }
          }
        }
      }
      /// <summary>
      /// Get Property StateDescription
      ///</summary>
      public BACnetPropertyObjectString PropertyStateDescription
      {
        get
        {
          return TypedInstance.StateDescription;
        }
      }
      /// <summary>
      /// Get Start Time
      ///</summary>
      public BACnetDateTime StartTime
      {
        get
        {
          // val1 starts as null and stays null when there is neither a pending edit nor a stored
          // value, so unlike the other getters this one can return null and callers must check.
          BACnetDateTime val1=null;
          if (TryGetChangedValueBACnetDateTime(this.PropertyStartTime, out val1))
          {
            //success!
          } 
          else 
          {
            if (this.PropertyStartTime!=null && this.PropertyStartTime.Value!=null)
            {
              val1=this.PropertyStartTime.Value;
            }
          }
          return val1;
        }
      }
      /// <summary>
      /// Get Property Start Time
      ///</summary>
      public BACnetPropertyObjectBACnetDateTime PropertyStartTime
      {
        get
        {
          return TypedInstance.StartTime;
        }
      }
      /// <summary>
      /// Get or set Shed Duration
      ///</summary>
      public uint ShedDuration
      {
        get
        {
          uint val1; 
          // ShedDuration follows the uint pattern: pending edit, stored value, then 0.
          if (TryGetChangedValueUInt(this.PropertyShedDuration, out val1)) 
          { 
            //success!
            return val1;
          }
 
          if(this.PropertyShedDuration!=null)
          {
 			return this.PropertyShedDuration.Value; 
          }
          return 0; 
        }
        set
        {
        if (Instance != null && PropertyShedDuration != null)
          {
            if (PropertyShedDuration.PropertyId.HasValue && PropertyShedDuration.IsReadOnly == false)
            {
          this.AddChangedValue(this.PropertyShedDuration, value);
              NotifyPropertyChanged("ShedDuration");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Shed Duration
      ///</summary>
      public BACnetPropertyObjectUInt PropertyShedDuration
      {
        get
        {
          return TypedInstance.ShedDuration;
        }
      }
      /// <summary>
      /// Get or set Is enabled
      ///</summary>
      public bool IsEnabled
      {
        get
        {
          bool val1; 
          // A missing property object reads as false, the same as a stored false.
          if (TryGetChangedValueBool(this.PropertyIsEnabled, out val1)) 
          { 
            //success!
            return val1;
          }
 
          if(this.PropertyIsEnabled!=null)
          {
 			return this.PropertyIsEnabled.Value; 
          }
          return false; 
        }
        set
        {
        if (Instance != null && PropertyIsEnabled != null)
          {
            if (PropertyIsEnabled.PropertyId.HasValue && PropertyIsEnabled.IsReadOnly == false)
            {
          this.AddChangedValue(this.PropertyIsEnabled, value);
              NotifyPropertyChanged("IsEnabled");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Is enabled
      ///</summary>
      public BACnetPropertyObjectBool PropertyIsEnabled
      {
        get
        {
          return TypedInstance.IsEnabled;
        }
      }
      /// <summary>
      /// Get or set Duty Window
      ///</summary>
      public uint DutyWindow
      {
        get
        {
          uint val1; 
          // DutyWindow follows the uint pattern, returning 0 when the property object is null.
          if (TryGetChangedValueUInt(this.PropertyDutyWindow, out val1)) 
          { 
            //success!
            return val1;
          }
 
          if(this.PropertyDutyWindow!=null)
          {
 			return this.PropertyDutyWindow.Value; 
          }
          return 0; 
        }
        set
        {
        if (Instance != null && PropertyDutyWindow != null)
          {
            if (PropertyDutyWindow.PropertyId.HasValue && PropertyDutyWindow.IsReadOnly == false)
            {
          this.AddChangedValue(this.PropertyDutyWindow, value);
              NotifyPropertyChanged("DutyWindow");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Duty Window
      ///</summary>
      public BACnetPropertyObjectUInt PropertyDutyWindow
      {
        get
        {
          return TypedInstance.DutyWindow;
        }
      }
      /// <summary>
      /// Get or set Full Duty Base Line
      ///</summary>
      public float FullDutyBaseLine
      {
        get
        {
          float val1; 
          // FullDutyBaseLine follows the float pattern, returning 0.0f when the property object is
          // null.
          if (TryGetChangedValueFloat(this.PropertyFullDutyBaseLine, out val1)) 
          { 
            //success!
            return val1;
          }
 
          if(this.PropertyFullDutyBaseLine!=null)
          {
 			return this.PropertyFullDutyBaseLine.Value; 
          }
          return 0.0f; 
        }
        set
        {
        if (Instance != null && PropertyFullDutyBaseLine != null)
          {
            if (PropertyFullDutyBaseLine.PropertyId.HasValue && PropertyFullDutyBaseLine.IsReadOnly == false)
            {
          this.AddChangedValue(this.PropertyFullDutyBaseLine, value);
              NotifyPropertyChanged("FullDutyBaseLine");
            }
          }
        }
      }
      /// <summary>
      /// Get Property Full Duty Base Line
      ///</summary>
      public BACnetPropertyObjectReal PropertyFullDutyBaseLine
      {
        get
        {
          return TypedInstance.FullDutyBaseLine;
        }
      }
    /// <summary>
    /// notify all value properties, except for the property objects
    /// </summary>
    public override void NotifyAll()
    {
      // Base notifications are raised first, then each value property name in this class, leaving
      // out the Property* objects. Names are plain strings, so a new or renamed value property
      // must be listed here too, or a NotifyAll refresh leaves its binding stale.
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
      NotifyPropertyChanged("EventEnableToFault");
      NotifyPropertyChanged("EventEnableToNormal");
      NotifyPropertyChanged("EventEnableToOffNormal");
      NotifyPropertyChanged("NotifyType");
      NotifyPropertyChanged("EventState");
      NotifyPropertyChanged("PresentValue");
      NotifyPropertyChanged("RequestedShedLevel");
      NotifyPropertyChanged("ExpectedShedLevel");
      NotifyPropertyChanged("ActualShedLevel");
      NotifyPropertyChanged("ShedLevels");
      NotifyPropertyChanged("ShedLevelDescriptions");
      NotifyPropertyChanged("StateDescription");
      NotifyPropertyChanged("StartTime");
      NotifyPropertyChanged("ShedDuration");
      NotifyPropertyChanged("IsEnabled");
      NotifyPropertyChanged("DutyWindow");
      NotifyPropertyChanged("FullDutyBaseLine");
  }
  }
}
