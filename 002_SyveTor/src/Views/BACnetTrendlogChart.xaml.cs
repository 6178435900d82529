/*
 * Shows a time series of date/value pairs in a chart and lets the user narrow it in three ways: by
 * a from/to date range, by dragging a rectangle across the plot to drill into a sub-range, and by
 * scaling the chart grid up or down. ShowChart stores a full copy of the data, and the date range
 * filters that copy into ChartPoints. Each rectangle drag filters whatever is currently shown and
 * pushes the result onto a stack, and a right click steps back through that stack. After the shown
 * points change, the X axis bounds and tick interval are recomputed from the visible range. The
 * control is its own DataContext and raises PropertyChanged so bound headers and zoom buttons
 * refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using SyveTor.Tools;

namespace SyveTor.Views
{
    public partial class BACnetTrendlogChart : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Return true if ZoomIn BUTTON is enable, otherwise false 
        /// </summary>
        public bool IsZoomInEnable { get { return _zoomCounter <= MaxZoomCount; } }

        /// <summary>
        /// Return true if ZoomOut BUTTON is enable, otherwise false 
        /// </summary>
        public bool IsZoomOutEnable { get { return _zoomCounter > 1; } }

        /// <summary>
        /// Radges "Till" group header.
        /// </summary>
        public string FromSelectedDate
        {
            // Formats the earliest date of the range with the current culture's short date
            // pattern, so the time of day is dropped.
            get { return _fromSelectedDate.ToShortDateString(); }
        }
        /// <summary>
        /// Radges "Much" group header.
        /// </summary>
        public string ToSelectedDate
        {
            get { return _toSelectedDate.ToShortDateString(); }
        }

        /// <summary>
        /// List of charts points, filtred by date time.
        /// </summary>
        public List<KeyValuePair<DateTime, Double>> ChartPoints
        {
            get
            {
                return _chartPoints;
            }
            set
            {
                // A null value or the same list instance is ignored. Otherwise the old list is
                // emptied and replaced, and the date bounds and X axis are derived from the new
                // points before bound views are told to refresh.
                if (value != null && _chartPoints != value)
                {
                    _chartPoints.Clear();
                    _chartPoints = value;
                    SetFilterDateTime();
                    NotifyPropertyChanged("ChartPoints");
                }
            }
        }
        #endregion Properties

        #region Fields
        /// <summary>
        /// Full copy of the data passed to ShowChart. UpdateChartPoints rebuilds ChartPoints from
        /// this list, so narrowing the dates and then widening them again brings points back.
        /// </summary>
        private List<KeyValuePair<DateTime, Double>> _orgChartPoints;
        /// <summary>
        /// Points within the selected dates. This list is bound as the chart's base level, and
        /// UpdateChartPoints refills it in place.
        /// </summary>
        private List<KeyValuePair<DateTime, Double>> _chartPoints;
        /// <summary>
        /// Drill-down levels produced by rectangle selections, newest on top. The stack is cleared
        /// whenever the data or the dates change.
        /// </summary>
        private readonly Stack<List<KeyValuePair<DateTime, Double>>> _chartPointsStack = new Stack<List<KeyValuePair<DateTime,double>>>();
        /// <summary>
        /// Starts at 1 (no zoom) and is reset to 1 whenever the control resizes.
        /// </summary>
        int _zoomCounter = 1;//How match zoom made by users
        private DateTime _fromSelectedDate;//Date selected by user
        private DateTime _toSelectedDate;//Date selected by user

        /// <summary>
        /// Each zoom step multiplies or divides the grid size by this factor; for example, three
        /// zoom-ins from 400 px give 400 × 1.25³ ≈ 781 px.
        /// </summary>
        private const double ZoomFactor = 1.25;//Value for scale
        private const int MaxZoomCount = 10;//Maximum zoom(10)
        #endregion Fields

        /// <summary>
        /// Contructor for BACnet trendlog chart - view.
        /// </summary>
        public BACnetTrendlogChart()
        {
            InitializeComponent();
            _chartPoints = new List<KeyValuePair<DateTime, double>>();
            // Binding the control to itself lets the XAML reach ChartPoints, the date headers and
            // the zoom flags directly.
            this.DataContext = this;
        }
        /// <summary>
        /// Start showing chart user interface.
        /// </summary>
        /// <param name="chartPoints">Chart points list.</param>
        public void ShowChart(IEnumerable<KeyValuePair<DateTime, double>> chartPoints)
        {
            // Resetting first empties the drill-down stack and the earlier lists, so a previous
            // selection does not carry over to new data.
            Clean();
            if (_orgChartPoints != null)
            {
                _orgChartPoints.Clear();
                // The input is copied into a list owned by this control, so later clearing and
                // filtering work on that copy.
                _orgChartPoints = chartPoints.ToList();
            }
            else
            {
                _orgChartPoints = new List<KeyValuePair<DateTime, double>>(chartPoints);
            }

            // A second copy is assigned so that ChartPoints and _orgChartPoints are distinct
            // lists; UpdateChartPoints clears ChartPoints in place and would otherwise wipe the
            // unfiltered data. The setter also computes the date bounds and the axis.
            ChartPoints = _orgChartPoints.ToList();
        }
        /// <summary>
        /// Empties every cached list and the drill-down stack. _currentChartPointsList is also set
        /// to null, so UpdateChartAxesX and the mouse handlers fall back to the base ChartPoints.
        /// </summary>
        public void Clean()
        {
            if (_chartPointsStack != null && _chartPointsStack.Count > 0)
            {
                _chartPointsStack.Clear();
            }

            if (_currentChartPointsList != null && _currentChartPointsList.Count > 0)
            {
                _currentChartPointsList.Clear();
            }
            _currentChartPointsList = null;

            if (_orgChartPoints != null && _orgChartPoints.Count > 0)
            {
                _orgChartPoints.Clear();
            }

            if (_chartPoints != null && _chartPoints.Count > 0)
            {
                _chartPoints.Clear();
            }
        }

        /// <summary>
        /// Set the start filter_date and to filter_date to "Radges" group header.
        /// </summary>
        private void SetFilterDateTime()
        {
            // With no points, the previous date bounds and axis are left as they were.
            if (ChartPoints.Count <= 0) { return; }

            // Scans every point for the smallest and largest timestamp instead of relying on list
            // order; for example, keys 3 May, 1 May and 7 May give from 1 May and to 7 May.
            _toSelectedDate = ChartPoints[0].Key;
            _fromSelectedDate = ChartPoints[0].Key;

            foreach (var item in ChartPoints)
            {
                if (item.Key > _toSelectedDate)
                {
                    _toSelectedDate = item.Key;
                }
                if (item.Key < _fromSelectedDate)
                {
                    _fromSelectedDate = item.Key;
                }
            }

            UpdateChartAxesX();
        }
        /// <summary>
        /// Update chart point for selected dates.
        /// </summary>
        /// <param name="fromSelectedDate">Start date.</param>
        /// <param name="toSelectedDate">Stop date.</param>
        private void UpdateChartPoints(DateTime fromSelectedDate, DateTime toSelectedDate)
        {
            // ChartPoints is the same list instance that is bound to the chart, so it is cleared
            // and refilled rather than replaced; callers rebind ItemsSource afterwards so the
            // chart redraws.
            ChartPoints.Clear();
            foreach (var p in _orgChartPoints)
            {
                var currentPointKey = p.Key;
                // Both ends are compared by calendar day, so the whole start and end days are
                // included whatever the time of day; for example, from 2 May to 2 May keeps every
                // point on 2 May.
                if (currentPointKey.Date >= fromSelectedDate.Date)
                {
                    if (p.Key.Date <= toSelectedDate.Date)
                    {
                        ChartPoints.Add(p);
                    }
                }
            }

            NotifyPropertyChanged("FromSelectedDate");
            NotifyPropertyChanged("ToSelectedDate");
        }
        /// <summary>
        /// Sets the X axis bounds and tick interval for what is currently shown: the drill-down
        /// subset if there is one, otherwise the selected date range.
        /// </summary>
        private void UpdateChartAxesX()
        {
            DateTime startDate;
            DateTime endDate;
            DateTimeIntervalType intervalType;
            double interval = 1;
            if (_currentChartPointsList != null && _currentChartPointsList.Count > 0)
            {
                // Takes the first and last entries as the range, so the subset is expected to be
                // in ascending time order.
                var firstChartPoint = _currentChartPointsList[0];
                startDate = firstChartPoint.Key;
                endDate = _currentChartPointsList[_currentChartPointsList.Count - 1].Key;
            }
            else
            {
                startDate = _fromSelectedDate;
                endDate = _toSelectedDate;
            }
            // A reversed range leaves the axis unchanged.
            if (startDate.Date > endDate.Date) { return; }
            // A single instant would give a zero-width axis, so the end is pushed 23 h 59 min 59 s
            // later; for example, a start of 08:00:00 ends at 07:59:59 the next day.
            if (startDate == endDate) { endDate = startDate.Add(new TimeSpan(0, 23, 59, 59)); }

            // Days with an interval of 1 is the fallback when the span is too small to pass any
            // threshold in CalcChartAxesXScaler.
            intervalType = DateTimeIntervalType.Days;
            
            AxisX.Maximum = endDate;
            AxisX.Minimum = startDate;
            
            CalcChartAxesXScaler(startDate, endDate, ref interval, ref intervalType);

            AxisX.Interval = interval;
            AxisX.IntervalType = intervalType;

            NotifyPropertyChanged("FromSelectedDate");
            NotifyPropertyChanged("ToSelectedDate");
        }
        /// <summary>
        /// Chooses the tick spacing by testing the span against rising thresholds. Each passing
        /// test overwrites the earlier choice, so the last passing test wins and the order of the
        /// blocks matters. For example, a 5 h span passes &gt;1 s, &gt;1 min, &gt;30 min, ≥1 h and
        /// &gt;3 h and ends at 15-minute ticks, while a 45-day span ends at 3-day ticks.
        /// </summary>
        private void CalcChartAxesXScaler(DateTime startDate, DateTime endDate, ref double interval, ref DateTimeIntervalType intervalType)
        {
            TimeSpan delta;
            delta = endDate - startDate;
            // A span of 10 ms or less passes no test, so the caller's defaults stay in place.
            if (delta.TotalMilliseconds > 10)
            {
                interval = 2.5;
                intervalType = DateTimeIntervalType.Milliseconds;
            }

            delta = endDate - startDate;
            if (delta.TotalMilliseconds > 50)
            {
                interval = 5;
                intervalType = DateTimeIntervalType.Milliseconds;
            }

            delta = endDate - startDate;
            if (delta.TotalMilliseconds > 100)
            {
                interval = 10;
                intervalType = DateTimeIntervalType.Milliseconds;
            }

            delta = endDate - startDate;
            if (delta.TotalSeconds > 1)
            {
                interval = 1;
                intervalType = DateTimeIntervalType.Seconds;
            }

            delta = endDate - startDate;
            if (delta.TotalMinutes > 1)
            {
                interval = 1;
                intervalType = DateTimeIntervalType.Minutes;
            }
            delta = endDate - startDate;
            if (delta.TotalMinutes > 30)
            {
                interval = 2.5;
                intervalType = DateTimeIntervalType.Minutes;
            }

            delta = endDate - startDate;
            if (delta.TotalHours >= 1)
            {
                interval = 10;
                intervalType = DateTimeIntervalType.Minutes;
            }
            delta = endDate - startDate;
            if (delta.TotalHours > 3)
            {
                interval = 15;
                intervalType = DateTimeIntervalType.Minutes;
            }

            delta = endDate - startDate;
            if (delta.TotalHours > 6)
            {
                interval = 30;
                intervalType = DateTimeIntervalType.Minutes;
            }

            delta = endDate - startDate;
            if (delta.TotalHours > 12)
            {
                interval = 1;
                intervalType = DateTimeIntervalType.Hours;
            }

            // The day-based tests compare calendar dates, not elapsed time, so 23:00 to 01:00 the
            // next day (two hours) counts as one day and switches to daily ticks.
            delta = endDate.Date - startDate.Date;
            if (delta.TotalDays >= 1)
            {
                interval = 1;
                intervalType = DateTimeIntervalType.Days;
            }

            delta = endDate.Date - startDate.Date;
            if (delta.TotalDays >= 30)
            {
                interval = 3;
                intervalType = DateTimeIntervalType.Days;
            }

            delta = endDate.Date - startDate.Date;
            if (delta.TotalDays >= 60)
            {
                interval = 5;
                intervalType = DateTimeIntervalType.Days;
            }

            delta = endDate.Date - startDate.Date;
            if (delta.TotalDays >= 180)
            {
                interval = 10;
                intervalType = DateTimeIntervalType.Days;
            }


            delta = endDate.Date - startDate.Date;
            // From 300 calendar days upwards, ticks are monthly.
            if (delta.TotalDays >= 300)
            {

                interval = 1;
                intervalType = DateTimeIntervalType.Months;
            }
        }

        /// <summary>
        /// Raises the zoom flags once on load so buttons bound to them read the initial counter.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            NotifyPropertyChanged("IsZoomInEnable");
            NotifyPropertyChanged("IsZoomOutEnable");
        }

        #region Handling zoom functionality
        private void OnZoomIn_Click(object sender, RoutedEventArgs e)
        {
            // Scales from the rendered ActualHeight and ActualWidth, so the first step also works
            // when the grid is auto-sized.
            _xChartGrid.Height = _xChartGrid.ActualHeight * ZoomFactor;
            _xChartGrid.Width = _xChartGrid.ActualWidth * ZoomFactor;
            
            _zoomCounter++;
            NotifyPropertyChanged("IsZoomInEnable");
            NotifyPropertyChanged("IsZoomOutEnable");
        }
        private void OnZoomOut_Click(object sender, RoutedEventArgs e)
        {
            _xChartGrid.Height = _xChartGrid.ActualHeight / ZoomFactor;
            _xChartGrid.Width = _xChartGrid.ActualWidth / ZoomFactor;
            
            _zoomCounter--;
            // Back at the starting level, the explicit size is replaced by NaN, which WPF treats
            // as auto size, so the grid fills its container again instead of keeping the last
            // computed size.
            if (_zoomCounter <= 1)
            {
                _xChartGrid.Width = _xChartGrid.Height = double.NaN;
            }
            NotifyPropertyChanged("IsZoomInEnable");
            NotifyPropertyChanged("IsZoomOutEnable");
        }
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A resize makes the zoomed pixel sizes stale, so zoom returns to its starting level
            // and to auto size.
            _zoomCounter = 1;
            _xChartGrid.Width = _xChartGrid.Height = double.NaN;
            NotifyPropertyChanged("IsZoomInEnable");
            NotifyPropertyChanged("IsZoomOutEnable");
        }
        #endregion Handling zoom functionality

        #region Handling Filtering, with "Date" form _selectors, functionality
        /// <summary>
        /// Accepts a new start date only when it is not after the current end date. The date is
        /// expected as a boxed DateTime in sender, and any other sender is ignored.
        /// </summary>
        private void FromDatePicker_SelcedDateChanged(object sender, RoutedEventArgs e)
        {
            if (sender is DateTime)
            {
                var selectedDate = (DateTime) sender;
                if (selectedDate.Date <= _toSelectedDate.Date)
                {
                    // Points are refiltered only when the date actually changed, but the
                    // drill-down state and the binding are reset in both cases.
                    if (_fromSelectedDate != selectedDate)
                    {
                        _fromSelectedDate = selectedDate;
                        UpdateChartPoints(selectedDate, _toSelectedDate);
                    }
                    NotifyPropertyChanged("ChartPoints");
                    // Any rectangle drill-down was computed for the old range, so it is discarded
                    // together with its stack.
                    _currentChartPointsList = null;
                    _chartPointsStack.Clear();
                    // Setting ItemsSource to null first forces the chart to rebind, because
                    // ChartPoints is the same list object that was changed in place.
                    _xLogBufferChart.ItemsSource = null;
                    _xLogBufferChart.ItemsSource = ChartPoints;
                    UpdateChartAxesX();
                }
                else
                {
                    // A start date later than the end date is refused, and the event is marked
                    // handled.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Mirrors the start-date handler: a new end date is accepted only when it is not before
        /// the start date, and the same reset and rebind follow.
        /// </summary>
        private void ToDatePicker_SelcedDateChanged(object sender, RoutedEventArgs e)
        {
            if (sender is DateTime)
            {
                var selectedDate = (DateTime) sender;
                if (selectedDate.Date >= _fromSelectedDate.Date)
                {
                    if (_toSelectedDate != selectedDate)
                    {
                        _toSelectedDate = selectedDate;
                        UpdateChartPoints(_fromSelectedDate, selectedDate);
                    }
                    NotifyPropertyChanged("ChartPoints");
                    _currentChartPointsList = null;
                    _chartPointsStack.Clear();
                    _xLogBufferChart.ItemsSource = null;
                    _xLogBufferChart.ItemsSource = ChartPoints;
                    UpdateChartAxesX();
                }
                else
                {
                    e.Handled = true;
                }
            }
        }
        #endregion Handling Filtering, with "Date" form _selectors, functionality

        #region When property is change - notify for change
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Notify property change.
        /// </summary>
        /// <param name="info">Property name.</param>
        private void NotifyPropertyChanged(string info)
        {
            // Nothing is raised while no listener is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
        #endregion When property is change - notify for change

        #region Draw Rectangle
        /// <summary>
        /// Canvas position where the current drag began; a position of (0,0) marks that no drag is
        /// in progress.
        /// </summary>
        private System.Windows.Point _startPoint;
        private System.Windows.Point _endPoint;
        /// <summary>
        /// Selection rectangle drawn on the chart canvas during a drag; it is null when no drag is
        /// active.
        /// </summary>
        private Rectangle _rect;
        /// <summary>
        /// Drill-down subset currently shown; null means the chart shows ChartPoints. Positions in
        /// this list are matched to rendered series points by index, so it must be the list that is
        /// bound.
        /// </summary>
        private List<KeyValuePair<DateTime, double>> _currentChartPointsList; //current list of charts points

        /// <summary>
        /// Mouse move.
        /// </summary>
        private void chartCanvas_MouseMove(object sender, MouseEventArgs e)
        {

            var endPoint = e.GetPosition(sender as Canvas);

            //For preventing the floating tip at the begin
            //Because if the startPoint.X is Zero a floating tip is appeared
            //To prevent it we need to check the "StartPoint" if is zero we must hanlde the floating tip
            if (Math.Abs(_startPoint.X - 0) > .01)
            {
                // The rectangle only grows to the right of the start point; dragging to its left
                // leaves the width and the tip unchanged.
                if (_startPoint.X <= endPoint.X)
                {
                    _rect.Width = endPoint.X - _startPoint.X;

                    string floatingTipMessage = GetCurrentSelectedChartPointsDate(_startPoint, endPoint);

                    if (!floatingTip.IsOpen)
                    {
                        floatingTip.IsOpen = true;
                    }

                    // The tip is placed 20 px to the right of the cursor, at the cursor's height.
                    floatingTip.HorizontalOffset = endPoint.X + 20;
                    floatingTip.VerticalOffset = endPoint.Y;
                    _xFloatingTipText.Text = floatingTipMessage;
                }
            }
        }
        /// <summary>
        /// Left Mouse down.
        /// </summary>
        private void chartCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With three or fewer points no drag starts; a selection needs at least three points
            // to become a new level.
            if (_chartPoints != null && _chartPoints.Count <= 3) { return; }
            
            _startPoint = e.GetPosition(sender as Canvas);
            //Get Canvas
            var canvasArea = _xChart.GetChildrenByType<Canvas>().SingleOrDefault(c => c.Name == "_xChartCanvas");
            //Get PlotArea  - Gride
            var plotArea = _xChart.GetChildrenByType<Grid>().SingleOrDefault(g => g.Name == "PlotArea");

            // The canvas and plot area are looked up by name in the chart's visual tree, and
            // SingleOrDefault throws if more than one element has that name. Only one rectangle
            // exists at a time. It spans the plot area's full height from the press position, and
            // MouseMove sets its width.
            if (_rect == null && canvasArea != null && plotArea != null)
            {
                _rect = new Rectangle();
                canvasArea.Children.Add(_rect);
                Canvas.SetLeft(_rect, _startPoint.X);
                Canvas.SetTop(_rect, 0);
                _rect.Height = plotArea.ActualHeight;
                _rect.Opacity = 0.5;
                _rect.Fill = new SolidColorBrush(Colors.LightGray);
                _rect.Stroke = new SolidColorBrush(Colors.Gray);
                _rect.StrokeThickness = 2;
            }
        }

        /// <summary>
        /// Steps back one drill-down level. With at most one level stored, the chart returns to the
        /// full ChartPoints. Otherwise the top entry is the level being shown, so it is popped and
        /// discarded, and the next pop becomes the shown list; for example, with levels A, B and C
        /// stored, C is dropped, B is shown and only A remains on the stack.
        /// </summary>
        private void chartCanvas_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_chartPointsStack.Count <= 1)
            {
                _xLogBufferChart.ItemsSource = _chartPoints;
                _currentChartPointsList = null;
                _chartPointsStack.Clear();
            }
            else
            {
                _chartPointsStack.Pop();
                _currentChartPointsList = _chartPointsStack.Pop();
                _xLogBufferChart.ItemsSource = _currentChartPointsList;
            }

            // The axis follows the newly shown list.
            UpdateChartAxesX();
        }

        /// <summary>
        /// Finishes a drag by mapping the rectangle's left and right edges to data points; if at
        /// least three points fall between them, they become a new drill-down level.
        /// </summary>
        private void chartCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            floatingTip.IsOpen = false;

            if (_rect == null) { return; }
            // A drag without positive width is abandoned and the start point is reset.
            if (_rect.Width <= 0)
            {
                _rect = null;
                _startPoint = new System.Windows.Point();
                return;
            }
            _endPoint = e.GetPosition(sender as Canvas);


            if (_xLogBufferChart.Points == null) { return; }
            List<KeyValuePair<DateTime, double>> filteredPoints;
            // Picks the first rendered point at or to the right of each edge. If the right edge
            // lies past every point, ElementAtOrDefault yields (0,0), and an X of about 0 is then
            // read as "to the end of the series".
            var startPoint = _xLogBufferChart.Points.Where(p => p.X >= _startPoint.X).ElementAtOrDefault(0);
            var endPoint = _xLogBufferChart.Points.Where(p => p.X >= _endPoint.X).ElementAtOrDefault(0);

            if (_currentChartPointsList == null)
            {
                if (Math.Abs(endPoint.X - 0) < .01)
                {
                    // GetIndex turns the rendered point back into an index that is used directly
                    // in the bound list, so the rendered points and the list entries must be in
                    // the same order.
                    var selectedStartPoint = _chartPoints[GetIndex(_xLogBufferChart.Points.ToList(), startPoint)];
                    filteredPoints = _chartPoints.Where(o => o.Key >= selectedStartPoint.Key).ToList();
                }
                else
                {
                    var selectedStartPoint = _chartPoints[GetIndex(_xLogBufferChart.Points.ToList(), startPoint)];
                    var selectedEndPoint = _chartPoints[GetIndex(_xLogBufferChart.Points.ToList(), endPoint)];
                    // Keeps the points whose timestamps lie between the two mapped points, both
                    // ends included.
                    filteredPoints = _chartPoints.Where(o => o.Key >= selectedStartPoint.Key && o.Key <= selectedEndPoint.Key).ToList();
                }
            }
            else
            {
                if (Math.Abs(endPoint.X - 0) < .01)
                {
                    var selectedStartPoint = _currentChartPointsList[GetIndex(_xLogBufferChart.Points.ToList(), startPoint)];
                    filteredPoints = _currentChartPointsList.Where(o => o.Key >= selectedStartPoint.Key).ToList();
                }
                else
                {
                    var selectedStartPoint = _currentChartPointsList[GetIndex(_xLogBufferChart.Points.ToList(), startPoint)];
                    var selectedEndPoint = _currentChartPointsList[GetIndex(_xLogBufferChart.Points.ToList(), endPoint)];
                    filteredPoints = _currentChartPointsList.Where(o => o.Key >= selectedStartPoint.Key && o.Key <= selectedEndPoint.Key).ToList();
                }
            }


            // Fewer than three points do not become a new level; the list already shown is bound
            // again unchanged.
            if (filteredPoints.Count >= 3)
            {
                _currentChartPointsList = filteredPoints.ToList();
                _chartPointsStack.Push(_currentChartPointsList);
                _xLogBufferChart.ItemsSource = _currentChartPointsList;
            }
            else if (_currentChartPointsList == null)
            {
                _xLogBufferChart.ItemsSource = _chartPoints;
            }
            else
            {
                _xLogBufferChart.ItemsSource = _currentChartPointsList;
            }

            // The rectangle is removed and the start point reset to (0,0), which MouseMove reads
            // as no active drag.
            var canvasArea = _xChart.GetChildrenByType<Canvas>().SingleOrDefault(c => c.Name == "_xChartCanvas");
            if (canvasArea != null)
            {
                canvasArea.Children.Remove(_rect);
            }

            _rect = null;
            _startPoint = new System.Windows.Point();

            UpdateChartAxesX();
        }
        #endregion Draw Rectangle
        /// <summary>
        /// Searches in order for the first rendered point whose X is within 0.01 of p, and returns
        /// 0 when none matches, which maps to the first list entry.
        /// </summary>
        private int GetIndex(List<System.Windows.Point> points, System.Windows.Point p)
        {
            int result = 0;
            for (int i = 0; i < points.Count; i++)
            {
                if (Math.Abs(points[i].X - p.X) < .01)
                {
                    result = i;
                    break;
                }
            }

            return result;
        }
        /// <summary>
        /// Builds the floating tip text with the same edge-to-point mapping as the mouse-up
        /// handler, so the tip previews the range that releasing the button would select.
        /// </summary>
        private string GetCurrentSelectedChartPointsDate(System.Windows.Point startPoint, System.Windows.Point endPoint)
        {
            string result = string.Empty;

            if (_rect == null || _rect.Width <= 0 || _xLogBufferChart.Points == null) { return result; }
            var startLocation = _xLogBufferChart.Points.Where(p => p.X >= startPoint.X).ElementAtOrDefault(0);
            var endLocation = _xLogBufferChart.Points.Where(p => p.X >= endPoint.X).ElementAtOrDefault(0);

            try
            {
                List<KeyValuePair<DateTime, double>> filteredPoints;

                if (_currentChartPointsList == null)
                {
                    if (Math.Abs(endLocation.X - 0) < .01)
                    {
                        var selectedStartPoint = _chartPoints[GetIndex(_xLogBufferChart.Points.ToList(), startLocation)];
                        filteredPoints = _chartPoints.Where(o => o.Key >= selectedStartPoint.Key).ToList();
                    }
                    else
                    {
                        var selectedStartPoint = _chartPoints[GetIndex(_xLogBufferChart.Points.ToList(), startLocation)];
                        var selectedEndPoint = _chartPoints[GetIndex(_xLogBufferChart.Points.ToList(), endLocation)];
                        filteredPoints = _chartPoints.Where(o => o.Key >= selectedStartPoint.Key && o.Key <= selectedEndPoint.Key).ToList();
                    }
                }
                else
                {
                    if (Math.Abs(endLocation.X - 0) < .01)
                    {
                        var selectedStartPoint = _currentChartPointsList[GetIndex(_xLogBufferChart.Points.ToList(), startLocation)];
                        filteredPoints = _currentChartPointsList.Where(o => o.Key >= selectedStartPoint.Key).ToList();
                    }
                    else
                    {
                        var selectedStartPoint = _currentChartPointsList[GetIndex(_xLogBufferChart.Points.ToList(), startLocation)];
                        var selectedEndPoint = _currentChartPointsList[GetIndex(_xLogBufferChart.Points.ToList(), endLocation)];
                        filteredPoints = _currentChartPointsList.Where(o => o.Key >= selectedStartPoint.Key && o.Key <= selectedEndPoint.Key).ToList();
                    }
                }

                // Text is produced only for more than two points, the same threshold at which a
                // release creates a level. It shows the first and last point as a time with
                // milliseconds and a value with Settings.Resolution decimals in invariant culture;
                // for example, a resolution of 2 formats 21.456 as 21.46.
                if (filteredPoints.Count > 2)
                {
                    result = string.Format("{0} [{1}]\n{2} [{3}]", new object[] {filteredPoints[0].Key.ToString("dd.MM.yyyy - HH:mm:ss.fff"),filteredPoints[0].Value.ToString(string.Format("F{0}", Settings.Resolution), System.Globalization.CultureInfo.InvariantCulture),filteredPoints[filteredPoints.Count - 1].Key.ToString("dd.MM.yyyy - HH:mm:ss.fff"),filteredPoints[filteredPoints.Count - 1].Value.ToString(string.Format("F{0}", Settings.Resolution), System.Globalization.CultureInfo.InvariantCulture)});
                }
            }
            catch (Exception)
            {
                // Any failure during the mapping, such as an index outside the bound list, gives
                // an empty tip instead of an exception inside the mouse-move handler.
                result = string.Empty;
            }

            return result;
        }
    }
}
