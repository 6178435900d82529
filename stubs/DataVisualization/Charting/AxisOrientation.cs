// Stand-in for the WPF Toolkit chart's AxisOrientation (the toolkit is not served here): whether
// an axis runs along X or Y.
namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// The direction of an axis.
    /// </summary>
    public enum AxisOrientation
    {
        X,
        Y
    }
}
