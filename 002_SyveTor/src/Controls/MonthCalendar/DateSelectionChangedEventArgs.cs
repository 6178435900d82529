using System;

namespace SyveTor.Controls.MonthCalendar
{
    /// <summary>
    /// Arguments of DateSelectionChangedEventHandler (BooleanBoxes.cs).
    /// </summary>
    public class DateSelectionChangedEventArgs : EventArgs
    {
    }
}
