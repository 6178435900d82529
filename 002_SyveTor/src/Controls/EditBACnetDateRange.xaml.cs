/*
 * A modal WPF dialog for editing a BACnetDateRange. The constructor splits the start and end
 * BACnetDate into eight bindable int properties and fills the combo boxes with key/label
 * dictionaries. The OK handler then builds a new range from those properties and stores it in
 * NewDateRange. The passed-in object is never changed, so callers read NewDateRange after the
 * dialog returns true.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyveTor.StringTables;

namespace SyveTor.Controls
{
    public partial class EditBACnetDateRange : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields keep whatever value was last assigned. Normalising unspecified values to
        /// 0xFF happens only in the property getters.
        /// </summary>
        private int _day;
        private int _dayOfWeek;
        private int _month;
        private int _year;
        private int _dayTo;
        private int _dayOfWeekTo;
        private int _monthTo;
        private int _yearTo;

        /// <summary>
        /// Holds the object given to the constructor, cast with "as". It is null when that object
        /// is not a BACnetDateRange.
        /// </summary>
        private BACnetDateRange ValueObject { get; set; }

        private string PropertyName { get; set; }

        public EditBACnetDateRange(object valueObject, string propertyName)
        {
            this.InitializeComponent();
            this.DataContext = this;
            // When the cast fails, nothing below runs: the combo boxes get no items and every
            // backing field stays 0.
            this.ValueObject = valueObject as BACnetDateRange;
            if (this.ValueObject != null)
            {
                this.PropertyName = propertyName;

                // Each Get call builds a fresh dictionary, so the From and To combo boxes never
                // share an instance.
                this.cbMonth.ItemsSource = this.GetMonthValues();
                this.cbDay.ItemsSource = this.GetDayValues();
                this.cbDayOfWeek.ItemsSource = this.GetDayOfWeekValues();

                // Going through the property setters raises PropertyChanged, which makes the bound
                // controls show the loaded start date.
                this.Day = this.ValueObject.Start.DayOfMonth;
                this.DayOfWeek = this.ValueObject.Start.DayOfWeek;
                this.Month = this.ValueObject.Start.Month;
                this.Year = this.ValueObject.Start.Year;
                
                this.cbMonthTo.ItemsSource = this.GetMonthValues();
                this.cbDayTo.ItemsSource = this.GetDayValues();
                this.cbDayOfWeekTo.ItemsSource = this.GetDayOfWeekValues();

                this.DayTo = this.ValueObject.End.DayOfMonth;
                this.DayOfWeekTo = this.ValueObject.End.DayOfWeek;
                this.MonthTo = this.ValueObject.End.Month;
                this.YearTo = this.ValueObject.End.Year;
            }
        }

        /// <summary>
        /// Keys 1 through 7 map to the weekday resource strings in the order listed. The extra key
        /// 0xFF is shown as "*", the same label the property getters pair with unspecified values.
        /// </summary>
        private Dictionary<int, string> GetDayOfWeekValues()
        {
            Dictionary<int, string> weekdayValues = new Dictionary<int, string>
            {
                {0xFF, "*"},
                {1, SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Montag},
                {2, SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Dienstag},
                {3, SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Mittwoch},
                {4, SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Donnerstag},
                {5, SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Freitag},
                {6, SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Samstag},
                {7, SyveTor.StringTables.Resources.CalendarEntryDisplay_GetWeekdayName_Sonntag},
            };

            return weekdayValues;
        }

        /// <summary>
        /// Keys 1 through 12 follow the listed month resources, plus 0xFF as "*".
        /// </summary>
        private Dictionary<int, string> GetMonthValues()
        {
            Dictionary<int, string> monthValues = new Dictionary<int, string>
            {
                {0xFF, "*"},
                {1    , SyveTor.StringTables.Resources.STR_JANUAR},
                {2    , SyveTor.StringTables.Resources.STR_FEBRUAR},
                {3    , SyveTor.StringTables.Resources.STR_MARCH},
                {4    , SyveTor.StringTables.Resources.STR_APRIL},
                {5    , SyveTor.StringTables.Resources.STR_MAI},
                {6    , SyveTor.StringTables.Resources.STR_JUNI},
                {7    , SyveTor.StringTables.Resources.STR_JULI},
                {8    , SyveTor.StringTables.Resources.STR_AUGUST},
                {9    , SyveTor.StringTables.Resources.STR_SEPTEMBER},
                {10  , SyveTor.StringTables.Resources.STR_OKTOBER},
                {11  , SyveTor.StringTables.Resources.STR_NOVEMBER},
                {12  , SyveTor.StringTables.Resources.STR_DEZEMBER},
            };

            return monthValues;
        }

        /// <summary>
        /// Produces 32 entries: 0xFF as "*", then 1 to 31 no matter which month is chosen.
        /// Invariant culture keeps the labels as plain digits in every locale.
        /// </summary>
        private Dictionary<int, string> GetDayValues()
        {
            var dayValues = new Dictionary<int, string> {{0xFF, "*"}};
            for (int i = 1; i <= 31; i++)
            {
                dayValues.Add(i, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            return dayValues;
        }

        /// <summary>
        /// Setting DialogResult closes a window opened with ShowDialog. NewDateRange keeps its
        /// previous value and stays null if OK was never pressed.
        /// </summary>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        /// <summary>
        /// Reads every part through the getters, so any stored value that
        /// BACnetDate.IsDateValueUnspecified reports comes out as 0xFF. For example, a raw _day of
        /// that kind becomes Start.DayOfMonth = 0xFF. No check is made that Start comes before End
        /// or that the day exists in the chosen month.
        /// </summary>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            BACnetDateRange range = new BACnetDateRange
            {
                Start = new BACnetDate
                {
                    DayOfWeek = this.DayOfWeek,
                    DayOfMonth = this.Day,
                    Month = this.Month,
                    Year = this.Year
                },
                End = new BACnetDate
                {
                    DayOfWeek = this.DayOfWeekTo,
                    DayOfMonth = this.DayTo,
                    Month = this.MonthTo,
                    Year = this.YearTo
                }
            };

            this.NewDateRange = range;

            // NewDateRange must be set before this line, because setting DialogResult to true
            // closes the dialog and the caller resumes.
            this.DialogResult = true;
        }

        /// <summary>
        /// Typed as object. It holds a BACnetDateRange only after OK has been pressed.
        /// </summary>
        public object NewDateRange { get; set; }

        /// <summary>
        /// IsMatch searches the whole composed text, so input passes if it contains at least one
        /// digit or "*". Marking the event handled stops any other input from reaching the control.
        /// </summary>
        private void PreviewTextInputForNumbersEventHandler(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex(@"[0-9\*]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same filtering as the number handler, but it lets ASCII letters and "*" through instead
        /// of digits.
        /// </summary>
        private void PreviewTextInputForTextEventHandler(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex(@"[a-zA-Z\*]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Returns the stored day unless BACnetDate reports it as unspecified, in which case it
        /// returns 0xFF so the "*" entry can be matched. The setter stores the raw value and always
        /// raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public int Day
        {
            get
            {
                return !BACnetDate.IsDateValueUnspecified(this._day) ? this._day : 0xFF;
            }
            set
            {
                this._day = value;
                NotifyPropertyChanged("Day");
            }
        }

        public int DayOfWeek
        {
            get
            {
                return !BACnetDate.IsDateValueUnspecified(this._dayOfWeek) ? this._dayOfWeek : 0xFF;
            }
            set
            {
                this._dayOfWeek = value;
                NotifyPropertyChanged("DayOfWeek");
            }
        }

        public int Month
        {
            get
            {
                return !BACnetDate.IsDateValueUnspecified(this._month) ? this._month : 0xFF;
            }
            set
            {
                this._month = value;
                NotifyPropertyChanged("Month");
            }
        }

        public int Year
        {
            get
            {
                return !BACnetDate.IsDateValueUnspecified(this._year) ? this._year : 0xFF;
            }
            set
            {
                this._year = value;
                NotifyPropertyChanged("Year");
            }
        }

        /// <summary>
        /// Properties ending in "To" mirror the start properties for the End date and use the same
        /// 0xFF rule.
        /// </summary>
        public int DayTo
        {
            get
            {
                return !BACnetDate.IsDateValueUnspecified(this._dayTo) ? this._dayTo : 0xFF;
            }
            set
            {
                this._dayTo = value;
                NotifyPropertyChanged("DayTo");
            }
        }

        public int DayOfWeekTo
        {
            get
            {
                return !BACnetDate.IsDateValueUnspecified(this._dayOfWeekTo) ? this._dayOfWeekTo : 0xFF;
            }
            set
            {
                this._dayOfWeekTo = value;
                NotifyPropertyChanged("DayOfWeekTo");
            }
        }

        public int MonthTo
        {
            get
            {
                return !BACnetDate.IsDateValueUnspecified(this._monthTo) ? this._monthTo : 0xFF;
            }
            set
            {
                this._monthTo = value;
                NotifyPropertyChanged("MonthTo");
            }
        }

        public int YearTo
        {
            get
            {
                return !BACnetDate.IsDateValueUnspecified(this._yearTo) ? this._yearTo : 0xFF;
            }
            set
            {
                this._yearTo = value;
                NotifyPropertyChanged("YearTo");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the delegate to a local first means a handler removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        public virtual void NotifyPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
