// Stand-in for the WPF Toolkit Chart (the toolkit is not served here): a plain WPF control that
// holds its axes and series and places them into the template parts ChartArea and PlotArea.
using System.Collections.ObjectModel;
using System.Windows.Controls.DataVisualization.Charting.Primitives;
using System.Windows.Markup;

namespace System.Windows.Controls.DataVisualization.Charting
{
    /// <summary>
    /// A chart. Its template names an <see cref="EdgePanel"/> "ChartArea", which gets the axes,
    /// and a panel "PlotArea" inside it, which gets the series.
    /// </summary>
    [ContentProperty("Series")]
    public class Chart : Control
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(object), typeof(Chart));

        public static readonly DependencyProperty TitleStyleProperty =
            DependencyProperty.Register("TitleStyle", typeof(Style), typeof(Chart));

        public static readonly DependencyProperty ChartAreaStyleProperty =
            DependencyProperty.Register("ChartAreaStyle", typeof(Style), typeof(Chart));

        public static readonly DependencyProperty PlotAreaStyleProperty =
            DependencyProperty.Register("PlotAreaStyle", typeof(Style), typeof(Chart));

        private readonly Collection<Axis> _axes = new Collection<Axis>();
        private readonly Collection<LineSeries> _series = new Collection<LineSeries>();

        /// <summary>
        /// Gets or sets the title shown above the chart.
        /// </summary>
        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the title.
        /// </summary>
        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the area that holds the axes and the plot area.
        /// </summary>
        public Style ChartAreaStyle
        {
            get { return (Style)GetValue(ChartAreaStyleProperty); }
            set { SetValue(ChartAreaStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the plot area.
        /// </summary>
        public Style PlotAreaStyle
        {
            get { return (Style)GetValue(PlotAreaStyleProperty); }
            set { SetValue(PlotAreaStyleProperty, value); }
        }

        /// <summary>
        /// Gets the axes. The series are scaled to the first X axis and the first Y axis.
        /// </summary>
        public Collection<Axis> Axes
        {
            get { return _axes; }
        }

        /// <summary>
        /// Gets the series.
        /// </summary>
        public Collection<LineSeries> Series
        {
            get { return _series; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            EdgePanel chartArea = GetTemplateChild("ChartArea") as EdgePanel;
            Panel plotArea = GetTemplateChild("PlotArea") as Panel;
            foreach (Axis axis in _axes)
            {
                axis.Owner = this;
                if (chartArea != null)
                    chartArea.Children.Add(axis);
            }
            foreach (LineSeries series in _series)
            {
                series.Owner = this;
                if (plotArea != null)
                    plotArea.Children.Add(series);
            }
            Refresh();
        }

        /// <summary>
        /// Recomputes the series' points and the axes' ranges.
        /// </summary>
        internal void Refresh()
        {
            foreach (LineSeries series in _series)
                series.UpdatePoints();
        }
    }
}
