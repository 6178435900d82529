/*
 * Holds one BACnet calendar entry in editable form for a WPF dialog. The constructor splits the
 * entry's single date, date range or week-and-day value into separate int fields for day, month,
 * year, day of week and week of month, and fills the choice dictionaries for the view's lists. The
 * part getters map any value BACnetDate treats as unspecified to one marker per part, so the view
 * and the save step see a single representation. EntryType selects which field groups the view
 * shows. SaveData builds a new value of the chosen kind and puts it into the entry.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using SyveTor.Model;
using SyveTor.StringTables;

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetEditCalendarEntry:DetailViewControllerBACnet
    {
        /// <summary>
        /// The entry being edited, whose Tag and Entry SaveData replaces. SaveData needs this set,
        /// and the parameterless constructor leaves it null.
        /// </summary>
        public BACnetCalendarEntry CalenderEntryInstance { get; set; }

        /// <summary>
        /// Choice lists for the view, keyed by BACnet enum values. WeekDays and WndWeekItems each
        /// start with a "*" entry for the any or unspecified choice, while EntryTypes lists the
        /// three entry kinds.
        /// </summary>
        public Dictionary<eBACnetCalenderEntryType, string> EntryTypes { get; set; }
        public Dictionary<int, string> WeekDays { get; set; }
        public Dictionary<int, string> WndWeekItems { get; set; }

        /// <summary>
        /// Backing field for EntryType. The constructor writes it directly from entry.Tag, which
        /// bypasses the setter's notifications.
        /// </summary>
        private int _entryType;

        /// <summary>
        /// Changing the kind only switches the editor's fields; the entry keeps its Tag until
        /// SaveData builds the matching entry, so Cancel leaves it as it was.
        /// </summary>
        public int EntryType
        {
            get { return _entryType; }
            set
            {
                _entryType = value;
                NotifyPropertyChanged("EntryType");
                NotifyPropertyChanged("IsDate");
                NotifyPropertyChanged("IsDateRange");
                NotifyPropertyChanged("IsWeekNDay");
                NotifyPropertyChanged("StartDateCaption");
            }
        }

        /// <summary>
        /// The start fields carry the plain date label only for a single-date entry. A date range,
        /// and any other kind, gets the start-date label.
        /// </summary>
        public string StartDateCaption
        {
            get
            {
                if (EntryType == (int)eBACnetCalenderEntryType.CalenderEntryDate)
                {
                    return StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_StartDateCaption_Datum_;
                }
                return StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_StartDateCaption_Startdatum_;
            }
        }
        /// <summary>
        /// IsDate uses less-than, so it holds for every kind whose value lies below WeekNDay, not
        /// only CalenderEntryDate. IsDateRange and IsWeekNDay need an exact match.
        /// </summary>
        public bool IsDate { get { return EntryType < (int)eBACnetCalenderEntryType.WeekNDay; } }
        public bool IsDateRange { get { return EntryType == (int)eBACnetCalenderEntryType.CalenderEntryDateRange; } }
        public bool IsWeekNDay { get { return EntryType == (int)eBACnetCalenderEntryType.WeekNDay; } }

        /// <summary>
        /// Each date-part getter returns its stored value unless BACnetDate.IsDateValueUnspecified
        /// judges it unspecified. In that case it returns that part's marker from
        /// eBACnetUnusedDate, so every unspecified value reads back the same way. The setters store
        /// the raw value, and StartDoW and WndWeek are the only parts whose setters notify.
        /// </summary>
        public int StartDay
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_startDay))
                {
                    return _startDay;
                }
                return (int)eBACnetUnusedDate.UnspecifiedDay;
            }
            set
            {
                _startDay = value;
            }
        }
        public int StartMonth
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_startMonth))
                {
                    return _startMonth;
                }
                return (int)eBACnetUnusedDate.UnspecifiedMonth;
            }
            set
            {
                _startMonth = value;
            }
        }
        public int StartYear
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_startYear))
                {
                    return _startYear;
                }
                return (int)eBACnetUnusedDate.UnspecifiedYear;
            }
            set
            {
                _startYear = value;
            }
        }
        public int StartDoW
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_startDow))
                {
                    return _startDow;
                }
                return (int)eBACnetUnusedDate.UnspecifiedDayOfWeek;
            }
            // This is the only start part whose setter notifies, so a day-of-week change made in
            // code reaches bindings without a separate notification.
            set
            {
                _startDow = value;
                NotifyPropertyChanged("StartDoW");
            }
        }

        public int EndDay
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_endDay))
                {
                    return _endDay;
                }
                return (int)eBACnetUnusedDate.UnspecifiedDay;
            }
            set
            {
                _endDay = value;
            }
        }
        public int EndMonth
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_endMonth))
                {
                    return _endMonth;
                }
                return (int)eBACnetUnusedDate.UnspecifiedMonth;
            }
            set
            {
                _endMonth = value;
            }
        }
        public int EndYear
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_endYear))
                {
                    return _endYear;
                }
                return (int)eBACnetUnusedDate.UnspecifiedYear;
            }
            set
            {
                _endYear = value;
            }
        }
        public int EndDoW
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_endDayOfWeek))
                {
                    return _endDayOfWeek;
                }
                return (int)eBACnetUnusedDate.UnspecifiedDayOfWeek;
            }
            set
            {
                _endDayOfWeek = value;
            }
        }

        /// <summary>
        /// Month and day of week of a week-and-day entry are normalised like the date parts.
        /// </summary>
        public int WndMonth
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_wndMonth))
                {
                    return _wndMonth;
                }
                return (int)eBACnetUnusedDate.UnspecifiedMonth;
            }
            set
            {
                _wndMonth = value;
            }
        }
        public int WndDow
        {
            get
            {
                if (!BACnetDate.IsDateValueUnspecified(_wndDayOfWeek))
                {
                    return _wndDayOfWeek;
                }
                return (int)eBACnetUnusedDate.UnspecifiedDayOfWeek;
            }
            set
            {
                _wndDayOfWeek = value;
            }
        }
        /// <summary>
        /// The week of month is neither checked nor normalised on read, and its setter notifies the
        /// view.
        /// </summary>
        public int WndWeek
        {
            get { return _wndWeek; }
            set
            {
                _wndWeek = value;
                NotifyPropertyChanged("WndWeek");
            }
        }

        /// <summary>
        /// Sets the hint text for the field being edited. "day" and "month" select their range
        /// hints from the string resources, and null or empty clears the hint. Any other name
        /// leaves the current hint unchanged.
        /// </summary>
        public void ChangeNotesCaption(string captionName)
        {
            if (string.IsNullOrEmpty(captionName))
            {
                Notes = string.Empty;
                return;
            }
            else
            {
                if (captionName == "day")
                {
                    Notes = StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_ChangeNotesCaption_Wert_von_1___31__32_für__letzter_Tag_im_Monat_;
                }
                else
                {
                    if (captionName == "month")
                    {
                        Notes = StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_ChangeNotesCaption_Wert_von_1___12__13_für_ungerade_und_14_für_gerade_Monate;
                    }
                }
            }

        }
        private string _notes;
        /// <summary>
        /// Hint text bound by the view. Every assignment raises a notification, even when the text
        /// is the same.
        /// </summary>
        public string Notes
        {
            get { return _notes; }
            set
            {
                _notes = value;
                NotifyPropertyChanged("Notes");
            }
        }
        /// <summary>
        /// Raw backing values for the date parts. They may hold any int, and their getters
        /// normalise unspecified values on the way out.
        /// </summary>
        private int _startDay;
        private int _startMonth;
        private int _startYear;
        private int _startDow;

        private int _endDay;
        private int _endMonth;
        private int _endYear;
        private int _endDayOfWeek;

        private int _wndMonth;
        private int _wndDayOfWeek;
        private int _wndWeek;

        /// <summary>
        /// Loads the entry into the editor. All parts start as unspecified, then the parts of the
        /// entry's date, date range or week-and-day value overwrite them, and one batch of
        /// notifications refreshes the view at the end.
        /// </summary>
        public DetailViewControllerBACnetEditCalendarEntry(BACnetCalendarEntry entry)
        {
            CalenderEntryInstance = entry;
            EntryTypes = new Dictionary<eBACnetCalenderEntryType, string>
                {
                    {eBACnetCalenderEntryType.CalenderEntryDate,   StringTables.Resources.BACnetEditCalendarEntry_InitControls_Datum},
                    {eBACnetCalenderEntryType.CalenderEntryDateRange, StringTables.Resources.BACnetEditCalendarEntry_InitControls_Datumsbereich},
                    {eBACnetCalenderEntryType.WeekNDay,   StringTables.Resources.BACnetEditCalendarEntry_InitControls_Woche_Tag}
                };
            WndWeekItems = new Dictionary<int, string>
                {
                    {(int)eBACnetWeekOfMonth.WeekUnspecified,        "*"},
                    {(int)eBACnetWeekOfMonth.Week1to7,        StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__1____7_},
                    {(int)eBACnetWeekOfMonth.Week8to14,        StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__8____14_},
                    {(int)eBACnetWeekOfMonth.Week15to21,      StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__15____21_},
                    {(int)eBACnetWeekOfMonth.Week22to28,       StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__22____28_},
                    {(int)eBACnetWeekOfMonth.Week29to31,       StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry__29____31_},
                    {(int)eBACnetWeekOfMonth.WeekLast7,  StringTables.Resources.DetailViewControllerBACnetEditCalendarEntry_DetailViewControllerBACnetEditCalendarEntry_letzte_7_Tage}
                };
            WeekDays = new Dictionary<int, string>
                {
                    {(int)eBACnetDayOfWeek.Any,        "*"},
                    {(int)eBACnetDayOfWeek.Monday,     StringTables.Resources.Monday},
                    {(int)eBACnetDayOfWeek.Tuesday,    StringTables.Resources.Tuesday},
                    {(int)eBACnetDayOfWeek.Wednesday,  StringTables.Resources.Wednesday},
                    {(int)eBACnetDayOfWeek.Thursday,   StringTables.Resources.Thursday},
                    {(int)eBACnetDayOfWeek.Friday,     StringTables.Resources.Friday},
                    {(int)eBACnetDayOfWeek.Saturday,   StringTables.Resources.Saturday},
                    {(int)eBACnetDayOfWeek.Sunday,     StringTables.Resources.Sunday}
                };

            // Defaults are set first, so any part the entry does not carry stays unspecified, and
            // so does every part when Entry is not of the type its Tag names.
            StartDay = (int)eBACnetUnusedDate.UnspecifiedDay;
            StartMonth = (int)eBACnetUnusedDate.UnspecifiedMonth;
            StartYear = (int)eBACnetUnusedDate.UnspecifiedYear;
            StartDoW = (int)eBACnetUnusedDate.UnspecifiedDayOfWeek;

            EndDay = (int)eBACnetUnusedDate.UnspecifiedDay;
            EndMonth = (int)eBACnetUnusedDate.UnspecifiedMonth;
            EndYear = (int)eBACnetUnusedDate.UnspecifiedYear;
            EndDoW = (int)eBACnetUnusedDate.UnspecifiedDayOfWeek;

            WndDow = (int)eBACnetUnusedDate.UnspecifiedDayOfWeek;
            WndMonth = (int)eBACnetUnusedDate.UnspecifiedMonth;
            WndWeek = (int)eBACnetWeekOfMonth.WeekUnspecified;

            // Assigned to the field rather than the property, so the kind-dependent notifications
            // are not raised during construction.
            _entryType = entry.Tag;
            // Tag decides how Entry is cast. Each cast is checked, and a mismatch leaves the
            // defaults in place.
            switch (entry.Tag)
            {
                case (int)eBACnetCalenderEntryType.CalenderEntryDate:
                    var dat = CalenderEntryInstance.Entry as BACnetDate;
                    if (dat != null)
                    {
                        // Each part is tested again for unspecified here, so a part the entry
                        // marks unspecified in any form loads as the canonical marker.
                        StartDay = BACnetDate.IsDateValueUnspecified(dat.DayOfMonth) ? (int)eBACnetUnusedDate.UnspecifiedDay : dat.DayOfMonth;
                        StartDoW = BACnetDate.IsDateValueUnspecified(dat.DayOfWeek) ? (int)eBACnetUnusedDate.UnspecifiedDayOfWeek : dat.DayOfWeek;
                        StartMonth = BACnetDate.IsDateValueUnspecified(dat.Month) ? (int)eBACnetUnusedDate.UnspecifiedMonth : dat.Month;
                        StartYear = BACnetDate.IsDateValueUnspecified(dat.Year) ? (int)eBACnetUnusedDate.UnspecifiedYear : dat.Year;
                    }
                    break;

                case (int)eBACnetCalenderEntryType.CalenderEntryDateRange:
                    var dateRange= CalenderEntryInstance.Entry as BACnetDateRange;
                    if (dateRange != null)
                    {
                        StartDay = BACnetDate.IsDateValueUnspecified(dateRange.Start.DayOfMonth) ? (int)eBACnetUnusedDate.UnspecifiedDay : dateRange.Start.DayOfMonth;
                        StartDoW = BACnetDate.IsDateValueUnspecified(dateRange.Start.DayOfWeek) ? (int)eBACnetUnusedDate.UnspecifiedDayOfWeek : dateRange.Start.DayOfWeek;
                        StartMonth = BACnetDate.IsDateValueUnspecified(dateRange.Start.Month) ? (int)eBACnetUnusedDate.UnspecifiedMonth : dateRange.Start.Month;
                        StartYear = BACnetDate.IsDateValueUnspecified(dateRange.Start.Year) ? (int)eBACnetUnusedDate.UnspecifiedYear : dateRange.Start.Year;

                        EndDay = BACnetDate.IsDateValueUnspecified(dateRange.End.DayOfMonth) ? (int)eBACnetUnusedDate.UnspecifiedDay : dateRange.End.DayOfMonth;
                        EndDoW = BACnetDate.IsDateValueUnspecified(dateRange.End.DayOfWeek) ? (int)eBACnetUnusedDate.UnspecifiedDayOfWeek : dateRange.End.DayOfWeek;
                        EndMonth = BACnetDate.IsDateValueUnspecified(dateRange.End.Month) ? (int)eBACnetUnusedDate.UnspecifiedMonth : dateRange.End.Month;
                        EndYear = BACnetDate.IsDateValueUnspecified(dateRange.End.Year) ? (int)eBACnetUnusedDate.UnspecifiedYear : dateRange.End.Year;
                    }
                    break;
                // Every Tag other than the two date kinds is read as a week-and-day entry.
                default:
                    var wnd = CalenderEntryInstance.Entry as BACnetWeekNDay;
                    if (wnd != null)
                    {
                        // The enum parts are cast to int for the unspecified test and stored as
                        // ints.
                        WndDow = BACnetDate.IsDateValueUnspecified((int)wnd.DayOfWeek) ? (int)eBACnetUnusedDate.UnspecifiedDayOfWeek : (int)wnd.DayOfWeek;
                        WndMonth = BACnetDate.IsDateValueUnspecified((int)wnd.Month) ? (int)eBACnetUnusedDate.UnspecifiedMonth : (int)wnd.Month;
                        // An unspecified week falls back to the day-of-week marker, not to
                        // eBACnetWeekOfMonth.WeekUnspecified, which is the default used above.
                        WndWeek = BACnetDate.IsDateValueUnspecified(wnd.WeekOfMonth) ? (int)eBACnetUnusedDate.UnspecifiedDayOfWeek : wnd.WeekOfMonth;
                    }
                    break;
            }
            // One notification per bound name after all fields are set, so the view reads a
            // finished entry. The StartDoW and WndWeek setters have already notified once while
            // the defaults above were assigned.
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
            NotifyPropertyChanged("StartDateCaption");

        }

        /// <summary>
        /// Leaves CalenderEntryInstance and the choice dictionaries null and every backing field at
        /// 0. SaveData needs CalenderEntryInstance to be assigned before it is used on an instance
        /// made this way.
        /// </summary>
        public DetailViewControllerBACnetEditCalendarEntry()
        {
        }

        /// <summary>
        /// Writes the edit back by building a new value for the chosen kind and replacing the
        /// entry's Tag and Entry together. The previous Entry object is not modified. Parts are
        /// read through the normalising getters, so unspecified parts are saved as their markers.
        /// </summary>
        public void SaveData()
        {
            if (EntryType == (int)eBACnetCalenderEntryType.CalenderEntryDate)
            {
                var dat = new BACnetDate
                    {
                        DayOfMonth = StartDay,
                        Month = StartMonth,
                        Year = StartYear,
                        DayOfWeek = StartDoW
                    };
                CalenderEntryInstance.Tag = (int)eBACnetCalenderEntryType.CalenderEntryDate;
                CalenderEntryInstance.Entry = dat;
                return;
            }

            if (EntryType == (int)eBACnetCalenderEntryType.CalenderEntryDateRange)
            {
                // Start and End are filled in place, so this relies on the BACnetDateRange
                // constructor providing both objects.
                var dateRange = new BACnetDateRange();
                dateRange.Start.DayOfMonth = StartDay;
                dateRange.Start.Month = StartMonth;
                dateRange.Start.Year = StartYear;
                dateRange.Start.DayOfWeek = StartDoW;

                dateRange.End.DayOfMonth = EndDay;
                dateRange.End.Month = EndMonth;
                dateRange.End.Year = EndYear;
                dateRange.End.DayOfWeek = EndDoW;

                CalenderEntryInstance.Tag = (int)eBACnetCalenderEntryType.CalenderEntryDateRange;
                CalenderEntryInstance.Entry = dateRange;
                return;
            }
            // Any EntryType other than the two date kinds is saved as a week-and-day entry. WndDow
            // is cast straight to eBACnetDayOfWeek, while an unspecified month is mapped to
            // eBACnetMonth.Any instead of being cast.
            var wnd = new BACnetWeekNDay
                {
                    DayOfWeek = (eBACnetDayOfWeek) WndDow
                };
            if (WndMonth == (int) eBACnetUnusedDate.UnspecifiedMonth)
            {
                wnd.Month = eBACnetMonth.Any;
            }
            else
            {
                wnd.Month = (eBACnetMonth) WndMonth;
            }
            // WndWeek is stored as is, so the value the constructor loaded for an unspecified week
            // is saved unchanged.
            wnd.WeekOfMonth = WndWeek;
            CalenderEntryInstance.Tag = (int)eBACnetCalenderEntryType.WeekNDay;
            CalenderEntryInstance.Entry = wnd;

        }
    }
}
