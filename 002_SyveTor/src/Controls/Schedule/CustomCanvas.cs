using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SyveTor.Controls.Schedule
{
    /// <summary>
    /// One 10-minute slot of a WeekDayView: coloured by the schedule value that holds at
    /// LabelTime, with a mark at the start of a period and a frame while a drop is possible.
    /// </summary>
    public class CustomCanvas : Canvas
    {
        private readonly Rectangle _startPoint;
        private readonly Rectangle _dragOver;

        public event MouseButtonEventHandler SingleClick;
        public event MouseButtonEventHandler DoubleClick;

        public CustomCanvas()
        {
            Width = 5;
            Height = 20;
            Background = Brushes.White;
            _startPoint = new Rectangle { Width = 1, Height = Height, Fill = Brushes.Black, Visibility = Visibility.Collapsed };
            _dragOver = new Rectangle { Width = Width, Height = Height, Stroke = Brushes.Red, Visibility = Visibility.Hidden };
            Children.Add(_startPoint);
            Children.Add(_dragOver);
        }

        public DateTime LabelTime { get; set; }

        public void SetColor(Brush color)
        {
            Background = color;
        }

        public void SetDragOver(Visibility visibility)
        {
            _dragOver.Visibility = visibility;
        }

        public void SetStartPoint(Visibility visibility)
        {
            _startPoint.Visibility = visibility;
        }

        /// <summary>
        /// Only the slot where a period starts can be dragged to another time.
        /// </summary>
        public bool CanBeMoved()
        {
            return _startPoint.Visibility == Visibility.Visible;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            MouseButtonEventHandler handler = e.ClickCount == 2 ? DoubleClick : SingleClick;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
