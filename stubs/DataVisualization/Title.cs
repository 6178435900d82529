// Stand-in for the WPF Toolkit chart's Title (the toolkit is not served here): the chart title
// that the trend log chart's template shows, a plain ContentControl.
namespace System.Windows.Controls.DataVisualization
{
    /// <summary>
    /// Shows the title of a chart.
    /// </summary>
    public class Title : ContentControl
    {
    }
}
