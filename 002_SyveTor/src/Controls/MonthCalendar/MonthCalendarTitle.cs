/*
 * Declares a templated control with no members of its own, whose static constructor makes WPF look
 * up its default style by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Controls.MonthCalendar
{
    public class MonthCalendarTitle : Control
    {
        static MonthCalendarTitle()
        { 
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthCalendarTitle), 
                new FrameworkPropertyMetadata(typeof(MonthCalendarTitle)));     
        }
    }
}
