using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SyveTor.Controls.MonthCalendar;

namespace SyveTor.Controls
{
    /// <summary>
    /// The twelve months of SelectedYear, each a MonthCalendarContainer of day items. Dates given
    /// to SetMarkingDateList are coloured; a day's context menu asks for a new single date or for
    /// a date range over the selected days.
    /// </summary>
    public partial class YearCalendar : UserControl
    {
        public delegate void SingleDateSelectedEventHandler(object sender, DateTime selectedDate);
        public delegate void DateRangeSelectedEventHandler(object sender, DateTime firstDay, DateTime lastDay);

        /// <summary>
        /// The sender is the new year (an int).
        /// </summary>
        public event EventHandler SelectedYearChanged;
        public event SingleDateSelectedEventHandler SingleDateSelected;
        public event DateRangeSelectedEventHandler DateRangeSelected;

        private int _selectedYear = DateTime.Today.Year;
        private readonly List<MonthCalendarContainer> _months = new List<MonthCalendarContainer>();

        /// <summary>
        /// Marking layers by number; where layers share a date, the higher layer's brush shows.
        /// </summary>
        private readonly SortedDictionary<int, Tuple<Brush, HashSet<DateTime>>> _markings = new SortedDictionary<int, Tuple<Brush, HashSet<DateTime>>>();

        public YearCalendar()
        {
            InitializeComponent();
            BuildMonths();
        }

        public int SelectedYear
        {
            get { return _selectedYear; }
            set
            {
                if (_selectedYear != value)
                {
                    _selectedYear = value;
                    BuildMonths();
                    if (SelectedYearChanged != null)
                    {
                        SelectedYearChanged(_selectedYear, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the dates of one marking layer.
        /// </summary>
        public void SetMarkingDateList(List<DateTime> dates, Brush brush, int layer)
        {
            _markings[layer] = Tuple.Create(brush, new HashSet<DateTime>(dates.Select(d => d.Date)));
            PaintMarkings();
        }

        /// <summary>
        /// Removes every marking layer drawn with this brush.
        /// </summary>
        public void DeleteMarkingDateList(Brush brush)
        {
            foreach (int layer in _markings.Where(m => m.Value.Item1 == brush).Select(m => m.Key).ToList())
            {
                _markings.Remove(layer);
            }
            PaintMarkings();
        }

        public void DeselectAll()
        {
            foreach (MonthCalendarContainer month in _months)
            {
                month.UnselectAll();
            }
        }

        /// <summary>
        /// Each month lists the short day names, blanks up to the weekday of the 1st, then its
        /// days; only the days are enabled, so only they can be selected or get a context menu.
        /// </summary>
        private void BuildMonths()
        {
            grdMonths.Children.Clear();
            _months.Clear();
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            for (int month = 1; month <= 12; month++)
            {
                var container = new MonthCalendarContainer
                {
                    Tag = month,
                    SelectionMode = SelectionMode.Extended,
                    ItemsPanel = (ItemsPanelTemplate)FindResource("DaysPanel")
                };
                container.ContextMenuSingleDate += OnContextMenuSingleDate;
                container.ContextMenuDateRange += OnContextMenuDateRange;
                for (int i = 0; i < 7; i++)
                {
                    container.Items.Add(new MonthCalendarItem { Content = format.ShortestDayNames[((int)format.FirstDayOfWeek + i) % 7], IsEnabled = false });
                }
                var first = new DateTime(_selectedYear, month, 1);
                int blanks = ((int)first.DayOfWeek - (int)format.FirstDayOfWeek + 7) % 7;
                for (int i = 0; i < blanks; i++)
                {
                    container.Items.Add(new MonthCalendarItem { IsEnabled = false });
                }
                for (int day = 1; day <= DateTime.DaysInMonth(_selectedYear, month); day++)
                {
                    container.Items.Add(new MonthCalendarItem { Content = day, Tag = new DateTime(_selectedYear, month, day) });
                }
                var monthPanel = new DockPanel { Margin = new Thickness(4) };
                var title = new TextBlock { Text = format.GetMonthName(month), HorizontalAlignment = HorizontalAlignment.Center };
                DockPanel.SetDock(title, Dock.Top);
                monthPanel.Children.Add(title);
                monthPanel.Children.Add(container);
                grdMonths.Children.Add(monthPanel);
                _months.Add(container);
            }
            PaintMarkings();
        }

        private void PaintMarkings()
        {
            foreach (MonthCalendarItem item in _months.SelectMany(m => m.Items.OfType<MonthCalendarItem>()).Where(i => i.Tag is DateTime))
            {
                var date = (DateTime)item.Tag;
                // Transparent rather than none, so the whole day cell takes clicks.
                Brush background = Brushes.Transparent;
                foreach (Tuple<Brush, HashSet<DateTime>> marking in _markings.Values)
                {
                    if (marking.Item2.Contains(date))
                    {
                        background = marking.Item1;
                    }
                }
                item.Background = background;
            }
        }

        /// <summary>
        /// The menu item's Tag holds the clicked day of the sending month.
        /// </summary>
        private DateTime GetClickedDate(object sender, RoutedEventArgs e)
        {
            return new DateTime(_selectedYear, (int)((MonthCalendarContainer)sender).Tag, (int)((FrameworkElement)e.OriginalSource).Tag);
        }

        private void OnContextMenuSingleDate(object sender, RoutedEventArgs e)
        {
            if (SingleDateSelected != null)
            {
                SingleDateSelected(this, GetClickedDate(sender, e));
            }
        }

        /// <summary>
        /// The range spans the selected days of all months and the clicked day.
        /// </summary>
        private void OnContextMenuDateRange(object sender, RoutedEventArgs e)
        {
            if (DateRangeSelected != null)
            {
                List<DateTime> days = _months.SelectMany(m => m.SelectedItems.OfType<MonthCalendarItem>()).Select(i => (DateTime)i.Tag).ToList();
                days.Add(GetClickedDate(sender, e));
                DateRangeSelected(this, days.Min(), days.Max());
            }
        }
    }
}
