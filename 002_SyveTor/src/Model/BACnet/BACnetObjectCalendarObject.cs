/*
 * Keeps a calendar object's present value and date list in step with a BACnet device and prepares
 * the date list for display. HandlePropCall receives each property read from the device. For the
 * date list or the present value it fills the matching property holder and raises a change
 * notification. The add, delete and save methods change the held entry list and write the whole
 * list back as the date list property, reporting a user error when a write fails. Static helpers
 * build deep copies of calendar entries and format a list of them as an EPICS string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SyveTor.Tools;
using SyveTor.Tools.ObservableCollectionMt;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Obj and CurrentProject, used by every write below, are inherited from the base BACnetObject,
    /// which also does the reading and routing of properties.
    /// </summary>
    public class BACnetObjectCalendarObject : BACnetObject
    {
        /// <summary>
        /// Holds the boolean present value; only HandlePropCall fills it, when a PresentValue
        /// property arrives from the device.
        /// </summary>
        private readonly BACnetPropertyObjectBool _presentValue = new BACnetPropertyObjectBool(PropertyLabel.Present_Value);
        /// <summary>
        /// Holds the raw entry list that the add, delete and save methods change and write;
        /// HandlePropCall replaces its value with the list read from the device.
        /// </summary>
        private readonly BACnetPropertyObjectListBACnetCalendarEntry _listOfCalendarEntries =
            new BACnetPropertyObjectListBACnetCalendarEntry(PropertyLabel.List_Of_Calendar_Entries);


        /// <summary>
        /// Everything goes to the base constructor; the two holders exist from their field
        /// initializers but carry no device data until HandlePropCall runs.
        /// </summary>
        public BACnetObjectCalendarObject(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
            : base(baseObject, currentProject, deviceSupportsReadPropMultiple)
        {
        }

        /// <summary>
        /// Property ids this object type adds to the base set; InitExistingPropertiesDictionary
        /// marks each one as present. A new list is built on every read.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds
        {
            get
            {
                return new List<eBACnetPropertyId>()
                       {
                           eBACnetPropertyId.Datelist,
                           eBACnetPropertyId.PresentValue,
                       };
            }
        }
        
        
        public BACnetPropertyObjectBool PresentValue
        {
            get { return _presentValue; }
        }


        public BACnetPropertyObjectListBACnetCalendarEntry ListOfCalendarEntries
        {
            get { return _listOfCalendarEntries; }
        }

        /// <summary>
        /// Removal takes out the first element the list considers equal to entry; when none
        /// matches, the unchanged list is still written to the device.
        /// </summary>
        public void DeleteCalendarEntry(BACnetCalendarEntry entry)
        {
            var newValue = _listOfCalendarEntries.Value;
            newValue.Remove(entry);
            
            // Both branches write the same list; the empty branch passes an explicit count of 0,
            // which is also what Count gives for an empty list.
            if (newValue.Any())
            {
                //schrijf waarde weg
                if (
                    !
                     Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.Datelist, newValue, -1, string.Empty, newValue.Count,
                                       CurrentProject.ApduWaitTurns, eBACnetStringType.Utf8, 0))
                {
                    ReportWritePropertyValueUserError("Datelist");
                }
            }
            else
            {
                if(!
                     Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.Datelist, newValue, -1, string.Empty, 0,
                                                     CurrentProject.ApduWaitTurns, eBACnetStringType.Utf8, 0))
                {
                    ReportWritePropertyValueUserError("Datelist");
                }
            }

            // Raised after the write whether or not it succeeded, so bound views refresh either
            // way.
            NotifyPropertyChanged("DictionaryOfCalendarEntries");
        }

        /// <summary>
        /// Appends the entry to the held list, creating that list first when none exists, then
        /// writes the whole list as the date list property.
        /// </summary>
        public void AddNewCalendarEntry(BACnetCalendarEntry entry)
        {
            // Without this, a calendar whose date list was never read would have no list to add
            // to.
            if (_listOfCalendarEntries.Value == null)
            {
                _listOfCalendarEntries.Value = new List<BACnetCalendarEntry>();
            }

            var newValue = _listOfCalendarEntries.Value;
            newValue.Add(entry);

            // The count argument is the length after the add, e.g. a list of 3 entries is written
            // with a count of 4.
            if (
                !
                 Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.Datelist, newValue, -1, string.Empty, newValue.Count,
                                                 CurrentProject.ApduWaitTurns, eBACnetStringType.Utf8, 0))
            {
                ReportWritePropertyValueUserError("Datelist");
            }
            NotifyPropertyChanged("DictionaryOfCalendarEntries");
        }

        /// <summary>
        /// Writes the held list as it stands, with its length as the count; the list must be
        /// non-null because Count is read directly.
        /// </summary>
        public void SaveEntriesToDevice()
        {
            if (
                !
                 Obj.WriteProperty(CurrentProject.WritePropertyPriority, eBACnetPropertyId.Datelist, ListOfCalendarEntries.Value, -1, string.Empty, ListOfCalendarEntries.Value.Count,
                                                 CurrentProject.ApduWaitTurns, eBACnetStringType.Utf8, 0))
            {
                ReportWritePropertyValueUserError("Datelist");
            }
            NotifyPropertyChanged("DictionaryOfCalendarEntries");
        }

        /// <summary>
        /// Must run after the base call, since it adds these ids to the same collection the base
        /// has just filled.
        /// </summary>
        public override void InitExistingPropertiesDictionary()
        {
            base.InitExistingPropertiesDictionary();
            foreach (var existingPropertyIDs in PropertyIds)
            {
                ExistingProperties.Add(existingPropertyIDs, true);
            }
            NotifyPropertyChanged("ExistingProperties");
        }

        

        /// <summary>
        /// The base handles the property first; only the two ids this class knows need extra work,
        /// and any other id falls through the switch untouched.
        /// </summary>
        public override void HandlePropCall(BACnetProperty prop)
        {
            base.HandlePropCall(prop);

            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.Datelist:

                    // The read entries are wrapped one by one into display objects for the
                    // editable list; a null list leaves an empty collection.
                    var array = (prop.DataToCalendarEntryList);
                    var list = new ObservableCollectionMt<CalendarEntryDisplay>();
                    if (array != null)
                    {
                        foreach (var obj in array)
                        {
                            list.Add(new CalendarEntryDisplay(obj));
                        }
                    }

                    ListOfCalendarEntries.SetProperties(prop, PropertyLabel.Date_List, Obj,
                                               eListType.EditableList, list);
                    // The holder gets the display wrappers through SetProperties and the raw
                    // entries through Value; the add, delete and save methods work on the raw
                    // list.
                    ListOfCalendarEntries.Value = prop.DataToCalendarEntryList;
                    NotifyPropertyChanged("ListOfCalendarEntries");
                    break;

                case eBACnetPropertyId.PresentValue:
                                             

                    PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj, eListType.None, null);
                    PresentValue.Value = prop.DataToBoolean;
                    NotifyPropertyChanged("PresentValue");

                    break;



            }
        }

        /// <summary>
        /// Builds a new entry around newly created date objects, so later changes to the copy's
        /// dates do not reach the old entry. Tag 0 expects a BACnetDate, tag 1 a BACnetDateRange
        /// and any other tag a BACnetWeekNDay; when the entry's object does not match its tag, the
        /// result is null.
        /// </summary>
        public static BACnetCalendarEntry CopyCalendarEntry(BACnetCalendarEntry oldEntry)
        {
            BACnetCalendarEntry entry = null;
            switch (oldEntry.Tag)
            {
                case 0:
                    {
                        var calEntry = oldEntry.Entry as BACnetDate;
                        if (calEntry != null)
                        {
                            var bacnetDate = new BACnetDate
                                                 {
                                                     DayOfMonth = calEntry.DayOfMonth,
                                                     DayOfWeek = calEntry.DayOfWeek,
                                                     Month = calEntry.Month,
                                                     Year = calEntry.Year
                                                 };
                            entry = new BACnetCalendarEntry
                                        {
                                            Entry = bacnetDate,
                                            Tag = oldEntry.Tag
                                        };
                        }
                        break;
                    }
                case 1:
                    {
                        var calEntry = oldEntry.Entry as BACnetDateRange;
                        if (calEntry != null)
                        {
                            var range = new BACnetDateRange();
                            var bacnetStartDate = new BACnetDate
                                                      {
                                                          DayOfMonth = calEntry.Start.DayOfMonth,
                                                          DayOfWeek = calEntry.Start.DayOfWeek,
                                                          Month = calEntry.Start.Month,
                                                          Year = calEntry.Start.Year
                                                      };
                            range.Start = bacnetStartDate;
                            var bacnetEndDate = new BACnetDate
                                                    {
                                                        DayOfMonth = calEntry.End.DayOfMonth,
                                                        DayOfWeek = calEntry.End.DayOfWeek,
                                                        Month = calEntry.End.Month,
                                                        Year = calEntry.End.Year
                                                    };
                            range.End = bacnetEndDate;


                            entry = new BACnetCalendarEntry
                                        {
                                            Entry = range,
                                            Tag = oldEntry.Tag
                                        };
                        }
                        break;
                    }
                default:
                    {
                        // Only day of week, month and week of month are carried into the new
                        // week-and-day value.
                        var calEntry = oldEntry.Entry as BACnetWeekNDay;
                        if (calEntry != null)
                        {
                            var weekNDay = new BACnetWeekNDay
                                               {
                                                   DayOfWeek = calEntry.DayOfWeek,
                                                   Month = calEntry.Month,
                                                   WeekOfMonth = calEntry.WeekOfMonth,
                                               };
                            entry = new BACnetCalendarEntry
                                        {
                                            Entry = weekNDay,
                                            Tag = oldEntry.Tag
                                        };
                        }
                        break;
                    }
            }
            return entry;
        }

        /// <summary>
        /// Copies the entries in order and leaves out each one CopyCalendarEntry returns null for,
        /// so the result can be shorter than the input.
        /// </summary>
        public static List<BACnetCalendarEntry> CopyCalendarEntries(IEnumerable<BACnetCalendarEntry> oldEntries)
        {
            var returnList = new List<BACnetCalendarEntry>();
            foreach (BACnetCalendarEntry oldEntry in oldEntries)
            {
                var entry = CopyCalendarEntry(oldEntry);
                if (entry != null)
                {
                    returnList.Add(entry);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Builds the EPICS form of a date list: the entries' EPICS strings in braces, separated by commas.
        /// </summary>
        public static string BuildEpicsStringForDateList(List<BACnetCalendarEntry> entries)
        {
            // For example, an empty list yields {} and two entries yield their two strings joined
            // by one comma inside the braces.
            return "{" + string.Join(",", entries.Select(entry => entry.BuildEpicsString())) + "}";
        }
    }
}
