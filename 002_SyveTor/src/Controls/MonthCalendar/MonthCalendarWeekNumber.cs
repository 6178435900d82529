/*
 * Declares a WPF control that takes its default look from a theme style keyed to its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Controls.MonthCalendar
{
    public class MonthCalendarWeekNumber : Control
    {
        static MonthCalendarWeekNumber()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthCalendarWeekNumber), new FrameworkPropertyMetadata(typeof(MonthCalendarWeekNumber)));
        }
    }
}
