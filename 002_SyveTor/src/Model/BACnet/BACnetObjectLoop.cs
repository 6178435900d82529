/*
 * Wraps a library BACnet Loop object (a control loop with setpoint, gain constants, output limits
 * and references to the variables it reads and drives) as a bindable model for the UI.
 * InitExistingPropertiesDictionary marks which property ids this object type carries.
 * HandlePropCall is then fed each property read from the device. It decodes the raw data into the
 * matching wrapper field, attaches a label, the owning object and, for enumerated values, a
 * drop-down source, and raises a change notification. Read-only string properties derive event
 * texts, time stamps and reference captions from those wrappers on every get, and EventEnable is
 * the one property that writes back to the device.
 */
using System.Collections.Generic;
using System.Linq;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
 /// <summary>
 /// Keeps one wrapper instance per Loop property. Incoming reads update these wrappers in place;
 /// they are never replaced.
 /// </summary>
 public class BACnetObjectLoop : BACnetObject
 {
  /// <summary>
  /// Passes the library object, the project and the device's ReadPropertyMultiple support straight
  /// to the base. All loop-specific state comes from the field initializers.
  /// </summary>
  public BACnetObjectLoop(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple) {}

  /// <summary>
  /// Lists the property ids a Loop object exposes beyond the base set.
  /// InitExistingPropertiesDictionary registers them. The getter builds a new list on each access,
  /// so callers can't change what later calls see.
  /// </summary>
  private IEnumerable<eBACnetPropertyId> PropertyIds
  {
   get
   {
    return new List<eBACnetPropertyId>
           {
            eBACnetPropertyId.AckedTransitions,
            eBACnetPropertyId.EventEnable,
            eBACnetPropertyId.EventTimeStamps,
            eBACnetPropertyId.EventMessageText,
            eBACnetPropertyId.EventState,
            eBACnetPropertyId.NotificationClass,
            eBACnetPropertyId.NotifyType,
            eBACnetPropertyId.TimeDelay,
            eBACnetPropertyId.PresentValue,
            eBACnetPropertyId.OutputUnits,
            eBACnetPropertyId.ControlledVariableUnits,
            eBACnetPropertyId.ProportionalConstantUnits,
            eBACnetPropertyId.IntegralConstantUnits,
            eBACnetPropertyId.DerivativeConstantUnits,
            eBACnetPropertyId.OutOfService,
            eBACnetPropertyId.UpdateInterval,
            eBACnetPropertyId.PriorityForWriting,
            eBACnetPropertyId.Deadband,
            eBACnetPropertyId.ControlledVariableValue,
            eBACnetPropertyId.Setpoint,
            eBACnetPropertyId.ProportionalConstant,
            eBACnetPropertyId.IntegralConstant,
            eBACnetPropertyId.DerivativeConstant,
            eBACnetPropertyId.Bias,
            eBACnetPropertyId.MaximumOutput,
            eBACnetPropertyId.MinimumOutput,
            eBACnetPropertyId.CovIncrement,
            eBACnetPropertyId.ErrorLimit,
            eBACnetPropertyId.Action,
            eBACnetPropertyId.ManipulatedVariableReference,
            eBACnetPropertyId.ControlledVariableReference,
            eBACnetPropertyId.SetpointReference
           };
   }
  }


  #region Property

  /// <summary>
  /// Each wrapper is created with its display label. HandlePropCall passes the same label again
  /// when it fills the wrapper with device data.
  /// </summary>
  private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(StringTables.PropertyLabel.Acked_Transitions);
  private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(StringTables.PropertyLabel.Event_Enable);
  /// <summary>
  /// Holds the event message texts in the order to-offnormal, to-fault, to-normal, which the three
  /// EventMessageTextTo* getters index as 0, 1 and 2.
  /// </summary>
  private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(StringTables.PropertyLabel.Event_Message_Texts);
  /// <summary>
  /// Holds the event time stamps. The EventMessageTextTo*TimeStamp getters read them only when
  /// exactly three entries are present.
  /// </summary>
  private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(StringTables.PropertyLabel.Event_Time_Stamps);
  private readonly BACnetPropertyObjectInt _eventState = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Event_State);
  private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Notification_Class);
  private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Notify_Type);
  private readonly BACnetPropertyObjectReal _presentValue = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Present_Value);
  private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Time_Delay);
  /// <summary>
  /// Backs the OutputUnits property; the field name differs from the property name, which matters
  /// when searching for NotifyPropertyChanged strings.
  /// </summary>
  private readonly BACnetPropertyObjectInt _outputUnit = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Output_Units);
  private readonly BACnetPropertyObjectInt _controlledVariableUnits = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Controlled_Variable_Units);
  private readonly BACnetPropertyObjectInt _proportionalConstantUnits = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Proportional_Constant_Units);
  private readonly BACnetPropertyObjectInt _integralConstantUnits = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Integral_Constant_Units);
  private readonly BACnetPropertyObjectInt _derivativeConstantUnits = new BACnetPropertyObjectInt(StringTables.PropertyLabel.Derivative_Constant_Units);
  private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(StringTables.PropertyLabel.Out_Of_Service);
  private readonly BACnetPropertyObjectUInt _updateInterval = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Update_Interval);
  private readonly BACnetPropertyObjectUInt _priorityForWriting = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Priority_For_Writing);
  private readonly BACnetPropertyObjectReal _deadband = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Deadband);
  private readonly BACnetPropertyObjectReal _controlledVariableValue = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Controlled_Variable_Value);
  private readonly BACnetPropertyObjectReal _setpoint = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Setpoint);
  private readonly BACnetPropertyObjectReal _proportionalConstant = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Proportional_Constant);
  private readonly BACnetPropertyObjectReal _integralConstant = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Integral_Constant);
  private readonly BACnetPropertyObjectReal _derivativeConstant = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Derivative_Constant);
  private readonly BACnetPropertyObjectReal _bias = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Bias);
  private readonly BACnetPropertyObjectReal _maximumOutput = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Maximum_Output);
  private readonly BACnetPropertyObjectReal _minimumOutput = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Minimum_Output);
  private readonly BACnetPropertyObjectReal _covIncrement = new BACnetPropertyObjectReal(StringTables.PropertyLabel.COV_Increment);
  private readonly BACnetPropertyObjectReal _errorLimit = new BACnetPropertyObjectReal(StringTables.PropertyLabel.Error_Limit);
  /// <summary>
  /// The three reference wrappers hold a readable caption built by
  /// GetReferenceCaptionFromEpicString, not the raw reference value.
  /// </summary>
  private readonly BACnetPropertyObjectString _manipulatedVariableReference = new BACnetPropertyObjectString(StringTables.PropertyLabel.Manipulated_Variable_Reference);
  private readonly BACnetPropertyObjectString _controlledVariableReference = new BACnetPropertyObjectString(StringTables.PropertyLabel.Controlled_Variable_Reference);
  private readonly BACnetPropertyObjectString _setpointReference = new BACnetPropertyObjectString(StringTables.PropertyLabel.Setpoint_Reference);
  /// <summary>
  /// Action is stored as an unsigned value chosen from the GetAllActions drop-down, unlike the unit
  /// properties, which are signed.
  /// </summary>
  private readonly BACnetPropertyObjectUInt _action = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Action);

  public BACnetPropertyObjectBitArray AckedTransitions
  {
   get { return _ackedTransitions; }
  }

  /// <summary>
  /// The getter returns the cached wrapper, while the setter sends the value to the device instead
  /// of storing it.
  /// </summary>
  public BACnetPropertyObjectBitArray EventEnable
  {
   get { return _eventEnable; }
   // Writes with the project's write priority and ApduWaitTurns. A false result from WriteProperty
   // is reported to the user under the name EventEnable. The change notification is raised in both
   // cases, so bindings re-read the getter, which still returns the same unchanged wrapper object.
   set
   {
    if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.EventEnable, value, CurrentProject.ApduWaitTurns))
           {
            ReportWritePropertyValueUserError("EventEnable");
           }
    NotifyPropertyChanged("EventEnable");
   }
  }

  public BACnetPropertyObjectListString EventMessageText
  {
   get { return _eventMessageText; }
  }

  /// <summary>
  /// Returns the off-normal time stamp text, or an empty string unless the time stamp list is
  /// non-null and holds exactly three entries. A list of two or four entries also yields empty.
  /// </summary>
  public string EventMessageTextToOffNormalTimeStamp
  {
   get
   {
    var res = string.Empty;
    if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
    {
     res = EventTimeStamps.OffNormal;
    }
    return res;
   }
  }

  /// <summary>
  /// Same guard as the off-normal variant: exactly three time stamps are needed, or the result is
  /// empty.
  /// </summary>
  public string EventMessageTextToFaultTimeStamp
  {
   get
   {
    var res = string.Empty;
    if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
    {
     res = EventTimeStamps.Fault;
    }
    return res;
   }
  }

  /// <summary>
  /// Same guard as the other two time stamp getters, returning the normal-transition stamp text.
  /// </summary>
  public string EventMessageTextToNormalTimeStamp
  {
   get
   {
    var res = string.Empty;
    if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3)
    {
     res = EventTimeStamps.Normal;
    }
    return res;
   }
  }


  /// <summary>
  /// Returns the first message text, the to-offnormal one. Yields empty for a null or empty list
  /// rather than throwing on index 0.
  /// </summary>
  public string EventMessageTextToOffNormal
  {
   get
   {
    if (EventMessageText.Value == null || !EventMessageText.Value.Any())
    {
     return string.Empty;
    }
    return EventMessageText.Value.ToArray()[0];
   }
  }
  /// <summary>
  /// Needs at least two entries to return index 1. For texts ["a", "b"] this returns "b", while
  /// EventMessageTextToNormal returns empty.
  /// </summary>
  public string EventMessageTextToFault
  {
   get
   {
    if (EventMessageText.Value == null || EventMessageText.Value.Count < 2)
    {
     return string.Empty;
    }
    return EventMessageText.Value.ToArray()[1];
   }
  }

  /// <summary>
  /// Needs at least three entries to return index 2; anything shorter yields an empty string.
  /// </summary>
  public string EventMessageTextToNormal
  {
   get
   {
    if (EventMessageText.Value == null || EventMessageText.Value.Count < 3)
    {
     return string.Empty;
    }
    return EventMessageText.Value.ToArray()[2];
   }
  }

  public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps
  {
   get { return _eventTimeStamps; }
  }

  public BACnetPropertyObjectInt EventState
  {
   get { return _eventState; }
  }

  public BACnetPropertyObjectUInt NotificationClass
  {
   get { return _notificationClass; }
  }

  public BACnetPropertyObjectInt NotifyType
  {
   get { return _notifyType; }
  }

  public BACnetPropertyObjectReal PresentValue
  {
   get { return _presentValue; }
  }

  public BACnetPropertyObjectUInt TimeDelay
  {
   get { return _timeDelay; }
  }

  public BACnetPropertyObjectInt OutputUnits
  {
   get { return _outputUnit; }
  }



  public BACnetPropertyObjectInt ControlledVariableUnits
  {
   get { return _controlledVariableUnits; }
  }

  public BACnetPropertyObjectInt ProportionalConstantUnits
  {
   get { return _proportionalConstantUnits; }
  }

  public BACnetPropertyObjectInt IntegralConstantUnits
  {
   get { return _integralConstantUnits; }
  }

  public BACnetPropertyObjectInt DerivativeConstantUnits
  {
   get { return _derivativeConstantUnits; }
  }

  public BACnetPropertyObjectBool OutOfService
  {
   get { return _outOfService; }
  }

  public BACnetPropertyObjectUInt UpdateInterval
  {
   get { return _updateInterval; }
  }

  public BACnetPropertyObjectUInt PriorityForWriting
  {
   get { return _priorityForWriting; }
  }

  public BACnetPropertyObjectReal Deadband
  {
   get { return _deadband; }
  }

  public BACnetPropertyObjectReal ControlledVariableValue
  {
   get { return _controlledVariableValue; }
  }

  public BACnetPropertyObjectReal Setpoint
  {
   get { return _setpoint; }
  }

  public BACnetPropertyObjectReal ProportionalConstant
  {
   get { return _proportionalConstant; }
  }

  public BACnetPropertyObjectReal IntegralConstant
  {
   get { return _integralConstant; }
  }

  public BACnetPropertyObjectReal DerivativeConstant
  {
   get { return _derivativeConstant; }
  }

  public BACnetPropertyObjectReal Bias
  {
   get { return _bias; }
  }
  
  public BACnetPropertyObjectReal MaximumOutput
  {
   get { return _maximumOutput; }
  }
  
  public BACnetPropertyObjectReal MinimumOutput
  {
   get { return _minimumOutput; }
  }
  
  public BACnetPropertyObjectReal CovIncrement
  {
   get { return _covIncrement; }
  }

  public BACnetPropertyObjectReal ErrorLimit
  {
   get { return _errorLimit; }
  }

  public BACnetPropertyObjectString ManipulatedVariableReference
  {
   get { return _manipulatedVariableReference; }
  }

  public BACnetPropertyObjectString ControlledVariableReference
  {
   get { return _controlledVariableReference; }
  }

  public BACnetPropertyObjectString SetpointReference
  {
   get { return _setpointReference; }
  }

  public BACnetPropertyObjectUInt Action
  {
   get { return _action; }
  }

  #endregion

  /// <summary>
  /// Runs the base registration first, then marks every id from PropertyIds as present. Observers
  /// get one notification after the whole set is added, not one per id.
  /// </summary>
  public override void InitExistingPropertiesDictionary()
  {
   base.InitExistingPropertiesDictionary();
   foreach (var pid in PropertyIds)
   {
    // Every id is added with the value true. Each get of PropertyIds yields a fresh list, so the
    // loop always sees the full set.
    ExistingProperties.Add(pid, true);

   }
   NotifyPropertyChanged("ExistingProperties");
  }

  /// <summary>
  /// Lets the base process the property first. The switch then routes by property id to the
  /// matching wrapper. Ids outside the loop set fall through with only the base handling. Most
  /// cases follow one pattern: SetProperties attaches the raw property, label, owner and list type.
  /// The decoder matching the wrapper type (DataToFloat, DataToUint, DataToInt, DataToBoolean,
  /// DataToBitArray) sets Value. A change notification under the public property name then tells
  /// bindings to refresh.
  /// </summary>
  public override void HandlePropCall(BACnetProperty prop)
  {
   base.HandlePropCall(prop);
   switch (prop.PropertyId.EnumValue)
   {
    case eBACnetPropertyId.AckedTransitions:
     // Acked transitions are delegated to a shared handler that receives the wrapper and the
     // owning object.
     HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
     break;
    case eBACnetPropertyId.EventEnable:
     // Decodes the enable flags as a bit array. Notifications are also raised for the three
     // per-transition names, so views showing individual flags re-read after the array changes.
     EventEnable.SetProperties(prop, StringTables.PropertyLabel.Event_Enable, Obj, eListType.None);
     EventEnable.Value = prop.DataToBitArray;
     NotifyPropertyChanged("EventEnable");
     NotifyPropertyChanged("EventEnableToOffNormal");
     NotifyPropertyChanged("EventEnableToNormal");
     NotifyPropertyChanged("EventEnableToFault");
     break;
    case eBACnetPropertyId.EventState:
     // Event state uses a shared handler taking the Int wrapper, in line with the other
     // event-related properties.
     HandleEventStateIntProperty(prop, EventState, Obj);
     break;
    case eBACnetPropertyId.NotificationClass:
     NotificationClass.SetProperties(prop, StringTables.PropertyLabel.Notification_Class, Obj, eListType.None);
     NotificationClass.Value = prop.DataToUint;
     NotifyPropertyChanged("NotificationClass");
     break;
    case eBACnetPropertyId.NotifyType:
     // Defines the two read-only drop-down columns: the Key column headed with the ID resource and
     // the Value column headed with the description resource. Here they are set before
     // SetProperties supplies the notify-type list.
     NotifyType.ItemsSourceColumns = new List<DataGridColumInfo>
       {
        new DataGridColumInfo
        {
         PropertyName = "Key",
         Header = StringTables.Resources.ID,
         IsReadOnly = true,
        },
        new DataGridColumInfo
        {
         PropertyName = "Value",
         Header = StringTables.Resources.Description1,
         IsReadOnly = true,
        }
       };
     // Supplies GetAllNotifyTypes as the drop-down source, so the integer value is shown against
     // its named choice.
     NotifyType.SetProperties(prop, StringTables.PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
     NotifyType.Value = prop.DataToInt;
     NotifyPropertyChanged("NotifyType");
     break;
    case eBACnetPropertyId.PresentValue:
     PresentValue.SetProperties(prop, StringTables.PropertyLabel.Present_Value, Obj, eListType.None);
     PresentValue.Value = prop.DataToFloat;
     NotifyPropertyChanged("PresentValue");
     break;
    case eBACnetPropertyId.OutputUnits:
     // The unit properties all use GetAllUnits as a drop-down source with the same Key/Value
     // columns. Here the columns are built after SetProperties, and the value is decoded as a
     // signed integer.
     OutputUnits.SetProperties(prop, StringTables.PropertyLabel.Output_Units, Obj, eListType.DropDownBox, GetAllUnits());
     OutputUnits.ItemsSourceColumns = new List<DataGridColumInfo>();
     OutputUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true });
     OutputUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true });
     OutputUnits.Value = prop.DataToInt;
     NotifyPropertyChanged("OutputUnits");
     break;
    case eBACnetPropertyId.ControlledVariableUnits:
     // Same drop-down set-up as OutputUnits, for the units of the controlled variable.
     ControlledVariableUnits.SetProperties(prop, StringTables.PropertyLabel.Controlled_Variable_Units, Obj, eListType.DropDownBox, GetAllUnits());
     ControlledVariableUnits.ItemsSourceColumns = new List<DataGridColumInfo>();
     ControlledVariableUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true });
     ControlledVariableUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true });
     ControlledVariableUnits.Value = prop.DataToInt;
     NotifyPropertyChanged("ControlledVariableUnits");
     break;
    case eBACnetPropertyId.ProportionalConstantUnits:
     // Same unit drop-down pattern, for the proportional constant.
     ProportionalConstantUnits.SetProperties(prop, StringTables.PropertyLabel.Proportional_Constant_Units, Obj, eListType.DropDownBox, GetAllUnits());
     ProportionalConstantUnits.ItemsSourceColumns = new List<DataGridColumInfo>();
     ProportionalConstantUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true });
     ProportionalConstantUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true });
     ProportionalConstantUnits.Value = prop.DataToInt;
     NotifyPropertyChanged("ProportionalConstantUnits");
     break;
    case eBACnetPropertyId.IntegralConstantUnits:
     // Same unit drop-down pattern, for the integral constant.
     IntegralConstantUnits.SetProperties(prop, StringTables.PropertyLabel.Integral_Constant_Units, Obj, eListType.DropDownBox, GetAllUnits());
     IntegralConstantUnits.ItemsSourceColumns = new List<DataGridColumInfo>();
     IntegralConstantUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true });
     IntegralConstantUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true });
     IntegralConstantUnits.Value = prop.DataToInt;
     NotifyPropertyChanged("IntegralConstantUnits");
     break;
    case eBACnetPropertyId.DerivativeConstantUnits:
     // Same unit drop-down pattern, for the derivative constant.
     DerivativeConstantUnits.SetProperties(prop, StringTables.PropertyLabel.Derivative_Constant_Units, Obj, eListType.DropDownBox, GetAllUnits());
     DerivativeConstantUnits.ItemsSourceColumns = new List<DataGridColumInfo>();
     DerivativeConstantUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Key", Header = StringTables.Resources.ID, IsReadOnly = true });
     DerivativeConstantUnits.ItemsSourceColumns.Add(new DataGridColumInfo { PropertyName = "Value", Header = StringTables.Resources.Description1, IsReadOnly = true });
     DerivativeConstantUnits.Value = prop.DataToInt;
     NotifyPropertyChanged("DerivativeConstantUnits");
     break;
    case eBACnetPropertyId.OutOfService:
     OutOfService.SetProperties(prop, StringTables.PropertyLabel.Out_Of_Service, Obj, eListType.None);
     // Out-of-service is decoded as a boolean and shown without a list.
     OutOfService.Value = prop.DataToBoolean;
     NotifyPropertyChanged("OutOfService");
     break;

    case eBACnetPropertyId.PriorityForWriting:
     PriorityForWriting.SetProperties(prop, StringTables.PropertyLabel.Priority_For_Writing, Obj, eListType.None);
     // Decoded as unsigned. This value is read from the device and is separate from
     // CurrentProject.WritePropertyPriority, which the EventEnable setter uses.
     PriorityForWriting.Value = prop.DataToUint;
     NotifyPropertyChanged("PriorityForWriting");
     break;
    case eBACnetPropertyId.Deadband:
     Deadband.SetProperties(prop, StringTables.PropertyLabel.Deadband, Obj, eListType.None);
     // The real-valued loop parameters from here to ErrorLimit all decode with DataToFloat and use
     // no list.
     Deadband.Value = prop.DataToFloat;
     NotifyPropertyChanged("Deadband");
     break;
    case eBACnetPropertyId.ControlledVariableValue:
     ControlledVariableValue.SetProperties(prop, StringTables.PropertyLabel.Controlled_Variable_Value, Obj, eListType.None);
     // The current value of the controlled variable is decoded the same way as the setpoint it is
     // compared with.
     ControlledVariableValue.Value = prop.DataToFloat;
     NotifyPropertyChanged("ControlledVariableValue");
     break;
    case eBACnetPropertyId.Setpoint:
     Setpoint.SetProperties(prop, StringTables.PropertyLabel.Setpoint, Obj, eListType.None);
     Setpoint.Value = prop.DataToFloat;
     NotifyPropertyChanged("Setpoint");
     break;
    case eBACnetPropertyId.ProportionalConstant:
     ProportionalConstant.SetProperties(prop, StringTables.PropertyLabel.Proportional_Constant, Obj, eListType.None);
     // The three gain constants are stored as raw floats. Their units arrive as separate
     // properties and are not applied here.
     ProportionalConstant.Value = prop.DataToFloat;
     NotifyPropertyChanged("ProportionalConstant");
     break;
    case eBACnetPropertyId.IntegralConstant:
     IntegralConstant.SetProperties(prop, StringTables.PropertyLabel.Integral_Constant, Obj, eListType.None);
     IntegralConstant.Value = prop.DataToFloat;
     NotifyPropertyChanged("IntegralConstant");
     break;
    case eBACnetPropertyId.DerivativeConstant:
     DerivativeConstant.SetProperties(prop, StringTables.PropertyLabel.Derivative_Constant, Obj, eListType.None);
     DerivativeConstant.Value = prop.DataToFloat;
     NotifyPropertyChanged("DerivativeConstant");
     break;
    case eBACnetPropertyId.Bias:
     Bias.SetProperties(prop, StringTables.PropertyLabel.Bias, Obj, eListType.None);
     Bias.Value = prop.DataToFloat;
     NotifyPropertyChanged("Bias");
     break;
    case eBACnetPropertyId.MaximumOutput:
     MaximumOutput.SetProperties(prop, StringTables.PropertyLabel.Maximum_Output, Obj, eListType.None);
     // Output limits are decoded independently, and their order is not checked here.
     MaximumOutput.Value = prop.DataToFloat;
     NotifyPropertyChanged("MaximumOutput");
     break;
    case eBACnetPropertyId.MinimumOutput:
     MinimumOutput.SetProperties(prop, StringTables.PropertyLabel.Minimum_Output, Obj, eListType.None);
     MinimumOutput.Value = prop.DataToFloat;
     NotifyPropertyChanged("MinimumOutput");
     break;
    case eBACnetPropertyId.CovIncrement:
     CovIncrement.SetProperties(prop, StringTables.PropertyLabel.COV_Increment, Obj, eListType.None);
     CovIncrement.Value = prop.DataToFloat;
     NotifyPropertyChanged("CovIncrement");
     break;
    case eBACnetPropertyId.ErrorLimit:
     ErrorLimit.SetProperties(prop, StringTables.PropertyLabel.Error_Limit, Obj, eListType.None);
     ErrorLimit.Value = prop.DataToFloat;
     NotifyPropertyChanged("ErrorLimit");
     break;
    case eBACnetPropertyId.Action:
     // Builds the same Key/Value column layout as NotifyType before attaching the GetAllActions
     // list.
     Action.ItemsSourceColumns = new List<DataGridColumInfo>
       {
        new DataGridColumInfo
        {
         PropertyName = "Key",
         Header = StringTables.Resources.ID,
         IsReadOnly = true,
        },
        new DataGridColumInfo
        {
         PropertyName = "Value",
         Header = StringTables.Resources.Description1,
         IsReadOnly = true,
        }
       };
     Action.SetProperties(prop, StringTables.PropertyLabel.Action, Obj, eListType.DropDownBox, GetAllActions());
     // Action is decoded with DataToUint to match its UInt wrapper, unlike the unit and
     // notify-type drop-downs, which decode as Int.
     Action.Value = prop.DataToUint;
     NotifyPropertyChanged("Action");
     break;
    case eBACnetPropertyId.TimeDelay:
     // Passes null explicitly as the list source, which goes with the eListType.None set-up used
     // for plain values.
     TimeDelay.SetProperties(prop, StringTables.PropertyLabel.Time_Delay, Obj, eListType.None, null);
     TimeDelay.Value = prop.DataToUint;
     NotifyPropertyChanged("TimeDelay");
     break;
    case eBACnetPropertyId.EventTimeStamps:
     // Time stamps go to a shared handler. The three time stamp getters depend on what it stores.
     HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
     break;
    case eBACnetPropertyId.EventMessageText:
     // Message texts go to a shared handler. The three text getters index what it stores.
     HandleEventMessageTextProperty(prop, EventMessageText, Obj);
     break;
    case eBACnetPropertyId.UpdateInterval:
     UpdateInterval.SetProperties(prop, StringTables.PropertyLabel.Update_Interval, Obj, eListType.None, null);
     UpdateInterval.Value = prop.DataToUint;
     NotifyPropertyChanged("UpdateInterval");
     break;
    case eBACnetPropertyId.ManipulatedVariableReference:
     // The reference cases call SetProperties without a list type. CreateEpicString is called with
     // this object's id and the property before prop.EpicsString is read. The caption is parsed
     // from that string, so the call must stay ahead of the parse.
     ManipulatedVariableReference.SetProperties(prop, StringTables.PropertyLabel.Manipulated_Variable_Reference, Obj);
     Obj.CreateEpicString(Obj.ObjectId, prop);
     ManipulatedVariableReference.Value = GetReferenceCaptionFromEpicString(prop.EpicsString);
     NotifyPropertyChanged("ManipulatedVariableReference");
     break;
    case eBACnetPropertyId.ControlledVariableReference:
     // Same sequence as the manipulated variable reference, for the controlled variable reference.
     ControlledVariableReference.SetProperties(prop, StringTables.PropertyLabel.Controlled_Variable_Reference, Obj);
     Obj.CreateEpicString(Obj.ObjectId, prop);
     ControlledVariableReference.Value = GetReferenceCaptionFromEpicString(prop.EpicsString);
     NotifyPropertyChanged("ControlledVariableReference");
     break;
    case eBACnetPropertyId.SetpointReference:
     // Same sequence again, for the setpoint reference.
     SetpointReference.SetProperties(prop, StringTables.PropertyLabel.Setpoint_Reference, Obj);
     Obj.CreateEpicString(Obj.ObjectId, prop);
     SetpointReference.Value = GetReferenceCaptionFromEpicString(prop.EpicsString);
     NotifyPropertyChanged("SetpointReference");
     break;
   }
  }

		/// <summary>
		/// Turns a reference string into a caption made of resource-string labels followed by
		/// object type, id and property. It returns null when the input is null or empty, or when
		/// splitting on commas gives fewer than three parts, meaning fewer than two commas.
		/// </summary>
		private string GetReferenceCaptionFromEpicString(string epic)
		{
			string res = null;
			if (!string.IsNullOrEmpty(epic))
			{
				// loop_reference ( ANALOG_VALUE, 66001, PRESENT_VALUE )
				epic = epic.Replace('(', ' ');
				// After '(' is blanked, the string is cut on commas. For "x ( T, 7, P )" the parts
				// are "x   T", " 7" and " P )". Any text before the parenthesis stays in the first
				// part.
				var strValues = epic.Split(',');
				if (strValues.Length > 2)
				{
					// The first two parts are trimmed before being joined into the caption. The
					// third is appended exactly as split, so its surrounding spaces and any
					// closing parenthesis stay in the result.
					res = StringTables.Resources.BACnetObjectLoop_GetReferenceCaptionFromEpicString_Object_type__ + strValues[0].Trim() + StringTables.Resources.BACnetObjectLoop_GetReferenceCaptionFromEpicString____ + StringTables.Resources.BACnetObjectLoop_GetReferenceCaptionFromEpicString_Id__ + strValues[1].Trim() + StringTables.Resources.BACnetObjectLoop_GetReferenceCaptionFromEpicString____ + StringTables.Resources.BACnetObjectLoop_GetReferenceCaptionFromEpicString_Property__ + strValues[2];
				}
			}

			// A null result reaches the wrapper's Value unchanged when the string can't be parsed.
			return res;
		}
 }
}
