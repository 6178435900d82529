/*
 * Edits one BACnet special event's period and priority in memory for a dialog. The main
 * constructor copies the event's period into flat fields: start and end date parts, week-n-day
 * parts, or a calendar index. It does this while Init suppresses HasChanged, then notifies the
 * view. The view switches the kind through EntryType and edits the fields, and each setter marks
 * HasChanged. SaveData writes the priority back and builds a new period from the fields for the
 * current kind; when nothing changed it does nothing.
 */
namespace SyveTor.Factory.Controller.BACnet
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    using SyveTor.StringTables;

    using SolreZo.BACnet.BACnetBaseLibrary;
    using SolreZo.BACnet.BACnetObjectLibrary;

    #endregion Using Directives

    #region Class DetailViewControllerBACnetEditSpecialEvent

    /// <summary>
    /// Edit controller for a BACnet special event.
    /// </summary>
    public class DetailViewControllerBACnetEditSpecialEvent : DetailViewControllerBACnet
    {
        #region Constructors and Destructor

        /// <summary>
        /// Init stays true until the last line, so the many setter calls here leave HasChanged
        /// false and a newly opened editor starts unchanged.
        /// </summary>
        public DetailViewControllerBACnetEditSpecialEvent(BACnetSpecialEvent entry, Dictionary<BACnetObjectId, string> calendars)
        {
            Init = true;
            BACnetSpecialEventInstance = entry;
            CalendarObjects = calendars;
            EventPriority = entry.EventPriority;

            EntryTypes = new Dictionary<eDateType, string>
                                 {
                                     { eDateType.Date, Resources.BACnetEditCalendarEntry_InitControls_Datum },
                                     { eDateType.DateRange, Resources.BACnetEditCalendarEntry_InitControls_Datumsbereich },
                                     { eDateType.Weeknday, Resources.BACnetEditCalendarEntry_InitControls_Woche_Tag },
                                     { eDateType.Reference, Resources.DetailViewControllerBACnetEditSpecialEvent_DetailViewControllerBACnetEditSpecialEvent_Calendar_Reference }
                                 };
            // Week-of-month keys: 1 to 5 select the day ranges named by the resources, 6 the last
            // seven days, and 255 any week.
            WndWeekItems = new Dictionary<int, string>
                               {
                                   { 255, "*" },
                                   { 1, Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__1____7_ },
                                   { 2, Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__8____14_ },
                                   { 3, Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__15____21_ },
                                   { 4, Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__22____28_ },
                                   { 5, Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__29____31_ },
                                   { 6, Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry_letzte_7_Tage },
                               };
            // Day keys run from 1 = Monday to 7 = Sunday, with 255 meaning any day.
            WeekDays = new Dictionary<int, string>
                               {
                                   { 255, "*" },
                                   { 1, Resources.Monday },
                                   { 2, Resources.Tuesday },
                                   { 3, Resources.Wednesday },
                                   { 4, Resources.Thursday },
                                   { 5, Resources.Friday },
                                   { 6, Resources.Saturday },
                                   { 7, Resources.Sunday },
                               };

            // Every part starts as unspecified (255, or the library's unspecified year), so parts
            // the period does not carry remain wildcards.
            StartDay = 255;
            StartMonth = 255;
            StartYear = BACnetConstants.UnspecifiedYear;
            StartDoW = 255;
            EndDay = 255;
            EndMonth = 255;
            EndYear = BACnetConstants.UnspecifiedYear;
            EndDoW = 255;
            WndDow = 255;
            WndMonth = 255;
            WndWeek = 255;
            // Calendar-entry periods are told apart by runtime type, tried as BACnetDate, then
            // BACnetDateRange, then BACnetWeekNDay, and isSet stops the later checks once one
            // matches. If none matches, DateType keeps its default, Date.
            if (entry.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarEntry)
            {
                var isSet = false;

                // date?
                var date = BACnetSpecialEventInstance.Period as BACnetDate;
                if (date != null)
                {
                    isSet = true;
                    DateType = eDateType.Date;
                    StartDay = date.DayOfMonth;
                    StartDoW = date.DayOfWeek;
                    StartMonth = date.Month;
                    StartYear = date.Year;
                }

                if (!isSet)
                {
                    // daterange?
                    var dateRange = BACnetSpecialEventInstance.Period as BACnetDateRange;
                    if (dateRange != null)
                    {
                        isSet = true;
                        DateType = eDateType.DateRange;
                        StartDay = dateRange.Start.DayOfMonth;
                        StartDoW = dateRange.Start.DayOfWeek;
                        StartMonth = dateRange.Start.Month;
                        StartYear = dateRange.Start.Year;
                        EndDay = dateRange.End.DayOfMonth;
                        EndDoW = dateRange.End.DayOfWeek;
                        EndMonth = dateRange.End.Month;
                        EndYear = dateRange.End.Year;
                    }
                }

                if (!isSet)
                {
                    // WeekNDay?
                    var weekNDay = BACnetSpecialEventInstance.Period as BACnetWeekNDay;
                    if (weekNDay != null)
                    {
                        DateType = eDateType.Weeknday;
                        // The enum parts are cast to int to match the int fields and the int
                        // dictionary keys used by the view.
                        WndDow = (int)weekNDay.DayOfWeek;
                        WndMonth = (int)weekNDay.Month;
                        WndWeek = weekNDay.WeekOfMonth;
                    }
                }
            }
            else
            {
                // calendarReference?
                if (entry.Period is BACnetObjectId)
                {
                    // The calendar is stored as its position in CalendarObjects' enumeration.
                    // Example: with keys A, B, C and a period of B, SelectedCalendar becomes 1. If
                    // the id is absent or the period is not an object id, SelectedCalendar keeps
                    // its default 0.
                    var id = (BACnetObjectId)entry.Period;
                    var idx = 0;
                    foreach (var kvp in CalendarObjects)
                    {
                        if (kvp.Key == id)
                        {
                            // calendar gefunden
                            SelectedCalendar = idx;
                            break;
                        }
                        idx++;
                    }
                }

                // Any tag other than calendar entry is edited as a calendar reference.
                DateType = eDateType.Reference;
            }

            // Raised after all fields are set, so the view reads the finished state.
            NotifyPropertyChanged("EntryTypes");
            NotifyPropertyChanged("WndWeekItems");
            NotifyPropertyChanged("WeekDays");
            NotifyPropertyChanged("StartDay");
            NotifyPropertyChanged("StartDoW");
            NotifyPropertyChanged("StartYear");
            NotifyPropertyChanged("StartMonth");
            NotifyPropertyChanged("EndDay");
            NotifyPropertyChanged("EndDoW");
            NotifyPropertyChanged("EndYear");
            NotifyPropertyChanged("EndMonth");
            NotifyPropertyChanged("WndDow");
            NotifyPropertyChanged("WndMonth");
            NotifyPropertyChanged("WndWeek");
            NotifyPropertyChanged("CalendarObjects");
            NotifyPropertyChanged("SelectedCalendar");
            NotifyPropertyChanged("StartDateCaption");
            Init = false;
        }

        /// <summary>
        /// Leaves the event, the dictionaries and the calendars unset, with Init false, so any
        /// setter call here marks HasChanged at once.
        /// </summary>
        public DetailViewControllerBACnetEditSpecialEvent()
        {
        }

        #endregion Constructors and Destructor

        #region Public Properties

        /// <summary>
        /// The event is edited in place, and only SaveData writes to it.
        /// </summary>
        public BACnetSpecialEvent BACnetSpecialEventInstance { get; set; }

        private byte _eventPriority;

        /// <summary>
        /// Copied from the event in the constructor and written back only by SaveData.
        /// </summary>
        public byte EventPriority
        {
            get
            {
                return _eventPriority;
            }

            set
            {
                _eventPriority = value;
                HasChanged = true;
            }
        }

        public Dictionary<eDateType, string> EntryTypes { get; set; }

        public Dictionary<int, string> WeekDays { get; set; }

        public Dictionary<int, string> WndWeekItems { get; set; }

        /// <summary>
        /// Exposes DateType as an int for binding.
        /// </summary>
        public int EntryType
        {
            get
            {
                return (int)DateType;
            }

            set
            {
                // Only the editor's kind is switched here. The event's tag and Period are rebuilt
                // only in SaveData, so Cancel leaves the event as it was.
                DateType = (eDateType)value;
                HasChanged = true;
                NotifyPropertyChanged("EntryType");
                NotifyPropertyChanged("IsDate");
                NotifyPropertyChanged("IsDateRange");
                NotifyPropertyChanged("IsWeekNDay");
                NotifyPropertyChanged("IsCalendarReference");
                NotifyPropertyChanged("StartDateCaption");
                NotifyPropertyChanged("DateType");
            }
        }

        /// <summary>
        /// The start fields hold the single date for Date and the range start for DateRange, hence
        /// the two captions.
        /// </summary>
        public string StartDateCaption
        {
            get
            {
                if (EntryType == (int)eDateType.Date)
                {
                    return Resources.DetailViewControllerBACnetEditCalendarEntry_StartDateCaption_Datum_;
                }

                return Resources.DetailViewControllerBACnetEditCalendarEntry_StartDateCaption_Startdatum_;
            }
        }

        #endregion Public Properties

        #region Public Methods

        public enum eDateType
        {
            Date = 0,
            DateRange = 1,
            Weeknday = 2,
            Reference = 3
        }

        #endregion Public Methods

        #region Private Properties

        private eDateType DateType { get; set; }

        /// <summary>
        /// Also true for DateRange, since both kinds show the start date fields.
        /// </summary>
        public bool IsDate
        {
            get
            {
                return DateType == eDateType.Date || DateType == eDateType.DateRange;
            }
        }

        public bool IsDateRange
        {
            get
            {
                return DateType == eDateType.DateRange;
            }
        }

        public bool IsWeekNDay
        {
            get
            {
                return DateType == eDateType.Weeknday;
            }
        }

        public bool IsCalendarReference
        {
            get
            {
                return DateType == eDateType.Reference;
            }
        }

        public Dictionary<BACnetObjectId, string> CalendarObjects { get; set; }

        /// <summary>
        /// An index into CalendarObjects' enumeration order, not a key. Setting it neither notifies
        /// nor marks HasChanged.
        /// </summary>
        public int SelectedCalendar { get; set; }

        private int _startDay;

        /// <summary>
        /// Any value that BACnetDate.IsDateValueUnspecified treats as unspecified reads back as
        /// 255, so the view sees a single wildcard value. The setter stores the raw value and marks
        /// HasChanged but, unlike StartDoW, does not notify.
        /// </summary>
        public int StartDay
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_startDay))
                {
                    return _startDay;
                }

                return 255;
            }

            set
            {
                _startDay = value;
                HasChanged = true;
            }
        }

        private int _startMonth;

        public int StartMonth
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_startMonth))
                {
                    return _startMonth;
                }

                return 255;
            }

            set
            {
                _startMonth = value;
                HasChanged = true;
            }
        }

        private int _startYear;

        /// <summary>
        /// Follows the day pattern for years, using IsYearValueUnspecified and
        /// BACnetConstants.UnspecifiedYear as the wildcard.
        /// </summary>
        public int StartYear
        {
            get
            {
                if (!BACnetDate.IsYearValueUnspecified(_startYear))
                {
                    return _startYear;
                }

                return BACnetConstants.UnspecifiedYear;
            }

            set
            {
                _startYear = value;
                HasChanged = true;
            }
        }

        private int _startDow;

        public int StartDoW
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_startDow))
                {
                    return _startDow;
                }

                return 255;
            }

            set
            {
                _startDow = value;
                HasChanged = true;
                NotifyPropertyChanged("StartDoW");
            }
        }

        private int _endDay;

        public int EndDay
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_endDay))
                {
                    return _endDay;
                }

                return 255;
            }

            set
            {
                _endDay = value;
                HasChanged = true;
            }
        }

        private int _endMonth;

        public int EndMonth
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_endMonth))
                {
                    return _endMonth;
                }

                return 255;
            }

            set
            {
                _endMonth = value;
                HasChanged = true;
            }
        }

        private int _endYear;

        public int EndYear
        {
            get
            {
                if (!BACnetDate.IsYearValueUnspecified(_endYear))
                {
                    return _endYear;
                }

                return BACnetConstants.UnspecifiedYear;
            }

            set
            {
                _endYear = value;
                HasChanged = true;
            }
        }

        private int _endDayOfWeek;

        public int EndDoW
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_endDayOfWeek))
                {
                    return _endDayOfWeek;
                }

                return 255;
            }

            set
            {
                _endDayOfWeek = value;
                HasChanged = true;
            }
        }

        private int _wndMonth;

        public int WndMonth
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_wndMonth))
                {
                    return _wndMonth;
                }

                return 255;
            }

            set
            {
                _wndMonth = value;
                HasChanged = true;
            }
        }

        private int _wndDayOfWeek;

        public int WndDow
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_wndDayOfWeek))
                {
                    return _wndDayOfWeek;
                }

                return 255;
            }

            set
            {
                _wndDayOfWeek = value;
                HasChanged = true;
            }
        }

        private int _wndWeek;

        /// <summary>
        /// Unlike the other parts, this is returned without normalising, so its 255 default comes
        /// straight from the constructor.
        /// </summary>
        public int WndWeek
        {
            get
            {
                return _wndWeek;
            }

            set
            {
                _wndWeek = value;
                HasChanged = true;
                NotifyPropertyChanged("WndWeek");
            }
        }

        /// <summary>
        /// Shows a range hint for the field named by captionName, listing the BACnet special values
        /// such as 32 for the last day and 13 and 14 for odd and even months. A null or empty name
        /// clears the hint; any name other than "day" or "month" leaves the current hint in place.
        /// </summary>
        public void ChangeNotesCaption(string captionName)
        {
            if (string.IsNullOrEmpty(captionName))
            {
                Notes = string.Empty;
                return;
            }

            if (captionName == "day")
            {
                Notes =
                    Resources
                        .DetailViewControllerBACnetEditCalendarEntry_ChangeNotesCaption_Wert_von_1___31__32_für__letzter_Tag_im_Monat_;
            }
            else if (captionName == "month")
            {
                Notes =
                    Resources
                        .DetailViewControllerBACnetEditCalendarEntry_ChangeNotesCaption_Wert_von_1___12__13_für_ungerade_und_14_für_gerade_Monate;
            }
        }

        private string _notes;

        public string Notes
        {
            get
            {
                return _notes;
            }

            set
            {
                _notes = value;
                NotifyPropertyChanged("Notes");
            }
        }

        /// <summary>
        /// Builds a new Period object of the kind chosen by EntryType and sets the matching Tag, so
        /// a kind switched in the editor takes effect only here. EventPriority is written first for
        /// every kind.
        /// </summary>
        public void SaveData()
        {
            // HasChanged is false only if no setter ran after construction, so an untouched dialog
            // leaves the event, priority included, as it was.
            if (!HasChanged)
            {
                // nothing changed -> return
                return;
            }

            BACnetSpecialEventInstance.EventPriority = EventPriority;

            if (EntryType == (int)eDateType.Date)
            {
                // Wildcard parts pass through as 255 (or the unspecified year), because the
                // getters normalise them.
                var date = new BACnetDate
                               {
                                   DayOfMonth = StartDay,
                                   Month = StartMonth,
                                   Year = StartYear,
                                   DayOfWeek = StartDoW
                               };

                BACnetSpecialEventInstance.Tag = BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarEntry;
                BACnetSpecialEventInstance.Period = date;
            }
            else if (EntryType == (int)eDateType.DateRange)
            {
                var dateRange = new BACnetDateRange();
                dateRange.Start.DayOfMonth = StartDay;
                dateRange.Start.Month = StartMonth;
                dateRange.Start.Year = StartYear;
                dateRange.Start.DayOfWeek = StartDoW;
                dateRange.End.DayOfMonth = EndDay;
                dateRange.End.Month = EndMonth;
                dateRange.End.Year = EndYear;
                dateRange.End.DayOfWeek = EndDoW;

                BACnetSpecialEventInstance.Tag = BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarEntry;
                BACnetSpecialEventInstance.Period = dateRange;
            }
            else if (EntryType == (int)eDateType.Weeknday)
            {
                // WndDow is cast unchanged, so 255 becomes the eBACnetDayOfWeek value with that
                // number. WndMonth 255 is mapped to the enum's default value instead.
                var weeknDay = new BACnetWeekNDay { DayOfWeek = (eBACnetDayOfWeek)WndDow };
                if (WndMonth != 255)
                {
                    weeknDay.Month = (eBACnetMonth)WndMonth;
                }
                else
                {
                    weeknDay.Month = default(eBACnetMonth);
                }

                weeknDay.WeekOfMonth = WndWeek;

                BACnetSpecialEventInstance.Tag = BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarEntry;
                BACnetSpecialEventInstance.Period = weeknDay;
            }
            else
            {
                // calendar reference
                BACnetSpecialEventInstance.Tag = BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference;
                // Turns SelectedCalendar back into a key by counting through CalendarObjects in
                // enumeration order, the same walk the constructor made. If the index is past the
                // end, Tag still becomes calendar reference while Period keeps its previous
                // object.
                var idx = 0;
                foreach (var kvp in CalendarObjects)
                {
                    if (idx == SelectedCalendar)
                    {
                        BACnetSpecialEventInstance.Period = kvp.Key;
                        break;
                    }

                    idx++;
                }
            }
        }

        #endregion // Private Properties

        #region Private Fields

        /// <summary>
        /// True only while the main constructor runs; during that time HasChanged ignores writes.
        /// </summary>
        private bool Init { get; set; }

        private bool _hasChanged;
        /// <summary>
        /// Writes made during Init are dropped, including writes of false. Nothing in this class
        /// sets it back to false, so it stays true after the first edit.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return _hasChanged;
            }
            set
            {
                if (!Init)
                {
                    _hasChanged = value;
                }
            }
        }

        #endregion // Private Fields
    }

    #endregion // Class DetailViewControllerBACnetEditSpecialEvent
}
