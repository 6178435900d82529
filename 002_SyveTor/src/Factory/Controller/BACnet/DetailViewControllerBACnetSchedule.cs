/*
 * Backs a detail view for one schedule object, using a pending-edit pattern. The editable
 * properties read a pending changed value first and fall back to the value loaded from the device.
 * Their setters record edits through AddChangedValue and then raise a property-change
 * notification. The weekly and exception schedules are flattened into two observable lists, which
 * RefreshEntryList and RefreshExceptionEntryList rebuild before raising their events. The editing
 * methods share one sequence: resolve the pending or loaded schedule, change it in place, register
 * the whole schedule as the changed value, then refresh or notify. GetExceptionSchedules turns the
 * exception rows for one week into a DataTable and links each row's marker to the row before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.Tools;
using SyveTor.Tools.ObservableCollectionMt;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.ComponentModel;
using System.Data;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetSchedule : DetailViewControllerBACnet
    {
        #region Events

        /// <summary>
        /// Raised at the end of RefreshEntryList, after ListOfWeeklySchedules has been rebuilt, so
        /// a view can redraw. ExceptionListRefreshed plays the same role for
        /// RefreshExceptionEntryList.
        /// </summary>
        public event EventHandler WeeklyListRefreshed;
        public event EventHandler ExceptionListRefreshed;

        /// <summary>
        /// Calls the handler only when one is attached. The sender and the event arguments are both
        /// passed as null, so handlers cannot rely on either.
        /// </summary>
        private void OnWeeklyListRefreshed()
        {
            if (WeeklyListRefreshed != null)
                WeeklyListRefreshed(null, null);
        }
        private void OnExceptionListRefreshed()
        {
            if (ExceptionListRefreshed != null)
                ExceptionListRefreshed(null, null);
        }

        #endregion Events

        #region Constructor

        /// <summary>
        /// The base constructor runs first, which makes Instance and the changed-value store usable
        /// before the two display lists are filled. The objectList argument is not read here.
        /// </summary>
        public DetailViewControllerBACnetSchedule(BACnetObjectSchedule bacObj, BACnetDeviceInstance deviceInstance, IList<BACnetObjectId> objectList)
            : base(bacObj, deviceInstance)
        {
            // Read once at construction and kept in a readonly field, so later changes on the
            // schedule object are not seen here.
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            // Both refreshes run before any outside code can subscribe, so these first events
            // reach no external handler.
            RefreshEntryList();
            RefreshExceptionEntryList();
        }

        /// <summary>
        /// Rebuilds ListOfWeeklySchedules from the pending weekly schedule when one exists,
        /// otherwise from the loaded ItemsSource. Each time-value entry of each day becomes one
        /// display row.
        /// </summary>
        internal void RefreshEntryList()
        {
            var weeklySchedule = PropertyWeeklySchedule;
            // The list is cleared before the source is resolved. When no schedule is found, the
            // list ends up empty, but the refresh event still fires.
            ListOfWeeklySchedules.Clear();

            BACnetWeeklySchedule itemSource;
            // A pending value takes priority. The loaded ItemsSource is consulted only when TryGet
            // reports no changed value.
            if (!TryGetChangedValueBACnetWeeklySchedule(weeklySchedule, out itemSource)
                && weeklySchedule != null && weeklySchedule.ItemsSource != null)
            {
                itemSource = (BACnetWeeklySchedule) weeklySchedule.ItemsSource;
            }
            if (itemSource != null)
            {
                // The array index doubles as the day: index i is cast to WeekDay. For example,
                // entries in DailySchedules[2] are labelled with the WeekDay whose numeric value
                // is 2.
                for (int i = 0; i < itemSource.DailySchedules.Count(); i++)
                {
                    // A day that is null, or whose EntryCount is 0, is skipped even if Entries
                    // holds items. EntryCount, not Entries.Count, is the gate, which is why the
                    // edit methods keep EntryCount in step.
                    if (itemSource.DailySchedules[i] != null && itemSource.DailySchedules[i].EntryCount > 0)
                    {
                        foreach (var entry in itemSource.DailySchedules[i].Entries)
                        {
                            var day = (WeekDay)Enum.ToObject(typeof(WeekDay), i);
                            // The display row keeps a reference to the source entry alongside its
                            // time and raw buffer, so later edits can find the underlying entry.
                            var element = new BacNetTimeValueObjectDisplay(day, entry.Time, entry.Value.Buffer, entry);
                            ListOfWeeklySchedules.Add(element);
                        }
                    }
                }
            }

            OnWeeklyListRefreshed();
        }

        /// <summary>
        /// Rebuilds ListofExceptionSchedules from the pending or loaded exception schedule, adding
        /// one row per special event. When an event's period refers to a calendar, the calendar
        /// object is looked up and attached.
        /// </summary>
        internal void RefreshExceptionEntryList()
        {
            var exceptionSchedule = PropertyExceptionSchedule;
            ListofExceptionSchedules.Clear();


            BACnetExceptionSchedule itemSource;
            if (!TryGetChangedValueBACnetExceptionSchedule(exceptionSchedule, out itemSource)
                && exceptionSchedule != null && exceptionSchedule.ItemsSource != null)
            {
                itemSource = (BACnetExceptionSchedule)exceptionSchedule.ItemsSource;
            }
            if (itemSource != null && itemSource.SpecialEvents != null)
            {
                foreach (var se in itemSource.SpecialEvents)
                {
                    Model.BACnet.BACnetObject calendarObj = null;
                    // Only calendar-reference periods trigger the lookup. Every other period kind
                    // passes null for calendarObj.
                    if (se.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference)
                    {
                        // Scans a snapshot of every pooled object. The loop does not stop at the
                        // first match, so if several objects share the identifier, the last one
                        // wins. With no match, calendarObj stays null.
                        List<Model.BACnet.BACnetObject> listOfObjs = ItemsStore.ObjectPool.Values.ToList();
                        foreach (var obj in listOfObjs)
                        {
                            // se.Period is cast to BACnetObjectId here. This cast is reached only
                            // for the calendar-reference tag checked above.
                            if (obj.ObjectIdentifier == (BACnetObjectId)se.Period)
                                calendarObj = obj;
                        }
                    }

                    // Each row also captures ScheduleDefault and EffectivePeriod as they stand at
                    // this refresh, pending value first. Later edits to those properties do not
                    // reach existing rows until the next refresh.
                    ListofExceptionSchedules.Add(new BACnetspecialEventData(se, ScheduleDefault, EffectivePeriod, calendarObj));
                }
            }

            OnExceptionListRefreshed();
        }

        #endregion

        #region Properties

        private readonly bool _deviceSupportsReadPropMultiple;

        private List<DetailViewControllerBACnetCalendar> CalendarViewModelsx { get; set; }

        public List<BACnetObjectId> CurrentObjectListx { get; set; }

        /// <summary>
        /// Builds a new map on every read. It holds each pooled object whose exact runtime type is
        /// BACnetObjectCalendarObject; subclasses fail the GetType equality and are left out.
        /// </summary>
        public Dictionary<BACnetObjectId, string> CalenderReferences
        {
            get
            {
                var result = new Dictionary<BACnetObjectId, string>();
                List<Model.BACnet.BACnetObject> listOfObjs = ItemsStore.ObjectPool.Values.ToList();
                foreach (var obj in listOfObjs)
                {
                    if (obj.GetType() == typeof(BACnetObjectCalendarObject))
                    {
                        // Indexer assignment rather than Add, so a duplicate identifier overwrites
                        // the earlier entry instead of throwing. The label combines the name with
                        // the instance number, for example "Holidays (3)".
                        result[obj.ObjectIdentifier] = obj.ObjectName.Value + " (" + obj.InstanceNumber + ")";
                    }
                }
                return result;
            }
        }



        /// <summary>
        /// The as-cast yields null when Instance is not a schedule. In that case every Property
        /// getter below that goes through TypedInstance throws NullReferenceException.
        /// </summary>
        private BACnetObjectSchedule TypedInstance
        {
            get { return (Instance as BACnetObjectSchedule); }
        }

        /// <summary>
        /// Reads in this order: the pending edit, then the loaded value, then an empty string. The
        /// setter records a change only when the property object exists, has a PropertyId and is
        /// writable; otherwise the write is dropped without notification. ScheduleDefault,
        /// EffectivePeriod, PriorityForWriting and OutOfService follow the same pattern.
        /// </summary>
        public string PresentValue
        {
            get
            {
                string result;
                if (TryGetChangedValueString(PropertyPresentValue, out result))
                {
                    return result;
                }

                return PropertyPresentValue != null && PropertyPresentValue.Value != null
                           ? PropertyPresentValue.Value
                           : string.Empty;
            }
            set
            {
                if (Instance != null && PropertyPresentValue != null &&
                    PropertyPresentValue.PropertyId != null && !PropertyPresentValue.IsReadOnly)
                {
                    AddChangedValue(PropertyPresentValue, value);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        public BACnetPropertyObjectString PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }

        public string ScheduleDefault
        {
            get
            {
                string result;
                if (TryGetChangedValueString(PropertyScheduleDefault, out result))
                {
                    return result;
                }

                // The result feeds the Default column of GetExceptionSchedules and every
                // special-event row built in RefreshExceptionEntryList.
                return PropertyScheduleDefault != null && PropertyScheduleDefault.Value != null
                           ? PropertyScheduleDefault.Value
                           : string.Empty;
            }
            set
            {
                if (Instance != null && PropertyScheduleDefault != null &&
                    PropertyScheduleDefault.PropertyId != null && !PropertyScheduleDefault.IsReadOnly)
                {
                    AddChangedValue(PropertyScheduleDefault, value);
                    NotifyPropertyChanged("ScheduleDefault");
                }
            }
        }

        public BACnetPropertyObjectString PropertyScheduleDefault
        {
            get { return TypedInstance.ScheduleDefault; }
        }

        /// <summary>
        /// Falls back to a newly created BACnetDateRange instead of null, so callers always get an
        /// object even when nothing was loaded.
        /// </summary>
        public BACnetDateRange EffectivePeriod
        {
            get
            {
                BACnetDateRange result;
                if (TryGetChangedValueBACnetDateRange(PropertyEffectivePeriod, out result))
                {
                    return result;
                }

                return PropertyEffectivePeriod != null && PropertyEffectivePeriod.Value != null
                           ? PropertyEffectivePeriod.Value
                           : new BACnetDateRange();
            }
            set
            {
                if (Instance != null && PropertyEffectivePeriod != null &&
                    PropertyEffectivePeriod.PropertyId != null && !PropertyEffectivePeriod.IsReadOnly)
                {
                    AddChangedValue(PropertyEffectivePeriod, value);
                    NotifyPropertyChanged("EffectivePeriod");
                }
            }
        }

        public BACnetPropertyObjectBACnetDateRange PropertyEffectivePeriod
        {
            get { return TypedInstance.EffectivePeriod; }
        }





        /// <summary>
        /// Produces one row per pair of matching day and time-value entry, for every special event
        /// that has at least one occurrence in year between startOfWeek and endOfWeek inclusive.
        /// For example, an event with two entries that falls on Monday and Tuesday of that week
        /// yields four rows. Rows follow the event sort order, then day order, then entry order.
        /// </summary>
        public DataTable GetExceptionSchedules(int year, DateTime startOfWeek, DateTime endOfWeek)
        {
            var dt = new DataTable();
            // The column named Date holds the entry's time of day, not a calendar date. The day
            // itself is recorded only through the WeekDay column.
            dt.Columns.Add("Date", typeof(BACnetTime));
            dt.Columns.Add("Value", typeof(object));
            dt.Columns.Add("WeekDay", typeof(WeekDay));
            dt.Columns.Add("Default", typeof(object));
            dt.Columns.Add("Marker", typeof(ScheduleMarkerHelper));


            var days = new List<DateTime>();

            // This first filter keeps only events with at least one occurrence in range. The loop
            // below calls GetDaysOfYear again to get the actual days.
            var sortlist = ListofExceptionSchedules.Where(se => se.GetDaysOfYear(year).Any(p =>p.Date >= startOfWeek && p.Date <= endOfWeek)).ToList();
            // List.Sort is not stable, so events that compare equal may appear in either order.
            sortlist.Sort(Tools.Sorting.CompareBACnetspecialEventData);

            foreach (var se in sortlist)
            {
                days = se.GetDaysOfYear(year).Where(p => p.Date >= startOfWeek && p.Date <= endOfWeek).ToList();

                // Sorts each event's Values list in place, so building the table also reorders the
                // stored event's entries.
                se.Values.Sort(Tools.Sorting.CompareBACnetTimeValue);
                foreach (var day in days)
                {
                    foreach (var entry in se.Values)
                    {
                        object realValue = null;
                        // Values become strings for display. A null value stays null in the row.
                        if (entry.Value != null)
                            realValue = entry.Value.ToString();

                        DataRow r = dt.NewRow();
                        r["Date"] = entry.Time;
                        r["Value"] = realValue;
                        r["WeekDay"] = GetWeekDay(day.DayOfWeek);
                        r["Default"] = ScheduleDefault;
                        r["Marker"] = new ScheduleMarkerHelper()
                        {
                            ExceptionSchedule = se,
                            TimeValue = entry
                        };
                        dt.Rows.Add(r);
                    }
                }
            }

            // A second pass links each row's marker to the time-value of the row before it; row 0
            // gets no predecessor. The chain crosses event and day boundaries. For example, the
            // first Tuesday row points at the last Monday row's entry.
            if(dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    ScheduleMarkerHelper currentScheduleMark = dt.Rows[i]["Marker"] as ScheduleMarkerHelper;
                    if (currentScheduleMark != null && i > 0)
                    {
                        ScheduleMarkerHelper previousScheduleMark = dt.Rows[i - 1]["Marker"] as ScheduleMarkerHelper;
                        if (previousScheduleMark != null)
                        {
                            currentScheduleMark.TimeValueBefore = previousScheduleMark.TimeValue;
                        }
                    }
                    // Writes back the same marker reference. The marker object was already changed
                    // in place, so this assignment does not alter its contents.
                    dt.Rows[i]["Marker"] = currentScheduleMark;
                }
            }

            return dt;
        }

        /// <summary>
        /// Maps by name rather than by number, because DayOfWeek numbers Sunday as 0. Any value
        /// outside the seven cases gives WeekDay.None.
        /// </summary>
        private static WeekDay GetWeekDay(DayOfWeek dayOfWeek)
        {
            WeekDay result = WeekDay.None;
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    result = WeekDay.Monday;
                    break;
                case DayOfWeek.Tuesday:
                    result = WeekDay.Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    result = WeekDay.Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    result = WeekDay.Thursday;
                    break;
                case DayOfWeek.Friday:
                    result = WeekDay.Friday;
                    break;
                case DayOfWeek.Saturday:
                    result = WeekDay.Saturday;
                    break;
                case DayOfWeek.Sunday:
                    result = WeekDay.Sunday;
                    break;
            }
            return result;
        }

        /// <summary>
        /// One collection instance lives as long as the controller. Refreshes clear and refill it,
        /// so bindings to it stay valid.
        /// </summary>
        private readonly ObservableCollectionMt<BacNetTimeValueObjectDisplay> _listOfWeeklySchedules = new ObservableCollectionMt<BacNetTimeValueObjectDisplay>();
        public ObservableCollectionMt<BacNetTimeValueObjectDisplay> ListOfWeeklySchedules
        {
            get { return _listOfWeeklySchedules; }
        }

        public BACnetPropertyObjectBACnetWeeklySchedule PropertyWeeklySchedule
        {
            get { return TypedInstance.WeeklySchedule; }
        }

        /// <summary>
        /// Dereferences the weekly schedule property without a null check. ExceptionScheduleExists
        /// does the same for the exception schedule.
        /// </summary>
        public bool WeeklyScheduleExists
        {
            get
            {
                var weeklySchedule = PropertyWeeklySchedule;
                return weeklySchedule.Exists;
            }
        }

        public bool ExceptionScheduleExists
        {
            get
            {
                var exceptionSchedule = PropertyExceptionSchedule;
                return exceptionSchedule.Exists;
            }
        }

        public BACnetPropertyObjectBACnetExceptionSchedule PropertyExceptionSchedule
        {
            get { return TypedInstance.ExceptionSchedule; }
        }

        private readonly ObservableCollectionMt<BACnetspecialEventData> _listOfExceptionSchedules = new ObservableCollectionMt<BACnetspecialEventData>();
        public ObservableCollectionMt<BACnetspecialEventData> ListofExceptionSchedules
        {
            get { return _listOfExceptionSchedules; }
        }

        /// <summary>
        /// Fields are formatted without zero padding, so 08:05:00 displays as 8:5:0.
        /// </summary>
        public string GetTimedisplayString(BACnetTimeValueObject tv)
        {
            var result = string.Format("{0}:{1}:{2}", tv.Time.Hour, tv.Time.Minute, tv.Time.Second);
            return result;
        }

        /// <summary>
        /// When a pending list exists and is not null, reading this property also rebuilds the
        /// property's ItemsSource grid rows from it. Otherwise it returns the loaded value or a new
        /// empty list. There is no setter; edits go through the DevObjPropReference methods below.
        /// </summary>
        public List<BACnetDevObjPropReference> ListOfObjectPropertyReferences
        {
            get
            {
                List<BACnetDevObjPropReference> result;
                if (TryGetChangedValueListDevObjPropReference(PropertyListOfObjectPropertyReferences, out result))
                {
                    if (result != null) 
                    {
                        // The empty list created here is replaced by the result on the next line.
                        var itemSource = new List<BACnetDevObjPropRefGridDisplay>();
                        itemSource = BACnetObjectSchedule.GetListOfObjectPropertyRefItemsSource(result);
                        PropertyListOfObjectPropertyReferences.ItemsSource = itemSource;
                    }
                    return result;
                }
                return PropertyListOfObjectPropertyReferences != null && PropertyListOfObjectPropertyReferences.Value != null
                           ? PropertyListOfObjectPropertyReferences.Value
                           : new List<BACnetDevObjPropReference>();
            }
        }

        public BACnetPropertyObjectListBACnetDevObjPropReference PropertyListOfObjectPropertyReferences
        {
            get { return TypedInstance.ListOfObjectPropertyReferences; }
        }

        public uint PriorityForWriting
        {
            get
            {
                uint result;
                if (TryGetChangedValueUInt(PropertyPriorityForWriting, out result))
                {
                    return result;
                }
                // Falls back to 0 when the property object is missing.
                return PropertyPriorityForWriting != null ? PropertyPriorityForWriting.Value : 0;
            }
            set
            {
                if (Instance != null && PropertyPriorityForWriting != null &&
                    PropertyPriorityForWriting.PropertyId != null && !PropertyPriorityForWriting.IsReadOnly)
                {
                    AddChangedValue(PropertyPriorityForWriting, value);
                    NotifyPropertyChanged("PriorityForWriting");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyPriorityForWriting
        {
            get { return TypedInstance.PriorityForWriting; }
        }

        public bool OutOfService
        {
            get
            {
                bool result;
                if (TryGetChangedValueBool(PropertyOutOfService, out result))
                {
                    return result;
                }

                // A missing property object reads as false.
                return PropertyOutOfService != null && PropertyOutOfService.Value;
            }
            set
            {
                if (Instance != null && PropertyOutOfService != null &&
                    PropertyOutOfService.PropertyId != null && !PropertyOutOfService.IsReadOnly)
                {
                    AddChangedValue(PropertyOutOfService, value);
                    NotifyPropertyChanged("OutOfService");
                }
            }
        }

        public BACnetPropertyObjectBool PropertyOutOfService
        {
            get { return TypedInstance.OutOfService; }
        }

        /// <summary>
        /// Returns a new list of 17 labels on each read. Index 0 is the undefined entry, and index
        /// n holds the label for priority n for n from 1 to 16, so the combo index equals the
        /// priority number from 1 upward.
        /// </summary>
        public List<string> PrioComboItems
        {
            get
            {
                var result = new List<string> { "Undefined (-1)", "ManualLifeSafety (1)", "AutoLifeSafety (2)",
                                                "Available_03 (3)", "Available_04 (4)", "CriticalEquipCtrl (5)",
                                                "MinimumOnOff (6)", "Available_07 (7)", "ManualOperator (8)",
                                                "Available_09 (9)", "Available_10 (10)", "Available_11 (11)",
                                                "Available_12 (12)", "Available_13 (13)", "Available_14 (14)",
                                                "Available_15 (15)", "Default (16)" };
                return result;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Raises notifications for a fixed list of names after the base class has raised its own.
        /// These include names not declared among this class's properties, such as Description,
        /// Reliability and SpecialEvents. Every name is raised whether or not its value changed.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("Description");
            NotifyPropertyChanged("EffectivePeriod");
            NotifyPropertyChanged("EffectivePeriodFromDate");
            NotifyPropertyChanged("EffectivePeriodToDate");
            NotifyPropertyChanged("ExceptionSchedule");
            NotifyPropertyChanged("ListOfObjectPropertyReferences");
            NotifyPropertyChanged("OutOfService");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("PrioComboItems");
            NotifyPropertyChanged("PriorityForWriting");
            NotifyPropertyChanged("ProfileName");
            NotifyPropertyChanged("Reliability");
            NotifyPropertyChanged("ScheduleDefault");
            NotifyPropertyChanged("StatusFault");
            NotifyPropertyChanged("StatusFlags");
            NotifyPropertyChanged("StatusInAlarm");
            NotifyPropertyChanged("StatusOutOfService");
            NotifyPropertyChanged("StatusOverridden");
            NotifyPropertyChanged("WeeklySchedule");
            NotifyPropertyChanged("SpecialEvents");
            NotifyPropertyChanged("WeeklyScheduleExists");
            NotifyPropertyChanged("ExceptionScheduleExists");
        }

        /// <summary>
        /// Appends a special event to the current exception schedule. If the schedule or its
        /// SpecialEvents list is missing, it is created first. The whole schedule is then stored as
        /// a pending change and both lists are rebuilt.
        /// </summary>
        public void AddNewSpecialEvent(BACnetSpecialEvent se)
        {
            var exceptionschedule = PropertyExceptionSchedule;
            // Clears the display list up front. RefreshExceptionEntryList refills it from the
            // updated schedule further down.
            ListofExceptionSchedules.Clear();

            BACnetExceptionSchedule itemSource;
            if (!TryGetChangedValueBACnetExceptionSchedule(exceptionschedule, out itemSource)
                && exceptionschedule != null && exceptionschedule.ItemsSource != null)
            {
                // The object resolved here is changed directly by the Add below. That same object
                // is then registered as the changed value.
                itemSource = exceptionschedule.ItemsSource;
            }

            if (itemSource == null)
            {
                itemSource = new BACnetExceptionSchedule();
            }
            if(itemSource.SpecialEvents == null)
                itemSource.SpecialEvents = new List<BACnetSpecialEvent>();

            itemSource.SpecialEvents.Add(se);

            AddChangedValue(exceptionschedule, itemSource);
            RefreshEntryList();
            RefreshExceptionEntryList();
            NotifyPropertyChanged("SpecialEvents");
        }

        /// <summary>
        /// Adds tv directly to se.Entries, so se must be an event held by the resolved schedule for
        /// the addition to be included when the schedule is stored. se.Entries must not be null.
        /// itemSource is resolved only to be handed back to AddChangedValue.
        /// </summary>
        public void AddNewSpecialEventTimeValueEntry(BACnetSpecialEvent se, BACnetTimeValueObject tv)
        {
            var exceptionschedule = PropertyExceptionSchedule;
            ListofExceptionSchedules.Clear();

            BACnetExceptionSchedule itemSource;
            if (!TryGetChangedValueBACnetExceptionSchedule(exceptionschedule, out itemSource)
                && exceptionschedule != null && exceptionschedule.ItemsSource != null)
            {
                itemSource = exceptionschedule.ItemsSource;
            }

            se.Entries.Add(tv);

            AddChangedValue(exceptionschedule, itemSource);
            RefreshEntryList();
            RefreshExceptionEntryList();
            NotifyPropertyChanged("SpecialEvents");
            NotifyPropertyChanged("ExceptionSchedule");
        }

        /// <summary>
        /// Removes the first entry equal to timeValue from the event's Entries, doing nothing if it
        /// is absent. The schedule is then re-registered and both lists are rebuilt.
        /// </summary>
        public void DeleteExceptionScheduleTimeValueEntry(BACnetSpecialEvent specialEvent, BACnetTimeValueObject timeValue)
        {
            var exceptionschedule = PropertyExceptionSchedule;
            ListofExceptionSchedules.Clear();

            BACnetExceptionSchedule itemSource;
            if (!TryGetChangedValueBACnetExceptionSchedule(exceptionschedule, out itemSource)
                && exceptionschedule != null && exceptionschedule.ItemsSource != null)
            {
                itemSource = exceptionschedule.ItemsSource;
            }

            if (specialEvent.Entries != null)
            {
                specialEvent.Entries.Remove(timeValue);
            }

            AddChangedValue(exceptionschedule, itemSource);
            RefreshEntryList();
            RefreshExceptionEntryList();
            NotifyPropertyChanged("SpecialEvents");
            NotifyPropertyChanged("ExceptionSchedule");
        }

        /// <summary>
        /// Removes a whole special event by list equality. itemSource must resolve to a non-null
        /// schedule, because its SpecialEvents is accessed without a null check.
        /// </summary>
        public void DeleteExceptionScheduleEntry(BACnetSpecialEvent entry)
        {
            var exceptionschedule = PropertyExceptionSchedule;
            ListofExceptionSchedules.Clear();

            BACnetExceptionSchedule itemSource;
            if (!TryGetChangedValueBACnetExceptionSchedule(exceptionschedule, out itemSource)
                && exceptionschedule != null && exceptionschedule.ItemsSource != null)
            {
                itemSource = exceptionschedule.ItemsSource;
            }

            if (itemSource.SpecialEvents != null)
            {
                itemSource.SpecialEvents.Remove(entry);
            }

            AddChangedValue(exceptionschedule, itemSource);
            RefreshEntryList();
            RefreshExceptionEntryList();
            NotifyPropertyChanged("SpecialEvents");
        }

        /// <summary>
        /// The day value is one higher than the array index: a day whose numeric value is 1 goes to
        /// DailySchedules[0]. A missing day schedule is created with an empty Entries list. This
        /// method does not rebuild ListOfWeeklySchedules; RefreshDailySchedule does that.
        /// </summary>
        public void AddNewDailyScheduleEntry(BACnetTimeValueObject tv, eBACnetDayOfWeek day)
        {
            var weeklySchedule = PropertyWeeklySchedule;
            BACnetWeeklySchedule itemSource;
            if (!TryGetChangedValueBACnetWeeklySchedule(weeklySchedule, out itemSource)
                && weeklySchedule != null && weeklySchedule.ItemsSource != null)
            {
                itemSource = weeklySchedule.ItemsSource;
            }
            var dailySchedule = itemSource.DailySchedules[(int)day - 1];
            if (dailySchedule == null)
            {
                dailySchedule = new BACnetDailySchedule
                    {
                        Entries = new List<BACnetTimeValueObject>(),
                    };
                itemSource.DailySchedules[(int)day - 1] = dailySchedule;
            }

            dailySchedule.Entries.Add(tv);
            // Incremented by hand to keep EntryCount in step with Entries. RefreshEntryList skips
            // any day whose EntryCount is 0.
            dailySchedule.EntryCount += 1;

            AddChangedValue(weeklySchedule, itemSource);
            NotifyPropertyChanged("WeeklySchedule");
        }

        /// <summary>
        /// Uses the display row's Weekday value directly as the array index, matching how
        /// RefreshEntryList assigned it from the index. A value of -1 means the row has no day, and
        /// the method returns without changes.
        /// </summary>
        public void DeleteDailyScheduleEntry(BacNetTimeValueObjectDisplay entry)
        {
            var id = (int)entry.Weekday;
            if (id == -1)
                return;

            var weeklySchedule = PropertyWeeklySchedule;
            BACnetWeeklySchedule itemSource;
            if (!TryGetChangedValueBACnetWeeklySchedule(weeklySchedule, out itemSource)
                && weeklySchedule != null && weeklySchedule.ItemsSource != null)
            {
                itemSource = weeklySchedule.ItemsSource;
            }

            var dailySchedule = itemSource.DailySchedules[id];
            if (dailySchedule.EntryCount < 1)
                return;

            // Matches are collected first and removed afterwards, because removing from a List
            // while enumerating it with foreach throws InvalidOperationException.
            var valuesToDelete = new List<BACnetTimeValueObject>();
            foreach (var tv in dailySchedule.Entries)
            {
                if ((
                        (entry.Time.Hour == tv.Time.Hour)
                        && (entry.Time.Minute == tv.Time.Minute)
                        && (entry.Time.Second == tv.Time.Second)
                    ))
                {
                    // An entry matches on equal hour, minute and second, plus either == between
                    // the display value and the buffer, or both being null. Every match is
                    // removed, so duplicates go together.
                    if (entry.Value == tv.Value.Buffer || (tv.Value.Buffer == null && entry.IsValueNull))
                    {
                        valuesToDelete.Add(tv);
                    }
                }
            }
            foreach (var tv in valuesToDelete)
            {
                dailySchedule.Entries.Remove(tv);
            }

            // Resynchronises EntryCount with the real count after removal. For example, 3 entries
            // with 2 matches leave EntryCount at 1.
            dailySchedule.EntryCount = (uint)dailySchedule.Entries.Count;

            AddChangedValue(weeklySchedule, itemSource);
            NotifyPropertyChanged("WeeklySchedule");

        }

        public void RefreshDailySchedule()
        {
            RefreshEntryList();
        }

        /// <summary>
        /// Looks up the day by weekdayNumber used as a direct array index. Returns the first entry
        /// whose time and value match, or null when the day has EntryCount below 1 or no entry
        /// matches.
        /// </summary>
        public BACnetTimeValueObject GetDailyScheduleEntry(BacNetTimeValueObjectDisplay entry, int weekdayNumber)
        {
            var weeklySchedule = PropertyWeeklySchedule;
            BACnetWeeklySchedule itemSource;
            if (!TryGetChangedValueBACnetWeeklySchedule(weeklySchedule, out itemSource)
                && weeklySchedule != null && weeklySchedule.ItemsSource != null)
            {
                itemSource = weeklySchedule.ItemsSource;
            }

            var dailySchedule = itemSource.DailySchedules[weekdayNumber];
            if (dailySchedule.EntryCount < 1)
                return null;

            // Compare
            object valueToCompare = entry.IsValueNull ? null : entry.Value;
            return dailySchedule.Entries.FirstOrDefault(tv =>
                                                        (entry.Time.Hour == tv.Time.Hour) &&
                                                        (entry.Time.Minute == tv.Time.Minute) &&
                                                        (entry.Time.Second == tv.Time.Second) &&
                                                        valueToCompare == tv.Value.Buffer
                );
        }

        /// <summary>
        /// Re-registers the loaded ItemsSource as the changed value, for use after entries were
        /// edited in place. It ignores any pending weekly value, and does nothing when no loaded
        /// source exists.
        /// </summary>
        public void SaveDailyScheduleEntryEntry()
        {
            var weeklySchedule = PropertyWeeklySchedule;

            if (weeklySchedule != null && weeklySchedule.ItemsSource != null)
            {
                AddChangedValue(weeklySchedule, weeklySchedule.ItemsSource);
                RefreshEntryList();
                NotifyPropertyChanged("WeeklySchedule");
            }
        }

        /// <summary>
        /// The schedule object maintains the reference list itself. This method only raises the
        /// change notification, and so do the delete and save methods below.
        /// </summary>
        public void AddNewDevObjPropReference(BACnetDevObjPropReference newEntry)
        {
            TypedInstance.AddNewDevObjPropReference(newEntry);
            NotifyPropertyChanged("ListOfObjectPropertyReferences");
        }

        public void DeleteDevObjPropRef(BACnetDevObjPropReference entry)
        {
            TypedInstance.DeleteDevObjPropRef(entry);
            NotifyPropertyChanged("ListOfObjectPropertyReferences");
        }

        public void SaveDevObjPropReferences(BACnetDevObjPropReference selectedItem, BACnetDevObjPropReference updatedItem)
        {
            TypedInstance.SaveDevObjPropReferences(selectedItem, updatedItem);
            NotifyPropertyChanged("ListOfObjectPropertyReferences");
        }

        /// <summary>
        /// Re-registers the current exception schedule, pending or loaded, as the changed value
        /// without modifying it, then rebuilds both lists. Call it after editing special events in
        /// place.
        /// </summary>
        public void SaveExceptionSchedule()
        {
            var exceptionschedule = PropertyExceptionSchedule;
            ListofExceptionSchedules.Clear();

            BACnetExceptionSchedule itemSource;
            if (!TryGetChangedValueBACnetExceptionSchedule(exceptionschedule, out itemSource)
                && exceptionschedule != null && exceptionschedule.ItemsSource != null)
            {
                itemSource = exceptionschedule.ItemsSource;
            }

            AddChangedValue(exceptionschedule, itemSource);
            RefreshEntryList();
            RefreshExceptionEntryList();
            NotifyPropertyChanged("ExceptionSchedule");
            NotifyPropertyChanged("SpecialEvents");
        }

        /// <summary>
        /// Infers the data type from the first entry of DailySchedules[0] only. It returns Null
        /// when there is no schedule, when that day is null or when it has no entries. The other
        /// days are not consulted.
        /// </summary>
        public eBACnetDataType GetSelectedDataTypeForDailySchedule()
        {
            eBACnetDataType type = eBACnetDataType.Null;
            BACnetWeeklySchedule itemSource;
            if (!TryGetChangedValueBACnetWeeklySchedule(PropertyWeeklySchedule, out itemSource)
                && PropertyWeeklySchedule != null && PropertyWeeklySchedule.ItemsSource != null)
            {
                itemSource = PropertyWeeklySchedule.ItemsSource;
            }
            var dailySchedule = itemSource != null ? itemSource.DailySchedules[0] : null;
            if (dailySchedule != null && dailySchedule.Entries.Count > 0)
            {
                var entry = dailySchedule.Entries[0];
                type = entry.Value.Tag.EnumValue;
            }
            return type;
        }

        /// <summary>
        /// Infers the data type from the first entry of the first special event only. It returns
        /// Null when there is no schedule, no events, a null first event, or an event with no
        /// entries.
        /// </summary>
        public eBACnetDataType GetSelectedDataTypeForSpecialEvent()
        {
            eBACnetDataType type = eBACnetDataType.Null;
            BACnetExceptionSchedule itemSource;
            if (!TryGetChangedValueBACnetExceptionSchedule(PropertyExceptionSchedule, out itemSource)
                && PropertyExceptionSchedule != null && PropertyExceptionSchedule.ItemsSource != null)
            {
                itemSource = PropertyExceptionSchedule.ItemsSource;
            }
            if (itemSource != null && itemSource.SpecialEvents != null && itemSource.SpecialEvents.Count > 0)
            {
                var specialEvent = itemSource.SpecialEvents[0];
                if (specialEvent != null && specialEvent.Entries.Count > 0)
                {
                    var entry = specialEvent.Entries[0];
                    type = entry.Value.Tag.EnumValue;
                }
            }
            return type;
        }
        #endregion
    }
}
