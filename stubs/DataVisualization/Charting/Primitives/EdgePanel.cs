// Stand-in for the WPF Toolkit chart's EdgePanel (the toolkit is not served here): lays out the
// chart area, with the axes at the edges and everything else stacked over the rest.
namespace System.Windows.Controls.DataVisualization.Charting.Primitives
{
    /// <summary>
    /// Places Y axes at the left edge and X axes at the bottom edge. All other children fill the
    /// remaining centre, one over the other in Z order.
    /// </summary>
    public class EdgePanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(availableSize);
            return new Size(GetEdgeSize(AxisOrientation.Y), GetEdgeSize(AxisOrientation.X));
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double left = GetEdgeSize(AxisOrientation.Y);
            double bottom = GetEdgeSize(AxisOrientation.X);
            Rect centre = new Rect(left, 0, Math.Max(0, finalSize.Width - left), Math.Max(0, finalSize.Height - bottom));
            foreach (UIElement child in InternalChildren)
            {
                Axis axis = child as Axis;
                if (axis == null)
                    child.Arrange(centre);
                else if (axis.Orientation == AxisOrientation.X)
                    child.Arrange(new Rect(left, centre.Height, centre.Width, bottom));
                else
                    child.Arrange(new Rect(0, 0, left, centre.Height));
            }
            return finalSize;
        }

        /// <summary>
        /// Returns the height of the X axes (orientation X) or the width of the Y axes.
        /// </summary>
        private double GetEdgeSize(AxisOrientation orientation)
        {
            double size = 0;
            foreach (UIElement child in InternalChildren)
            {
                Axis axis = child as Axis;
                if (axis != null && axis.Orientation == orientation)
                    size = Math.Max(size, orientation == AxisOrientation.X ? axis.DesiredSize.Height : axis.DesiredSize.Width);
            }
            return size;
        }
    }
}
