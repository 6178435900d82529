/*
 * Code-behind for a detail view of a BACnet calendar object, with a grid of calendar entries, a
 * YearCalendar that colours the days those entries cover, and a year box with up and down buttons.
 * The controller in DataSource holds the entry list. This view opens BACnetEditCalendarEntry
 * dialogs to create or change entries and hands the results to the controller to add, save or
 * delete. Whenever the year or the grid selection changes, SetAllMarkedDays recomputes the
 * highlighted days: light blue for all entries and yellow for the selected ones. Date picks in the
 * YearCalendar go straight to handlers on the controller.
 */
namespace SyveTor.Views
{
    using SolreZo.BACnet.BACnetBaseLibrary;
    using System;
    using SyveTor.Controls;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using SyveTor.Factory;
    using SyveTor.Factory.Controller.BACnet;
    using System.Text.RegularExpressions;
    using SyveTor.Model;
    using SyveTor.Model.BACnet;

    public partial class DetailViewBACnetCalendar : DetailViewBase
    {
        #region --Attribute--

        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetCalendar), typeof(DetailViewBACnetCalendar), new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Created once in the constructor; the year handlers and SetAllMarkedDays read its
        /// SelectedYear.
        /// </summary>
        private readonly YearCalendar _calendar;

        #endregion

        #region --Ctor--

        public DetailViewBACnetCalendar(DetailViewControllerBACnetCalendar vm)
        {
            InitializeComponent();
            GenerateColumns();

            // DataSource must be set before the calendar events are wired, because those lines
            // read the controller through it. _calendar must exist before txtYear is filled and
            // before SetAllMarkedDays runs, because both read it.
            this.DataSource = vm;
            _calendar = new YearCalendar();
            _calendar.SingleDateSelected += DataSource.CalendarSingleDateSelected;
            _calendar.DateRangeSelected += DataSource.CalendarDateRangeSelected;
            _calendar.SelectedYearChanged += CalendarSelectedYearChanged;
            xpnControls.Content = _calendar;
            // Formats the year as plain digits whatever the current culture, matching what the
            // year box's digit-only filtering accepts.
            txtYear.Text = _calendar.SelectedYear.ToString(CultureInfo.InvariantCulture);
            SetAllMarkedDays();

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;

            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;

            // Only add and delete are wired here; editing reaches EditEntry through BtnEditClick
            // and the grid double-click handler.
            AddAndRemoveButtons.BtnNew.Click += BtnNewClick;
            AddAndRemoveButtons.BtnDelete.Click += BtnDeleteClick;
        }

        #endregion

        #region --Properties--

        protected override Button SendButton
        {
            get { return btnSend; }
        }

        protected override Button RefreshButton
        {
            get { return BtnRefresh; }
        }

        protected override TabItem TabItemProperietaryProperties { get { return tabProprietary; } }

        #endregion

        #region --Eventhandler--

