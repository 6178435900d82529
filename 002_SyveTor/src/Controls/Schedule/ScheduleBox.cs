/*
 * Declares the callback signatures a schedule view raises: a marker dropped at a new time, a
 * marker clicked, and an empty time slot clicked to start a new event.
 */
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyveTor.Controls.Schedule
{
    public delegate void TimeDropedEventHandler(ScheduleMarkerHelper markerHelperDraged, DateTime timeDropedTo, DragEventArgs e);

    public delegate void TimeClickedEventHandler(ScheduleMarkerHelper markerHelper, MouseButtonEventArgs e);

    /// <summary>
    /// The new-event callback carries the event data, the clicked time and its weekday together.
    /// </summary>
    public delegate void TimeNewClickedEventHandler(BACnetspecialEventData eventData, DateTime selectedTime, WeekDay weekDay, MouseButtonEventArgs e);
}
