/*
 * Exposes the properties of a BACnet Schedule object as typed C# properties and builds EPICS text
 * for its weekly and exception schedules. Each getter calls ReadProperty for one property id,
 * takes the cached entry from the base indexer as a BACnetProperty, and converts it with a DataTo
 * accessor; when the read fails or the entry is not a BACnetProperty, it falls back to a default
 * such as an empty string, 0, false or a fresh instance. Each setter hands its value to
 * WriteProperty with an undefined priority and BACnetObjectFactory.WaitTurns. Present_Value and
 * Schedule_Default are decoded by the data type of the first property the schedule references. The
 * static builders nest parenthesised lists, and the per-entry work goes to the time-value,
 * tagged-value and date helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Globalization;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SolreZo.BACnet.BACnetObjectLibrary
{
  public partial class BACnetSchedule : BACnetObject
  {
    /// ------------------------------------------------------------------
    /// <summary>
    /// Constructor to create a BACnet Schedule object from a base object.
    /// </summary>
    /// ------------------------------------------------------------------
    internal BACnetSchedule(BACnetObjectBase obj) : base(obj)
    {
   
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Constructor to create a BACnet Schedule object into the local cache.
    /// </summary>
    /// <param name="id">Object identifier(type and instance number).</param>
    /// <param name="name">Name of the object.</param>
    /// ------------------------------------------------------------------
    internal BACnetSchedule(BACnetObjectId id, string name)
      : base(id, name)
    {
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Constructor to create a BACnet Schedule object into the local cache.
    /// </summary>
    /// <param name="inst">Instance of the object.</param>
    /// <param name="name">Name of the object.</param>
    /// ------------------------------------------------------------------
    internal BACnetSchedule(uint inst, string name)
      : base(inst, name)
    {
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Method to set a type of the object as BACnetSchedule.
    /// </summary>
    /// ------------------------------------------------------------------
    protected override void SetObjectType()
    {
      // The enum value is cast to BACnetObjectType, the type the base class stores.
      ObjectType = (BACnetObjectType)eBACnetObjectType.Schedule;
    }
    #region Properties
    /// ------------------------------------------------------------------
    /// <summary>Description of the object(PID: 28).</summary>
    /// ------------------------------------------------------------------
    public string Description
    {
      get
      {
        // The empty string is returned when the property cannot be read, so callers cannot tell it
        // apart from a description that really is empty.
        string value = string.Empty;
        BACnetProperty pty1 = GetPropertyObject(eBACnetPropertyId.Description);
        if (pty1 != null) value = pty1.DataToString;

        return value;
      }
      set
      {
        // Description is not a commandable property here, so the write uses
        // eBACnetPriorityLevel.Undefined instead of a priority slot; every setter in this class
        // does the same.
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.Description,
          value, BACnetObjectFactory.WaitTurns
        );
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Reference to property which is a user-supplied name for 
    /// the activity being performed by the device controlled by the Device
    /// object (PID: 168).</summary>
    /// ------------------------------------------------------------------
    public string ProfileName
    {
      get
      {
        // The empty string is the fallback when ReadProperty fails or the cached entry is not a
        // BACnetProperty.
        string value = string.Empty;
        BACnetProperty pty1 = GetPropertyObject(eBACnetPropertyId.ProfileName);
        if (pty1 != null) value = pty1.DataToString;

        return value;
      }
      set
      {
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.ProfileName,
          value, BACnetObjectFactory.WaitTurns);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Indicates the priority that is used when writing to the 
    /// schedule's target object property or the exception schedule's target
    /// object property (PID: 88).</summary>
    /// ------------------------------------------------------------------
    public uint PriorityForWriting
    {
      get
      {
        // 0 is the fallback when the property cannot be read, so a failed read looks the same as a
        // stored value of 0.
        uint value = 0;
        BACnetProperty pty1 = GetPropertyObject(eBACnetPropertyId.PriorityForWriting);
        if (pty1 != null) value = pty1.DataToUint;

        return value;
      }
      set
      {
        // The value is passed unchecked, so any range limit on the priority is left to
        // WriteProperty or the device.
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.PriorityForWriting,
          value, BACnetObjectFactory.WaitTurns);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Shows if the Schedule object is in alarm (PID: 111).</summary>
    /// ------------------------------------------------------------------
    public bool InAlarm
    {
      get
      {
        // Each flag getter goes through GetStatusFlag, so reading one flag reads the whole
        // Status_Flags property from the object.
        return GetStatusFlag(eBACnetStatusFlagIndex.InAlarm);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Shows if Schedule object is in a subsidiary device 
    /// fault (PID: 111).</summary>
    /// ------------------------------------------------------------------
    public bool Fault
    {
      get
      {
        return GetStatusFlag(eBACnetStatusFlagIndex.Fault);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Shows if the Schedule object's operation has been
    /// overridden (PID: 111).</summary>
    /// ------------------------------------------------------------------
    public bool Overridden
    {
      get
      {
        return GetStatusFlag(eBACnetStatusFlagIndex.Overridden);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Indicates the Schedule object is not in service (PID: 111).</summary>
    /// ------------------------------------------------------------------
    public bool OutOfService
    {
      get
      {
        // The getter reads the flag from Status_Flags (PID 111), while the setter below writes the
        // separate Out_Of_Service property, so a value read back reflects what the object reports
        // in its status flags.
        return GetStatusFlag(eBACnetStatusFlagIndex.OutOfService);
      }
      set
      {
        // Setting this to true is what lets the PresentValue setter go through.
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.OutOfService,
         value, BACnetObjectFactory.WaitTurns); 
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Array of status flags(PID: 111).</summary>
    /// ------------------------------------------------------------------
    public bool[] StatusFlags
    {
      get
      {
        // The array always has four elements and stays all false when the read fails or the entry
        // is not a BACnetProperty.
        bool[] statusFlags = new bool[4];
        if (ReadProperty((int)eBACnetPropertyId.StatusFlags))
        {
          BACnetProperty bacProp =
             base[(BACnetPropertyId)eBACnetPropertyId.StatusFlags] as BACnetProperty;
          if (bacProp != null)
          {
            // The BitArray must hold at least four bits, because BitArray's indexer throws for an
            // index past its length.
            BitArray value = bacProp.DataToBitArray;
            for (int i = 0; i < statusFlags.Length; i++)
            {
              // Bit i lands at index i, in the order of eBACnetStatusFlagIndex; for example bit 2
              // becomes statusFlags[2], which is read as Overridden.
              statusFlags[i] = value[i];
            }
          }
        }
        return statusFlags;
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Provides a mechanism for indicating abnormal internal conditions
    /// relating to the object.(PID: 103).
    /// </summary>
    /// ------------------------------------------------------------------
    public eBacnetReliability Reliability
    {
      get
      {
        // NoFaultDetected is returned when the property cannot be read, so an unreadable
        // reliability reads as no fault.
        eBacnetReliability value = eBacnetReliability.NoFaultDetected;

        BACnetProperty pty1 = GetPropertyObject(eBACnetPropertyId.Reliability);
        // The raw unsigned value is cast straight to the enum without a range check, so a code the
        // enum does not name, such as 11 or a value of 64 or more, comes back as an unnamed enum
        // value.
        if (pty1 != null) value = (eBacnetReliability)pty1.DataToUint;

        return value;
      }
      set
      {
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.Reliability,
          value, BACnetObjectFactory.WaitTurns);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Date range during which the schedule is active. If not present, 
    /// the schedule shall be active indefinitely (PID: 32).
    /// </summary>
    /// ------------------------------------------------------------------
    public BACnetDateRange EffectivePeriod
    {
      get
      {
        // A default-constructed range is returned when the property is absent or unreadable; the
        // summary above reads an absent period as active indefinitely.
        BACnetDateRange value = new BACnetDateRange();

        BACnetProperty pty1 =GetPropertyObject(eBACnetPropertyId.EffectivePeriod);
        if (pty1 != null) value = pty1.DataToBACnetDateRange;

        return value;
      }
      set
      {
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.EffectivePeriod,
          value, BACnetObjectFactory.WaitTurns);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Contains the references to the External BACnet Objects(PID: 54).
    /// </summary>
    /// ------------------------------------------------------------------
    public List<BACnetDevObjPropReference> ObjRefList
    {
      get
      {
        // An empty list is the fallback, so with no readable reference list
        // GetPresentValueDataType yields Null.
        List<BACnetDevObjPropReference> objRefList = new List<BACnetDevObjPropReference>();

        BACnetProperty bacProp = GetPropertyObject(eBACnetPropertyId.ObjPropReferencesList);

        if (bacProp != null) objRefList = bacProp.DataToDevObjectPropertyReferenceList;

        return objRefList;
      }
      set
      {
        WriteProperty(eBACnetPriorityLevel.Undefined,
        (BACnetPropertyId)eBACnetPropertyId.ObjPropReferencesList,
        value, BACnetObjectFactory.WaitTurns);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Indicate the current value of the schedule (PID: 85).</summary>
    /// ------------------------------------------------------------------
    public object PresentValue
    {
      get
      {
        // The result's runtime type depends on the referenced property's data type; see GetValue.
        return GetValue(eBACnetPropertyId.PresentValue);
      }
      set
      {
        // The write is dropped silently unless OutOfService reads true, and that check reads
        // Status_Flags from the object first.
        if (OutOfService == false) return;

        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.PresentValue,
          value, BACnetObjectFactory.WaitTurns);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Value to take when no value is available from either this Schedule 
    /// object's Weekly_Schedule property or its Exception_Schedule property 
    /// (PID: 174).
    /// </summary>
    /// ------------------------------------------------------------------
    public object ScheduleDefault
    {
      get
      {
        // Schedule_Default is decoded with the same data type as Present_Value, that of the first
        // object property reference.
        return GetValue(eBACnetPropertyId.ScheduleDefault);
      }
      set
      {
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.ScheduleDefault,
          value, BACnetObjectFactory.WaitTurns);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Weekly schedule (PID: 123).</summary>
    /// ------------------------------------------------------------------
    public BACnetWeeklySchedule WeeklySchedule
    {
      get
      {
        BACnetWeeklySchedule weeklySchedule = new BACnetWeeklySchedule();

        // This calls ReadProperty and the indexer directly, which has the same effect as
        // GetPropertyObject; an empty BACnetWeeklySchedule is returned when the read fails.
        if (ReadProperty((int)eBACnetPropertyId.WeeklySchedule))
        {
          BACnetProperty bacProp = base[(BACnetPropertyId)eBACnetPropertyId.WeeklySchedule] as BACnetProperty;

          if (bacProp != null) weeklySchedule = bacProp.DataToWeeklySchedule;
        }

        return weeklySchedule;
      }
      set
      {
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.WeeklySchedule,
          value, BACnetObjectFactory.WaitTurns);
      }
    }
    /// ------------------------------------------------------------------
    /// <summary>Exception schedule (PID: 38).</summary>
    /// ------------------------------------------------------------------
    public BACnetExceptionSchedule ExceptionSchedule
    {
      get
      {
        BACnetExceptionSchedule exceptionSchedule = new BACnetExceptionSchedule();

        // An empty BACnetExceptionSchedule is the fallback when the property cannot be read.
        if (ReadProperty((int)eBACnetPropertyId.ExceptionSchedule))
        {
          BACnetProperty bacProp = base[(BACnetPropertyId)eBACnetPropertyId.ExceptionSchedule] as BACnetProperty;

          if (bacProp != null) exceptionSchedule = bacProp.DataToExceptionSchedule;
        }

        return exceptionSchedule;
      }
      set
      {
        WriteProperty(eBACnetPriorityLevel.Undefined, (BACnetPropertyId)eBACnetPropertyId.ExceptionSchedule,
          value, BACnetObjectFactory.WaitTurns);
      }
    }
    #endregion

    #region Privates
    /// ------------------------------------------------------------------
    /// <summary>Checks if the flag is set or unset in the status flag of
    /// the BACnet Schedule object.</summary>
    /// <param name="index">Index of the value to check.</param>
    /// ------------------------------------------------------------------
    private bool GetStatusFlag(eBACnetStatusFlagIndex index)
    {
      bool value = false;
      // StatusFlags always returns four elements, so every eBACnetStatusFlagIndex value is in
      // range; the property is evaluated twice here, and each time it reads Status_Flags again.
      if (StatusFlags.Length == 4) value = StatusFlags[(int)index];

      return value;
    }
    /// ------------------------------------------------------------------
    /// <summary>Helper method to the get Present_value data type.</summary>
    /// ------------------------------------------------------------------
    private eBACnetDataType GetPresentValueDataType()
    {
      // Reading ObjRefList goes out to the object to read the reference list each time.
      List<BACnetDevObjPropReference> objRefList = ObjRefList;

      // With no references there is no target type to decode by, and GetValue then returns null.
      if (objRefList == null || !objRefList.Any())
        return eBACnetDataType.Null;

      // Only the first reference decides the type: its object type and property id are looked up
      // in the factory's property descriptions. FirstOrDefault cannot return null here because
      // Any() was checked.
      BACnetPropertyDescription propertyDescription = BACnetObjectFactory.GetPropertyDescription(
        (BACnetObjectType)objRefList.FirstOrDefault().ObjectId.type,
        (BACnetPropertyId)objRefList.FirstOrDefault().PropertyId);

      return (eBACnetDataType)propertyDescription.dataType;
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Helper method to get value for PRESENT_VALUE (PID: 85) and
    /// SCHEDULE_DEFAULT(PID:174) properties based on the data type for PRESENT_VALUE.
    /// </summary>
    /// <param name="propertyId">The BACnet property ID.</param>
    /// ------------------------------------------------------------------
    private object GetValue(eBACnetPropertyId propertyId)
    {
      //'PRESENT VALUE' only supports these two properties.
      if (propertyId != eBACnetPropertyId.PresentValue && 
          propertyId != eBACnetPropertyId.ScheduleDefault)
          return null;

      // The type comes from the first referenced target property and not from the property being
      // read, so both supported ids decode the same way.
      eBACnetDataType writingDataType = GetPresentValueDataType();
      if (writingDataType == eBACnetDataType.Null) return null;

      // A bare object is returned when the read fails or the entry is not a BACnetProperty, while
      // null means an unsupported id or no reference; callers can tell these cases apart.
      object value = new object();
      if (ReadProperty((int)propertyId))
      {
        BACnetProperty bacProp = base[(BACnetPropertyId)propertyId] as BACnetProperty;
        if (bacProp != null)
        {
          // For example, if the first reference points to a property described as Real, the value
          // comes back as a boxed float from DataToFloat.
          switch (writingDataType)
          {
            case eBACnetDataType.Boolean:
              value = bacProp.DataToBoolean;
              break;
            case eBACnetDataType.Unsigned:
              value = bacProp.DataToUint;
              break;
            // Data type 3 (EPICS tag [3]) is a signed integer.
            case eBACnetDataType.Signed:
              value = bacProp.DataToInt;
              break;
            case eBACnetDataType.Real:
              value = bacProp.DataToFloat;
              break;
            case eBACnetDataType.Double:
              value = bacProp.DataToDouble;
              break;
            case eBACnetDataType.CharString:
            // Bit strings are returned in their string form, not as a BitArray.
            case eBACnetDataType.BitString:
              value = bacProp.DataToString;
              break;
            case eBACnetDataType.Enumerated:
              value = bacProp.DataToEnumerated;
              break;
            case eBACnetDataType.ArrayCharString:
              // For this type only the first element of the decoded priority array is kept, and an
              // empty array yields null.
              List<object> priorityArray = bacProp.DataToPriorityArray;
              value = (priorityArray.Any()) ? priorityArray.FirstOrDefault() : null;
              break;
            case eBACnetDataType.DateRange:
              value = bacProp.DataToBACnetDateRange;
              break;
            case eBACnetDataType.ArrayTimeStamp:
              // As with the priority array, only the first timestamp is returned, or null when
              // there are none.
              BACnetTimeStamp[] timeStampArray = bacProp.DataToTimeStampArray;
              value = (timeStampArray.Any()) ? timeStampArray.FirstOrDefault() : null;
              break;
            case eBACnetDataType.ArrayLogRecord:
              value = bacProp.DataToLogRecords;
              break;
            default:
              // Any data type not listed falls back to the raw bytes of the property.
              value = bacProp.DataToByteArray;
              break;
          }
        }
      
      }
      return value;
    } 
    /// ------------------------------------------------------------------
    /// <summary>Helper method to the BACnetProperty.</summary>
    /// <param name="propertyId">Identifier of the BACnet property.</param>
    /// ------------------------------------------------------------------
    private BACnetProperty GetPropertyObject(eBACnetPropertyId propertyId)
    {
      // Null means either that ReadProperty returned false or that the cached entry is not a
      // BACnetProperty; callers treat both the same way.
      BACnetProperty value = null;
      if (ReadProperty((int)propertyId))
      {
        value = base[(BACnetPropertyId)propertyId] as BACnetProperty;
      }
      return value;
    }
    /// ------------------------------------------------------------------
    /// <summary>Build the EPICS string for a Weekly schedule.</summary>
    /// <param name="weeklySchedule">BACnetWeeklySchedule instance.</param>
    /// ------------------------------------------------------------------
    public static string BuildWeeklyScheduleEpicsString(BACnetWeeklySchedule weeklySchedule)
    {
      // Output is one outer pair of parentheses holding one parenthesised group per daily
      // schedule, separated by commas. For example, two days where the second is null give
      // "((entries),())", so a null day keeps its position as "()".
      StringBuilder epics = new StringBuilder();
 
      epics.Append("(");
      int dailySchedulesCnt = 0;
      foreach (BACnetDailySchedule dailySchedule in weeklySchedule.DailySchedules)
      {
        epics.Append("(");
        if (dailySchedule != null)
        {
          // The time-value helper adds no outer parentheses, so the surrounding Append calls
          // supply them.
          string timeValueListString = BuildBACnetTimeValueListEpicsString(dailySchedule.Entries);
          epics.Append(timeValueListString);
        }
        epics.Append(")");

        dailySchedulesCnt++;
        // A comma goes only between groups, never after the last one; Count() is evaluated again
        // on each pass.
        if(dailySchedulesCnt < weeklySchedule.DailySchedules.Count())
        {
          epics.Append(",");
        }
        
      }
      epics.Append(")");

      return epics.ToString();
    }
    /// ------------------------------------------------------------------
    /// <summary>Helper method to build the 
    /// EPICS string for the BACnetTimeValueObject</summary>
    /// <param name="timeValueEntries">Prepared entry of time-value.</param>
    /// ------------------------------------------------------------------
    private static string BuildBACnetTimeValueListEpicsString(List<BACnetTimeValueObject> timeValueEntries)
    {
      // Each entry becomes "(time,taggedValue)", with commas between entries and no outer
      // parentheses; a null list yields an empty string. For example, one entry holding a Null
      // value gives "(" + the time text + ",[0]NULL)".
      StringBuilder builder = new StringBuilder();
      int count = 0;
      if (timeValueEntries != null)
      {
        foreach (BACnetTimeValueObject timeValue in timeValueEntries)
        {
          string timeValueString = string.Format("({0},{1})", timeValue.Time.TimeToString(), 
            GetDataTypeTaggedValueForTimeValueObject(timeValue));
          builder.Append(timeValueString);

          count++;
          // Comparing the running count with Count keeps the comma off the last entry.
          if (count < timeValueEntries.Count)
          {
            builder.Append(",");
          }
        }
      }
      else
      {
        builder.Append("");
      }
      
      return builder.ToString();
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Helper method to get the tag-value string based on the data type.
    /// </summary>
    /// <param name="timeValueObject">The object of BACnetTimeValueObject type.</param>
    /// ------------------------------------------------------------------
    private static string GetDataTypeTaggedValueForTimeValueObject(BACnetTimeValueObject timeValueObject)
    {
      string timeValueString = "";
      // A fixed en-US culture is used so that Buffer values implementing IFormattable, such as a
      // float, render the same on every machine; for example 21.5 keeps its period and never
      // becomes 21,5.
      CultureInfo culture = new CultureInfo("en-US");
      BACnetDataType dataType = timeValueObject.Value.Tag;
      // Each case puts the BACnet application tag number in brackets before the value, from [0]
      // for Null to [12] for ObjectIdentifier. Octet strings are wrapped as X'..', character
      // strings are quoted, and bit strings, dates and object identifiers are parenthesised; any
      // other tag yields an empty string.
      switch (dataType.EnumValue)
      {
        case eBACnetDataType.Null:
          {
            timeValueString = string.Format(culture, "{0}NULL", "[0]");
          }
          break;
        case eBACnetDataType.Boolean:
          {
            timeValueString = string.Format(culture, "{0}{1}", "[1]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.Unsigned:
          {
            timeValueString = string.Format(culture, "{0}{1}", "[2]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.Signed:
      {
        timeValueString = string.Format(culture, "{0}{1}", "[3]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.Real:
          {
            timeValueString = string.Format(culture, "{0}{1}", "[4]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.Double:
          {
            timeValueString = string.Format(culture, "{0}{1}", "[5]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.OctetString:
          {
            timeValueString = string.Format(culture, "{0}X'{1}'", "[6]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.CharString:
          {
            timeValueString = string.Format(culture, "{0}\"{1}\"", "[7]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.BitString:
          {
            timeValueString = string.Format(culture, "{0}({1})", "[8]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.Enumerated:
          {
            timeValueString = string.Format(culture, "{0}{1}", "[9]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.Date:
          {
            timeValueString = string.Format(culture, "{0}({1})", "[10]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.Time:
          {
            timeValueString = string.Format(culture, "{0}{1}", "[11]", timeValueObject.Value.Buffer);
          }
          break;
        case eBACnetDataType.ObjectIdentifier:
          {
            timeValueString = string.Format(culture, "{0}({1})", "[12]", timeValueObject.Value.Buffer);
          }
          break;
      }
      return timeValueString;
    }
    /// ------------------------------------------------------------------
    /// <summary>Build the EPICS string for a Exception schedule.</summary>
    /// <param name="exceptionSchedule">BACnetExceptionSchedule instance.</param>
    /// ------------------------------------------------------------------
    public static string BuildExceptionScheduleEpicsString(BACnetExceptionSchedule exceptionSchedule)
    {
      // Each special event is emitted by its period kind, and commas separate the events inside
      // one outer pair of parentheses.
      StringBuilder epics = new StringBuilder();
      epics.Append("(");
      int count = 0;
      foreach (BACnetSpecialEvent specialEvent in exceptionSchedule.SpecialEvents)
      {
        // Calendar entries are told apart by the runtime type of Period: a date range gives
        // [0][1], a single date [0][0] and a WeekNDay [0][2]. A calendar reference gives [1].
        if (specialEvent.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarEntry
          && specialEvent.Period is BACnetDateRange)
        {
          string dateRangeEpicsString = BuildSpecialEventDateRangeEpicsString(specialEvent);
          epics.Append(dateRangeEpicsString);
        }
        else if (specialEvent.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarEntry
          && specialEvent.Period is BACnetDate)
        {
          string dateEpicsString = BuildSpecialEventDateEpicsString(specialEvent);
          epics.Append(dateEpicsString);
        }
        else if (specialEvent.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarEntry
          && specialEvent.Period is BACnetWeekNDay)
        {
          string weekNDayEpicsString = BuildSpecialEventWeekNDayEpicsString(specialEvent);
          epics.Append(weekNDayEpicsString);
        }
        else if (specialEvent.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference)
        {
          string calendarReferenceString = BuildSpecialEventCalendarReferenceEpicsString(specialEvent);
          epics.Append(calendarReferenceString);
        }

        count++;
        // Events that match no branch add no text, but they are still counted for comma placement.
        if (count < exceptionSchedule.SpecialEvents.Count)
        {
          epics.Append(",");
        }
      }

      epics.Append(")");

      return epics.ToString();
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Helper method to build the EPICS string for BACnetSpecialEvent 
    /// with period is specified with a BACnetDateRange.
    /// </summary>
    /// <param name="specialEvent">The BACnetSpecialEvent instance.</param>
    /// ------------------------------------------------------------------
    public static string BuildSpecialEventDateRangeEpicsString(BACnetSpecialEvent specialEvent)
    {
      // The result has the form "([0][1] (start,end),(entries),priority)", where each date comes
      // from BuildBACnetDateEpicsString; if Period is not a BACnetDateRange, it is an empty
      // string.
      BACnetDateRange dateRange = specialEvent.Period as BACnetDateRange;
      string epics = "";
      if (dateRange != null)
      {
        string startDateString = BuildBACnetDateEpicsString(dateRange.Start);
        string endDateString = BuildBACnetDateEpicsString(dateRange.End);

        string timeValueListString = BuildBACnetTimeValueListEpicsString(specialEvent.Entries);
        epics = string.Format("({0}{1} ({2},{3}),({4}),{5})", "[0]", "[1]", startDateString, 
          endDateString, timeValueListString, specialEvent.EventPriority);
      }
      return epics;
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Helper method to build the EPICS string for BACnetSpecialEvent 
    /// with period is specified with a BACnetDate.
    /// </summary>
    /// <param name="specialEvent">The BACnetSpecialEvent instance.</param>
    /// ------------------------------------------------------------------
    public static string BuildSpecialEventDateEpicsString(BACnetSpecialEvent specialEvent)
    {
      BACnetDate date = specialEvent.Period as BACnetDate;
      string epics = "";
      if (date != null)
      {
        string dateString = BuildBACnetDateEpicsString(date);
        string timeValueListString = BuildBACnetTimeValueListEpicsString(specialEvent.Entries);
        // The result has the form "([0][0] date,(entries),priority)"; there is no extra
        // parenthesis around the date because the date string already carries its own.
        epics = string.Format("({0}{1} {2},({3}),{4})", "[0]", "[0]", dateString,
          timeValueListString, specialEvent.EventPriority);
      }
      return epics;
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Helper method to build the EPICS string for BACnetSpecialEvent 
    /// with period is specified with a BACnetWeekNDay.
    /// </summary>
    /// <param name="specialEvent">The BACnetSpecialEvent instance.</param>
    /// ------------------------------------------------------------------
    public static string BuildSpecialEventWeekNDayEpicsString(BACnetSpecialEvent specialEvent)
    {
      BACnetWeekNDay weekNDay = specialEvent.Period as BACnetWeekNDay;
      string epics = string.Empty;
      if (weekNDay != null)
      {
        // The month and the day of week are turned into English words by BACnetDate helpers.
        string monthEpics = BACnetDate.GetMonthEnglishExpression((int) weekNDay.Month);
        string dayOfWeekEpics = BACnetDate.GetDayOfWeekEnglishExpression((int) weekNDay.DayOfWeek);
        // The week of the month is padded to two digits, so 3 becomes "03"; the unspecified marker
        // becomes "*".
        string weekOfMonth = (BACnetDate.IsDateValueUnspecified(weekNDay.WeekOfMonth)) ? "*"
          : weekNDay.WeekOfMonth.ToString("D2", CultureInfo.InvariantCulture);
        string timeValueListEpicsString = BuildBACnetTimeValueListEpicsString(specialEvent.Entries);

        // The result has the form "([0][2] month-week-day,(entries),priority)", or an empty string
        // if Period is not a BACnetWeekNDay.
        epics = string.Format("({0}{1} {2}-{3}-{4},({5}),{6})", "[0]", "[2]", monthEpics,
          weekOfMonth, dayOfWeekEpics, timeValueListEpicsString, specialEvent.EventPriority);
      }
      return epics;
    }
    /// ------------------------------------------------------------------
    /// <summary>
    /// Helper method to build the EPICS string for BACnetSpecialEvent 
    /// with period is specified with a CalendarReference.
    /// </summary>
    /// <param name="specialEvent">The BACnetSpecialEvent instance.</param>
    /// ------------------------------------------------------------------
    public static string BuildSpecialEventCalendarReferenceEpicsString(BACnetSpecialEvent specialEvent)
    {
      // Unlike the as casts in the sibling builders, this explicit cast throws if Period holds
      // another type, so callers must pass only calendar-reference events.
      BACnetObjectId objectid = (BACnetObjectId)specialEvent.Period;
      string epics = "";
      string timeValueListEpicsString;
      timeValueListEpicsString = BuildBACnetTimeValueListEpicsString(specialEvent.Entries);
      // The result has the form "([1] (type,instance),(entries),priority)", naming the referenced
      // calendar object by its type and instance number.
      epics = string.Format("({0} ({1},{2}),({3}),{4})", "[1]", objectid.type, 
        objectid.instNumber, timeValueListEpicsString, specialEvent.EventPriority);

      return epics;
    }
    /// ------------------------------------------------------------------
    /// <summary>Build the EPICS string for BACnetDate.</summary>
    /// <param name="bacnetDate">BACnetDate instance.</param>
    /// ------------------------------------------------------------------
    public static string BuildBACnetDateEpicsString(BACnetDate bacnetDate)
    {
      // The numbers 1 to 7 map to Monday through Sunday; any other value, including an unspecified
      // marker, leaves "*".
      string dayOfWeek = "*";
      switch (bacnetDate.DayOfWeek)
      {
        case 1:
          dayOfWeek = "Monday";
          break;
        case 2:
          dayOfWeek = "Tuesday";
          break;
        case 3:
          dayOfWeek = "Wednesday";
          break;
        case 4:
          dayOfWeek = "Thursday";
          break;
        case 5:
          dayOfWeek = "Friday";
          break;
        case 6:
          dayOfWeek = "Saturday";
          break;
        case 7:
          dayOfWeek = "Sunday";
          break;
      }
      // The day, month and year each become "*" when unspecified, and the year uses its own helper
      // because its unspecified marker is checked separately.
      string day = (BACnetDate.IsDateValueUnspecified(bacnetDate.DayOfMonth)) ? "*" : bacnetDate.DayOfMonth.ToString(CultureInfo.InvariantCulture);
      string month = (BACnetDate.IsDateValueUnspecified(bacnetDate.Month)) ? "*" : bacnetDate.Month.ToString(CultureInfo.InvariantCulture);
      string year = (BACnetDate.IsYearValueUnspecified(bacnetDate.Year)) ? "*" : bacnetDate.Year.ToString(CultureInfo.InvariantCulture);
      // Fields are ordered day-month-year after the weekday; for example DayOfWeek 1, day 15,
      // month 3 and an unspecified year give "(Monday,15-3-*)".
      return string.Format("({0},{1}-{2}-{3})", dayOfWeek, day, month, year);
    }
    #endregion


  }
}
