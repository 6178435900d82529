// Stand-in for the WPF Toolkit chart's DateTimeIntervalType (the toolkit is not served here): the
// unit of a date-time axis interval, with the units the trend log chart uses.
namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// The unit of <see cref="DateTimeAxis.Interval"/>.
    /// </summary>
    public enum DateTimeIntervalType
    {
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days,
        Months
    }
}
