/*
 * Draws a half-year grid of day cells and rebuilds all of it whenever SelectedDate or the marked
 * days change. Each of the six months becomes a DockPanel row: an abbreviated month label, then a
 * one-row, 31-column grid of day cells. A cell is filled when its date is in the marked set and
 * framed red when it equals the selected date. Both tests need the stored dates to have no time of
 * day.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SyveTor.Controls.Schedule
{
    /// <summary>
    /// Shows the half year (January to June or July to December) that holds SelectedDate, one row
    /// of day cells per month; the days given to MarkDays are filled, SelectedDate is framed.
    /// </summary>
    public partial class HalfYearControl : UserControl
    {
        /// <summary>
        /// The setter stores only the date part, so it can equal the midnight dates that
        /// BuildMonths builds for its cells.
        /// </summary>
        private DateTime _selectedDate = DateTime.Today;
        private HashSet<DateTime> _markedDays = new HashSet<DateTime>();

        public HalfYearControl()
        {
            InitializeComponent();
            // Built once here, so the control shows the current half year before any property is
            // set.
            BuildMonths();
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                _selectedDate = value.Date;
                BuildMonths();
            }
        }

        /// <summary>
        /// Replaces the marked days; only the time of day is ignored.
        /// </summary>
        public void MarkDays(List<DateTime> days)
        {
            // A new set, so days from an earlier call are dropped.
            _markedDays = new HashSet<DateTime>();
            foreach (DateTime day in days)
            {
                _markedDays.Add(day.Date);
            }
            BuildMonths();
        }

        private void BuildMonths()
        {
            pnlMonths.Children.Clear();
            // For example, a SelectedDate in August gives 7, so the loop draws months 7 to 12.
            int firstMonth = _selectedDate.Month <= 6 ? 1 : 7;
            for (int month = firstMonth; month < firstMonth + 6; month++)
            {
                var row = new DockPanel();
                var label = new TextBlock { Text = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(month), Width = 30 };
                DockPanel.SetDock(label, Dock.Left);
                row.Children.Add(label);
                // Every month gets 31 columns so the cells line up across rows; February with 28
                // days leaves its last 3 columns empty.
                var days = new UniformGrid { Rows = 1, Columns = 31 };
                // Cells only cover the selected year, so marked days from any other year never
                // show.
                int daysInMonth = DateTime.DaysInMonth(_selectedDate.Year, month);
                for (int day = 1; day <= daysInMonth; day++)
                {
                    var date = new DateTime(_selectedDate.Year, month, day);
                    days.Children.Add(new Border
                    {
                        Background = _markedDays.Contains(date) ? Brushes.SteelBlue : Brushes.White,
                        BorderBrush = date == _selectedDate ? Brushes.Red : Brushes.LightGray,
                        BorderThickness = new Thickness(date == _selectedDate ? 1 : 0.5),
                        MinHeight = 10,
                        ToolTip = date.ToShortDateString()
                    });
                }
                row.Children.Add(days);
                pnlMonths.Children.Add(row);
            }
        }
    }
}
