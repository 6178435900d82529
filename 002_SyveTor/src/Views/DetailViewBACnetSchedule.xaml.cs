/*
 * Shows a BACnet schedule object as two editable tables (weekly entries and exception special
 * events), each paired with a time chart, and sends every edit to the
 * DetailViewControllerBACnetSchedule held in DataSource. The controller raises WeeklyListRefreshed
 * and ExceptionListRefreshed, and the handlers rebuild the charts through SetTimes and SetTimesEx.
 * Chart clicks, double clicks and drops select or edit the matching grid rows, and both charts
 * share one set of handlers that branch on IsWeekly or WeekDay. New, edit and delete actions open
 * modal dialogs, and the controller is changed only when a dialog returns true or a delete is
 * confirmed. Most handlers read DataSource, which returns null off the UI thread, so they must run
 * on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SyveTor.Controls;
using SyveTor.Controls.Schedule;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;

using Clipboard = System.Windows.Clipboard;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetSchedule.xaml
    /// </summary>
    public partial class DetailViewBACnetSchedule
    {
        // Using a DependencyProperty as the backing store for DataSource.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetSchedule), typeof(DetailViewBACnetSchedule),
            new PropertyMetadata(new PropertyChangedCallback(OnDataSourceChanged)));

        /// <summary>
        /// Builds the view around vm. DataSource is set before any handler is attached and before
        /// the first drawing, because every later step reads it.
        /// </summary>
        public DetailViewBACnetSchedule(DetailViewControllerBACnetSchedule vm)
        {
            InitializeComponent();

            this.DataSource = vm;

            // The refresh events must be wired before the first SetTimes calls, so that later list
            // reloads from the controller redraw the charts.
            this.DataSource.WeeklyListRefreshed += this.DataSource_WeeklyListRefreshed;
            this.DataSource.ExceptionListRefreshed += this.DataSource_ExceptionListRefreshed;

            // Draws both charts once from the lists as they are now. If they are still empty, the
            // Loaded handler fetches them and the refresh events redraw.
            this.SetTimes();
            this.SetTimesEx();
            this.exceptChart.SetExceptionTimes(this.DataSource.ScheduleDefault);

            // Both charts feed the same handlers, which tell weekly markers from exception markers
            // by IsWeekly or by the WeekDay passed in.
            this.weeklyChart.TimeClicked += this.Chart_TimeClicked;
            this.exceptChart.TimeClicked += this.Chart_TimeClicked;

            this.weeklyChart.TimeDoubleClickedForEdit += this.weeklyChart_TimeDoubleClickedForEdit;
            this.weeklyChart.TimeDoubleClickedForNew += this.weeklyChart_TimeDoubleClickedForNew;

            this.exceptChart.TimeDoubleClickedForEdit += this.weeklyChart_TimeDoubleClickedForEdit;
            this.exceptChart.TimeDoubleClickedForNew += this.weeklyChart_TimeDoubleClickedForNew;

            this.weeklyChart.TimeDroped += this.weeklyChart_TimeDroped;
            this.exceptChart.TimeDroped += this.weeklyChart_TimeDroped;

            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
            this.autoRefresh.ReferenceController = vm;

            this.DataSource.PropertyChanged += this.OnDataSourcePropertyChanged;
            this.DataSource.ChangedValuePropertyObjectAdded += this.OnDataSourceChangedValuePropertyObjectAdded;
            this.DataSource.ChangedValuePropertyObjectRemoved += this.OnDataSourceChangedValuePropertyObjectRemoved;

            this.Loaded += this.DetailViewBACnetSchedule_Loaded;
        }

        /// <summary>
        /// Creates an entry at the clicked time of an empty chart spot. A real weekday adds a
        /// weekly entry, but only while the weekly tab is selected. ExceptionSchedule adds a time
        /// value to eventData, but only when it is not null and the exception tab is selected.
        /// WeekDay.None adds nothing.
        /// </summary>
        private void weeklyChart_TimeDoubleClickedForNew(BACnetspecialEventData eventData, DateTime timeClicked, WeekDay weekDay, MouseButtonEventArgs e)
        {
            if (weekDay != WeekDay.ExceptionSchedule && weekDay != WeekDay.None)
            {
                if (this.tabWeekly.IsSelected)
                {
                    // Only hour, minute and second are taken from the click, so the chart's date
                    // part is dropped. For example, a click at 07:30:00 gives a time of 7, 30 and
                    // 0.
                    var x = new BACnetTimeValueObject();
                    x.Time.Hour = (byte)timeClicked.Hour;
                    x.Time.Minute = (byte)timeClicked.Minute;
                    x.Time.Second = (byte)timeClicked.Second;

                    // The weekday is cast to int and passed to AddWeeklySchedule, but the day that
                    // is finally used is the one chosen in that dialog.
                    this.AddWeeklySchedule(x, (int)weekDay);
                }
            }
            else
            {
                if (weekDay == WeekDay.ExceptionSchedule && eventData != null && this.tabException.IsSelected)
                {
                    var t = new BACnetTimeValueObject();
                    t.Time.Hour = (byte)timeClicked.Hour;
                    t.Time.Minute = (byte)timeClicked.Minute;
                    t.Time.Second = (byte)timeClicked.Second;

                    this.AddExceptionSchedule(eventData, t);
                }
            }

            // The event is marked handled even when nothing was added, so the double click goes no
            // further.
            e.Handled = true;
        }

        /// <summary>
        /// Moves a dropped marker to a new time. A weekly marker is replaced by a copy with the new
        /// time, while an exception marker has its time value changed in place and is then saved.
        /// </summary>
        private void weeklyChart_TimeDroped(ScheduleMarkerHelper markerHelperDraged, DateTime timeDropedTo, DragEventArgs e)
        {
            if (markerHelperDraged.IsWeekly)
            {
                // Reads the stored entry for the dragged marker. If the controller has no such
                // entry, the drop is ignored.
                var timeValueWeekly = this.DataSource.GetDailyScheduleEntry(markerHelperDraged.TimeValue, (int)markerHelperDraged.TimeValue.Weekday);
                if (timeValueWeekly != null)
                {
                    // The value fields are copied one by one into a new object. The old entry is
                    // deleted below, and this copy keeps its value.
                    var newTimeValue = new BACnetTimeValueObject();
                    newTimeValue.Value.Buffer = timeValueWeekly.Value.Buffer;
                    newTimeValue.Value.Elemnts = timeValueWeekly.Value.Elemnts;
                    newTimeValue.Value.RawBuffer = timeValueWeekly.Value.RawBuffer;
                    newTimeValue.Value.Tag = timeValueWeekly.Value.Tag;
                    newTimeValue.Time.Hour = (byte)timeDropedTo.Hour;
                    newTimeValue.Time.Second = (byte)timeDropedTo.Second;
                    newTimeValue.Time.Minute = (byte)timeDropedTo.Minute;

                    // The weekday is saved before the delete, and the new entry goes back onto the
                    // same day.
                    int weekday = (int)markerHelperDraged.TimeValue.Weekday;

                    this.DataSource.DeleteDailyScheduleEntry(markerHelperDraged.TimeValue);

                    // Turns the zero-based weekday index into eBACnetDayOfWeek by adding one, so
                    // index 0 becomes day value 1. AddWeeklySchedule and EditTimeValue use the
                    // same offset.
                    var x = (eBACnetDayOfWeek)(weekday + 1);

                    this.DataSource.AddNewDailyScheduleEntry(newTimeValue, x);
                }
            }
            else
            {
                // An exception drop is only applied while a special event is selected in dgEx,
                // because that event is selected again after saving.
                if (!(this.dgEx.SelectedItem is BACnetspecialEventData eventData))
                    return;

                foreach (var value in markerHelperDraged.ExceptionSchedule.Values)
                {
                    // The match is by reference on the underlying BACnetTimeValueObject, so only
                    // the dragged instance is moved, even when another entry has the same time and
                    // value.
                    if (ReferenceEquals(value.BacNetTimeValueObject, markerHelperDraged.TimeValue.BacNetTimeValueObject))
                    {
                        value.BacNetTimeValueObject.Time.Hour = (byte)timeDropedTo.Hour;
                        value.BacNetTimeValueObject.Time.Minute = (byte)timeDropedTo.Minute;
                        value.BacNetTimeValueObject.Time.Second = (byte)timeDropedTo.Second;
                        this.DataSource.SaveExceptionSchedule();
                        this.SetSelectedSpecialEvent(eventData);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the edit dialog for a double-clicked marker and first switches to the matching tab
        /// if needed. The grid row is selected before the edit because EditTimeValue and
        /// EditExceptionSchedule read the grid selection, not the marker.
        /// </summary>
        private void weeklyChart_TimeDoubleClickedForEdit(ScheduleMarkerHelper markerHelper, MouseButtonEventArgs e)
        {
            if (markerHelper.IsWeekly)
            {
                if (this.tabWeekly.IsSelected)
                {
                    this.SelectWeeklyTimeFromGrafik(markerHelper);
                    this.EditTimeValue();
                }
                else
                {
                    this.tabWeekly.IsSelected = true;
                    this.SelectWeeklyTimeFromGrafik(markerHelper);
                    this.EditTimeValue();
                }
            }
            else
            {
                if (this.tabException.IsSelected)
                {
                    this.SelectExceptionTimeFromGrafik(markerHelper);
                    this.EditExceptionSchedule();
                }
                else
                {
                    this.tabException.IsSelected = true;
                    this.SelectExceptionTimeFromGrafik(markerHelper);
                    this.EditExceptionSchedule();
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// A single click on a marker selects its grid row. When the marker belongs to the other
        /// tab, the user confirms the switch first, and Cancel leaves tab and selection unchanged.
        /// </summary>
        private void Chart_TimeClicked(ScheduleMarkerHelper markerHelper, MouseButtonEventArgs e)
        {
            if (markerHelper.IsWeekly == false)
            {
                if (this.tabException.IsSelected)
                {
                    this.SelectExceptionTimeFromGrafik(markerHelper);
                }
                else
                {
                    if (MessageBox.Show(StringTables.Resources.SwitchToExceptionSchedules, StringTables.Resources.SwitchTabStrip, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        this.tabException.IsSelected = true;
                        this.SelectExceptionTimeFromGrafik(markerHelper);
                    }
                }
            }
            else
            {
                if (this.tabWeekly.IsSelected)
                {
                    this.SelectWeeklyTimeFromGrafik(markerHelper);
                }
                else
                {
                    if (MessageBox.Show(StringTables.Resources.SwitchToWeeklySchedules, StringTables.Resources.SwitchTabStrip, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        this.tabWeekly.IsSelected = true;
                        this.SelectWeeklyTimeFromGrafik(markerHelper);
                    }
                }
            }

            e.Handled = true;
        }

        /// <summary>
        /// The marker's TimeValue is the same display object as the grid row, so selecting it by
        /// reference highlights the right row.
        /// </summary>
        private void SelectWeeklyTimeFromGrafik(ScheduleMarkerHelper markerHelper)
        {
            this.dgWeeklySchedule.SelectedItem = markerHelper.TimeValue;
            this.dgWeeklySchedule.ScrollIntoView(markerHelper.TimeValue);
        }

        /// <summary>
        /// Selects the marker's special event in dgEx, then looks in dgExceptionschedule for the
        /// row that wraps the same BACnetTimeValueObject. If more rows match, the last one stays
        /// selected.
        /// </summary>
        private void SelectExceptionTimeFromGrafik(ScheduleMarkerHelper markerHelper)
        {
            this.dgEx.SelectedItem = markerHelper.ExceptionSchedule;

            foreach (var value in this.dgExceptionschedule.Items)
            {
                if (ReferenceEquals(((BacNetTimeValueObjectDisplay)value).BacNetTimeValueObject, markerHelper.TimeValue.BacNetTimeValueObject))
                {
                    this.dgExceptionschedule.SelectedItem = (BacNetTimeValueObjectDisplay)value;
                }
            }
        }

        /// <summary>
        /// These overrides give the base detail view the controls from this layout for its send
        /// button, refresh button and proprietary-properties tab.
        /// </summary>
        protected override Button SendButton
        {
            get { return this.btnSend; }
        }

        protected override Button RefreshButton
        {
            get { return this.BtnRefresh; }
        }

        protected override TabItem TabItemProperietaryProperties
        {
            get { return this.tabProprietary; }
        }

        /// <summary>
        /// Redraws the exception chart after the exception list reloads and selects the first
        /// special event. That selection fills the entry grid and the chart through
        /// dgEx_SelectionChanged.
        /// </summary>
        void DataSource_ExceptionListRefreshed(object sender, EventArgs e)
        {
            this.SetTimesEx();
            if (this.dgEx.Items != null)
            {
                this.dgEx.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Runs the base handling first. A change of "WeeklySchedule" then reloads both the weekly
        /// and the exception lists from the controller.
        /// </summary>
        protected override void OnDataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnDataSourcePropertyChanged(sender, e);

            if (e.PropertyName == "WeeklySchedule")
            {
                // DataContext is a dependency property and may only be read on the UI thread. Off
                // that thread, the same reload is queued through BeginInvoke, so it runs later and
                // not at once.
                if (this.Dispatcher.CheckAccess())
                {
                    var vm = this.DataContext as DetailViewControllerBACnetSchedule;
                    if (vm != null)
                    {
                        vm.RefreshEntryList();
                        vm.RefreshExceptionEntryList();
                    }
                }
                else
                {
                    Action refreshAction = () =>
                        {
                            var vm = this.DataContext as DetailViewControllerBACnetSchedule;
                            if (vm != null)
                            {
                                vm.RefreshEntryList();
                                vm.RefreshExceptionEntryList();
                            }
                        };

                    this.Dispatcher.BeginInvoke(refreshAction);
                }
            }
        }

        private void DataSource_WeeklyListRefreshed(object sender, EventArgs e)
        {
            this.SetTimes();
        }

        /// <summary>
        /// Rebuilds the weekly chart: takes it out of its parent Grid, clears it, draws the sorted
        /// weekly entries, adds the exception times for the week shown, then puts the chart back
        /// and paints.
        /// </summary>
        private void SetTimes()
        {
            var grid = this.weeklyChart.Parent as Grid;
            if (grid != null)
            {
                // This clears every child of the parent Grid, not just the chart. The chart is
                // added back alone at the end of the method.
                grid.Children.Clear();
            }

            this.weeklyChart.ClearAllTimes(this.DataSource.ScheduleDefault);
            this.weeklyChart.SetDaysWithEffectivePeriod(this.DataSource.EffectivePeriod, this.DataSource.ScheduleDefault);

            // Sorts a copy so that the controller's list and the grid bound to it keep their
            // order. The sort puts entries of one day next to each other, which the entryBefore
            // check relies on.
            var tmp = new List<BacNetTimeValueObjectDisplay>(this.DataSource.ListOfWeeklySchedules);
            tmp.Sort(Sorting.CompareBACnetDailyScheduleData);

            int i;
            for (i = 0; i < tmp.Count; i++)
            {
                BacNetTimeValueObjectDisplay entry = tmp[i];
                BacNetTimeValueObjectDisplay entryBefore = null;
                // entryBefore is the entry just before on the same weekday and stays null for a
                // day's first entry. For example, Monday 08:00 after Monday 06:00 gets the 06:00
                // entry, while the first Tuesday entry gets null.
                if (i > 0)
                {
                    if (tmp[i - 1].Weekday == entry.Weekday)
                    {
                        entryBefore = tmp[i - 1];
                    }
                }

                var markerHelper = new ScheduleMarkerHelper { TimeValue = entry, TimeValueBefore = entryBefore };

                // Entries with any unspecified time field cannot be placed on the time axis. They
                // only set the wildcard mark for their weekday.
                if (IsDateValidForShow(entry.Time))
                {
                    // The date part is fixed so that only the time of day decides where the marker
                    // sits on the chart.
                    var dt = new DateTime(2000, 1, 1, entry.Time.Hour, entry.Time.Minute, entry.Time.Second);

                    object val = entry.Value;

                    // The first call draws the raw value with the flag set to true.
                    this.weeklyChart.SetTime(dt, val, entry.Weekday, this.DataSource.ScheduleDefault, true, markerHelper);

                    // When an effective period is in force, a weekday whose date in the shown week
                    // falls outside it is drawn with the text "---" instead of its value. The date
                    // is StartOfWeek plus the weekday index.
                    if (DateLists.CheckForValidEffectivePeriod(this.DataSource.EffectivePeriod))
                    {
                        var date = this.weeklyChart.StartOfWeek.AddDays((int)entry.Weekday);

                        var valids = new List<DateTime>();
                        DateLists.CheckDayForDateRange(this.DataSource.EffectivePeriod, valids, date);
                        if (valids.Count == 0)
                        {
                            val = "---";
                        }
                    }

                    // The second call draws the same time again with the flag set to false, this
                    // time with the value that may have been replaced by "---".
                    this.weeklyChart.SetTime(dt, val, entry.Weekday, this.DataSource.ScheduleDefault, false, markerHelper);
                }
                else
                {
                    this.weeklyChart.SetWildcardInfo(entry.Weekday, true);
                }
            }

            {
                // Gets the exception schedules for the displayed week as a table. Each row holds a
                // Date cell with a BACnetTime, plus Value, WeekDay, Default and Marker cells, and
                // this code casts those cells directly.
                var ds = this.DataSource.GetExceptionSchedules(this.weeklyChart.SelectedDate.Year, this.weeklyChart.StartOfWeek, this.weeklyChart.EndOfWeek);

                foreach (DataRow row in ds.Rows)
                {
                    var time = (BACnetTime)row["Date"];

                    if (IsDateValidForShow(time))
                    {
                        var dt = new DateTime(2000, 1, 1, time.Hour, time.Minute, time.Second);
                        // Exception rows pass their own Default cell instead of ScheduleDefault
                        // and are always drawn with the flag set to false.
                        this.weeklyChart.SetTime(dt, row["Value"], (WeekDay)row["WeekDay"], row["Default"], false, (ScheduleMarkerHelper)row["Marker"]);
                    }
                    else
                    {
                        this.weeklyChart.SetWildcardInfo((WeekDay)row["WeekDay"], false);
                    }
                }

                if (grid != null)
                {
                    grid.Children.Add(this.weeklyChart);
                }

                // Paint runs last, after every time is set and the chart is back in its Grid.
                this.weeklyChart.Paint();
            }
        }

        /// <summary>
        /// Rebuilds the exception chart in the same steps as SetTimes. It differs in three ways:
        /// only the chart itself is taken out of its Grid, each weekly entry is drawn once, and
        /// entryBefore is simply the previous entry in sort order, whatever its day.
        /// </summary>
        private void SetTimesEx()
        {
            // The entry grid is emptied here. It is filled again from the selected special event
            // in dgEx_SelectionChanged.
            this.dgExceptionschedule.ItemsSource = null;

            var grid = this.exceptChart.Parent as Grid;
            if (grid != null)
            {
                grid.Children.Remove(this.exceptChart);
            }

            this.exceptChart.ClearAllTimes(this.DataSource.ScheduleDefault);
            this.exceptChart.SetDaysWithEffectivePeriod(this.DataSource.EffectivePeriod, this.DataSource.ScheduleDefault);

            var tmp = new List<BacNetTimeValueObjectDisplay>(this.DataSource.ListOfWeeklySchedules);
            tmp.Sort(Sorting.CompareBACnetDailyScheduleData);

            int i;
            for (i = 0; i < tmp.Count; i++)
            {
                var entry = tmp[i];
                BacNetTimeValueObjectDisplay entryBefore = null;
                if (i > 0)
                {
                    entryBefore = tmp[i - 1];
                }

                var markerHelper = new ScheduleMarkerHelper { TimeValue = entry, TimeValueBefore = entryBefore };

                if (IsDateValidForShow(entry.Time))
                {
                    var dt = new DateTime(2000, 1, 1, entry.Time.Hour, entry.Time.Minute, entry.Time.Second);

                    object val = entry.Value;

                    if (DateLists.CheckForValidEffectivePeriod(this.DataSource.EffectivePeriod))
                    {
                        // The effective-period check here works out the date from weeklyChart's
                        // StartOfWeek.
                        var date = this.weeklyChart.StartOfWeek.AddDays((int)entry.Weekday);

                        var valids = new List<DateTime>();
                        DateLists.CheckDayForDateRange(this.DataSource.EffectivePeriod, valids, date);
                        if (valids.Count == 0)
                        {
                            val = "---";
                        }
                    }

                    this.exceptChart.SetTime(dt, val, entry.Weekday, this.DataSource.ScheduleDefault, true, markerHelper);
                }
                else
                {
                    this.exceptChart.SetWildcardInfo(entry.Weekday);
                }
            }

            {
                // Takes the year and the week bounds from exceptChart's own displayed week.
                var ds = this.DataSource.GetExceptionSchedules(this.exceptChart.SelectedDate.Year, this.exceptChart.StartOfWeek,
                                                               this.exceptChart.EndOfWeek);

                foreach (DataRow row in ds.Rows)
                {
                    var time = (BACnetTime)row["Date"];

                    if (IsDateValidForShow(time))
                    {
                        var dt = new DateTime(2000, 1, 1, time.Hour, time.Minute, time.Second);
                        this.exceptChart.SetTime(dt, row["Value"], (WeekDay)row["WeekDay"], row["Default"], false, (ScheduleMarkerHelper)row["Marker"]);
                    }
                    else
                    {
                        // This SetWildcardInfo call has no second argument, unlike the weekly
                        // chart's calls.
                        this.exceptChart.SetWildcardInfo((WeekDay)row["WeekDay"]);
                    }
                }

                if (grid != null)
                {
                    grid.Children.Add(this.exceptChart);
                }

                this.exceptChart.Paint();
            }
        }

        /// <summary>
        /// Returns true only when hour, minute and second are all specified. A time of 12:00 with
        /// an unspecified second, for example, returns false and is shown only as a wildcard.
        /// </summary>
        private static bool IsDateValidForShow(BACnetTime timeValue)
        {
            bool valid = false;

            if (BACnetTime.IsTimeValueUnspecified(timeValue.Hour) == false &&
                BACnetTime.IsTimeValueUnspecified(timeValue.Minute) == false &&
                BACnetTime.IsTimeValueUnspecified(timeValue.Second) == false)
            {
                valid = true;
            }

            return valid;
        }

        #region DataSource Stuff

        /// <summary>
        /// Callback for DataSourceProperty. It ignores objects of any other type and otherwise
        /// copies the new controller into DataContext.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var me = o as DetailViewBACnetSchedule;
            if (me != null)
            {
                me.SetDataSource();
            }
        }

        /// <summary>
        /// The getter reads the dependency property only on the UI thread and returns null on any
        /// other thread, so a caller running in the background gets null instead of an exception.
        /// </summary>
        public DetailViewControllerBACnetSchedule DataSource
        {
            get
            {
                DetailViewControllerBACnetSchedule result = null;
                if (this.Dispatcher.CheckAccess())
                {
                    result = (DetailViewControllerBACnetSchedule)DoGetValue(DataSourceProperty);
                }

                return result;
            }
            set
            {
                DoSetValue(DataSourceProperty, value);
            }
        }

        internal void SetDataSource()
        {
            this.DataContext = this.DataSource;
        }
        #endregion


        /// <summary>
        /// Adds a new weekly entry from an empty time value. Weekday index 0 is only passed on to
        /// the dialog, and the day saved is the one the user picks there.
        /// </summary>
        private void BtnNewClick(object sender, RoutedEventArgs e)
        {
            var tv = new BACnetTimeValueObject();

            this.AddWeeklySchedule(tv, 0);
        }

        /// <summary>
        /// Creates a weekly entry through a modal dialog. tv is tagged with the data type the
        /// controller reports for daily schedules and given a starting value. On OK it is added on
        /// the dialog's day, index plus one.
        /// </summary>
        private void AddWeeklySchedule(BACnetTimeValueObject tv, int weekday)
        {
            // acquire data
            var valueType = this.DataSource.GetSelectedDataTypeForDailySchedule();

            tv.Value.Tag = (BACnetDataType)valueType;
            // Numeric types start at 0 and Boolean starts at false. Any other type keeps the
            // buffer that tv was created with.
            switch (valueType)
            {
                case eBACnetDataType.Unsigned:
                case eBACnetDataType.Signed:
                case eBACnetDataType.Real:
                case eBACnetDataType.Double:
                case eBACnetDataType.Enumerated:
                    tv.Value.Buffer = 0;
                    break;
                case eBACnetDataType.Boolean:
                    tv.Value.Buffer = false;
                    break;
            }

            var vm = new DetailViewControllerBACnetEditSchedulerTimeValue(tv, weekday);

            var newTimeValueEntry = new BACnetEditTimeValueEntry(vm, false);
            var result = newTimeValueEntry.ShowDialog();

            if (result != null && result.Value)
            {
                var x = (eBACnetDayOfWeek)(newTimeValueEntry.cboDay.SelectedIndex + 1);

                this.DataSource.AddNewDailyScheduleEntry(tv, x);
            }
        }

        /// <summary>
        /// Deletes every selected weekly row after one confirmation. Nothing happens when no row is
        /// selected.
        /// </summary>
        private void BtnDeleteClick(object sender, RoutedEventArgs e)
        {
            if (this.dgWeeklySchedule.SelectedItems != null && this.dgWeeklySchedule.SelectedItems.Count > 0)
            {
                var result = MessageBox.Show(StringTables.Resources.DetailViewBACnetSchedule_BtnDeleteClick_Soll_der_ausgewählte_Eintrag_unwiderruflich_geloescht_werden_, StringTables.Resources.DetailViewBACnetCalendar_BtnDeleteClick_Loeschen,
                                             MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    // The selected rows are copied into a list first, so the deletes do not run
                    // while SelectedItems is being enumerated.
                    var l = new List<BacNetTimeValueObjectDisplay>();
                    foreach (var selectedItem in this.dgWeeklySchedule.SelectedItems)
                    {
                        var timeData = selectedItem as BacNetTimeValueObjectDisplay;

                        if (timeData != null)
                        {
                            l.Add(timeData);
                        }
                    }

                    foreach (var bacNetTimeValueObjectDisplay in l)
                    {
                        this.DataSource.DeleteDailyScheduleEntry(bacNetTimeValueObjectDisplay);
                    }
                }
            }
        }

        private void BtnEditClick(object sender, RoutedEventArgs e)
        {
            this.EditTimeValue();
        }

        /// <summary>
        /// Adds a time value to the selected special event. A selection that is not a
        /// BACnetspecialEventData is ignored.
        /// </summary>
        private void BtnNewExceptionScheduleClick(object sender, RoutedEventArgs e)
        {
            if (this.dgEx.SelectedItems.Count > 0)
            {
                if (!(this.dgEx.SelectedItem is BACnetspecialEventData si))
                    return;

                var tv = new BACnetTimeValueObject();

                this.AddExceptionSchedule(si, tv);
            }
        }

        /// <summary>
        /// Works like AddWeeklySchedule but uses the special-event data type and has no weekday.
        /// The event is selected again afterwards, even when the dialog was cancelled, so the entry
        /// grid and chart show its current values.
        /// </summary>
        private void AddExceptionSchedule(BACnetspecialEventData si, BACnetTimeValueObject tv)
        {
            // acquire data
            var valueType = this.DataSource.GetSelectedDataTypeForSpecialEvent();

            tv.Value.Tag = (BACnetDataType)valueType;
            switch (valueType)
            {
                case eBACnetDataType.Unsigned:
                case eBACnetDataType.Signed:
                case eBACnetDataType.Real:
                case eBACnetDataType.Double:
                case eBACnetDataType.Enumerated:
                    tv.Value.Buffer = 0;
                    break;
                case eBACnetDataType.Boolean:
                    tv.Value.Buffer = false;
                    break;
            }

            var vm = new DetailViewControllerBACnetEditSchedulerTimeValue(tv);

            var newTimeValueEntry = new BACnetEditTimeValueEntry(vm, false);

            var result = newTimeValueEntry.ShowDialog();

            if (result != null && result.Value)
            {
                this.DataSource.AddNewSpecialEventTimeValueEntry(si.SpecialEvent, tv);
            }

            this.SetSelectedSpecialEvent(si);
        }

        /// <summary>
        /// Deletes the selected time values of the selected special event after confirmation. The
        /// underlying objects are collected first and then removed from si.SpecialEvent one by one.
        /// </summary>
        private void BtnDeleteExceptionScheduleClick(object sender, RoutedEventArgs e)
        {
            if (this.dgExceptionschedule.SelectedItems.Count > 0)
            {
                if (this.dgEx.SelectedItems.Count > 0)
                {
                    if (!(this.dgEx.SelectedItem is BACnetspecialEventData si))
                        return;

                    var result =
                        MessageBox.Show(
                            StringTables.Resources.DetailViewBACnetSchedule_BtnDeleteClick_Soll_der_ausgewählte_Eintrag_unwiderruflich_geloescht_werden_,
                            StringTables.Resources.DetailViewBACnetCalendar_BtnDeleteClick_Loeschen,
                            MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (result == MessageBoxResult.Yes)
                    {
                        var l = new List<BACnetTimeValueObject>();
                        foreach (var selectedItem in this.dgExceptionschedule.SelectedItems)
                        {
                            var timeData = selectedItem as BacNetTimeValueObjectDisplay;

                            if (timeData != null)
                            {
                                l.Add(timeData.BacNetTimeValueObject);
                            }
                        }

                        foreach (var bacNetTimeValueObjectDisplay in l)
                        {
                            this.DataSource.DeleteExceptionScheduleTimeValueEntry(si.SpecialEvent, bacNetTimeValueObjectDisplay);
                        }
                    }

                    // Selects the event again whether or not the delete was confirmed.
                    this.SetSelectedSpecialEvent(si);
                }
            }
        }

        private void BtnEditExceptionScheduleClick(object sender, RoutedEventArgs e)
        {
            this.EditExceptionSchedule();
        }

        /// <summary>
        /// Edits the selected time value of the selected special event. Both grids need a
        /// selection. The dialog gets the stored object itself, not a new one, so on OK the method
        /// only saves the exception schedule.
        /// </summary>
        private void EditExceptionSchedule()
        {
            if (this.dgExceptionschedule.SelectedItems.Count > 0 && this.dgEx.SelectedItems.Count > 0)
            {
                if (!(this.dgEx.SelectedItem is BACnetspecialEventData si))
                    return;

                if (!(this.dgExceptionschedule.SelectedItem is BacNetTimeValueObjectDisplay timeValueObjectClicked))
                    return;

                var vm = new DetailViewControllerBACnetEditSchedulerTimeValue(timeValueObjectClicked.BacNetTimeValueObject);

                var existingTimeValueEntry = new BACnetEditTimeValueEntry(vm, true);

                var result = existingTimeValueEntry.ShowDialog();

                if (result != null && result.Value)
                {
                    this.DataSource.SaveExceptionSchedule();
                }

                this.SetSelectedSpecialEvent(si);
            }
        }

        /// <summary>
        /// Selects the dgEx row whose SpecialEvent is the same instance as eventData's. A row that
        /// wraps the same event is found even when it is a different wrapper object.
        /// </summary>
        private void SetSelectedSpecialEvent(BACnetspecialEventData eventData)
        {
            foreach (var temB in this.dgEx.Items)
            {
                var item = temB as BACnetspecialEventData;
                if (item != null)
                {
                    if (ReferenceEquals(item.SpecialEvent, eventData.SpecialEvent))
                    {
                        this.dgEx.SelectedItem = temB;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new special event with priority 1, no entries, the default period type and an
        /// unspecified date. The event is added only if the dialog returns true.
        /// </summary>
        private void BtnNewSpecialEventClick(object sender, RoutedEventArgs e)
        {
            var item = new BACnetSpecialEvent
                           {
                               EventPriority = 1,
                               EntryCount = 0,
                               Tag = default(BACnetSpecialEvent.eBACnetPeriodType),
                               Period = BACnetDate.UnspecifiedDate
                           };

            var vm = new DetailViewControllerBACnetEditSpecialEvent(item, this.DataSource.CalenderReferences);

            var editSpecialEvent = new BACnetEditSpecialEvent(vm, false);

            var result = editSpecialEvent.ShowDialog();
            if (result != null && result.Value)
            {
                this.DataSource.AddNewSpecialEvent(item);
            }
        }

        private void BtnEditSpecialEventClick(object sender, RoutedEventArgs e)
        {
            this.EditSpecialEventEntry();
        }

        /// <summary>
        /// Edits the selected special event in place through the dialog. On OK it only saves the
        /// whole exception schedule.
        /// </summary>
        private void EditSpecialEventEntry()
        {
            if (this.dgEx.SelectedItem != null)
            {
                if (!(this.dgEx.SelectedItem is BACnetspecialEventData si))
                    return;

                var vm = new DetailViewControllerBACnetEditSpecialEvent(si.SpecialEvent, this.DataSource.CalenderReferences);

                var editSpecialEvent = new BACnetEditSpecialEvent(vm, true);

                var result = editSpecialEvent.ShowDialog();
                if (result != null && result.Value)
                {
                    this.DataSource.SaveExceptionSchedule();
                }
            }
        }

        /// <summary>
        /// Deletes all selected special events after one confirmation, collecting them first and
        /// then deleting them in order.
        /// </summary>
        private void BtnDeleteSpecialEventClick(object sender, RoutedEventArgs e)
        {
            if (this.dgEx.SelectedItems.Count > 0)
            {
                var result = MessageBox.Show(StringTables.Resources.DetailViewBACnetSchedule_BtnDeleteClick_Soll_der_ausgewählte_Eintrag_unwiderruflich_geloescht_werden_, StringTables.Resources.DetailViewBACnetCalendar_BtnDeleteClick_Loeschen,
                                             MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    var l = new List<BACnetSpecialEvent>();
                    foreach (var selectedItem in this.dgEx.SelectedItems)
                    {
                        var eventData = selectedItem as BACnetspecialEventData;
                        if (eventData != null)
                        {
                            l.Add(eventData.SpecialEvent);
                        }
                    }

                    foreach (var entry in l)
                    {
                        this.DataSource.DeleteExceptionScheduleEntry(entry);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the exception markers first, so that a selection that is not a special event
        /// leaves an empty chart. The entry grid, however, keeps its previous ItemsSource in that
        /// case.
        /// </summary>
        private void dgEx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.exceptChart.ClearExceptionTimes(this.DataSource.ScheduleDefault);
            if (this.dgEx.SelectedItem is BACnetspecialEventData si)
            {
                this.dgExceptionschedule.ItemsSource = si.Values;
                this.exceptChart.SetSelectedExceptionSchedule(si, this.DataSource.ScheduleDefault);
            }
        }

        /// <summary>
        /// Enables every item, then lets the helper for the menu's name disable items when that
        /// menu's grid has no selection. The switch runs for items that are not MenuItems too, and
        /// the helpers then see null.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var cm = sender as ContextMenu;
            if (cm != null)
            {
                foreach (var o in cm.Items)
                {
                    MenuItem menItem = o as MenuItem;
                    if (menItem != null)
                    {
                        menItem.IsEnabled = true;
                    }

                    switch (cm.Name)
                    {
                        case "ctxWeekly":
                            this.DisableMenuItemsForWeeklyContextMenu(menItem);
                            break;
                        case "ctxException":
                            this.DisableMenuItemsForExceptionContextMenu(menItem);
                            break;
                        case "ctxExceptionEntries":
                            this.DisableMenuItemsForExceptionEntryContextMenu(menItem);
                            break;
                    }
                }
               }
        }

        /// <summary>
        /// With no entry selected, only the new time value item and the two EPICs items stay
        /// enabled. Items are matched by header text, so any change to these resource strings
        /// changes which items stay enabled.
        /// </summary>
        private void DisableMenuItemsForExceptionEntryContextMenu(MenuItem menItem)
        {
            if (this.dgExceptionschedule.SelectedItems == null || this.dgExceptionschedule.SelectedItems.Count <= 0)
            {
                if (menItem != null &&
                    (string)menItem.Header != StringTables.Resources.DetailViewBACnetSchedule_btnNewExceptionSchedule_New_TimeValue_Entry &&
                    (string)menItem.Header != StringTables.Resources.CopyEPICs &&
                    (string)menItem.Header != StringTables.Resources.ShowEPICs)
                {
                    menItem.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Same rule for the special-event menu, where the new special event item stays enabled.
        /// </summary>
        private void DisableMenuItemsForExceptionContextMenu(MenuItem menItem)
        {
            if (this.dgEx.SelectedItems == null || this.dgEx.SelectedItems.Count <= 0)
            {
                if (menItem != null && (string)menItem.Header != StringTables.Resources.DetailViewBACnetSchedule_btnNewSpecialEvent_New_Special_Event &&
                     (string)menItem.Header != StringTables.Resources.CopyEPICs &&
                     (string)menItem.Header != StringTables.Resources.ShowEPICs)
                {
                    menItem.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Same rule for the weekly menu, where the new daily schedule item stays enabled.
        /// </summary>
        private void DisableMenuItemsForWeeklyContextMenu(MenuItem menItem)
        {
            if (this.dgWeeklySchedule.SelectedItems == null || this.dgWeeklySchedule.SelectedItems.Count <= 0)
            {
                if (menItem != null && (string)menItem.Header != StringTables.Resources.DetailViewBACnetSchedule__New_daily_schedule &&
                     (string)menItem.Header != StringTables.Resources.CopyEPICs &&
                     (string)menItem.Header != StringTables.Resources.ShowEPICs)
                {
                    menItem.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Fetches each list from the controller only when it is empty, so a view with data that is
        /// already loaded does not fetch again. The refresh events then redraw the charts.
        /// </summary>
        private void DetailViewBACnetSchedule_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataSource.ListOfWeeklySchedules.Count == 0)
            {
                this.DataSource.RefreshEntryList();
            }

            if (this.DataSource.ListofExceptionSchedules.Count == 0)
            {
                this.DataSource.RefreshExceptionEntryList();
            }
        }

        private void dgWeeklySchedule_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.EditTimeValue();
        }

        /// <summary>
        /// Edits the selected weekly entry on a copy. On OK the original is deleted and the copy is
        /// added on the day chosen in the dialog, so the day can change. Cancel leaves the stored
        /// entry as it was.
        /// </summary>
        private void EditTimeValue()
        {
            if (this.dgWeeklySchedule.SelectedItems.Count > 0)
            {
                // acquire data
                if (!(this.dgWeeklySchedule.SelectedItem is BacNetTimeValueObjectDisplay timeValue))
                    return;

                // Looks up the stored entry for this row and weekday. If there is none, the dialog
                // is not opened.
                var valueType = this.DataSource.GetDailyScheduleEntry(timeValue, (int)timeValue.Weekday);
                if (valueType != null)
                {
                    var tv = new BACnetTimeValueObject();

                    tv.Value.Buffer = valueType.Value.Buffer;
                    tv.Value.Elemnts = valueType.Value.Elemnts;
                    tv.Value.RawBuffer = valueType.Value.RawBuffer;
                    tv.Value.Tag = valueType.Value.Tag;

                    tv.Time.Hour = timeValue.Time.Hour;
                    tv.Time.Second = timeValue.Time.Second;
                    tv.Time.Minute = timeValue.Time.Minute;

                    int weekday = (int)timeValue.Weekday;

                    var vm = new DetailViewControllerBACnetEditSchedulerTimeValue(tv, weekday);

                    var editSingleTimeValueEntry = new BACnetEditTimeValueEntry(vm, true);

                    var result = editSingleTimeValueEntry.ShowDialog();

                    if (result != null && result.Value)
                    {
                        this.DataSource.DeleteDailyScheduleEntry(timeValue);

                        var day = (eBACnetDayOfWeek)(editSingleTimeValueEntry.SelectedDay + 1);

                        this.DataSource.AddNewDailyScheduleEntry(tv, day);
                    }
                }
            }
        }

        /// <summary>
        /// Records a changed property value on the controller, then tells all listeners through
        /// NotifyAll.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            this.DataSource.AddChangedValue(prop, value);
            this.DataSource.NotifyAll();
        }

        private void dgExMouseDoubleClickEventHandler(object sender, MouseButtonEventArgs e)
        {
            this.EditSpecialEventEntry();
        }

        private void dgExceptionScheduleMouseDoubleClickEventHandler(object sender, MouseButtonEventArgs e)
        {
            this.EditExceptionSchedule();
        }

        /// <summary>
        /// Copies the weekly schedule property's EPICs text to the clipboard, doing nothing when it
        /// is empty. Passing true to SetDataObject keeps the text on the clipboard after the
        /// application exits.
        /// </summary>
        private void CopyEPICsWeekly(object sender, RoutedEventArgs e)
        {
            var prop = this.DataSource.PropertyWeeklySchedule as BACnetPropertyObjectBACnetWeeklySchedule;
            if (prop != null)
            {
                if (!String.IsNullOrEmpty(prop.EPICs))
                {
                    System.Windows.Forms.Clipboard.SetDataObject(prop.EPICs, true);
                }
            }
        }

        private void CopyEPICsExceptionSchedule(object sender, RoutedEventArgs e)
        {
            var prop = this.DataSource.PropertyExceptionSchedule as BACnetPropertyObjectBACnetExceptionSchedule;
            if (prop != null)
            {
                if (!String.IsNullOrEmpty(prop.EPICs))
                {
                    System.Windows.Forms.Clipboard.SetDataObject(prop.EPICs, true);
                }
            }
        }

        /// <summary>
        /// Opens the EPICs text of the weekly schedule property in a modal EpicsEditor, doing
        /// nothing when the text is empty.
        /// </summary>
        private void ShowEPICsWeekly(object sender, RoutedEventArgs e)
        {
            var prop = this.DataSource.PropertyWeeklySchedule as BACnetPropertyObjectBACnetWeeklySchedule;
            if (prop != null)
            {
                if (!String.IsNullOrEmpty(prop.EPICs))
                {
                    var wnd = new EpicsEditor(prop.EPICs, true, this.DataSource.PropertyWeeklySchedule);
                    wnd.ShowDialog();
                }
            }
        }

        private void ShowEPICsExceptionSchedule(object sender, RoutedEventArgs e)
        {
            var prop = this.DataSource.PropertyExceptionSchedule as BACnetPropertyObjectBACnetExceptionSchedule;
            if (prop != null)
            {
                if (!String.IsNullOrEmpty(prop.EPICs))
                {
                    var wnd = new EpicsEditor(prop.EPICs, true, this.DataSource.PropertyExceptionSchedule);
                    wnd.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The exception tab is checked first. If both properties are missing, the exception step
        /// selects tabWeekly, provided it is still visible, and the weekly step then collapses it
        /// and falls back to tabStandard.
        /// </summary>
        private void DetailViewControllerScheduleLoadedEventHandler(object sender, RoutedEventArgs e)
        {
            this.SetVisibilityOfExceptionTab();
            this.SetVisibilityOfWeeklyTab();
        }

        /// <summary>
        /// Hides the weekly tab when the object has no weekly schedule property and moves the
        /// selection to the exception tab if that is visible, otherwise to the standard tab.
        /// </summary>
        private void SetVisibilityOfWeeklyTab()
        {
            if (this.DataSource.PropertyWeeklySchedule.Exists == false)
            {
                this.tabWeekly.Visibility = Visibility.Collapsed;
                this.tabControl.SelectedItem = this.tabException.Visibility == Visibility.Visible ? this.tabException : this.tabStandard;
            }
            else
            {
                this.tabWeekly.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Does the same for the exception tab, falling back to the weekly tab if that is visible,
        /// otherwise to the standard tab.
        /// </summary>
        private void SetVisibilityOfExceptionTab()
        {
            if (this.DataSource.PropertyExceptionSchedule.Exists == false)
            {
                this.tabException.Visibility = Visibility.Collapsed;
                this.tabControl.SelectedItem = this.tabWeekly.Visibility == Visibility.Visible ? this.tabWeekly : this.tabStandard;
            }
            else
            {
                this.tabException.Visibility = Visibility.Visible;
            }
        }
    }
}
