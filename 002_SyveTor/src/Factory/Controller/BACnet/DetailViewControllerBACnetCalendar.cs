/*
 * Edits a BACnet calendar object's list of entries and its boolean present value by staging
 * changes with AddChangedValue instead of writing them at once. Each edit (AddEntry,
 * DeleteCalenderEntry, SaveEntry) starts from the staged list when one exists, and otherwise from
 * the entries read from the device. RefreshEntryList then rebuilds the bound ListOfCalendarEntries
 * from that same source, so the view shows staged edits before they are written. The
 * date-selection handlers turn picked dates into calendar entries and pass them through AddEntry.
 */
using System;
using System.Collections.Generic;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.Tools.ObservableCollectionMt;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetCalendar : DetailViewControllerBACnet
    {
        private readonly bool _deviceSupportsReadPropMultiple;
        /// <summary>
        /// Cleared and refilled in place rather than replaced, so anything bound to
        /// ListOfCalendarEntries keeps seeing the same collection.
        /// </summary>
        private readonly ObservableCollectionMt<CalendarEntryDisplay> listOfCalendarEntries = new ObservableCollectionMt<CalendarEntryDisplay>();

        public DetailViewControllerBACnetCalendar(BACnetObjectCalendarObject bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            this._deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
            // Fills the display list at construction, so the view has entries before any edit.
            RefreshEntryList();
        }

        /// <summary>
        /// Rebuilds the display list from the staged list when there is one, wrapping each raw
        /// entry in a new CalendarEntryDisplay; otherwise it copies the property's display items.
        /// When neither exists, the list is left as it was rather than emptied.
        /// </summary>
        internal void RefreshEntryList()
        {
            BACnetPropertyObjectListBACnetCalendarEntry prop = PropertyListOfCalendarEntries;
            List<BACnetCalendarEntry> calendarEntryList;
            if (TryGetChangedValueListCalendarEntry(prop, out calendarEntryList))
            {
                // Locking SyncRoot makes the clear-and-refill one step for other code using the
                // same lock, so it never sees a half-filled list.
                lock (this.ListOfCalendarEntries.SyncRoot)
                {
                    ListOfCalendarEntries.Clear();
                    foreach (BACnetCalendarEntry cal in calendarEntryList)
                    {
                        this.ListOfCalendarEntries.Add(new CalendarEntryDisplay(cal));   
                    }
                }
                
            }
            else if (prop != null && prop.ItemsSource != null)
            {
                lock (this.ListOfCalendarEntries.SyncRoot)
                {
                    ListOfCalendarEntries.Clear();
                    // ItemsSource already holds CalendarEntryDisplay objects, so they are reused,
                    // not wrapped again.
                    foreach (CalendarEntryDisplay cal in prop.ItemsSource)
                    {
                        this.ListOfCalendarEntries.Add(cal);
                    }
                }
            }
        }

        public override void NotifyAll()
        {
            base.NotifyAll();
            this.NotifyPropertyChanged("ListOfCalendarEntries");
        }

        private BACnetObjectCalendarObject TypedInstance
        { get { return base.Instance as BACnetObjectCalendarObject; } }


        /// <summary>
        /// Removes one entry whose date fields match the given entry, so a copy matches as well as
        /// the same object. Only the helper whose type fits entry.Entry acts; in the other two the
        /// cast gives null. The list is staged even when nothing matched.
        /// </summary>
        public void DeleteCalenderEntry(BACnetCalendarEntry entry)
        {
            BACnetPropertyObjectListBACnetCalendarEntry prop = PropertyListOfCalendarEntries;
            List<BACnetCalendarEntry> result = new List<BACnetCalendarEntry>();
            if (prop != null && prop.ItemsSource != null)
            {
                foreach (CalendarEntryDisplay cal in prop.ItemsSource)
                {
                    result.Add(cal.CalendarEntry);
                }
            }
            // A staged list takes precedence, so several edits before a write build on each other
            // instead of each restarting from the device state.
            List<BACnetCalendarEntry> changes;
            if (TryGetChangedValueListCalendarEntry(prop, out changes))
            {
                result = changes;
            }
            RemoveBacnetDate(entry, result);
            RemoveDateRange(entry, result);
            RemoveWeekNDay(entry, result);

            this.AddChangedValue(prop, result);
            RefreshEntryList();
        }

        /// <summary>
        /// Matches on day of week, month and week of month. oldEntry is overwritten on each match,
        /// so only the last match is removed, and removal waits until after the loop because
        /// changing a list while enumerating it throws.
        /// </summary>
        private static void RemoveWeekNDay(BACnetCalendarEntry entry, List<BACnetCalendarEntry> result)
        {
            BACnetWeekNDay calOld = entry.Entry as BACnetWeekNDay;
            if (calOld != null)
            {
                BACnetCalendarEntry oldEntry = null;
                foreach (BACnetCalendarEntry cal in result)
                {
                    var calNew = cal.Entry as BACnetWeekNDay;
                    if (calNew != null && calNew.DayOfWeek == calOld.DayOfWeek && calNew.Month == calOld.Month && calNew.WeekOfMonth == calOld.WeekOfMonth)
                    {
                        oldEntry = cal;
                    }
                }
                if (oldEntry != null)
                { result.Remove(oldEntry); }
            }
        }

        /// <summary>
        /// Same pattern, comparing day of month, day of week, month and year.
        /// </summary>
        private static void RemoveBacnetDate(BACnetCalendarEntry entry, List<BACnetCalendarEntry> result)
        {
            BACnetDate calOld = entry.Entry as BACnetDate;
            if (calOld != null)
            {
                BACnetCalendarEntry oldEntry = null;
                foreach (BACnetCalendarEntry cal in result)
                {
                    var calNew = cal.Entry as BACnetDate;
                    if (calNew != null && calNew.DayOfMonth == calOld.DayOfMonth && calNew.DayOfWeek == calOld.DayOfWeek &&
                        calNew.Month == calOld.Month && calNew.Year == calOld.Year)
                    {
                        oldEntry = cal;
                    }
                }
                if (oldEntry != null)
                { result.Remove(oldEntry); }
            }
        }

        /// <summary>
        /// A range matches only when all four fields of both Start and End are equal, so a range
        /// with the same start but another end is kept.
        /// </summary>
        private static void RemoveDateRange(BACnetCalendarEntry entry, List<BACnetCalendarEntry> result)
        {
            BACnetDateRange calOld = entry.Entry as BACnetDateRange;
            if (calOld != null)
            {
                BACnetCalendarEntry oldEntry = null;
                foreach (BACnetCalendarEntry cal in result)
                {
                    var calNew = cal.Entry as BACnetDateRange;
                    if (calNew != null && 
                        calNew.End.DayOfMonth == calOld.End.DayOfMonth && calNew.End.DayOfWeek == calOld.End.DayOfWeek && 
                        calNew.End.Year == calOld.End.Year && calNew.End.Month == calOld.End.Month &&
                        calNew.Start.DayOfMonth == calOld.Start.DayOfMonth && calNew.Start.DayOfWeek == calOld.Start.DayOfWeek &&
                        calNew.Start.Year == calOld.Start.Year && calNew.Start.Month == calOld.Start.Month
                        )
                    {
                        oldEntry = cal;
                    }
                }
                if (oldEntry != null)
                { result.Remove(oldEntry); }
            }
        }

        /// <summary>
        /// Appends to the working list and stages it. There is no duplicate check, so picking the
        /// same date twice gives two entries.
        /// </summary>
        public void AddEntry(BACnetCalendarEntry entry)
        {
            BACnetPropertyObjectListBACnetCalendarEntry prop = PropertyListOfCalendarEntries;
            List<BACnetCalendarEntry> result = new List<BACnetCalendarEntry>();
            if (prop != null && prop.ItemsSource != null)
            {
                foreach (CalendarEntryDisplay cal in prop.ItemsSource)
                {
                    result.Add(cal.CalendarEntry);
                }
            }
            List<BACnetCalendarEntry> changes;
            if (TryGetChangedValueListCalendarEntry(prop, out changes))
            {
                result = changes;
            }
            result.Add(entry);
            this.AddChangedValue(prop,result);
            RefreshEntryList();
        }

        /// <summary>
        /// Stages the display list exactly as shown, replacing any list staged before; no refresh
        /// is needed because the display already matches.
        /// </summary>
        public void SaveEntry()
        {
            var entrys = new List<BACnetCalendarEntry>();
            foreach (var item in listOfCalendarEntries)
            { entrys.Add(item.CalendarEntry);}
            this.AddChangedValue(PropertyListOfCalendarEntries, entrys);
        }

        #region DictionaryOfCalendarEntries
        public Dictionary<BACnetCalendarEntry, CalendarEntryDisplay> DictionaryOfCalendarEntries
        {
            get {
                return null;
            }
        }
        #endregion
        #region PresentValue
        /// <summary>
        /// A staged value wins; otherwise the device value is used, and false when the property is
        /// missing.
        /// </summary>
        public bool PresentValue
        {
            get
            {
                bool outVal;
                if (TryGetChangedValueBool(this.PropertyPresentValue, out outVal))
                {
                    return outVal;
                }
                return this.PropertyPresentValue != null && this.PropertyPresentValue.Value;
            }
            set
            {
                // Assignments to a missing, id-less or read-only property are dropped without a
                // notification.
                if (Instance != null && this.PropertyPresentValue != null)
                {
                    if (this.PropertyPresentValue.PropertyId != null && !this.PropertyPresentValue.IsReadOnly)
                    {
                        this.AddChangedValue(this.PropertyPresentValue, value);
                        NotifyPropertyChanged("PresentValue");
                    }
                }
            }
        }
        public BACnetPropertyObjectBool PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }

        public ObservableCollectionMt<CalendarEntryDisplay> ListOfCalendarEntries
        {
            get { return listOfCalendarEntries; }
        }

        public BACnetPropertyObjectListBACnetCalendarEntry PropertyListOfCalendarEntries
        {
            get { return TypedInstance.ListOfCalendarEntries; }
        } 
        #endregion

        public void CalendarSingleDateSelected(object sender, DateTime selectedDate)
        {
            // Only day, month and year come from the picked date; DayOfWeek is not set.
            BACnetDate dateEntry = new BACnetDate() { DayOfMonth = selectedDate.Day, Month = selectedDate.Month, Year = selectedDate.Year };
            // Tag 0 is the date choice of a BACnet calendar entry.
            BACnetCalendarEntry calEntry = new BACnetCalendarEntry() { Entry = dateEntry, Tag = 0 };
            AddEntry(calEntry);
        }

        public void CalendarDateRangeSelected(object sender, DateTime firstDay, DateTime lastDay)
        {
            BACnetDateRange dateEntry = new BACnetDateRange() 
            { Start = new BACnetDate() { DayOfMonth = firstDay.Day, Month = firstDay.Month, Year = firstDay.Year },
                End = new BACnetDate(){ DayOfMonth = lastDay.Day, Month = lastDay.Month, Year = lastDay.Year } };
            // Tag 1 is the date-range choice; the range runs from the first to the last picked
            // day.
            BACnetCalendarEntry calEntry = new BACnetCalendarEntry() { Entry = dateEntry, Tag = 1 };
            AddEntry(calEntry);
        }
 
    }

}
