// Stand-in for the WPF Toolkit chart's axis base (the toolkit is not served here): holds the
// range that the chart's series is scaled to and draws the tick labels along it.
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// An axis of a <see cref="Chart"/>. X axes are placed below the plot area, Y axes left of it.
    /// </summary>
    public abstract class Axis : Control
    {
        /// <summary>
        /// Gets or sets whether the axis runs along X or Y.
        /// </summary>
        public AxisOrientation Orientation { get; set; }

        /// <summary>
        /// Gets or sets whether the series draws a grid line at each tick of this axis.
        /// </summary>
        public bool ShowGridLines { get; set; }

        internal Chart Owner { get; set; }

        internal double ActualMinimum { get; private set; }

        internal double ActualMaximum { get; private set; }

        /// <summary>
        /// Sets the range shown, from the minimum and maximum of the series' values.
        /// </summary>
        internal virtual void SetRange(double dataMinimum, double dataMaximum)
        {
            ActualMinimum = dataMinimum;
            ActualMaximum = dataMaximum;
            InvalidateVisual();
        }

        /// <summary>
        /// Returns where value lies in the range: 0 at the minimum, 1 at the maximum, and 0.5 when
        /// the range is a single value.
        /// </summary>
        internal double GetFraction(double value)
        {
            if (ActualMaximum <= ActualMinimum)
                return 0.5;
            return (value - ActualMinimum) / (ActualMaximum - ActualMinimum);
        }

        /// <summary>
        /// Returns the values at which ticks are drawn.
        /// </summary>
        internal abstract IEnumerable<double> GetTickValues();

        /// <summary>
        /// Returns the label of a tick value.
        /// </summary>
        protected abstract string FormatLabel(double value);

        /// <summary>
        /// Redraws the chart's series after a setting of the axis has changed.
        /// </summary>
        protected void Refresh()
        {
            if (Owner != null)
                Owner.Refresh();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            return Orientation == AxisOrientation.X ? new Size(0, FontSize * 1.5 + 4) : new Size(60, 0);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Pen tickPen = new Pen(Brushes.Gray, 1);
            Typeface typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            foreach (double value in GetTickValues())
            {
                double fraction = GetFraction(value);
                FormattedText text = new FormattedText(FormatLabel(value), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Foreground);
                if (Orientation == AxisOrientation.X)
                {
                    double x = fraction * ActualWidth;
                    drawingContext.DrawLine(tickPen, new Point(x, 0), new Point(x, 4));
                    drawingContext.DrawText(text, new Point(x - text.Width / 2, 4));
                }
                else
                {
                    double y = (1 - fraction) * ActualHeight;
                    drawingContext.DrawLine(tickPen, new Point(ActualWidth - 4, y), new Point(ActualWidth, y));
                    drawingContext.DrawText(text, new Point(ActualWidth - 6 - text.Width, y - text.Height / 2));
                }
            }
        }
    }
}
