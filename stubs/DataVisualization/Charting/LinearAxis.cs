// Stand-in for the WPF Toolkit chart's LinearAxis (the toolkit is not served here): a numeric axis
// over the range of the series' values.
using System.Collections.Generic;
using System.Globalization;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// A numeric axis with ticks at five equal steps across the values' range.
    /// </summary>
    public class LinearAxis : Axis
    {
        private const int StepCount = 5;

        internal override IEnumerable<double> GetTickValues()
        {
            if (ActualMaximum < ActualMinimum)
                yield break;
            if (ActualMaximum == ActualMinimum)
            {
                yield return ActualMinimum;
                yield break;
            }
            for (int i = 0; i <= StepCount; i++)
                yield return ActualMinimum + i * (ActualMaximum - ActualMinimum) / StepCount;
        }

        protected override string FormatLabel(double value)
        {
            return value.ToString("G4", CultureInfo.CurrentCulture);
        }
    }
}
