// Stand-in for the WPF Toolkit LineSeries (the toolkit is not served here): draws its items as a
// polyline scaled to the chart's axes and exposes the points drawn, as the trend log chart reads
// them to map the mouse to readings.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// A series drawn as a line through its items in their order. Each item gives an independent
    /// value (X; a DateTime or a number) and a dependent value (Y; a number) by property name.
    /// </summary>
    public class LineSeries : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(LineSeries), new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// Gets or sets the items shown.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the items' property that gives X.
        /// </summary>
        public string IndependentValuePath { get; set; }

        /// <summary>
        /// Gets or sets the name of the items' property that gives Y.
        /// </summary>
        public string DependentValuePath { get; set; }

        /// <summary>
        /// Gets the drawn points, in the series' coordinates and in the items' order; null until
        /// the series has been placed into a chart.
        /// </summary>
        public PointCollection Points { get; private set; }

        internal Chart Owner { get; set; }

        /// <summary>
        /// Sets the axes' ranges to the items' values and computes the points to draw.
        /// </summary>
        internal void UpdatePoints()
        {
            Axis xAxis = Owner == null ? null : Owner.Axes.FirstOrDefault(a => a.Orientation == AxisOrientation.X);
            Axis yAxis = Owner == null ? null : Owner.Axes.FirstOrDefault(a => a.Orientation == AxisOrientation.Y);
            if (xAxis == null || yAxis == null)
                return;
            List<Point> values = ItemsSource == null ? new List<Point>() : ItemsSource.Cast<object>()
                .Select(item => new Point(ReadValue(item, IndependentValuePath), ReadValue(item, DependentValuePath))).ToList();
            xAxis.SetRange(values.Count > 0 ? values.Min(v => v.X) : 0, values.Count > 0 ? values.Max(v => v.X) : 0);
            yAxis.SetRange(values.Count > 0 ? values.Min(v => v.Y) : 0, values.Count > 0 ? values.Max(v => v.Y) : 0);
            Points = new PointCollection(values.Select(v => new Point(xAxis.GetFraction(v.X) * ActualWidth, (1 - yAxis.GetFraction(v.Y)) * ActualHeight)));
            InvalidateVisual();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdatePoints();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Owner == null || Points == null)
                return;
            Pen gridPen = new Pen(Brushes.LightGray, 1);
            foreach (Axis axis in Owner.Axes.Where(a => a.ShowGridLines))
            {
                foreach (double value in axis.GetTickValues())
                {
                    double fraction = axis.GetFraction(value);
                    if (axis.Orientation == AxisOrientation.X)
                        drawingContext.DrawLine(gridPen, new Point(fraction * ActualWidth, 0), new Point(fraction * ActualWidth, ActualHeight));
                    else
                        drawingContext.DrawLine(gridPen, new Point(0, (1 - fraction) * ActualHeight), new Point(ActualWidth, (1 - fraction) * ActualHeight));
                }
            }
            if (Points.Count < 2)
                return;
            StreamGeometry line = new StreamGeometry();
            using (StreamGeometryContext context = line.Open())
            {
                context.BeginFigure(Points[0], false, false);
                context.PolyLineTo(Points.Skip(1).ToList(), true, true);
            }
            line.Freeze();
            drawingContext.DrawGeometry(null, new Pen(Foreground, 2), line);
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LineSeries)d).UpdatePoints();
        }

        /// <summary>
        /// Reads the property path of item as a number; a DateTime gives its ticks.
        /// </summary>
        private static double ReadValue(object item, string path)
        {
            object value = item.GetType().GetProperty(path).GetValue(item, null);
            return value is DateTime ? ((DateTime)value).Ticks : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }
}