        /// <summary>
        /// The base class handles every property change first. A change to ListOfCalendarEntries
        /// also makes the controller rebuild its entry list.
        /// </summary>
        protected override void OnDataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnDataSourcePropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                case "ListOfCalendarEntries":
                    DataSource.RefreshEntryList();
                    break;
            }
        }

        /// <summary>
        /// Each time the menu opens, every menu item is re-enabled. The edit and delete items are
        /// then disabled again when no grid row is selected. They are found by comparing their
        /// header with the localized resource strings, so the XAML headers must stay equal to those
        /// resources.
        /// </summary>
        private void ctxMenu_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu cxt = sender as ContextMenu;
            if (cxt != null)
            {
                foreach (object o in cxt.Items)
                {
                    MenuItem subMenu = o as MenuItem;
                    if (subMenu != null)
                        subMenu.IsEnabled = true;
                    if (dgEntries.SelectedItems == null || dgEntries.SelectedItems.Count <= 0)
                    {
                        if (subMenu != null)
                            if ((string)(subMenu.Header) == StringTables.Resources.DetailViewBACnetCalendar__Delete_selected_entry || (string)(subMenu.Header) == StringTables.Resources.DetailViewBACnetCalendar__Edit_selected_entry)
                                subMenu.IsEnabled = false;
                    }
                }
            }
        }

        #endregion

        #region --Methods--

        private void GenerateColumns()
        {
            this.AddTextColumn("Day", StringTables.Resources.Day, dgEntries, true);
            this.AddTextColumn("Month", StringTables.Resources.Month, dgEntries, true);
            this.AddTextColumn("Year", StringTables.Resources.Year, dgEntries, true);
            this.AddTextColumn("DayOfWeek", StringTables.Resources.DayOfWeek, dgEntries, true);
            this.AddTextColumn("EndDay", StringTables.Resources.EndDay, dgEntries, true);
            this.AddTextColumn("EndMonth", StringTables.Resources.EndMonth, dgEntries, true);
            this.AddTextColumn("EndYear", StringTables.Resources.EndYear, dgEntries, true);
            this.AddTextColumn("EndDayOfWeek", StringTables.Resources.EndDayOfWeek, dgEntries, true);
            this.AddTextColumn("CalendarEntryType", StringTables.Resources.EntryType, dgEntries, true);
        }

        /// <summary>
        /// Each column is stored as a view resource under "col" plus the localized header, then
        /// read back with FindResource and added to the grid. Any resource already under that key
        /// is removed first, so a second call for the same header replaces it instead of failing on
        /// a duplicate key in Resources.Add. The binding path is the property name on each row
        /// item, for example EndYear.
        /// </summary>
        private void AddTextColumn(string PropertyName, string Header, DataGrid dg, bool isReadOnly)
        {
            if (this.Resources.Contains("col" + Header))
                this.Resources.Remove("col" + Header);
            Binding binding = new System.Windows.Data.Binding(PropertyName);
            DataGridTextColumn c = new DataGridTextColumn { Header = Header, Binding = binding, IsReadOnly = isReadOnly };
            this.Resources.Add("col" + Header, c);
            DataGridColumn dc = this.FindResource("col" + Header) as DataGridColumn;
            dg.Columns.Add(dc);
        }

        private void CalendarSelectedYearChanged(object sender, EventArgs e)
        {
            // Puts the sender's string form into the year box, so the calendar must raise this
            // event with a sender whose ToString is the year.
            txtYear.Text = sender.ToString();
        }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetCalendar view = o as DetailViewBACnetCalendar;
            if (view != null)
            {
                view.SetDataSource();
            }
        }

        public DetailViewControllerBACnetCalendar DataSource
        {
            get { return (DetailViewControllerBACnetCalendar)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        #endregion

        #region --CalendarEntry Methods--

        private void BtnNewClick(object sender, RoutedEventArgs e)
        {
            // A blank entry is edited in a modal dialog and handed to the controller only when the
            // dialog reports Result true; on cancel it is simply dropped.
            BACnetCalendarEntry entry = new BACnetCalendarEntry();
            var vmEdit = new DetailViewControllerBACnetEditCalendarEntry(entry);
            BACnetEditCalendarEntry window = new BACnetEditCalendarEntry(vmEdit);
            window.ShowDialog();
            if (window.Result)
            {
                DataSource.AddEntry(entry);
            }
        }

        private void BtnEditClick(object sender, RoutedEventArgs e)
        {
            EditEntry();
        }

        private void EditEntry()
        {
            // The dialog edits the selected entry object in place. When it returns Result true,
            // SetDisplays recomputes the row's display texts and the controller saves. Nothing
            // happens when no row is selected or the row has no CalendarEntry.
            CalendarEntryDisplay selected = dgEntries.SelectedItem as CalendarEntryDisplay;
            if (selected != null)
                if (selected.CalendarEntry != null)
                {
                    var vmEdit = new DetailViewControllerBACnetEditCalendarEntry(selected.CalendarEntry);
                    BACnetEditCalendarEntry window = new BACnetEditCalendarEntry(vmEdit);
                    window.ShowDialog();
                    if (window.Result)
                    {
                        selected.SetDisplays();
                        DataSource.SaveEntry();
                    }
                }
        }

        private void BtnDeleteClick(object sender, RoutedEventArgs e)
        {
            // One confirmation covers the whole selection.
            if (dgEntries.SelectedItems.Count > 0)
            {
                MessageBoxResult res = MessageBox.Show(StringTables.Resources.DetailViewBACnetCalendar_BtnDeleteClick_Soll_der_ausgewaehlte_Kalendereintrag_unwiderruflich_geloescht_werden_, StringTables.Resources.DetailViewBACnetCalendar_BtnDeleteClick_Loeschen, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (res == MessageBoxResult.Yes)
                {
                    // The selection is copied with ToList before deleting, so removing entries,
                    // which can change the grid's SelectedItems, does not alter the collection
                    // being looped over.
                    List<SyveTor.Model.CalendarEntryDisplay> selectedList = dgEntries.SelectedItems.OfType<SyveTor.Model.CalendarEntryDisplay>().ToList();
                    foreach (SyveTor.Model.CalendarEntryDisplay sel in selectedList)
                    {
                        DataSource.DeleteCalenderEntry(sel.CalendarEntry);
                    }
                }
            }
        }

        #endregion

        #region --Year--

        private void BtnDownClick(object sender, RoutedEventArgs e)
        {
            if (_calendar != null)
            {
                // Steps back one year and recomputes the markings, which are only ever built for
                // the current SelectedYear.
                _calendar.SelectedYear = _calendar.SelectedYear - 1;
                SetAllMarkedDays();
            }
        }

        private void TxtYearPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Back, Enter, Tab, the arrow keys and Delete are swallowed while Control or Shift is
            // held, so for example Shift+Left cannot extend a selection and Ctrl+Back cannot
            // delete a word. Without those modifiers they pass through. All other keys also pass
            // here, because typed characters are filtered in TxtYearPreviewTextInput.
            switch (e.Key)
            {
                case Key.Back:
                case Key.Enter:
                case Key.Tab:
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                case Key.Delete:
                    if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control) || ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift))
                    {
                        e.Handled = true;
                    }
                    else
                    {
                        e.Handled = false;
                    }
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        private void TxtYearPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only a single typed digit gets through; letters, signs and multi-character input are
            // rejected. Text that reaches the box by other routes, such as paste, is cleaned up in
            // TxtYearTextChanged.
            switch (e.Text)
            {
                case "0":
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                case "8":
                case "9":
                    e.Handled = false;
                    break;
                default:
                    e.Handled = true;
                    break;
            }
        }

        private void TxtYearTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (txt != null)
            {
                Regex regex = new Regex(@"[^0-9]"); //regex that matches disallowed text
                {
                    // When the new text holds a non-digit, each span just added is cut out again.
                    // Setting Text raises TextChanged once more, so the next pass sees only digits
                    // and reaches the parsing branch. For example, pasting "a" into "2024" at
                    // offset 2 gives "20a24"; the added span is removed, and the second pass
                    // parses 2024.
                    if (regex.IsMatch(txt.Text))
                    {
                        foreach (TextChange c in e.Changes)
                        {
                            if (c.AddedLength > 0)
                            {
                                txt.Text = txt.Text.Remove(c.Offset, c.AddedLength);
                            }
                        }
                    }
                    else
                    {
                        int number;
                        if (int.TryParse(txt.Text, out number))
                        {
                            // Only years 1901 to 2999 are applied. While "2", "20" and "202" are
                            // typed nothing changes, and the calendar moves once "2025" is
                            // complete. Values out of range, or too large for int so that TryParse
                            // fails, stay in the box without effect.
                            if (number > 1900 && number < 3000)
                            {
                                _calendar.SelectedYear = number;
                                SetAllMarkedDays();
                            }
                        }
                    }
                }
            }
        }

        private void BtnUpClick(object sender, RoutedEventArgs e)
        {
            if (_calendar != null)
            {
                // Steps forward one year; the markings are then rebuilt for the new year.
                _calendar.SelectedYear = _calendar.SelectedYear + 1;
                SetAllMarkedDays();
            }
        }

        #endregion

        #region --calendar date Methods--

        /// <summary>
        /// Marked days are rebuilt from scratch for the calendar's current year. First each entry
        /// adds its days in light blue, chosen by CalendarEntryType: a single date, a date range or
        /// a week-and-day pattern; any other type adds nothing. Then the calendar selection is
        /// cleared, and the days of the rows selected in the grid are marked yellow, chosen here by
        /// CalendarEntry.Tag 0, 1 or 2. The last argument is 0 for the blue list and 1 for the
        /// yellow one.
        /// </summary>
        public void SetAllMarkedDays()
        {
            List<DateTime> days = new List<DateTime>();
            // A null entry list leaves days empty; the blue marking is still set, with no days.
            if (DataSource.ListOfCalendarEntries != null)
            {
                foreach (SyveTor.Model.CalendarEntryDisplay entry in DataSource.ListOfCalendarEntries)
                {
                    switch (entry.CalendarEntryType)
                    {
                        case eBACnetCalenderEntryType.CalenderEntryDate:
                            days.AddRange(Tools.DateLists.DayListForDate(_calendar.SelectedYear, entry.CalendarEntry.Entry as BACnetDate, null));
                            break;
                        case eBACnetCalenderEntryType.CalenderEntryDateRange:
                            days.AddRange(Tools.DateLists.DayListForRange(_calendar.SelectedYear, entry.CalendarEntry.Entry as BACnetDateRange, null));
                            break;
                        case eBACnetCalenderEntryType.WeekNDay:
                            days.AddRange(Tools.DateLists.DayListForWeekNDay(_calendar.SelectedYear, entry.CalendarEntry.Entry as BACnetWeekNDay, null));
                            break;
                    }
                }
            }
            _calendar.SetMarkingDateList(days, Brushes.LightBlue, 0);
            _calendar.DeselectAll();
            // The yellow list is replaced on every call. With no rows selected it becomes an empty
            // list. DeleteMarkingDateList runs only when SelectedItems is null.
            if (dgEntries.SelectedItems != null)
            {
                List<DateTime> selDays = new List<DateTime>();
                foreach (object o in dgEntries.SelectedItems)
                {
                    CalendarEntryDisplay entry = o as CalendarEntryDisplay;
                    if (entry != null && entry.CalendarEntry != null)
                    {
                        switch (entry.CalendarEntry.Tag)
                        {
                            case 0:
                                selDays.AddRange(Tools.DateLists.DayListForDate(_calendar.SelectedYear, entry.CalendarEntry.Entry as BACnetDate, null));
                                break;
                            case 1:
                                selDays.AddRange(Tools.DateLists.DayListForRange(_calendar.SelectedYear, entry.CalendarEntry.Entry as BACnetDateRange, null));
                                break;
                            case 2:
                                selDays.AddRange(Tools.DateLists.DayListForWeekNDay(_calendar.SelectedYear, entry.CalendarEntry.Entry as BACnetWeekNDay, null));
                                break;
                        }
                    }
                }
                _calendar.SetMarkingDateList(selDays, Brushes.Yellow, 1);
            }
            else
            {
                _calendar.DeleteMarkingDateList(Brushes.Yellow);
            }
        }

        private void DgEntriesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Re-runs the whole marking so the yellow days follow the grid selection.
            SetAllMarkedDays();
        }


        #endregion

        #region --MouseDoubleClick--
        /// <summary>
        /// A double-click on the grid opens the same edit dialog as the edit action, for the
        /// currently selected row.
        /// </summary>
        private void dgEntries_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditEntry();
        }

        #endregion

        #region --EPICs--
        private void CopyEPICs(object sender, RoutedEventArgs e)
        {
            // Copies the EPICs text of the calendar entry list property. Passing true to
            // SetDataObject keeps the text on the clipboard after the application exits. Nothing
            // is copied when the property is null or its text is null or empty.
            BACnetPropertyObjectListBACnetCalendarEntry prop = DataSource.PropertyListOfCalendarEntries;
            if (prop != null && !string.IsNullOrEmpty(prop.EPICs))
            {
                System.Windows.Forms.Clipboard.SetDataObject(prop.EPICs, true);
            }
        }

        private void ShowEPICs(object sender, RoutedEventArgs e)
        {
            // Opens the EPICs text in a modal EpicsEditor together with the property itself; does
            // nothing under the same null or empty conditions as CopyEPICs.
            BACnetPropertyObjectListBACnetCalendarEntry prop = DataSource.PropertyListOfCalendarEntries;
            if (prop != null && !string.IsNullOrEmpty(prop.EPICs))
            {
                EpicsEditor dlg = new EpicsEditor(prop.EPICs, true, DataSource.PropertyListOfCalendarEntries);
                dlg.ShowDialog();
            }
        }


        #endregion
    }
}
