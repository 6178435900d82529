// Stand-in for the WPF Toolkit chart's DateTimeAxis (the toolkit is not served here): a time axis
// whose range and tick interval the trend log chart sets.
using System.Collections.Generic;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// A time axis. Values are DateTime ticks. Without Minimum or Maximum the range of the series'
    /// times is used.
    /// </summary>
    public class DateTimeAxis : Axis
    {
        /// <summary>
        /// Bounds the count of ticks, so a small interval over a long range stays drawable.
        /// </summary>
        private const int MaxTickCount = 100;

        private DateTime? _minimum;
        private DateTime? _maximum;
        private double? _interval;
        // Used until the chart sets a unit.
        private DateTimeIntervalType _intervalType = DateTimeIntervalType.Days;

        /// <summary>
        /// Gets or sets the first time shown.
        /// </summary>
        public DateTime? Minimum
        {
            get { return _minimum; }
            set { _minimum = value; Refresh(); }
        }

        /// <summary>
        /// Gets or sets the last time shown.
        /// </summary>
        public DateTime? Maximum
        {
            get { return _maximum; }
            set { _maximum = value; Refresh(); }
        }

        /// <summary>
        /// Gets or sets the distance between ticks, in units of IntervalType (1 when not set).
        /// </summary>
        public double? Interval
        {
            get { return _interval; }
            set { _interval = value; Refresh(); }
        }

        /// <summary>
        /// Gets or sets the unit of Interval.
        /// </summary>
        public DateTimeIntervalType IntervalType
        {
            get { return _intervalType; }
            set { _intervalType = value; Refresh(); }
        }

        internal override void SetRange(double dataMinimum, double dataMaximum)
        {
            base.SetRange(_minimum.HasValue ? _minimum.Value.Ticks : dataMinimum, _maximum.HasValue ? _maximum.Value.Ticks : dataMaximum);
        }

        internal override IEnumerable<double> GetTickValues()
        {
            if (ActualMaximum <= ActualMinimum)
                yield break;
            DateTime tick = new DateTime((long)ActualMinimum);
            for (int i = 0; i < MaxTickCount && tick.Ticks <= ActualMaximum; i++)
            {
                yield return tick.Ticks;
                tick = AddInterval(tick, _interval ?? 1);
            }
        }

        protected override string FormatLabel(double value)
        {
            DateTime time = new DateTime((long)value);
            return _intervalType >= DateTimeIntervalType.Days ? time.ToShortDateString() : time.ToLongTimeString();
        }

        private DateTime AddInterval(DateTime time, double interval)
        {
            switch (_intervalType)
            {
                case DateTimeIntervalType.Milliseconds:
                    return time.AddMilliseconds(interval);
                case DateTimeIntervalType.Seconds:
                    return time.AddSeconds(interval);
                case DateTimeIntervalType.Minutes:
                    return time.AddMinutes(interval);
                case DateTimeIntervalType.Hours:
                    return time.AddHours(interval);
                case DateTimeIntervalType.Months:
                    return time.AddMonths(Math.Max(1, (int)interval));
                default:
                    return time.AddDays(interval);
            }
        }
    }
}
