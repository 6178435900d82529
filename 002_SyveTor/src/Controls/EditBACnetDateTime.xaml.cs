using System;
using System.Windows;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Input;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Controls
{
    public partial class EditBACnetDateTime : Window, INotifyPropertyChanged
    {
        #region ' Private Consts '

        /// <summary>
        /// Used when only the date group or only the time group is shown. The full height of 260
        /// comes from the XAML.
        /// </summary>
        private const int DialogHeightForDateOrTime = 170;

        #endregion

        #region ' Private Fields '

        /// <summary>
        /// Raw values as read from the value object. They stay 0 when the value object or its date
        /// or time part is null.
        /// </summary>
        private int _day;

        private int _dayOfWeek;

        private int _month;

        private int _year;

        private int _hour;

        private int _minute;

        private int _second;

        private int _hundredths;

        #endregion

        #region ' .ctor '

        /// <summary>
        /// Initializes a new instance of the <see cref="EditBACnetDateTime"/> class.
        /// </summary>
        /// <param name="valueObject">The value object. Type of <see cref="BACnetDate"/>, <see cref="BACnetTime"/> or <see cref="BACnetDateTime"/>.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="usePatter">if set to <c>true</c> a pattern is used.</param>
        public EditBACnetDateTime(object valueObject, string propertyName, bool usePatter = false)
        {
            InitializeComponent();
            // The XAML bindings resolve against this window, so the Year, Month and other
            // properties must be public on this class.
            DataContext = this;
            // UsePatter must be set before the list builders below run, because they read it to
            // add the "*" entry and the odd, even and last-day entries.
            UsePatter = usePatter;
            ValueObject = valueObject;
            PropertyName = propertyName;

            if (usePatter)
            {
                // In pattern mode the checkbox is never set from the value; the "*" entry of each
                // field stands in for it.
                chkUnspecified.IsEnabled = false;
            }
            cbMonth.ItemsSource = GetMonthValues();
            cbDay.ItemsSource = GetDayValues();
            cbDayOfWeek.ItemsSource = GetDayOfWeekValues();
            cbHour.ItemsSource = GetIntegerValueDictionary(0, 23);
            cbMinute.ItemsSource = GetIntegerValueDictionary(0, 59);
            cbSecond.ItemsSource = GetIntegerValueDictionary(0, 59);
            cbHundredths.ItemsSource = GetIntegerValueDictionary(0, 99);
            // Runs last because it reads ValueObject and PropertyName and fills the lists'
            // selections through the bound properties.
            InitDialogForValueType();
        }

        #endregion

        #region ' Private Properties '

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        private object ValueObject
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use a pattern.
        /// </summary>
        /// <value>
        ///   <c>true</c> if pattern should to be used; otherwise, <c>false</c>.
        /// </value>
        private bool UsePatter
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        private string PropertyName
        {
            get;
            set;
        }

        #endregion

        #region ' Private Methodes '

        /// <summary>
        /// Initializes the dialog for value object.
        /// </summary>
        private void InitDialogForValueType()
        {
            Title = string.Format(StringTables.Resources.TitleEditBacnetDateTime, PropertyName);
            // For any other type no field is loaded and both groups stay visible. OK then leaves
            // NewValue null but still returns true.
            if (ValueObject is BACnetDate)
            {
                InitDialogForDate();
            }
            else if (ValueObject is BACnetDateTime)
            {
                InitDialogForDateTime();
            }
            else if (ValueObject is BACnetTime)
            {
                InitDialogForTime();
            }
        }

        /// <summary>
        /// Initializes the dialog for time.
        /// </summary>
        private void InitDialogForTime()
        {
            var timeObject = ValueObject as BACnetTime;
            InitBACnetTimeValues(timeObject);
            // The date group is collapsed as well as disabled, so the dialog can shrink to the
            // single-group height.
            grpDate.IsEnabled = false;
            grpDate.Visibility = Visibility.Collapsed;
            Height = DialogHeightForDateOrTime;

            if (!UsePatter)
            {
                // Setting IsChecked raises Checked, so the handler disables the inputs before the
                // dialog is shown.
                chkUnspecified.IsChecked = IsTimeUnspecified(timeObject);
            }
        }

        /// <summary>
        /// Initializes the dialog for date time.
        /// </summary>
        private void InitDialogForDateTime()
        {
            var dateTimeObject = ValueObject as BACnetDateTime;
            InitBACnetDateValues(dateTimeObject.Date);
            InitBACnetTimeValues(dateTimeObject.Time);
            if (!UsePatter)
            {
                // The box starts checked only if every date field and every time field is
                // unspecified. A partly unspecified value is shown field by field instead.
                chkUnspecified.IsChecked = IsDateUnspecified(dateTimeObject.Date) && IsTimeUnspecified(dateTimeObject.Time);
            }
        }

        /// <summary>
        /// Initializes the dialog for date.
        /// </summary>
        private void InitDialogForDate()
        {
            var dateObject = ValueObject as BACnetDate;
            InitBACnetDateValues(dateObject);
            // The time group is collapsed as well as disabled, so the dialog can shrink to the
            // single-group height.
            grpTime.IsEnabled = false;
            grpTime.Visibility = Visibility.Collapsed;
            Height = DialogHeightForDateOrTime;

            if (!UsePatter)
            {
                chkUnspecified.IsChecked = IsDateUnspecified(dateObject);
            }
        }

        /// <summary>
        /// Initializes the bac net time values.
        /// </summary>
        /// <param name="timeObject">The time object.</param>
        private void InitBACnetTimeValues(BACnetTime timeObject)
        {
            // A null time leaves the fields at 0 and raises no change notification.
            if (timeObject != null)
            {
                Hour = timeObject.Hour;
                Minute = timeObject.Minute;
                Second = timeObject.Second;
                Hundredths = timeObject.Hundredths;
            }
        }

        /// <summary>
        /// Initializes the bac net date values.
        /// </summary>
        /// <param name="dateObject">The date object.</param>
        private void InitBACnetDateValues(BACnetDate dateObject)
        {
            if (dateObject != null)
            {
                Day = dateObject.DayOfMonth;
                DayOfWeek = dateObject.DayOfWeek;
                Month = dateObject.Month;
                Year = dateObject.Year;
            }
        }

        /// <summary>
        /// Determines whether the specified date object is unspecified.
        /// </summary>
        /// <param name="dateObject">The date object.</param>
        /// <returns>
        ///   <c>true</c> if unspecified; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDateUnspecified(BACnetDate dateObject)
        {
            // A null date counts as specified. All four fields must be unspecified for the date to
            // count as unspecified.
            var ret = false;
            if ((dateObject != null) &&
                BACnetDate.IsDateValueUnspecified(dateObject.DayOfMonth) &&
                BACnetDate.IsDateValueUnspecified(dateObject.DayOfWeek) &&
                BACnetDate.IsDateValueUnspecified(dateObject.Month) &&
                BACnetDate.IsYearValueUnspecified(dateObject.Year))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Determines whether the specified time object is unspecified.
        /// </summary>
        /// <param name="timeObject">The time object.</param>
        /// <returns>
        ///   <c>true</c> if unspecified; otherwise, <c>false</c>.
        /// </returns>
        private bool IsTimeUnspecified(BACnetTime timeObject)
        {
            var ret = false;
            // A null time counts as specified. All four parts must be unspecified for the time to
            // count as unspecified.
            if ((timeObject != null) &&
                BACnetTime.IsTimeValueUnspecified(timeObject.Hour) &&
                BACnetTime.IsTimeValueUnspecified(timeObject.Minute) &&
                BACnetTime.IsTimeValueUnspecified(timeObject.Second) &&
                BACnetTime.IsTimeValueUnspecified(timeObject.Hundredths))
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Gets the integer value dictionary.
        /// </summary>
        /// <param name="minValue">The min value.</param>
        /// <param name="maxValue">The max value.</param>
        private Dictionary<int, string> GetIntegerValueDictionary(int minValue, int maxValue)
        {
            var ret = new Dictionary<int, string>();

            if (UsePatter)
            {
                // The 0xFF key is the wildcard that the getters report for unspecified values. It
                // is added before the numbers so it heads the list.
                ret.Add(0xFF, "*");
            }

            // Both bounds are inclusive. For example, (0, 59) gives 60 entries, or 61 with "*".
            for (int i = minValue; i <= maxValue; i++)
            {
                // The invariant culture makes the digits look the same in every locale.
                ret.Add(i, i.ToString(CultureInfo.InvariantCulture));
            }
            return ret;
        }

        /// <summary>
        /// Gets the day of week values.
        /// </summary>
        private Dictionary<int, string> GetDayOfWeekValues()
        {
            var ret = new Dictionary<int, string>();

            if (UsePatter)
            {
                ret.Add(0xFF, "*");
            }
            // Weekday keys run from 1 to 7 in the order of the resources below. No key 0 exists.
            ret.Add(1, StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Montag);
            ret.Add(2, StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Dienstag);
            ret.Add(3, StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Mittwoch);
            ret.Add(4, StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Donnerstag);
            ret.Add(5, StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Freitag);
            ret.Add(6, StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Samstag);
            ret.Add(7, StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Sonntag);
            return ret;
        }

        /// <summary>
        /// Gets the month values.
        /// </summary>
        private Dictionary<int, string> GetMonthValues()
        {
            var ret = new Dictionary<int, string>();

            if (UsePatter)
            {
                ret.Add(0xFF, "*");
            }
            ret.Add(1, StringTables.Resources.STR_JANUAR);
            ret.Add(2, StringTables.Resources.STR_FEBRUAR);
            ret.Add(3, StringTables.Resources.STR_MARCH);
            ret.Add(4, StringTables.Resources.STR_APRIL);
            ret.Add(5, StringTables.Resources.STR_MAI);
            ret.Add(6, StringTables.Resources.STR_JUNI);
            ret.Add(7, StringTables.Resources.STR_JULI);
            ret.Add(8, StringTables.Resources.STR_AUGUST);
            ret.Add(9, StringTables.Resources.STR_SEPTEMBER);
            ret.Add(10, StringTables.Resources.STR_OKTOBER);
            ret.Add(11, StringTables.Resources.STR_NOVEMBER);
            ret.Add(12, StringTables.Resources.STR_DEZEMBER);
            if (UsePatter)
            {
                // 13 and 14 are pattern-only month entries, placed after the twelve real months.
                ret.Add(13, StringTables.Resources.STR_ODD);
                ret.Add(14, StringTables.Resources.STR_EVEN);
            }
            return ret;
        }

        /// <summary>
        /// Gets the day values.
        /// </summary>
        private Dictionary<int, string> GetDayValues()
        {
            var ret = new Dictionary<int, string>();

            if (UsePatter)
            {
                ret.Add(0xFF, "*");
            }

            for (int i = 1; i <= 31; i++)
            {
                ret.Add(i, i.ToString(CultureInfo.InvariantCulture));
            }
            if (UsePatter)
            {
                // 32 to 34 are pattern-only day entries that follow the 31 real days.
                ret.Add(32, StringTables.Resources.STR_LASTDAY);
                ret.Add(33, StringTables.Resources.STR_ODD);
                ret.Add(34, StringTables.Resources.STR_EVEN);
            }

            return ret;
        }

        /// <summary>
        /// Handles the Click event of the CancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Closes the window with false. NewValue is left untouched.
            DialogResult = false;
        }

        /// <summary>
        /// Handles the Click event of the OkButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            if (ValueObject is BACnetDate)
            {
                // When the box is checked, the entered fields are ignored and the library's
                // unspecified date is used. In pattern mode the box is disabled, so the fields are
                // always used. Each field goes through its getter, so a raw unspecified value is
                // written as 0xFF, or 0xFFFF for the year.
                var dateObj = chkUnspecified.IsChecked.GetValueOrDefault() ? BACnetDate.UnspecifiedDate : new BACnetDate { DayOfWeek = DayOfWeek, DayOfMonth = Day, Month = Month, Year = Year };
                NewValue = dateObj;
            }
            else if (ValueObject is BACnetDateTime)
            {
                var dateObj = chkUnspecified.IsChecked.GetValueOrDefault() ? BACnetDate.UnspecifiedDate : new BACnetDate { DayOfWeek = DayOfWeek, DayOfMonth = Day, Month = Month, Year = Year };
                // One checkbox covers both halves, so a checked box makes the date and the time
                // unspecified together.
                var timeObj = chkUnspecified.IsChecked.GetValueOrDefault() ? BACnetTime.UnspezifiedTime : new BACnetTime { Hour = Hour, Minute = Minute, Second = Second, Hundredths = Hundredths };
                var newDateTimeVal = new BACnetDateTime { Date = dateObj, Time = timeObj };
                NewValue = newDateTimeVal;
            }
            else if (ValueObject is BACnetTime)
            {
                var timeObj = chkUnspecified.IsChecked.GetValueOrDefault() ? BACnetTime.UnspezifiedTime : new BACnetTime { Hour = Hour, Minute = Minute, Second = Second, Hundredths = Hundredths };
                NewValue = timeObj;
            }
            // Setting DialogResult closes the window. NewValue is assigned first so the caller can
            // read it once ShowDialog returns true.
            DialogResult = true;
        }

        #endregion

        #region ' Public Properties '

        /// <summary>
        /// Gets or sets the day.
        /// </summary>
        public int Day
        {
            get
            {
                // Whatever raw value the library counts as unspecified is reported as 0xFF, the
                // key of the "*" entry, so the combo box can select it. Without pattern mode the
                // lists have no 0xFF key, so such a value leaves the box without a selection.
                return BACnetDate.IsDateValueUnspecified(_day) ? 0xFF : _day;
            }
            set
            {
                // Stores the value without a range check. The getter does the mapping to the
                // wildcard.
                _day = value;
                NotifyPropertyChanged("Day");
            }
        }

        /// <summary>
        /// Gets or sets the day of week.
        /// </summary>
        public int DayOfWeek
        {
            get
            {
                return BACnetDate.IsDateValueUnspecified(_dayOfWeek) ? 0xFF : _dayOfWeek;
            }
            set
            {
                _dayOfWeek = value;
                NotifyPropertyChanged("DayOfWeek");
            }
        }

        /// <summary>
        /// Gets or sets the month.
        /// </summary>
        public int Month
        {
            get
            {
                return BACnetDate.IsDateValueUnspecified(_month) ? 0xFF : _month;
            }
            set
            {
                _month = value;
                NotifyPropertyChanged("Month");
            }
        }

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        public int Year
        {
            get
            {
                // The year is wider than the other fields, so it has its own unspecified check and
                // reports 0xFFFF instead of 0xFF.
                return BACnetDate.IsYearValueUnspecified(_year) ? 0xFFFF : _year;
            }
            set
            {
                _year = value;
                NotifyPropertyChanged("Year");
            }
        }

        /// <summary>
        /// Gets or sets the hour.
        /// </summary>
        public int Hour
        {
            get
            {
                return BACnetTime.IsTimeValueUnspecified(_hour) ? 0xFF : _hour;
            }
            set
            {
                _hour = value;
                NotifyPropertyChanged("Hour");
            }
        }

        /// <summary>
        /// Gets or sets the minute.
        /// </summary>
        public int Minute
        {
            get
            {
                return BACnetTime.IsTimeValueUnspecified(_minute) ? 0xFF : _minute;
            }
            set
            {
                _minute = value;
                NotifyPropertyChanged("Minute");
            }
        }

        /// <summary>
        /// Gets or sets the second.
        /// </summary>
        public int Second
        {
            get
            {
                return BACnetTime.IsTimeValueUnspecified(_second) ? 0xFF : _second;
            }
            set
            {
                _second = value;
                NotifyPropertyChanged("Second");
            }
        }

        /// <summary>
        /// Gets or sets the hundredths.
        /// </summary>
        public int Hundredths
        {
            get
            {
                return BACnetTime.IsTimeValueUnspecified(_hundredths) ? 0xFF : _hundredths;
            }
            set
            {
                _hundredths = value;
                NotifyPropertyChanged("Hundredths");
            }
        }

        /// <summary>
        /// Gets or sets the new value.
        /// </summary>
        public object NewValue
        {
            get;
            set;
        }

        #endregion

        #region INotifyPropertyChanged Member

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="name">The name.</param>
        public virtual void NotifyPropertyChanged(string name)
        {
            // Copying to a local keeps the null check and the call on the same delegate, even if a
            // handler is removed in between.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion



        /// <summary>
        /// Unspecifieds the checked event handler. This sets the Controls, when the checkbox is checked, to disabled
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void UnspecifiedCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            // Disables the inputs in both groups, including a hidden one. This is undone only by
            // the Unchecked handler.
            cbDay.IsEnabled = false;
            cbDayOfWeek.IsEnabled = false;
            cbMonth.IsEnabled = false;
            txtYear.IsEnabled = false;
            cbHour.IsEnabled = false;
            cbMinute.IsEnabled = false;
            cbSecond.IsEnabled = false;
            cbHundredths.IsEnabled = false;
        }

        /// <summary>
        /// Unspecifieds the unchecked event handler. this sets the controls enabled when the checkbox is unchecked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void UnspecifiedUncheckedEventHandler(object sender, RoutedEventArgs e)
        {
            cbDay.IsEnabled = true;
            cbDayOfWeek.IsEnabled = true;
            cbMonth.IsEnabled = true;
            txtYear.IsEnabled = true;
            cbHour.IsEnabled = true;
            cbMinute.IsEnabled = true;
            cbSecond.IsEnabled = true;
            cbHundredths.IsEnabled = true;
        }

        /// <summary>
        /// This EventHandler is used to check all text that can be converted to an integer with the PreviewTextInput event 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.TextCompositionEventArgs"/> instance containing the event data.</param>
        private void PreviewTextInputForNumbersEventHandler(object sender, TextCompositionEventArgs e)
        {
            Regex regex;
            if (UsePatter)
            {
                regex = new Regex("[0-9\\*]"); //regex that matches only numbers and the wildcard
            }
            else
            {
                regex = new Regex("[0-9]"); //regex that matches only numbers
            }
            // Marking the event handled swallows the typed text, so it never reaches the box. "*"
            // is accepted only in pattern mode.
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// This EventHandler is used to check all text that has to be a Word with the PreviewTextInput event 
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.TextCompositionEventArgs"/> instance containing the event data.</param>
        private void PreviewTextInputForTextEventHandler(object sender, TextCompositionEventArgs e)
        {
            Regex regex;
            if (UsePatter)
            {
                regex = new Regex("[a-zA-Z\\*]"); //regex that matches only normal text and the wildcard
            }
            else
            {
                regex = new Regex("[a-zA-Z]"); //regex that matches only normal text
            }
            // Same rule for letter input: text with no match is swallowed, and "*" is accepted
            // only in pattern mode.
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }



    }
}
