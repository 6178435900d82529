/*
 * Presents a BACnet Schedule object as a set of property holders for a property grid and writes
 * user edits back to the device. HandlePropCall receives each property read from the device,
 * converts it, stores it in the matching holder and raises a change notification named after the
 * public property. The edit methods change the in-memory weekly schedule, exception schedule or
 * object-property reference list and then call Obj.WriteProperty. The two schedules are sent as
 * text built by GetNewWeeklyScheduleEpicString, GetNewExceptionScheduleEpicString and
 * GetTimeString, while the reference list is sent as the list itself. Edits dereference the
 * holders' Value, so the matching property must already have arrived through HandlePropCall.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Class to handle Bacnet Schedule objects
    /// </summary>
    public class BACnetObjectSchedule : BACnetObject
    {
        #region Private fields
        /// <summary>
        /// Each holder is created once per schedule instance with its display label and is never
        /// replaced, because the fields are readonly. HandlePropCall fills these same instances as
        /// device data arrives, the public getters below expose them, and the add, delete and save
        /// methods change their Value before writing to the device.
        /// </summary>
        private readonly BACnetPropertyObjectString _presentValue = new BACnetPropertyObjectString(StringTables.PropertyLabel.Present_Value);
        private readonly BACnetPropertyObjectString _scheduleDefault = new BACnetPropertyObjectString(StringTables.PropertyLabel.Schedule_Default);
        private readonly BACnetPropertyObjectBACnetDateRange _effectivePeriod = new BACnetPropertyObjectBACnetDateRange(StringTables.PropertyLabel.Effective_Period);
        private readonly BACnetPropertyObjectBACnetWeeklySchedule _weeklySchedule = new BACnetPropertyObjectBACnetWeeklySchedule(StringTables.PropertyLabel.Weekly_Schedule);
        private readonly BACnetPropertyObjectBACnetExceptionSchedule _exceptionSchedule = new BACnetPropertyObjectBACnetExceptionSchedule(StringTables.PropertyLabel.Exception_Schedule);
        private readonly BACnetPropertyObjectListBACnetDevObjPropReference _listOfObjectPropertyReferences = new BACnetPropertyObjectListBACnetDevObjPropReference(StringTables.PropertyLabel.List_Of_Object_Property_References);
        private readonly BACnetPropertyObjectUInt _priorityForWriting = new BACnetPropertyObjectUInt(StringTables.PropertyLabel.Priority_For_Writing);
        private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(StringTables.PropertyLabel.Out_Of_Service);
        #endregion


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="baseObject">Base BACnet object</param>
        /// <param name="currentProject">BACnet Project</param>
        /// <param name="deviceSupportsReadPropMultiple">Device can accept read property requests for multiple properties</param>
        public BACnetObjectSchedule(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// A list of the schedule object's properties.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            // A new list is built on every read, so no caller can change a shared copy. It holds
            // the eight schedule-specific property ids that InitExistingPropertiesDictionary marks
            // as present.
            get
            {
                return new List<eBACnetPropertyId>
                {
                    eBACnetPropertyId.PresentValue,
                    eBACnetPropertyId.EffectivePeriod,
                    eBACnetPropertyId.WeeklySchedule,
                    eBACnetPropertyId.ScheduleDefault,
                    eBACnetPropertyId.ObjPropReferencesList,
                    eBACnetPropertyId.PriorityForWriting,
                    eBACnetPropertyId.OutOfService,
                    eBACnetPropertyId.ExceptionSchedule
                };                                                         
            }
        }

        /// <summary>
        /// returns Present Value of an object as string: if the value is not retrieved the empty string is returned
        /// </summary>
        /// <param name="prop"></param>
        /// <returns></returns>
         private Object GetPvData(BACnetProperty prop)
        {
            
            // The value starts as the empty string. It is returned unchanged when the reference
            // list is null or empty, or when the switch reaches the default case, so callers get a
            // string whenever no typed value applies.
            Object value = string.Empty;
            if (null == Obj)
            {
                return string.Empty;
                
            }
            if (null == prop)
            {
                return string.Empty;
            }
            // The conversion is chosen from the data type of the first referenced object property,
            // looked up through BACnetObjectFactory, and not from prop's own type. Any later
            // references are ignored. For example, if the first reference targets a Real property
            // and DataToInt is not -1, the result is prop.DataToFloat boxed as an object.
            if (ListOfObjectPropertyReferences.Value != null &&
                ListOfObjectPropertyReferences.Value.Any())
            {
                
                var myDevObj = ListOfObjectPropertyReferences.Value.First();
                eBACnetDataType myExpectedType = BACnetObjectFactory.GetPropertyObjectType(myDevObj.ObjectId, myDevObj.PropertyId);
                switch (myExpectedType)
                {
                    // Both negative type values fall through to the string form of the data.
                    case (eBACnetDataType)(-2):
                    case (eBACnetDataType)(-1):
                        value = prop.DataToString;
                        break;
                    case eBACnetDataType.Boolean:
                        value = prop.DataToBoolean;
                        break;
                    case eBACnetDataType.Unsigned:
                        // For Unsigned, Real, Double and Enumerated, a DataToInt of -1 yields the
                        // empty string in place of the typed number, so callers must handle both a
                        // string and a numeric result.
                        if (prop.DataToInt == -1)
                        {
                            value = string.Empty;
                        }
                        else
                        {
                            value = prop.DataToUint;
                        }
                        break;
                    case eBACnetDataType.Signed:
                        value = prop.DataToInt;
                        break;
                    case eBACnetDataType.Real:
                        if (prop.DataToInt == -1)
                        {
                            value = string.Empty;
                        }
                       
                        else
                        {
                            value = prop.DataToFloat;
                        }
                        break;
                    case eBACnetDataType.Double:
                        if (prop.DataToInt == -1)
                        {
                            
                            value = string.Empty;
                        }
                        else
                        {
                            value = prop.DataToDouble;
                        }
                        
                        break;
                    // The octet, character and bit string types all use the same text form as the
                    // object-identifier case further down.
                    case eBACnetDataType.OctetString:
                        value = prop.DataToString;
                        break;
                    case eBACnetDataType.CharString:
                        value = prop.DataToString;
                        break;
                    case eBACnetDataType.BitString:
                        value = prop.DataToString;
                        break;
                    case eBACnetDataType.Enumerated:
                        if (prop.DataToInt == -1)
                        {
                            value = string.Empty;
                        }
                        else
                        {
                            value = prop.DataToEnumerated;
                        }
                        break;
                    case eBACnetDataType.Date:
                        // Date and Time return the library's BACnet date and time objects rather
                        // than text, so the runtime type of the result depends on which case
                        // matched.
                        value = prop.DataToBACnetDate;
                        break;
                    case eBACnetDataType.Time:
                        value = prop.DataToBACnetTime;
                        
                        break;
                    case eBACnetDataType.ObjectIdentifier:
                        value = prop.DataToString;
                        break;
                    // Any type not listed leaves value as the initial empty string.
                    default:
                        break;

                }
               
                
            }
            return value;
           
        }  

        /// <summary>
        /// Present value to interact with in list
        /// </summary>
        public BACnetPropertyObjectString PresentValue { get { return _presentValue; } }

        /// <summary>
        /// Schedule default to interact with in list
        /// </summary>
        public BACnetPropertyObjectString ScheduleDefault { get { return _scheduleDefault; } }

        /// <summary>
        /// Effective period to interact with in list
        /// </summary>
        public BACnetPropertyObjectBACnetDateRange EffectivePeriod { get { return _effectivePeriod; } }

        /// <summary>
        /// Weekly Schedule to interact with in list
        /// </summary>
        public BACnetPropertyObjectBACnetWeeklySchedule WeeklySchedule { get { return _weeklySchedule; } }

        /// <summary>
        /// Exception Schedule to interact with in list
        /// </summary>
        public BACnetPropertyObjectBACnetExceptionSchedule ExceptionSchedule { get { return _exceptionSchedule; } }

        /// <summary>
        /// List of Obj Prop Reference to interact with in list
        /// </summary>
        public BACnetPropertyObjectListBACnetDevObjPropReference ListOfObjectPropertyReferences { get { return _listOfObjectPropertyReferences; } }
 
        /// <summary>
        /// Priority for writing to interact with in list
        /// </summary>
        public BACnetPropertyObjectUInt PriorityForWriting { get { return _priorityForWriting; } }

        /// <summary>
        /// Out Of Service to interact with in list
        /// </summary>
        public BACnetPropertyObjectBool OutOfService { get { return _outOfService; } }

        /// <summary>
        /// Get Data Type
        /// </summary>
        /// <returns>Returns the data type of the schedule object.</returns>
        public eBACnetDataType GetDataType()
        {
            // Always returns Null, whatever the schedule's content or its referenced properties.
            return eBACnetDataType.Null;
        }

        /// <summary>
        /// Processes property values returned in response to a request to populate the property grid display object
        /// </summary>
        /// <param name="prop">BACnet property received</param>
        public override void HandlePropCall(BACnetProperty prop)
        {
            // The base class handles the properties all objects share first. This switch then acts
            // only on the eight schedule ids and leaves every other id to the base.
            base.HandlePropCall(prop);
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.PresentValue:
                    // CreateEpicString runs on Obj before prop.EpicsString is read, so the value
                    // stored is the text produced for this property. Setting WriteEpicsString
                    // marks the holder as carrying that text form.
                    PresentValue.SetProperties(prop, StringTables.PropertyLabel.Present_Value, Obj,
                        eListType.None, null);
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    PresentValue.Value = prop.EpicsString;
                    PresentValue.WriteEpicsString = true;
                    // The name passed to NotifyPropertyChanged matches the public property name,
                    // so bindings to PresentValue refresh; every case below follows the same
                    // pattern.
                    NotifyPropertyChanged("PresentValue");
                    break;
                case eBACnetPropertyId.ScheduleDefault:
                    ScheduleDefault.SetProperties(prop, StringTables.PropertyLabel.Schedule_Default, Obj,
                        eListType.None, null);
                    // ScheduleDefault is handled exactly like PresentValue: CreateEpicString runs
                    // first, then the text is stored and WriteEpicsString is set.
                    Obj.CreateEpicString(Obj.ObjectId, prop, 8192u);
                    ScheduleDefault.Value = prop.EpicsString;
                    ScheduleDefault.WriteEpicsString = true;
                    NotifyPropertyChanged("ScheduleDefault");
                    break;

                case eBACnetPropertyId.EffectivePeriod:
                    EffectivePeriod.SetProperties(prop, StringTables.PropertyLabel.Effective_Period, Obj, eListType.None,
                        null);
                    var bacnetDateRange = prop.DataToBACnetDateRange;
                    // Date-range fields are normalised before they are stored. A Year of -1
                    // becomes 0, and a DayOfMonth of 255 zeroes both DayOfMonth and DayOfWeek. For
                    // example, a start of {Year -1, DayOfMonth 255, DayOfWeek 3} is stored as {0,
                    // 0, 0}. The end date gets the same treatment independently.
                    if (bacnetDateRange.Start.Year == -1)
                    {
                        bacnetDateRange.Start.Year = 0;
                    }
                    if (bacnetDateRange.Start.DayOfMonth == 255)
                    {
                        bacnetDateRange.Start.DayOfMonth = 0;
                        bacnetDateRange.Start.DayOfWeek = 0;
                    }
                    if (bacnetDateRange.End.Year == -1)
                    {
                        bacnetDateRange.End.Year = 0;
                    }
                    if (bacnetDateRange.End.DayOfMonth == 255)
                    {
                        bacnetDateRange.End.DayOfMonth = 0;
                        bacnetDateRange.End.DayOfWeek = 0;
                    }
                    EffectivePeriod.Value = bacnetDateRange;
                    NotifyPropertyChanged("EffectivePeriod");
                    break;
                case eBACnetPropertyId.WeeklySchedule:
                    // SetProperties receives a separately built copy from
                    // CopyBacNetWeeklySchedule, while Value keeps the received object. Edits made
                    // to Value, which SaveWeeklyScheduleEntriesToDevice serialises, therefore do
                    // not change the copy's entries.
                    var bacnetWeeklySchedule = prop.DataToWeeklySchedule;
                    WeeklySchedule.SetProperties(prop, StringTables.PropertyLabel.Weekly_Schedule, Obj, eListType.None,
                        CopyBacNetWeeklySchedule(bacnetWeeklySchedule));
                    WeeklySchedule.Value = bacnetWeeklySchedule;
                    NotifyPropertyChanged("WeeklySchedule");
                    break;
                case eBACnetPropertyId.ExceptionSchedule:
                    // Same split as the weekly schedule. The copy from CopyBacNetExceptionSchedule
                    // goes to SetProperties, and the original becomes Value, which the
                    // exception-schedule edit methods change and serialise.
                    var bacnetExceptionSchedule = prop.DataToExceptionSchedule;
                    ExceptionSchedule.SetProperties(prop, StringTables.PropertyLabel.Exception_Schedule, Obj,
                        eListType.None, CopyBacNetExceptionSchedule(bacnetExceptionSchedule));
                    ExceptionSchedule.Value = bacnetExceptionSchedule;
                    NotifyPropertyChanged("ExceptionSchedule");
                    break;
                case eBACnetPropertyId.ObjPropReferencesList:
                    var references = prop.DataToDevObjectPropertyReferenceList;
                    // Display wrappers are built from the same reference list that becomes Value,
                    // one wrapper per reference.
                    var itemSource = GetListOfObjectPropertyRefItemsSource(references);
                    // The grid columns are bound by property name to
                    // BACnetDevObjPropRefGridDisplay, and all four are read-only in the grid. They
                    // are set before SetProperties receives the items source.
                    ListOfObjectPropertyReferences.ItemsSourceColumns = new List<DataGridColumInfo>
                    {
                        new DataGridColumInfo{PropertyName = "DeviceIdText",Header = StringTables.Resources.DeviceId,IsReadOnly = true},
                        new DataGridColumInfo{PropertyName = "ObjectId",Header = StringTables.Resources.ObjectId,IsReadOnly = true},
                        new DataGridColumInfo{PropertyName = "PropertyId",Header = StringTables.Resources.PropertyId,IsReadOnly = true},
                        new DataGridColumInfo{PropertyName = "ArrayIndex",Header = StringTables.Resources.ArrayIndex,IsReadOnly = true}
                    };
                    ListOfObjectPropertyReferences.SetProperties(prop,StringTables.PropertyLabel.List_Of_Object_Property_References,
                        Obj, eListType.EditableList, itemSource);
                    ListOfObjectPropertyReferences.Value = references;
                    // The list is offered as an editable list with adding and removing enabled and
                    // an edit dialog width of 400.
                    ListOfObjectPropertyReferences.CanAddAndRemove = true;
                    ListOfObjectPropertyReferences.EditDialogWidth = 400;
                    NotifyPropertyChanged("ListOfObjectPropertyReferences");
                    break;
                case eBACnetPropertyId.PriorityForWriting:
                    PriorityForWriting.SetProperties(prop, StringTables.PropertyLabel.Priority_For_Writing, Obj,
                        eListType.None, null);
                    // Priority is stored as an unsigned number and Out_Of_Service as a boolean;
                    // neither goes through CreateEpicString.
                    PriorityForWriting.Value = prop.DataToUint;
                    NotifyPropertyChanged("PriorityForWriting");
                    break;
                case eBACnetPropertyId.OutOfService:
                    OutOfService.SetProperties(prop, StringTables.PropertyLabel.Out_Of_Service, Obj, eListType.None, null);
                    OutOfService.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("OutOfService");
                    break;
            }
        }

        /// <summary>
        /// Gets a list of BACnetDevObjPropRefGridDisplay given the input BACnetDevObjPropReference from the schedule object.
        /// </summary>
        /// <param name="value">The BACnetDevObjPropReference from the schedule objet.</param>
        /// <returns>Returns a list of BACnetDevObjPropRefGridDisplay.</returns>
        public static List<BACnetDevObjPropRefGridDisplay> GetListOfObjectPropertyRefItemsSource(List<BACnetDevObjPropReference> value)
        {
            // Null input yields an empty list rather than null, so the grid always receives a
            // source. Otherwise each reference gets one wrapper, in the same order as the input.
            var itemsSource = new List<BACnetDevObjPropRefGridDisplay>();
            if (value != null)
            {
                foreach (var item in value)
                {
                    itemsSource.Add(new BACnetDevObjPropRefGridDisplay(item));
                }
            }
            return itemsSource;
        }

        /// <summary>
        /// Initializes the dictionary that the User Interface uses to determine which properties are supported by the device.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            // The base fills the common entries first. Each of the eight ids from PropertyIds is
            // then added with true, and a single notification covers the whole collection.
            base.InitExistingPropertiesDictionary();
            foreach (var prop in PropertyIds)
            {
                ExistingProperties.Add(prop, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        /// <summary>
        /// Returns the exception schedule epic string from presented GUI.
        /// </summary>
        /// <returns>The exception schedule epic string.</returns>
        public string GetNewExceptionScheduleEpicString()
        {
            // The output is "(" followed by one "(period,(time-values),priority)" group per
            // special event, separated by commas, and then ")". With a null schedule or no events,
            // the result is "()".
            var sb = new StringBuilder("(");
            if (ExceptionSchedule.Value != null && ExceptionSchedule.Value.SpecialEvents.Count > 0)
            {
                foreach (var specialEvent in ExceptionSchedule.Value.SpecialEvents)
                {
                    sb.Append("(");

                    // For a calendar reference, only a Period that is a BACnetObjectId has its
                    // instance number written. For example, instance 3 gives "[1] (calendar,3),".
                    if (specialEvent.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference)  
                    {
                        // calendar reference
                        sb.Append("[1] (calendar,");
                        if (specialEvent.Period is BACnetObjectId)
                        {
                            var calObj = (BACnetObjectId)specialEvent.Period;
                            sb.Append(calObj.instNumber);
                            sb.Append("),");
                        }                        
                    }
                    else
                    {
                        // list of bacnet time value object
                        sb.Append("[0] ");

                        // determine the bacnet date time value type 

                        // bacnet date - BACnet Date
                        bool variantFound = false;
                        // The Period variants are tried in order: BACnetDate, BACnetDateRange,
                        // then BACnetWeekNDay. variantFound skips the later checks once one
                        // matches. If none matches, only "[0] " is written for the period.
                        var bacTimeDate = specialEvent.Period as BACnetDate;
                        if (bacTimeDate != null)
                        {
                            variantFound = true;
                            
                            // A single date is written as "[0] (" followed by the weekday text,
                            // the day or "*" when the day is unspecified, the month text and the
                            // numeric year. The parts are joined as weekday,day-month-year and the
                            // group ends with "),".
                            sb.Append("[0] (");
                            sb.Append(BACnetDate.GetDayOfWeekEnglishExpression(bacTimeDate.DayOfWeek));
                            sb.Append(",");
                            if (BACnetDate.IsDateValueUnspecified(bacTimeDate.DayOfMonth))
                            {
                                // handle unspecified day in month
                                sb.Append("*");
                            }
                            else
                            {
                                sb.Append(bacTimeDate.DayOfMonth);   
                            }                            
                            sb.Append("-");
                            sb.Append(BACnetDate.GetMonthEnglishExpression(bacTimeDate.Month));
                            sb.Append("-");
                            sb.Append(bacTimeDate.Year);
                            sb.Append("),");
                        }

                        // bacnet date range - BACnetDateRange
                        if (!variantFound)
                        {
                            // A date range is written as "[1] ((start),(end))," with each date in
                            // the same weekday,day-month-year layout as a single date.
                            var bacDateRange = specialEvent.Period as BACnetDateRange;
                            if (bacDateRange != null)
                            {
                                variantFound = true;
                                
                                sb.Append("[1] ((");
                                sb.Append(BACnetDate.GetDayOfWeekEnglishExpression(bacDateRange.Start.DayOfWeek));
                                sb.Append(",");
                                if (BACnetDate.IsDateValueUnspecified(bacDateRange.Start.DayOfMonth))
                                {
                                    // handle unspecified day in month
                                    sb.Append("*");
                                }
                                else
                                {
                                    // A start day below 10 gets a leading space, so day 5 is
                                    // written as " 5". The end day is written without this
                                    // padding.
                                    if (bacDateRange.Start.DayOfMonth < 10)
                                    {
                                        sb.Append(" ");
                                    }                                  
                                    sb.Append(bacDateRange.Start.DayOfMonth);   
                                }
                                
                                
                                sb.Append("-");
                                sb.Append(BACnetDate.GetMonthEnglishExpression(bacDateRange.Start.Month));
                                sb.Append("-");
                                sb.Append(bacDateRange.Start.Year);
                                sb.Append("),(");

                                sb.Append(BACnetDate.GetDayOfWeekEnglishExpression(bacDateRange.End.DayOfWeek));
                                sb.Append(",");
                                if (BACnetDate.IsDateValueUnspecified(bacDateRange.End.DayOfMonth))
                                {
                                    // handle unspecified day in month
                                    sb.Append("*");
                                }
                                else
                                {
                                    sb.Append(bacDateRange.End.DayOfMonth);   
                                }
                                
                                sb.Append("-");
                                sb.Append(BACnetDate.GetMonthEnglishExpression(bacDateRange.End.Month));
                                sb.Append("-");
                                sb.Append(bacDateRange.End.Year);
                                sb.Append(")),");                                
                            }
                        }

                        // bacnet week and day - BACnetWeekNDay
                        if (!variantFound)
                        {
                            var bacTimeWeekDay = specialEvent.Period as BACnetWeekNDay;
                            if (bacTimeWeekDay != null)
                            {
                                // Week-and-day is written as "[2] " plus month, week of month and
                                // weekday joined by dashes. The week is padded to two digits with
                                // the invariant culture, so 2 becomes "02".
                                sb.Append("[2] ");
                                sb.Append(BACnetDate.GetMonthEnglishExpression((int)bacTimeWeekDay.Month));
                                sb.Append("-");
                                sb.Append(bacTimeWeekDay.WeekOfMonth.ToString("D2", CultureInfo.InvariantCulture));
                                sb.Append("-");
                                sb.Append(BACnetDate.GetDayOfWeekEnglishExpression((int)bacTimeWeekDay.DayOfWeek));
                                sb.Append(",");
                            }
                        }
                    }

                    // The time-value list opens here for every event. When Entries is null or
                    // empty it closes straight away, giving "()".
                    sb.Append("(");

                    // BACnetTimeValue collection
                    if (specialEvent.Entries != null && specialEvent.Entries.Any())
                    {
                        foreach (var timeValue in specialEvent.Entries)
                        {
                            sb.Append("(");
                            sb.Append(GetTimeString(timeValue.Time));
                            sb.Append(",");
                            sb.Append("["); //  beginning of tag and app data type value pair
                            // A value with zero elements, an empty raw buffer or a tag of zero or
                            // less is written as "[0] NULL", and no tag arithmetic is done.
                            if ((timeValue.Value.Elemnts == 0) || (timeValue.Value.RawBuffer.Length == 0) || ((int) timeValue.Value.Tag <= 0))
                            {
                                sb.Append("0] NULL");
                            }
                            else //  assume this is a primitive type
                            {
                                // Integer division by 16 keeps the tag's high four bits as the
                                // number shown in brackets. A tag of 68 gives "[4] " followed by
                                // the Buffer's text.
                                var bacTag = (int) timeValue.Value.Tag/16;
                                sb.Append(bacTag);
                                sb.Append("] ");
                                sb.Append(timeValue.Value.Buffer.ToString());
                            }
                            sb.Append("),");                            
                        }
                        // Each entry ends with "),". The final comma is dropped here so the list
                        // closes as "(...)" rather than "(...,)". This only runs when at least one
                        // entry was written, so the Remove never hits an empty tail.
                        sb = sb.Remove(sb.Length - 1, 1);
                    }

                    sb.Append("),");

                    // Event priority
                    sb.Append(specialEvent.EventPriority);
                    // The priority closes each event group with "),". After the loop, the trailing
                    // comma of the last group is removed, which is guarded by the Count > 0 check
                    // that opened this block.
                    sb.Append("),");
                }

                // remove last comma
                sb = sb.Remove(sb.Length - 1, 1);
            }


            // The closing parenthesis is added in every case, which pairs with the "(" the builder
            // started with.
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the weekly schedule epic string from the presented GUI.
        /// </summary>
        /// <returns>The weekly schedule epic string.</returns>
        public string GetNewWeeklyScheduleEpicString()
        {
            // Exactly seven day groups are written, from index 0 to 6 of DailySchedules.
            // WeeklySchedule.Value and DailySchedules must therefore be non-null, with at least
            // seven non-null days. Unlike the exception string, commas are placed between items
            // rather than trimmed afterwards. For example, a day with one entry at 08:00 and a tag
            // of 68 gives "((08:00:00.00,[4] <buffer>))", and an empty day gives "()".
            var epicString = "(";

            for (var i = 0; i < 7; i++)
            {
                var existingSchedule = WeeklySchedule.Value.DailySchedules[i];

                epicString += "(";
                // EntryCount, not Entries.Count, bounds the loop, so EntryCount must not exceed
                // the number of items in Entries or Entries[j] is out of range.
                for (var j = 0; j < existingSchedule.EntryCount; j++)
                {
                    epicString += "(";

                    var timeValueEntry = existingSchedule.Entries[j];

                    epicString += GetTimeString(timeValueEntry.Time);

                    epicString += ",";
                    epicString += "["; //  beginning of tag and app data type value pair
                    // The NULL rule and the division by 16 are the same as in the exception
                    // schedule string; for example, a tag of 68 becomes "[4] ". Buffer is appended
                    // by string concatenation, which uses its ToString.
                    if ((timeValueEntry.Value.Elemnts == 0) || (timeValueEntry.Value.RawBuffer.Length == 0) || ((int) timeValueEntry.Value.Tag <= 0))
                    {
                        epicString += "0] NULL";
                    }
                    else //  assume this is a primitive type
                    {
                        var bacTag = (int) timeValueEntry.Value.Tag/16;
                        epicString += bacTag;
                        epicString += "]";
                        epicString += " ";
                        epicString += timeValueEntry.Value.Buffer;
                    }

                    epicString += ")";

                    // A comma follows every entry except the last, so one entry produces no comma
                    // at all.
                    if (j < existingSchedule.EntryCount - 1)
                    {
                        epicString += ",";
                    }
                }
                epicString += ")";

                // A comma follows days 0 through 5 only, which gives six separators for seven
                // groups.
                if (i < 6)
                {
                    epicString += ",";
                }
            }

            epicString += ")";

            return epicString;
        }


        /// <summary>
        /// Gets a time string for the epics string based on the BACnetTime from the schedule object.
        /// </summary>
        /// <param name="t">The BACnetTime from the schedule object.</param>
        /// <returns>Returns a time string.</returns>
        public string GetTimeString(BACnetTime t)
        {
            // Each part is padded to at least two digits, so 7 h 5 min 0 s 0 hundredths gives
            // "07:05:00.00". D2 pads but does not truncate, so a value of 100 or more would be
            // written at its full width.
            var time = String.Format("{0:D2}:{1:D2}:{2:D2}.{3:D2}", t.Hour, t.Minute,
                        t.Second, t.Hundredths);
            return time;
        }

        /// <summary>
        /// remove  timeValue from specialEvent
        /// </summary>
        /// <param name="specialEvent"></param>
        /// <param name="timeValue"></param>
        public void DeleteExceptionScheduleTimeValueEntry(BACnetSpecialEvent specialEvent,BACnetTimeValueObject timeValue)
        {
            // EntryCount is decremented, and the device written, only when Remove actually found
            // timeValue. A null argument or an empty list leaves both the event and the device
            // untouched. The decrement keeps EntryCount in step with Entries.
            if(specialEvent != null && timeValue != null && specialEvent.Entries != null && specialEvent.Entries.Any() &&
                specialEvent.Entries.Remove(timeValue))
            {
                --specialEvent.EntryCount;

                // call write property to save exception schedule epic to device
                SaveExceptionScheduleToDevice();
            }
        }

        /// <summary>
        /// remove specialEvent from the exceptionSchedule
        /// </summary>
        /// <param name="entry">The event to remove.</param>
        public void DeleteExceptionScheduleEntry(BACnetSpecialEvent entry)
        {
            // ExceptionSchedule.Value must be non-null. The write runs whenever the list had
            // items, even if entry was not among them, in which case the unchanged schedule is
            // sent again.
            if (_exceptionSchedule.Value.SpecialEvents.Any())
            {
                _exceptionSchedule.Value.SpecialEvents.Remove(entry);

                // call write property to save exception schedule epic to device
                SaveExceptionScheduleToDevice();
            }
        }

        /// <summary>
        /// removed a bacnet device object property reference from the list of object prop reference collection
        /// </summary>
        /// <param name="entry">The reference object to remove</param>        
        public void DeleteDevObjPropRef(BACnetDevObjPropReference entry)
        {
            // With no list or an empty list, the method returns without writing to the device or
            // raising a notification.
            if (ListOfObjectPropertyReferences.Value == null || !ListOfObjectPropertyReferences.Value.Any())
            {
                return;
            }
                        
            // Remove drops the first item the list considers equal to entry. The whole remaining
            // list is then written with its Count, an index argument of -1 and an empty string. A
            // failed write is reported, but the local removal is kept.
            ListOfObjectPropertyReferences.Value.Remove(entry);
            const eBACnetPropertyId PROPERTY_ID = eBACnetPropertyId.ObjPropReferencesList;
            if (!Obj.WriteProperty(CurrentProject
                                    .WritePropertyPriority,
                                   PROPERTY_ID,
                                   ListOfObjectPropertyReferences
                                    .Value, -1, string.Empty, ListOfObjectPropertyReferences.Value.Count, CurrentProject.ApduWaitTurns))
            {
                ReportWritePropertyValueUserError("WeeklySchedule");
            }    
        
            NotifyPropertyChanged("ListOfObjectPropertyReferences");
        }

        /// <summary>
        /// add a new bacnet object property reference to the bacnet list of object prop reference collection
        /// </summary>
        /// <param name="newEntry">new bacnet object property reference</param>
        public void AddNewDevObjPropReference(BACnetDevObjPropReference newEntry)
        {
            const eBACnetPropertyId PROPERTY_ID = eBACnetPropertyId.ObjPropReferencesList;
            if (ListOfObjectPropertyReferences.Value == null)
            {
                // A missing list is created so that the first reference can be added.
                ListOfObjectPropertyReferences.Value = new List<BACnetDevObjPropReference>();
            }
            ListOfObjectPropertyReferences.Value.Add(newEntry);
            // As with deletion, the full list is written after the local change, and a failed
            // write leaves the added entry in place.
            if (!Obj.WriteProperty(CurrentProject
                                    .WritePropertyPriority,
                                   PROPERTY_ID,
                                   ListOfObjectPropertyReferences
                                    .Value, -1, string.Empty, ListOfObjectPropertyReferences.Value.Count, CurrentProject.ApduWaitTurns))
            {
                ReportWritePropertyValueUserError("WeeklySchedule");
            }    
            NotifyPropertyChanged("ListOfObjectPropertyReferences");            
        }

        /// <summary>
        /// save modified BACnetDevObjPropReference object to BACnet device
        /// </summary>
        /// <param name="selectedItem">selected BACnetDevObjPropReference</param>
        /// <param name="updatedItem">updated BACnetDevObjPropReference</param>
        public void SaveDevObjPropReferences(BACnetDevObjPropReference selectedItem, BACnetDevObjPropReference updatedItem)
        {
            // Value must be non-null here. A match needs all four fields equal. The matching item
            // is removed and updatedItem is appended at the end, so the list order can change. The
            // break is required because changing a List<T> during foreach makes the next iteration
            // throw InvalidOperationException. If nothing matches, the unchanged list is still
            // written.
            foreach (var item in ListOfObjectPropertyReferences.Value)
            {
                if (item.ArrayIndex == selectedItem.ArrayIndex && item.DeviceId == selectedItem.DeviceId && item.ObjectId == selectedItem.ObjectId && item.PropertyId == selectedItem.PropertyId)
                {
                    ListOfObjectPropertyReferences.Value.Remove(item);
                    ListOfObjectPropertyReferences.Value.Add(updatedItem);
                    break;
                }
            }

            const eBACnetPropertyId PROPERTY_ID = eBACnetPropertyId.ObjPropReferencesList;
            if (!Obj.WriteProperty(CurrentProject
                                    .WritePropertyPriority,
                                   PROPERTY_ID,
                                   ListOfObjectPropertyReferences
                                    .Value, -1, string.Empty, ListOfObjectPropertyReferences.Value.Count, CurrentProject.ApduWaitTurns))
            {
                ReportWritePropertyValueUserError("OBJPropReferencesList");
            }           
            NotifyPropertyChanged("ListOfObjectPropertyReferences");
        }

        /// <summary>
        /// write property exception schedule epic string to bacnet device
        /// </summary>
        public void SaveExceptionScheduleToDevice()
        {
            // The text is built from ExceptionSchedule.Value at call time, so callers change the
            // in-memory schedule first and then call this. Both "SpecialEvents" and
            // "ExceptionSchedule" are notified so both kinds of binding refresh.
            const eBACnetPropertyId PROPERTY_ID = eBACnetPropertyId.ExceptionSchedule;

            if (!Obj.WriteProperty(CurrentProject
                                    .WritePropertyPriority,
                                   PROPERTY_ID,
                                   null,
                                   GetNewExceptionScheduleEpicString(),
                                   CurrentProject.ApduWaitTurns))
            {
                ReportWritePropertyValueUserError("WeeklySchedule");
            }
            NotifyPropertyChanged("SpecialEvents");
            NotifyPropertyChanged("ExceptionSchedule");
        }

        /// <summary>
        /// write property weekly schedule epic string to bacnet device
        /// </summary>
        public void SaveWeeklyScheduleEntriesToDevice()
        {
            // The weekly text comes from GetNewWeeklyScheduleEpicString, so its rule of seven
            // non-null days applies to every caller of this method.
            const eBACnetPropertyId PROPERTY_ID = eBACnetPropertyId.WeeklySchedule;

            if (!Obj.WriteProperty(CurrentProject
                                    .WritePropertyPriority,
                                   PROPERTY_ID,
                                   null,
                                   GetNewWeeklyScheduleEpicString(),
                                   CurrentProject.ApduWaitTurns))
            {
                ReportWritePropertyValueUserError("WeeklySchedule");
            }   
            NotifyPropertyChanged("WeeklySchedule");
        }

        /// <summary>
        /// add a new time value entry to the special event object
        /// </summary>
        /// <param name="se">The special event to add the time value to.</param>
        /// <param name="tv">The time value to add to the special event.</param>
        public void AddNewSpecialEventTimeValueEntry(BACnetSpecialEvent se, BACnetTimeValueObject tv)
        {
            // se and se.Entries must be non-null. EntryCount is incremented together with the Add
            // so the two stay equal before the schedule is sent.
            se.Entries.Add(tv);
            se.EntryCount += 1;
            SaveExceptionScheduleToDevice();
        }

        /// <summary>
        /// add a new special event to the exception schedule
        /// </summary>
        /// <param name="se">The new special event to add to the exception schedule.</param>
        public void AddNewSpecialEvent(BACnetSpecialEvent se)
        {
            // ExceptionSchedule.Value itself must be non-null. Only its SpecialEvents list is
            // created on demand.
            if (ExceptionSchedule.Value.SpecialEvents == null)
            {
                ExceptionSchedule.Value.SpecialEvents = new List<BACnetSpecialEvent>();
            }
            
            ExceptionSchedule.Value.SpecialEvents.Add(se);
            SaveExceptionScheduleToDevice();
        }

        /// <summary>
        /// Copies a BACnetExceptionSchedule to a new BACnetExceptionScheduled object.
        /// </summary>
        /// <param name="exceptionSchedule">The BACnetExceptionSchedule to be copied</param>
        /// <returns>Returns the new BACnetExceptionSchedule object.</returns>
        private static BACnetExceptionSchedule CopyBacNetExceptionSchedule(BACnetExceptionSchedule exceptionSchedule)
        {
            // When the input or its SpecialEvents is null, a new schedule is returned with
            // SpecialEvents as the constructor leaves it. Otherwise each event is rebuilt with
            // fresh time-value objects. Period is assigned rather than rebuilt, so the copy and
            // the source refer to the same Period.
            var copiedExceptionSchedule = new BACnetExceptionSchedule();

            if (exceptionSchedule != null && exceptionSchedule.SpecialEvents != null)
            {
                copiedExceptionSchedule.SpecialEvents = new List<BACnetSpecialEvent>();
                foreach (var specialEvent in exceptionSchedule.SpecialEvents)
                {
                    var copiedSpecialEvent = new BACnetSpecialEvent();
                    copiedSpecialEvent.EntryCount = specialEvent.EntryCount;

                    // Each source event must have a non-null Entries. Every time-value pair is
                    // rebuilt through SetBacNetTimeValueObject so that edits to the source's times
                    // do not reach the copy.
                    foreach (var timeValueObj in specialEvent.Entries)
                    {
                        var bacTimeValue = SetBacNetTimeValueObject(timeValueObj);
                        copiedSpecialEvent.Entries.Add(bacTimeValue);
                    }
                    copiedSpecialEvent.EventPriority = specialEvent.EventPriority;
                    copiedSpecialEvent.Period = specialEvent.Period;
                    copiedSpecialEvent.Tag = specialEvent.Tag;
                    copiedExceptionSchedule.SpecialEvents.Add(copiedSpecialEvent);
                }
            }

            return copiedExceptionSchedule;
        }

        /// <summary>
        /// Copies a BACnetWeeklySchedule to a new BACnetWeeklySchedule object.
        /// </summary>
        /// <param name="weeklySchedule">The BACnetWeeklySchedule to be copied.</param>
        /// <returns>Returns the new BACnetWeeklySchedule object.</returns>
        private static BACnetWeeklySchedule CopyBacNetWeeklySchedule(BACnetWeeklySchedule weeklySchedule)
        {
            var copiedWeeklySchedule = new BACnetWeeklySchedule();

            if (weeklySchedule != null && weeklySchedule.DailySchedules != null)
            {
                // The copy array has the source's length. count tracks the position so each copied
                // day lands at its original index. A day with null Entries leaves a null slot; for
                // example, a source of [Mon, Tue with null Entries, ...] gives [copy of Mon, null,
                // ...].
                copiedWeeklySchedule.DailySchedules = new BACnetDailySchedule[weeklySchedule.DailySchedules.Count()];
                var count = 0;
                foreach (var dailySchedule in weeklySchedule.DailySchedules)
                {
                    if (dailySchedule.Entries != null)
                    {
                        var copiedDailySchedule = new BACnetDailySchedule();
                        copiedDailySchedule.Entries = new List<BACnetTimeValueObject>();
                        copiedDailySchedule.EntryCount = dailySchedule.EntryCount;

                        foreach (var timeValueObj in dailySchedule.Entries)
                        {
                            var bacTimeValue = SetBacNetTimeValueObject(timeValueObj);
                            copiedDailySchedule.Entries.Add(bacTimeValue);
                        }

                        copiedWeeklySchedule.DailySchedules[count] = copiedDailySchedule;
                    }

                    count++;
                }
            }

            return copiedWeeklySchedule;
        }

        /// <summary>
        /// Sets a time value object when replacing a currnet time value object.
        /// </summary>
        /// <param name="tvObj">The current time value object.</param>
        /// <returns>Returns a new BACnetTimeValueObject object with the same values as the time valueo object supplied.</returns>
        private static BACnetTimeValueObject SetBacNetTimeValueObject(BACnetTimeValueObject tvObj)
        {
            // A new BACnetTime and a new BACnetPropertyContents are built, and the four time
            // fields are copied one by one. Buffer, Elemnts, RawBuffer and Tag are assigned as
            // they are. tvObj, its Time and its Value must all be non-null.
            var timeValueObj = new BACnetTimeValueObject();
            timeValueObj.Time = new BACnetTime();
            timeValueObj.Time.Hour = tvObj.Time.Hour;
            timeValueObj.Time.Minute = tvObj.Time.Minute;
            timeValueObj.Time.Second = tvObj.Time.Second;
            timeValueObj.Time.Hundredths = tvObj.Time.Hundredths;
            timeValueObj.Value = new BACnetPropertyContents();
            timeValueObj.Value.Buffer = tvObj.Value.Buffer;
            timeValueObj.Value.Elemnts = tvObj.Value.Elemnts;
            timeValueObj.Value.RawBuffer = tvObj.Value.RawBuffer;
            timeValueObj.Value.Tag = tvObj.Value.Tag;

            return timeValueObj;
        }
    }
}
