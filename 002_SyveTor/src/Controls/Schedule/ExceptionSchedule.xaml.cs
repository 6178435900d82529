/*
 * Shows one week of a schedule as seven day rows plus one exception row, and marks an exception's
 * days on a year chart. Callers clear the rows, push time/value pairs through SetTime and call
 * Paint to draw the weekday rows. Each distinct value gets its own brush from a shared pool, so
 * equal values get the same colour across rows until ClearAllTimes resets the pool. Clicks,
 * double-clicks and drops from the child day views are re-raised on this control's own events. The
 * displayed week follows SelectedDate, and the exception chart follows SelectedExceptionDate and
 * the exception set through SetSelectedExceptionSchedule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Controls.Schedule
{
    /// <summary>
    /// Interaction logic for ExceptionSchedule.xaml
    /// </summary>
    public partial class ExceptionSchedule : INotifyPropertyChanged
    {
        /// <summary>
        /// Re-raised from the child day views by the relay handlers wired in
        /// InitializeWeekDayViews; TimeDroped and TimeDoubleClickedForNew come only from the
        /// exception row.
        /// </summary>
        public event TimeClickedEventHandler TimeClicked;
        public event TimeClickedEventHandler TimeDoubleClickedForEdit;
        public event TimeDropedEventHandler TimeDroped;
        public event TimeNewClickedEventHandler TimeDoubleClickedForNew;

        private DateTime _selectedDate;
        /// <summary>
        /// Colour pool mapping each brush to the value it currently shows, or to the "xxNULLxx"
        /// marker while it is free. "xxDefaultxx" marks the fallback brush, which is never claimed.
        /// </summary>
        private Dictionary<Brush, object> _usedBrushes;

        private DateTime _selectedExceptionDate;

        private List<ExceptionScheduleView> _exceptionSchedules;

        private BACnetspecialEventData _selectedExceptionSchedule;

        /// <summary>
        /// InitializeComponent must run before SelectedExceptionDate is set, because that setter
        /// writes to ExceptionChart. Setting DataContext to this lets the XAML bind to the
        /// properties below. Both dates start at DateTime.MinValue, so setting them to Today always
        /// passes the change check and raises notifications.
        /// </summary>
        public ExceptionSchedule()
        {
            InitializeComponent();
            DataContext = this;
            SelectedDate = DateTime.Today;
            SelectedExceptionDate = DateTime.Today;

            InitializeWeekDayViews();
            InitializeColors();
        }

        public DateTime SelectedExceptionDate
        {
            get { return _selectedExceptionDate; }
            // Runs only when the date changes. It moves the chart's date and, if an exception is
            // selected, re-marks that exception's days for the new year.
            set
            {
                if (_selectedExceptionDate != value)
                {
                    _selectedExceptionDate = value;
                    ExceptionChart.SelectedDate = value;

                    if (SelectedExceptionSchedule != null)
                        ExceptionChart.MarkDays(SelectedExceptionSchedule.GetDaysOfYear(SelectedExceptionDate.Year));

                    Notify("SelectedExceptionDate");
                }
            }
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            // The week number, the range text and the start and end dates are all derived from
            // this value, so each of them is notified as well.
            set
            {
                if (_selectedDate != value)
                {
                    _selectedDate = value;
                    Notify("SelectedDate");
                    Notify("SelectedKW");
                    Notify("SelectedWeek");
                    Notify("StartOfWeek");
                    Notify("EndOfWeek");
                }
            }
        }

        public int SelectedKW
        {
            // Uses the current culture's week rule and first weekday, while StartOfWeek, EndOfWeek
            // and SelectedWeek always count from Monday.
            get
            {
                CultureInfo cultureInfo = CultureInfo.CurrentCulture;
                return cultureInfo.Calendar.GetWeekOfYear(SelectedDate,
                                                          cultureInfo.DateTimeFormat.CalendarWeekRule,
                                                          cultureInfo.DateTimeFormat.FirstDayOfWeek);
            }
        }

        public DateTime StartOfWeek
        {
            get { return GetStartOfWeek(SelectedDate, DayOfWeek.Monday); }
        }

        public DateTime EndOfWeek
        {
            get { return GetStartOfWeek(SelectedDate, DayOfWeek.Monday).AddDays(6); }
        }

        /// <summary>
        /// Formats as "dd.MM.yyyy - dd.MM.yyyy", running from the Monday to the Sunday six days
        /// later.
        /// </summary>
        public string SelectedWeek
        {
            get
            {
                DateTime firstDayInWeek = GetStartOfWeek(SelectedDate, DayOfWeek.Monday);
                return firstDayInWeek.ToString("dd.MM.yyyy") + " - " + firstDayInWeek.AddDays(6).ToString("dd.MM.yyyy");
            }
        }

        #region WeekDayViews

        /// <summary>
        /// The constructor builds these views and wires their events and content hosts. Replacing
        /// one later through its setter skips that wiring.
        /// </summary>
        public WeekDayView Montag { get; set; }
        public WeekDayView Dienstag { get; set; }
        public WeekDayView Mittwoch { get; set; }
        public WeekDayView Donnerstag { get; set; }
        public WeekDayView Freitag { get; set; }
        public WeekDayView Samstag { get; set; }
        public WeekDayView Sonntag { get; set; }
        public WeekDayView ExceptionScheduleWDV { get; set; }

        #endregion

        /// <summary>
        /// Stores the exception and then redraws the exception row from it.
        /// ExceptionScheduleWDV.SelectedExceptionSchedule is set only inside SetExceptionTimes.
        /// </summary>
        public void SetSelectedExceptionSchedule(BACnetspecialEventData value, string scheduleDefault)
        {
            SelectedExceptionSchedule = value;
            SetExceptionTimes(scheduleDefault);
        }


        private BACnetspecialEventData SelectedExceptionSchedule
        {
            get { return _selectedExceptionSchedule; }
            // Raises a notification on every assignment, even when the value is unchanged.
            set
            {
                _selectedExceptionSchedule = value;
                Notify("SelectedExceptionSchedule");
            }
        }

        /// <summary>
        /// Counts how many days dt lies past startOfWeek and subtracts them; .Date drops the time
        /// of day. Example with Monday: a Wednesday gives 3-1=2, so two days back. A Sunday gives
        /// 0-1=-1, corrected to 6, so six days back to the Monday before it.
        /// </summary>
        public DateTime GetStartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = dt.DayOfWeek - startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }
            return dt.AddDays(-1*diff).Date;
        }

        /// <summary>
        /// For each position i from 0 to 6, the date StartOfWeek+i is paired with WeekDay value i.
        /// The effective period is checked again for each day. When CheckDayForDateRange leaves the
        /// list empty, the day is marked with the value "---" at midnight of the fixed placeholder
        /// date used for times of day.
        /// </summary>
        public void SetDaysWithEffectivePeriod(BACnetDateRange effectivePeriod, string scheduleDefault)
        {
            for (int i = 0; i < 7; i++)
            {
                if (DateLists.CheckForValidEffectivePeriod(effectivePeriod))
                {
                    WeekDay day = (WeekDay) Enum.ToObject(typeof (WeekDay), i);
                    DateTime date = StartOfWeek.AddDays(i);

                    List<DateTime> days = new List<DateTime>();
                    DateLists.CheckDayForDateRange(effectivePeriod, days, date);

                    if (days.Count == 0)
                    {
                        SetTime(new DateTime(2000, 1, 1), "---", day, scheduleDefault, false, null);
                    }
                }
            }
        }

        /// <summary>
        /// Only makes the marker visible; ClearAllTimes and SetExceptionTimes collapse the markers
        /// again.
        /// </summary>
        public void SetWildcardInfo(WeekDay weekday)
        {
            switch (weekday)
            {
                case WeekDay.Monday:
                    validMo.Visibility = Visibility.Visible;
                    break;
                case WeekDay.Tuesday:
                    validDi.Visibility = Visibility.Visible;
                    break;
                case WeekDay.Wednesday:
                    validMi.Visibility = Visibility.Visible;
                    break;
                case WeekDay.Thursday:
                    validDo.Visibility = Visibility.Visible;
                    break;
                case WeekDay.Friday:
                    validFr.Visibility = Visibility.Visible;
                    break;
                case WeekDay.Saturday:
                    validSa.Visibility = Visibility.Visible;
                    break;
                case WeekDay.Sunday:
                    validSo.Visibility = Visibility.Visible;
                    break;
                case WeekDay.ExceptionSchedule:
                    validEx.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// A null value falls back to scheduleDefault, and if that is also null nothing is marked.
        /// A brush is chosen by comparing ToString forms. First the value's own brush is tried,
        /// then the first free entry (which is claimed by storing the value), and otherwise the
        /// shared default brush. Once all eleven free entries are claimed, every further new value
        /// is drawn with the default brush.
        /// </summary>
        public void SetTime(DateTime time, object value, WeekDay weekday, object scheduleDefault, bool isWeekly,
                            ScheduleMarkerHelper helperMarker)
        {
            if (value == null)
                value = scheduleDefault;
            if (value == null) return;

            // get right Color
            KeyValuePair<Brush,object> brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == value.ToString());

            if (brush.Key == null)
            {
                brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxNULLxx");
                if (brush.Key == null)
                {
                    brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxDefaultxx");
                }
                else
                {
                    _usedBrushes[brush.Key] = value;
                }
            }

            // The weekday rows take SetMarkingsTemporary and are drawn later by Paint. The
            // exception row uses MarkTimes instead and is not part of Paint.
            switch (weekday)
            {
                case WeekDay.Monday:
                    Montag.SetMarkingsTemporary(time, brush.Key, value.ToString(), helperMarker, false);
                    break;
                case WeekDay.Tuesday:
                    Dienstag.SetMarkingsTemporary(time, brush.Key, value.ToString(), helperMarker, false);
                    break;
                case WeekDay.Wednesday:
                    Mittwoch.SetMarkingsTemporary(time, brush.Key, value.ToString(), helperMarker, false);
                    break;
                case WeekDay.Thursday:
                    Donnerstag.SetMarkingsTemporary(time, brush.Key, value.ToString(), helperMarker, false);
                    break;
                case WeekDay.Friday:
                    Freitag.SetMarkingsTemporary(time, brush.Key, value.ToString(), helperMarker, false);
                    break;
                case WeekDay.Saturday:
                    Samstag.SetMarkingsTemporary(time, brush.Key, value.ToString(), helperMarker, false);
                    break;
                case WeekDay.Sunday:
                    Sonntag.SetMarkingsTemporary(time, brush.Key, value.ToString(), helperMarker, false);
                    break;
                case WeekDay.ExceptionSchedule:
                    ExceptionScheduleWDV.MarkTimes(time, brush.Key, value.ToString(), helperMarker,true);
                    break;
            }
        }

        /// <summary>
        /// Call after the SetTime calls for the weekday rows; the exception row is not repainted
        /// here.
        /// </summary>
        public void Paint()
        {
            Montag.Paint();
            Dienstag.Paint();
            Mittwoch.Paint();
            Donnerstag.Paint();
            Freitag.Paint();
            Samstag.Paint();
            Sonntag.Paint();
        }

        /// <summary>
        /// Rebuilds the colour pool, which releases every claimed brush, so colours are assigned
        /// afresh for the next fill. A null default becomes the text "NULL". That text then claims
        /// a brush like any other value and is passed to each row as the cleared value.
        /// </summary>
        public void ClearAllTimes(string scheduleDefault)
        {
            InitializeColors();
            if (scheduleDefault == null) scheduleDefault = "NULL";

            // get right Color
            KeyValuePair<Brush, object> brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == scheduleDefault);

            // Uses the same lookup as SetTime. Right after the reset, the default usually claims
            // the first free brush.
            if (brush.Key == null)
            {
                brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxNULLxx");
                if (brush.Key == null)
                {
                    brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxDefaultxx");
                }
                else
                {
                    _usedBrushes[brush.Key] = scheduleDefault;
                }
            }

            Montag.ClearAllTimes(brush.Key, scheduleDefault);
            Dienstag.ClearAllTimes(brush.Key, scheduleDefault);
            Mittwoch.ClearAllTimes(brush.Key, scheduleDefault);
            Donnerstag.ClearAllTimes(brush.Key, scheduleDefault);
            Freitag.ClearAllTimes(brush.Key, scheduleDefault);
            Samstag.ClearAllTimes(brush.Key, scheduleDefault);
            Sonntag.ClearAllTimes(brush.Key, scheduleDefault);

            // Hide X-Info
            validMo.Visibility = Visibility.Collapsed;
            validDi.Visibility = Visibility.Collapsed;
            validMi.Visibility = Visibility.Collapsed;
            validDo.Visibility = Visibility.Collapsed;
            validFr.Visibility = Visibility.Collapsed;
            validSa.Visibility = Visibility.Collapsed;
            validSo.Visibility = Visibility.Collapsed;
            validEx.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Unlike ClearAllTimes it keeps the colour pool, so values already drawn in the weekday
        /// rows keep their colours in the exception row.
        /// </summary>
        public void ClearExceptionTimes(string scheduleDefault)
        {
            if (scheduleDefault == null) scheduleDefault = "NULL";

            // get right Color
            KeyValuePair<Brush, object> brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == scheduleDefault);

            if (brush.Key == null)
            {
                brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxNULLxx");
                if (brush.Key == null)
                {
                    brush = _usedBrushes.FirstOrDefault(p => p.Value.ToString() == "xxDefaultxx");
                }
                else
                {
                    _usedBrushes[brush.Key] = scheduleDefault;
                }
            }

            ExceptionScheduleWDV.ClearAllTimes(brush.Key, scheduleDefault);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the handler to a local first, so a subscriber removed between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        public void Notify(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Each weekday view forwards only single clicks and edit double-clicks. The exception view
        /// also gets the ExceptionSchedule weekday, new-entry double-clicks and drops. Each view is
        /// placed in its matching content host.
        /// </summary>
        private void InitializeWeekDayViews()
        {
            Montag = new WeekDayView();
            Montag.TimeClicked += Tag_TimeClicked;
            Montag.TimeDoubleClickedForEdit += Tag_TimeDoubleClickedForEdit;

            ctrlMo.Content = Montag;

            Dienstag = new WeekDayView();
            Dienstag.TimeClicked += Tag_TimeClicked;
            Dienstag.TimeDoubleClickedForEdit += Tag_TimeDoubleClickedForEdit;

            ctrlDi.Content = Dienstag;

            Mittwoch = new WeekDayView();
            Mittwoch.TimeClicked += Tag_TimeClicked;
            Mittwoch.TimeDoubleClickedForEdit += Tag_TimeDoubleClickedForEdit;

            ctrlMi.Content = Mittwoch;

            Donnerstag = new WeekDayView();
            Donnerstag.TimeClicked += Tag_TimeClicked;
            Donnerstag.TimeDoubleClickedForEdit += Tag_TimeDoubleClickedForEdit;

            ctrlDo.Content = Donnerstag;

            Freitag = new WeekDayView();
            Freitag.TimeClicked += Tag_TimeClicked;
            Freitag.TimeDoubleClickedForEdit += Tag_TimeDoubleClickedForEdit;

            ctrlFr.Content = Freitag;

            Samstag = new WeekDayView();
            Samstag.TimeClicked += Tag_TimeClicked;
            Samstag.TimeDoubleClickedForEdit += Tag_TimeDoubleClickedForEdit;

            ctrlSa.Content = Samstag;

            Sonntag = new WeekDayView();
            Sonntag.TimeClicked += Tag_TimeClicked;
            Sonntag.TimeDoubleClickedForEdit += Tag_TimeDoubleClickedForEdit;

            ctrlSo.Content = Sonntag;

            ExceptionScheduleWDV = new WeekDayView();
            ExceptionScheduleWDV.WeekDay = WeekDay.ExceptionSchedule;
            ExceptionScheduleWDV.TimeClicked += Tag_TimeClicked;
            ExceptionScheduleWDV.TimeDoubleClickedForEdit += Tag_TimeDoubleClickedForEdit;
            ExceptionScheduleWDV.TimeDoubleClickedForNew += ExceptionScheduleWDV_TimeDoubleClickedForNew;
            ExceptionScheduleWDV.TimeDroped += Tag_TimeDroped;

            
            ctrlES.Content = ExceptionScheduleWDV;
        }

        /// <summary>
        /// Passes the arguments on unchanged; nothing is raised when no one has subscribed.
        /// </summary>
        void ExceptionScheduleWDV_TimeDoubleClickedForNew(BACnetspecialEventData eventData, DateTime timeDropedTo,
                                                          WeekDay weekDay, MouseButtonEventArgs e)
        {
            if(TimeDoubleClickedForNew != null)
                TimeDoubleClickedForNew(eventData, timeDropedTo, weekDay, e);
        }

        void Tag_TimeDroped(ScheduleMarkerHelper markerhelperdraged, DateTime timedropedto, DragEventArgs e)
        {
            if (TimeDroped != null)
                TimeDroped(markerhelperdraged, timedropedto, e);
        }

        void Tag_TimeDoubleClickedForEdit(ScheduleMarkerHelper markerHelper, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (TimeDoubleClickedForEdit != null)
                TimeDoubleClickedForEdit(markerHelper, mouseButtonEventArgs);
        }

        private void Tag_TimeClicked(ScheduleMarkerHelper markerHelper, MouseButtonEventArgs e)
        {
            if (TimeClicked != null)
                TimeClicked(markerHelper, e);
        }

        /// <summary>
        /// Holds twelve brushes: eleven start free with "xxNULLxx" and one is the "xxDefaultxx"
        /// fallback. Each call creates new brush instances, so keys from before a reset are not
        /// found again.
        /// </summary>
        private void InitializeColors()
        {
            BrushConverter converter = new BrushConverter();
            _usedBrushes = new Dictionary<Brush, object>
                {
                    {(Brush) converter.ConvertFromString("#B5A500"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#FFF78E"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#FFEE00"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#FF7777"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#FF0000"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#960200"), "xxNULLxx"},

                    {(Brush) converter.ConvertFromString("#77FF7A"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#00D307"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#007F06"), "xxNULLxx"},

                    {(Brush) converter.ConvertFromString("#000D82"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#0019FF"), "xxNULLxx"},
                    {(Brush) converter.ConvertFromString("#8793FF"), "xxDefaultxx"}
                };
        }

        #endregion

        #region Button & Events

        /// <summary>
        /// Moves one week back; the setter then notifies the week number and the range properties.
        /// </summary>
        private void BtnDownClick(object sender, RoutedEventArgs e)
        {
            SelectedDate = SelectedDate.AddDays(-7);
        }

        private void BtnUpClick(object sender, RoutedEventArgs e)
        {
            SelectedDate = SelectedDate.AddDays(7);
        }

        /// <summary>
        /// SelectedDate changes only when the sender itself is a boxed DateTime; with any other
        /// sender the handler does nothing.
        /// </summary>
        private void DatePicker_SelcedDateChanged(object sender, RoutedEventArgs e)
        {
            if (sender is DateTime)
                SelectedDate = (DateTime) sender;
        }

        #endregion

        #region Exception Schedule

        /// <summary>
        /// Clears the exception row with the given default and hides its wildcard marker, then
        /// returns early when no exception is selected. The cleared row is drawn with the
        /// scheduleDefault parameter, while the marks below fall back to the exception's own
        /// ScheduleDefault.
        /// </summary>
        public void SetExceptionTimes(string scheduleDefault)
        {
            ClearExceptionTimes(scheduleDefault);
            validEx.Visibility = Visibility.Collapsed;

            if(SelectedExceptionSchedule == null)
                return;

            ExceptionScheduleWDV.SelectedExceptionSchedule = SelectedExceptionSchedule;

            BACnetspecialEventData scheduleView = SelectedExceptionSchedule;

            if (scheduleView != null)
            {
                // Each entry's helper carries the entry before it, and the first entry gets null,
                // so handlers can work with the span between two entries.
                for (int i = 0; i < scheduleView.Values.Count; i++)
                {

                    BacNetTimeValueObjectDisplay timeValueBefore = null;
                    BacNetTimeValueObjectDisplay value = scheduleView.Values[i];

                    if (i > 0)
                        timeValueBefore = scheduleView.Values[i - 1];

                    // Entries with any unspecified time field are not drawn; they only make the
                    // exception row's wildcard marker visible.
                    if (IsDateValidForShow(value.Time))
                    {
                        // Keeps only hour, minute and second, placed on the same fixed placeholder
                        // date that SetDaysWithEffectivePeriod uses.
                        DateTime time = new DateTime(2000, 1, 1, value.Time.Hour, value.Time.Minute, value.Time.Second);
                        object val = value.Value == null ? null : value.Value.ToString();
                        SetTime(time, val, WeekDay.ExceptionSchedule, scheduleView.ScheduleDefault, false,
                                new ScheduleMarkerHelper
                                    {
                                        ExceptionSchedule = scheduleView,
                                        TimeValue = value,
                                        TimeValueBefore = timeValueBefore
                                    });
                    }
                    else
                        SetWildcardInfo(WeekDay.ExceptionSchedule);
                }

                // Marks the exception's days for the year of SelectedExceptionDate, the same call
                // the date setter repeats when the year view moves.
                ExceptionChart.MarkDays(scheduleView.GetDaysOfYear(SelectedExceptionDate.Year));
            }
        }

        private void HalfUpClick(object sender, RoutedEventArgs e)
        {
            // AddMonths clamps the day to the end of the target month, so the 31st moved into a
            // 30-day month becomes the 30th.
            SelectedExceptionDate = SelectedExceptionDate.AddMonths(6);
        }

        private void HalfDownClick(object sender, RoutedEventArgs e)
        {
            SelectedExceptionDate = SelectedExceptionDate.AddMonths(-6);
        }

        /// <summary>
        /// Returns true only when hour, minute and second are all specified values; one unspecified
        /// field is enough to return false.
        /// </summary>
        private static bool IsDateValidForShow(BACnetTime timeValue)
        {
            bool retValue = false;

            if (!BACnetTime.IsTimeValueUnspecified(timeValue.Hour) && !BACnetTime.IsTimeValueUnspecified(timeValue.Minute) && !BACnetTime.IsTimeValueUnspecified(timeValue.Second))
            {
                retValue = true;
            }

            return retValue;
        }

        #endregion

    }
}
