/*
 * Turns one BACnet special event, the exception entry of a schedule, into display data: readable
 * start, end and description texts, a sorted list of time/value pairs and, for a given year, the
 * days on which the entry applies. The constructor sorts the event's period into one of four
 * kinds: calendar reference, date range, single date, or week-and-day pattern. It stores the
 * description and calendar data once, while StartDate, EndDate and GetDaysOfYear test the period
 * type again on every call. BacNetTimeValueObjectDisplay wraps each time/value entry for display.
 * ScheduleMarkerHelper ties such an entry to the special event it came from, or to none for a
 * weekly schedule.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Keeps the BACnetSpecialEvent together with the schedule default and the schedule's effective
    /// period. StartDate, EndDate and Values read SpecialEvent anew on each access, so assigning
    /// another SpecialEvent changes them. IsCalenderReference, ObjectId and CalendarObject are
    /// derived only in the constructor, so they keep describing the old event.
    /// </summary>
    public class BACnetspecialEventData
    {
        /// <summary>
        /// Prioritätswert des Events
        /// </summary>
        public byte EventPriority { get; set; }

        /// <summary>
        /// Flag das ermittelt, ob die enthaltenen Daten einen kalender entry referenzieren
        /// </summary>
        public bool IsCalenderReference { get; set; }

        /// <summary>
        /// Enthält die Tage des jeweiligen Monats, in denen dieser Eintrag gültig ist
        /// </summary>
        public List<DateTime> DaysOfCurrentYearX { get; private set; }

        /// <summary>
        /// Enthält die Instance Nummer des Kalenders, wenn der Eintrag einen kalender entry referenziert, ansonsten null
        /// </summary>
        public uint? ObjectId
        {
            // Holds the calendar's instance number only for a calendar reference built with a
            // bacnetObject; the constructor explicitly sets it to null for the other period kinds.
            get; set;
        }

        /// <summary>
        /// Kalendarobjekt
        /// </summary>
        public Model.BACnet.BACnetObject CalendarObject
        {
            // Kept for GetDaysOfYear, which reads the calendar's entry list from this object on
            // every call rather than once at construction.
            get; set;
        }

        /// <summary>
        /// Enthält die anzahl der Wertepaare für diesen Eintrag
        /// </summary>
        public int EntryCount
        {
            // Counts a freshly built and sorted Values list, so each read converts and sorts all
            // entries again; with no SpecialEvent or no Entries it gives 0.
            get { return this.Values.Count; }
        }

        /// <summary>
        /// Enthält das Startdatum als menschen lesbaren string
        /// </summary>
        public string StartDate
        {
            get
            {
                string result = String.Empty;

                // For a calendar reference the start text is the Description from the constructor:
                // the calendar's name or the type/instance/name fallback. It stays empty when
                // Period is not a BACnetObjectId, and it can be null if the constructor got no
                // bacnetObject.
                if (this.SpecialEvent.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference)
                {
                        if (this.SpecialEvent.Period is BACnetObjectId)
                        {
                            BACnetObjectId objId = (BACnetObjectId)this.SpecialEvent.Period;

                            result = SyveTor.StringTables.Resources.DetailViewControllerBACnetSchedule_SpecialEvents_Reference__ +
                                    SyveTor.StringTables.Resources.DetailViewControllerBACnetSchedule_SpecialEvents_ObjId_ + objId.instNumber; 

                            result = Description;
                        }
                }
                else
                {
                    // The flag makes the three type tests exclusive, so the first match in the
                    // order date range, single date, week-and-day decides. A Period of none of
                    // these types leaves the result empty.
                    bool specialEventHandled = false;
                    if (this.SpecialEvent.Period is BACnetDateRange)
                    {
                        specialEventHandled = true;
                        BACnetDateRange range = (BACnetDateRange)this.SpecialEvent.Period;
                        string day = GetDayOfMonthString(range.Start.DayOfMonth);
                        string month = GetMonthString(range.Start.Month);
                        string year = GetYearString(range.Start.Year);
                       
                        // Day, month and year are formatted separately so that BACnet wildcards
                        // and special values show as text. For example, a range starting on day 5,
                        // month 3, year 24 gives "05.03.2024", and a day outside 1 to 34 gives
                        // "*.03.2024".
                        result = day + "." + month + "." + year;
                    }

                    if (!specialEventHandled && this.SpecialEvent.Period is BACnetDate)
                    {
                        specialEventHandled = true;
                        BACnetDate date = (BACnetDate)this.SpecialEvent.Period;
                        string day = GetDayOfMonthString(date.DayOfMonth);
                        string month = GetMonthString(date.Month);
                        string year = GetYearString(date.Year);                      

                        result = day + "." + month + "." + year;
                    }

                    if (!specialEventHandled && this.SpecialEvent.Period is BACnetWeekNDay)
                    {
                        BACnetWeekNDay wnd = (BACnetWeekNDay)this.SpecialEvent.Period;
                        // A week-and-day pattern has no single start date, so the start text is
                        // its month / week / weekday description instead.
                        result = GetWeeknDayString(wnd);
                    }
                }

                return result; 
            }
        }

        /// <summary>
        /// Enthält das Endedatum als menschen lesbaren string
        /// </summary>
        public string EndDate
        {
            get
            {
                string result = String.Empty;

                // Only a date range has a separate end; calendar references, single dates and
                // week-and-day patterns all leave EndDate as an empty string.
                if (this.SpecialEvent.Tag != BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference)
                {
                    if (this.SpecialEvent.Period is BACnetDateRange)
                    {
                        BACnetDateRange range = (BACnetDateRange)this.SpecialEvent.Period;
                        string day = GetDayOfMonthString(range.End.DayOfMonth);
                        string month = GetMonthString(range.End.Month);
                        string year = GetYearString(range.End.Year);

                        result = day + "." + month + "." + year;
                    }
                }                

                return result;
            }
        }

        /// <summary>
        /// Referenzierter Eintrag (BACnet-Format)
        /// </summary>
        public BACnetSpecialEvent SpecialEvent
        {
            get; set;
        }

        /// <summary>
        /// Enthält die von diesem Eintag betroffenen Events
        /// </summary>
        public List<BacNetTimeValueObjectDisplay> Values
        {
            // Builds a new list on every read: each BACnet entry is wrapped with WeekDay.None and
            // its raw value buffer, and each wrapper keeps a reference to its source entry. Adding
            // to or removing from the returned list does not touch SpecialEvent.Entries.
            get
            {
                List<BacNetTimeValueObjectDisplay> result = new List<BacNetTimeValueObjectDisplay>();

                if (this.SpecialEvent != null && this.SpecialEvent.Entries != null)
                {
                    foreach (BACnetTimeValueObject entry in this.SpecialEvent.Entries)
                    {
                        result.Add(new BacNetTimeValueObjectDisplay(entry.Time, entry.Value.Buffer, entry));
                    }
                }
                // Sorting is done on each call with the shared CompareBACnetTimeValue comparison,
                // so display order does not depend on the order of SpecialEvent.Entries.
                result.Sort(SyveTor.Tools.Sorting.CompareBACnetTimeValue);
                return result;
            }
        }

        public string Description
        {
            get; set;
        }

        public object ScheduleDefault
        {
            get; private set;
        }

        /// <summary>
        /// Passed unchanged to every DateLists call, so the days for ranges, single dates, patterns
        /// and calendar entries are all computed against the schedule's effective period.
        /// </summary>
        private BACnetDateRange EffectivePeriod
        {
            get; set;
        }

        /// <summary>
        /// Requires a non-null specialEvent, since its Tag and Period are read at once. For a
        /// calendar reference without a bacnetObject, only the three passed values and
        /// EventPriority are set. IsCalenderReference then stays false, ObjectId, Description and
        /// CalendarObject stay null, and GetDaysOfYear later returns no days.
        /// </summary>
        public BACnetspecialEventData(BACnetSpecialEvent specialEvent, object scheduleDefault, BACnetDateRange effectivePeriod, Model.BACnet.BACnetObject bacnetObject = null)
        {
            this.SpecialEvent = specialEvent;
            this.EffectivePeriod = effectivePeriod;
            this.ScheduleDefault = scheduleDefault;

            // Periode bestimmen
            if (SpecialEvent.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference)
            {
                if (bacnetObject != null)
                {
                    // Fallback text of object type, instance number in brackets, then object name
                    // with no separator before it. It is replaced by the plain ObjectName value
                    // when the object is a BACnetObjectCalendarObject and Period is a
                    // BACnetObjectId.
                    string description = bacnetObject.ObjectType + " (" + bacnetObject.InstanceNumber + ")" + bacnetObject.ObjectName;
                    
                    if (this.SpecialEvent.Period is BACnetObjectId)
                    {
                        BACnetObjectCalendarObject cal = bacnetObject as BACnetObjectCalendarObject;

                        if (cal != null)
                        {
                            description = cal.ObjectName.Value;
                        }
                    }

                    this.IsCalenderReference = true;
                    // Precondition: a calendar-reference Period must be a BACnetObjectId, because
                    // this cast sits outside the type test above. Only the instance number of that
                    // id is kept.
                    this.ObjectId = ((BACnetObjectId)this.SpecialEvent.Period).instNumber;
                    this.CalendarObject = bacnetObject;
                    this.Description = description;

                }
            }
            else
            {
                bool specialEventHandled = false;
                if (this.SpecialEvent.Period is BACnetDateRange)
                {
                    specialEventHandled = true;
                    this.IsCalenderReference = false;
                    this.ObjectId = null;
                    // A date range is described as start and end joined by " - ". Both ends are
                    // formatted by BacnetDateToString, not by the local Get*String helpers that
                    // StartDate and EndDate use, so the two texts can differ in form.
                    this.Description = Model.BACnet.BACnetObject.BacnetDateToString(((BACnetDateRange)this.SpecialEvent.Period).Start) + " - " + Model.BACnet.BACnetObject.BacnetDateToString(((BACnetDateRange)this.SpecialEvent.Period).End);
                }

                if (!specialEventHandled && this.SpecialEvent.Period is BACnetDate)
                {
                    specialEventHandled = true;
                    this.IsCalenderReference = false;
                    this.ObjectId = null;
                    this.Description = Model.BACnet.BACnetObject.BacnetDateToString((BACnetDate)this.SpecialEvent.Period);
                }

                if (!specialEventHandled && this.SpecialEvent.Period is BACnetWeekNDay)
                {
                    this.IsCalenderReference = false;
                    this.ObjectId = null;
                    this.Description = GetWeeknDayString((BACnetWeekNDay)this.SpecialEvent.Period);
                }
            }

            // EventPriority is copied for every period kind, including a calendar reference built
            // without a bacnetObject.
            this.EventPriority = SpecialEvent.EventPriority;
        }

        /// <summary>
        /// Returns the days of the given year on which this entry applies, delegating to the
        /// DateLists helpers with EffectivePeriod. A new list is built per call. A calendar
        /// reference expands the stored calendar's entries, and a missing CalendarObject or a
        /// Period of another type gives an empty list.
        /// </summary>
        public List<DateTime> GetDaysOfYear(int year)
        {
            List<DateTime> result = new List<DateTime>();
            string description;
            if (this.SpecialEvent.Tag == BACnetSpecialEvent.eBACnetPeriodType.PeriodCalendarReference)
            {
                if (this.CalendarObject != null)
                {
                    // The description from GetCalendarDays is not needed here and is discarded;
                    // the days come from the calendar's entry list as it stands at this call.
                    result.AddRange(this.GetCalendarDays(year, this.CalendarObject, out description));
                }
            }
            else
            {
                bool specialEventHandled = false;
                if (this.SpecialEvent.Period is BACnetDateRange)
                {
                    specialEventHandled = true;
                    // Each DateLists helper expands the period for the requested year only, so a
                    // caller that needs several years calls GetDaysOfYear once per year.
                    result.AddRange(SyveTor.Tools.DateLists.DayListForRange(year, (BACnetDateRange)this.SpecialEvent.Period, EffectivePeriod));
                }

                if (!specialEventHandled && this.SpecialEvent.Period is BACnetDate)
                {
                    specialEventHandled = true;
                    result.AddRange(SyveTor.Tools.DateLists.DayListForDate(year, (BACnetDate)this.SpecialEvent.Period, EffectivePeriod));
                }

                if (!specialEventHandled && this.SpecialEvent.Period is BACnetWeekNDay)
                {
                    result.AddRange(SyveTor.Tools.DateLists.DayListForWeekNDay(year, (BACnetWeekNDay)this.SpecialEvent.Period, EffectivePeriod));
                }
            }
            return result;
        }
        /// <summary>
        /// Konvertiert einen BACnetWeekNDay Wert in einen lesbaren String
        /// </summary>
        /// <param name="wnd">BACnetWeekNDay, der umgewandelt werden soll</param>
        /// <returns>lesbarer String</returns>
        private static string GetWeeknDayString(BACnetWeekNDay wnd)
        {
            // Monat
            string month = GetMonthString((Int32)wnd.Month);

            // Woche
            string week = "*";
            // WeekOfMonth values 1 to 6 each select their own resource text. Any other value keeps
            // "*" in the week position.
            if (wnd.WeekOfMonth == 1)
            {
                week = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekOfMonth__1____7_;
            }
            else if (wnd.WeekOfMonth == 2)
            {
                week = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekOfMonth__8____14_;
            }
            else if (wnd.WeekOfMonth == 3)
            {
                week = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekOfMonth__15____21;
            }
            else if (wnd.WeekOfMonth == 4)
            {
                week = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekOfMonth__22____28;
            }
            else if (wnd.WeekOfMonth == 5)
            {
                week = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekOfMonth__29____31;
            }
            else if (wnd.WeekOfMonth == 6)
            {
                week = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekOfMonth_letzte_7_Tage_des_Monats;
            }

            // Tag
            string day = "*";
            // Each BACnet weekday maps to its localized name; any other DayOfWeek value keeps "*".
            if (wnd.DayOfWeek == eBACnetDayOfWeek.Monday)
            {
                day = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Montag;
            }
            else if (wnd.DayOfWeek == eBACnetDayOfWeek.Tuesday)
            {
                day = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Dienstag;
            }
            else if (wnd.DayOfWeek == eBACnetDayOfWeek.Wednesday)
            {
                day = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Mittwoch;
            }
            else if (wnd.DayOfWeek == eBACnetDayOfWeek.Thursday)
            {
                day = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Donnerstag;
            }
            else if (wnd.DayOfWeek == eBACnetDayOfWeek.Friday)
            {
                day = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Freitag;
            }
            else if (wnd.DayOfWeek == eBACnetDayOfWeek.Saturday)
            {
                day = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Samstag;
            }
            else if (wnd.DayOfWeek == eBACnetDayOfWeek.Sunday)
            {
                day = SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Sonntag;
            }

            // Example: month 5, week 2, Tuesday gives "05 / " then the week-2 text, " / " and the
            // Tuesday text. Month 255 with week 255 gives "* / * / " followed by the weekday.
            string result = month + " / " + week + " / " + day;
            return result;

        }

        /// <summary>
        /// Konvertiert einen Monatswert in einen String
        /// </summary>
        /// <param name="month">Monatswert</param>
        /// <returns>Monat als String</returns>
        private static string GetMonthString(int month)
        {
            string result;

            // Accepts 1 to 14. The BACnet month values 13 and 14 (odd and even months) get their
            // own texts, and 1 to 12 become two digits (3 → "03"). Anything else, such as 0 or
            // 255, becomes "*".
            if (month < 1 || month > 14)
            {
                result = "*";
            }
            else if (month == 13)
            {
                result = SyveTor.StringTables.Resources.CalendarEntryDisplay_FromCalenderEntry_ungerade_Monate;
            }
            else if (month == 14)
            {
                result = SyveTor.StringTables.Resources.CalendarEntryDisplay_FromCalenderEntry_gerade_Monate;
            }
            else
            {
                result = month.ToString("D2", CultureInfo.InvariantCulture);
            }

            return result;
        }

        /// <summary>
        /// Ersucht das Datum aus einem Kalender-Objekt und generiert die Kalenderdaten-Liste aus den daten im Objekt
        /// </summary>
        /// <param name="currentYear"></param>
        /// <param name="calendar">zu untersuchendes Kalenderobjekt</param>
        /// <param name="description">Rückgabe der Beschreibung des Kalenderobjektes</param>
        /// <returns>Datentyp, der alle betroffenen Tage des Readerobjektes beinhaltet</returns>
        private List<DateTime> GetCalendarDays(int currentYear, Model.BACnet.BACnetObject calendar, out string description)
        {
            // Description starts as the generic type/instance/name text and becomes the calendar's
            // plain name only when the object is a BACnetObjectCalendarObject.
            description = calendar.ObjectType + " (" + calendar.InstanceNumber + ")" + calendar.ObjectName;
            List<DateTime> result = new List<DateTime>();

            // The calendar is read only when Period is a BACnetObjectId; otherwise an empty list
            // is returned with the generic description.
            if (this.SpecialEvent.Period is BACnetObjectId)
            {
                BACnetObjectCalendarObject cal = calendar as BACnetObjectCalendarObject;

                if (cal != null)
                {
                    description = cal.ObjectName.Value;
                    if (cal.ListOfCalendarEntries != null && cal.ListOfCalendarEntries.ItemsSource != null)
                    {
                        // Entries contribute their days in list order. Entry types other than
                        // date, date range and week-and-day add nothing, and overlapping entries
                        // are not merged, so the same day can appear more than once in the result.
                        foreach (CalendarEntryDisplay calEntry in cal.ListOfCalendarEntries.ItemsSource)
                        {
                            switch (calEntry.CalendarEntryType)
                            {
                                case eBACnetCalenderEntryType.CalenderEntryDate:
                                    result.AddRange(SyveTor.Tools.DateLists.DayListForDate(currentYear, calEntry.CalendarEntry.Entry as BACnetDate, this.EffectivePeriod));
                                    break;

                                case eBACnetCalenderEntryType.CalenderEntryDateRange:
                                    result.AddRange(SyveTor.Tools.DateLists.DayListForRange(currentYear, calEntry.CalendarEntry.Entry as BACnetDateRange, this.EffectivePeriod));
                                    break;

                                case eBACnetCalenderEntryType.WeekNDay:
                                    result.AddRange(SyveTor.Tools.DateLists.DayListForWeekNDay(currentYear, calEntry.CalendarEntry.Entry as BACnetWeekNDay, this.EffectivePeriod));
                                    break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// konvertiert einen Datumswert in einen String
        /// </summary>
        /// <param name="dayOfMonth">anzuzeigender Tag</param>
        /// <returns>Konvertiertes Ergebnis</returns>
        private static string GetDayOfMonthString(int dayOfMonth)
        {
            string result;

            // Accepts 1 to 34. The BACnet values 32, 33 and 34 (last day, odd days, even days of
            // the month) map to their texts. Days 1 to 31 are zero-padded to two digits (7 → "07",
            // 12 → "12"), and values outside the range, such as 0 or 255, give "*".
            if (dayOfMonth < 1 || dayOfMonth > 34)
            {
                result = "*";
            }
            else if (dayOfMonth == 32)
            {
                result = SyveTor.StringTables.Resources.CalendarEntryDisplay_FromCalenderEntry_Letzter_Tag_des_Monats;
            }
            else if (dayOfMonth == 33)
            {
                result = SyveTor.StringTables.Resources.STR_ODD_DAY;
            }
            else if (dayOfMonth == 34)
            {
                result = SyveTor.StringTables.Resources.STR_EVEN_DAY;
            }
            else
            {
                result = dayOfMonth.ToString(CultureInfo.InvariantCulture);
                if (result.Length < 2)
                {
                    result = "0" + result;
                }
            }
            return result;
        }

        /// <summary>
        /// wandelt einen Datumswert in einen String um; |
        /// achtung: 2 Ziffern Jahre werden wieder um 2000 erhöht  
        /// </summary>
        /// <param name="year">Datiwert</param>
        /// <returns>Resultat wert</returns>
        private static string GetYearString(int year)
        {
            // Years 1 to 99 are taken as 2000 to 2099 (24 → "2024"). The result must then lie in
            // 1900 to 3000, else it becomes "*". So 0 is not widened and fails, 255 is neither
            // widened nor accepted, and 1999 passes unchanged.
            string result = year.ToString(CultureInfo.InvariantCulture);
            if (year > 0 && year < 100)
            {
                year = 2000 + year;
                result = year.ToString(CultureInfo.InvariantCulture);
            }
            if (year < 1900 || year > 3000)
            {
                result = "*";
            }
            return result;
        }

    }

    /// <summary>
    /// Datentyp, der die Darstellung von einem Ereignistag beschreibt
    /// </summary>
    public class BacNetTimeValueObjectDisplay
    {
        /// <summary>
        /// Raw entry value as passed in. IsValueNull and the copy constructor read this field
        /// directly, while Value substitutes the text "NULL" for null.
        /// </summary>
        public object _value;

        /// <summary>
        /// Weckentag
        /// </summary>
        public string WeekdayDisplay
        {
            get
            {
                string result = string.Empty;
                // WeekDay.None, which the three-argument constructor sets for special-event
                // entries, and any other unlisted value give an empty string.
                switch (Weekday)
                {
                    case WeekDay.Monday:
                        result = SyveTor.StringTables.Resources.BACnetWeeklyScheduleDisplay_BACnetWeeklyScheduleDisplay_Monday;
                        break;
                    case WeekDay.Tuesday:
                        result = SyveTor.StringTables.Resources.BACnetWeeklyScheduleDisplay_BACnetWeeklyScheduleDisplay_Tuesday;
                        break;
                    case WeekDay.Wednesday:
                        result = SyveTor.StringTables.Resources.BACnetWeeklyScheduleDisplay_BACnetWeeklyScheduleDisplay_Wednesday;
                        break;
                    case WeekDay.Thursday:
                        result = SyveTor.StringTables.Resources.BACnetWeeklyScheduleDisplay_BACnetWeeklyScheduleDisplay_Thursday;
                        break;
                    case WeekDay.Friday:
                        result = SyveTor.StringTables.Resources.BACnetWeeklyScheduleDisplay_BACnetWeeklyScheduleDisplay_Friday;
                        break;
                    case WeekDay.Saturday:
                        result = SyveTor.StringTables.Resources.BACnetWeeklyScheduleDisplay_BACnetWeeklyScheduleDisplay_Saturday;
                        break;
                    case WeekDay.Sunday:
                        result = SyveTor.StringTables.Resources.BACnetWeeklyScheduleDisplay_BACnetWeeklyScheduleDisplay_Sunday;
                        break;
                    default:
                        break;
                }

                return result;
            }
        }

        public string TimeDisplay
        {
            get
            {
                string hours;
                string minutes;
                string seconds;

                // Each field shows "*" when BACnetTime marks it as unspecified, otherwise two
                // digits. For example, hour 7, minute 5 and an unspecified second give "07:05:*".
                hours = BACnetTime.IsTimeValueUnspecified(Time.Hour) ? "*" : Time.Hour.ToString("D2", CultureInfo.InvariantCulture);
                minutes = BACnetTime.IsTimeValueUnspecified(Time.Minute) ? "*" : Time.Minute.ToString("D2", CultureInfo.InvariantCulture);
                seconds = BACnetTime.IsTimeValueUnspecified(Time.Second) ? "*" : Time.Second.ToString("D2", CultureInfo.InvariantCulture);

                return string.Format("{0}:{1}:{2}", hours, minutes, seconds);
            }
        }

        /// <summary>
        /// Wochentag
        /// </summary>
        public WeekDay Weekday
        {
            get;
            set;
        }

        /// <summary>
        /// Zeitpunkt des EVents
        /// </summary>
        public BACnetTime Time
        {
            get;
            set;
        }

        public bool IsValueNull
        {
            get
            {
                return (_value == null);
            }
        }

        /// <summary>
        /// Wert, der vom Event betroffen ist
        /// </summary>
        public object Value
        {
            get
            {
                // Null is shown as the string "NULL"; code that must tell a real null from a value
                // with that text uses IsValueNull instead.
                if (_value == null)
                    return "NULL";
                else
                    return _value;
            }
        }

        /// <summary>
        /// Enthält einen Zeiger auf den BACnetTimeValue (beides BACnet-Format)
        /// </summary>
        public BACnetTimeValueObject BacNetTimeValueObject
        {
            get; set;
        }

        /// <summary>
        /// Kopievier Konstruktor zur Kopie eines Displayobjektes
        /// </summary>
        /// <param name="displaytoCopy">Objekt das kopiert werden soll</param>
        public BacNetTimeValueObjectDisplay(BacNetTimeValueObjectDisplay displaytoCopy)
        {
            // Takes over all four members straight from the source object; displaytoCopy must not
            // be null.
            this.BacNetTimeValueObject = displaytoCopy.BacNetTimeValueObject;
            this.Time = displaytoCopy.Time;
            this._value = displaytoCopy._value;
            this.Weekday = displaytoCopy.Weekday;
        }

        /// <summary>
        /// Konstruiert einen BacNetTimeValueDisplay aus ganz normalen Datentypen
        /// </summary>
        /// <param name="weekDay">Wochentag (Ordinai, 1 is Monday)</param>
        /// <param name="time">Zeitpunkt des Events</param>
        /// <param name="value">Wert</param>
        /// <param name="baCnetTimeValueObject">Zeiger auf Inhalt im BACnet-Format</param>
        public BacNetTimeValueObjectDisplay(WeekDay weekDay, BACnetTime time, object value, BACnetTimeValueObject baCnetTimeValueObject)
        {
            InitBacNetTimeValueObjectDisplay(weekDay, time, value, baCnetTimeValueObject);
        }

        /// <summary>
        /// Konstruiert einen BacNetTimeValueDisplay aus ganz normalen Datentypen
        /// </summary>
        /// <param name="time">Zeitpunkt des Events</param>
        /// <param name="value">Wert</param>
        /// <param name="baCnetTimeValueObject">Zeiger auf Inhalt im BACnet-Format</param>
        public BacNetTimeValueObjectDisplay(BACnetTime time, object value, BACnetTimeValueObject baCnetTimeValueObject)
        {
            // Entries without a weekday, such as those of a special event, get WeekDay.None, which
            // WeekdayDisplay shows as an empty string.
            InitBacNetTimeValueObjectDisplay(SyveTor.Model.WeekDay.None, time, value, baCnetTimeValueObject);
        }

        /// <summary>
        /// Konstruktor intgeän BacNetTimeValueDisplay aus ganz normalen Datentypen (zum Heaersparen der Codedopplelung)
        /// </summary>
        /// <param name="weekDay">Wochentag (Ordinai, 1 is Monday)</param>
        /// <param name="time">Zeitpunkt des Events</param>
        /// <param name="value">Wert</param>
        /// <param name="baCnetTimeValueObject">Zeiger auf Inhalt im BACnet-Format</param>
        private void InitBacNetTimeValueObjectDisplay(WeekDay weekDay, BACnetTime time, object value, BACnetTimeValueObject baCnetTimeValueObject)
        {
            // Shared by both value constructors so they set the same four members in the same way.
            Weekday = weekDay;
            try
            {
                Time = time;
            }
            catch (ArgumentException)
            {
                Time = new BACnetTime();
            }
            _value = value;
            BacNetTimeValueObject = baCnetTimeValueObject;
        }
    }

    /// <summary>
    /// Hilsklasse, um den Zugriff auf behaftete Daten am Scheduleobjekt zu eemöglilchen
    /// </summary>
    public class ScheduleMarkerHelper
    {
        /// <summary>
        /// Zeitwert, den dieses Event beschreitbt
        /// </summary>
        public BacNetTimeValueObjectDisplay TimeValue { get; set; }

        /// <summary>
        /// Wenn eine Exception-Schedule stat findet, provitiert ich über den Hilfsdatentyp auf diese werte
        /// Wenn dieses NULL ist, gibt es eine weekly Schedule, ansonsten eine Exception-Schedule
        /// </summary>
        public BACnetspecialEventData ExceptionSchedule { get; set; }

        /// <summary>
        /// Flag, das selbst bestimmt, ob es sich um eine weekly Schedule handelt
        /// </summary>
        public bool IsWeekly
        {
            get
            {
                // Derived only from ExceptionSchedule: assigning null to it turns the marker back
                // into a weekly one, with no separate flag to keep in step.
                return (this.ExceptionSchedule == null);
            }
        }

        public BacNetTimeValueObjectDisplay TimeValueBefore { get; set; }
    }
}
