/*
 * Plain data holder with no logic: lists of dates and time-value entries, a default value of any
 * type, a description and a byte priority.
 */
using System;
using System.Collections.Generic;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Controls.Schedule
{
    /// <summary>
    /// Remark, its xaml bind model
    /// </summary>
    public class ExceptionScheduleView
    {
        public ExceptionScheduleView() {
        }


        public List<DateTime> DaysOfCurrentYear;
        public List<BACnetTimeValueObject> Entries;
        public object Default;
        public string Description { get; set; }
        public byte Priority { get; set; }
    }
}
