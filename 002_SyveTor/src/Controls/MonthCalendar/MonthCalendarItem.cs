/*
 * A ListBoxItem for the month calendar that looks up its default style under its own type, and
 * whose empty right-button-down override skips the base item's handling of that press.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyveTor.Controls.MonthCalendar
{
    public class MonthCalendarItem : ListBoxItem
    {
        static MonthCalendarItem() {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthCalendarItem), new FrameworkPropertyMetadata(typeof(MonthCalendarItem)));
        }

        // Override MouseRightButtonDown to fix bug with double selection
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
        }
    }
}
