/*
 * Shows one day as a grid of 144 ten-minute cells, paints schedule periods onto them and turns
 * clicks and drags on those cells into events. The constructor builds the cells and files each
 * under an hour panel, recording its start time in _labelDictionary. MarkTimes and ClearAllTimes
 * color the cells at once, while SetMarkingsTemporary only fills _markingTable and Paint applies
 * it later. A painted cell's Tag holds its ScheduleMarkerHelper, and that Tag is what the click
 * handlers and the drag-and-drop handlers read, with dragSource and dataToDrag carrying state from
 * mouse-down through to the drop.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyveTor.Factory.Controller.BACnet;


namespace SyveTor.Controls.Schedule {
    /// <summary>
    /// Interaction logic for WeekDayView.xaml
    /// </summary>
    public partial class WeekDayView : UserControl {
        public event TimeClickedEventHandler TimeClicked;
        public event TimeClickedEventHandler TimeDoubleClickedForEdit;
        public event TimeNewClickedEventHandler TimeDoubleClickedForNew;
        public event TimeDropedEventHandler TimeDroped;

        /// <summary>
        /// Pending paint state per cell, created on the first SetMarkingsTemporary call: brush,
        /// tooltip, marker and whether to show the start point. Entries stay across calls, and a
        /// later call covering the same cell replaces its entry.
        /// </summary>
        Dictionary<CustomCanvas, Tuple<Brush, String, ScheduleMarkerHelper, bool>> _markingTable;
        /// <summary>
        /// Start time of each cell, always dated 2000-01-01, so every time comparison in this class
        /// works only on times of that same date.
        /// </summary>
        private readonly Dictionary<CustomCanvas, DateTime> _labelDictionary = new Dictionary<CustomCanvas, DateTime>();

        /// <summary>
        /// Builds 24 × 6 = 144 cells, one per ten minutes. For example, i = 13 and j = 4 gives
        /// 13:40, which goes into panel sP13. The grid stays collapsed while the cells are added
        /// and is shown again at the end.
        /// </summary>
        public WeekDayView() {
            InitializeComponent();
            mainGrid.Visibility = Visibility.Collapsed;
            for (var i = 0; i < 24; i++) {
                for (var j = 0; j < 6; j++) {
                    var labelScedule = new CustomCanvas();
                    var time = new DateTime(2000, 1, 1, i, j * 10, 0);
                    _labelDictionary[labelScedule] = time;
                    labelScedule.LabelTime = time;
                    labelScedule.SingleClick += LabelSchedule_SingleClick;
                    labelScedule.DoubleClick += LabelSchedule_DoubleClick;
                    switch (i) {
                        case 0:
                            sP00.Children.Add(labelScedule);
                            break;
                        case 1:
                            sP01.Children.Add(labelScedule);
                            break;
                        case 2:
                            sP02.Children.Add(labelScedule);
                            break;
                        case 3:
                            sP03.Children.Add(labelScedule);
                            break;
                        case 4:
                            sP04.Children.Add(labelScedule);
                            break;
                        case 5:
                            sP05.Children.Add(labelScedule);
                            break;
                        case 6:
                            sP06.Children.Add(labelScedule);
                            break;
                        case 7:
                            sP07.Children.Add(labelScedule);
                            break;
                        case 8:
                            sP08.Children.Add(labelScedule);
                            break;
                        case 9:
                            sP09.Children.Add(labelScedule);
                            break;
                        case 10:
                            sP10.Children.Add(labelScedule);
                            break;
                        case 11:
                            sP11.Children.Add(labelScedule);
                            break;
                        case 12:
                            sP12.Children.Add(labelScedule);
                            break;
                        case 13:
                            sP13.Children.Add(labelScedule);
                            break;
                        case 14:
                            sP14.Children.Add(labelScedule);
                            break;
                        case 15:
                            sP15.Children.Add(labelScedule);
                            break;
                        case 16:
                            sP16.Children.Add(labelScedule);
                            break;
                        case 17:
                            sP17.Children.Add(labelScedule);
                            break;
                        case 18:
                            sP18.Children.Add(labelScedule);
                            break;
                        case 19:
                            sP19.Children.Add(labelScedule);
                            break;
                        case 20:
                            sP20.Children.Add(labelScedule);
                            break;
                        case 21:
                            sP21.Children.Add(labelScedule);
                            break;
                        case 22:
                            sP22.Children.Add(labelScedule);
                            break;
                        case 23:
                            sP23.Children.Add(labelScedule);
                            break;
                    }
                }
            }
            mainGrid.Visibility = Visibility.Visible;
        }

        public SyveTor.Model.WeekDay WeekDay { get; set; }
        public BACnetspecialEventData SelectedExceptionSchedule { get; set; }

        /// <summary>
        /// With Ctrl held, any cell raises TimeDoubleClickedForNew with the selected exception
        /// schedule, the cell's time and the current WeekDay. Without Ctrl, only a marked cell
        /// raises TimeDoubleClickedForEdit with its marker, and an unmarked cell does nothing.
        /// </summary>
        private void LabelSchedule_DoubleClick(object sender, MouseButtonEventArgs e) {
            DoDispatch(() => {
                var Label = sender as CustomCanvas;
                if (Label != null) {
                    var ScheduleMarkerHelper = Label.Tag as ScheduleMarkerHelper;

                    if (ScheduleMarkerHelper != null) {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                            if (TimeDoubleClickedForNew != null) {
                                TimeDoubleClickedForNew(SelectedExceptionSchedule, Label.LabelTime, WeekDay, e);
                            }
                        }
                        else {
                            if (TimeDoubleClickedForEdit != null) {
                                TimeDoubleClickedForEdit(ScheduleMarkerHelper, e);
                            }
                        }
                    }
                    else {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                            if (TimeDoubleClickedForNew != null) {
                                TimeDoubleClickedForNew(SelectedExceptionSchedule, Label.LabelTime, WeekDay, e);
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Raises TimeClicked only for cells whose Tag is a ScheduleMarkerHelper, so clicks on
        /// cells cleared by ClearAllTimes are ignored.
        /// </summary>
        private void LabelSchedule_SingleClick(object sender, MouseButtonEventArgs e) {
            DoDispatch(() => {
                var Label = sender as CustomCanvas;
                if (Label != null) {
                    if (Label.Tag != null) {
                        var ScheduleMarkerHelper = Label.Tag as ScheduleMarkerHelper;
                        if (ScheduleMarkerHelper != null) {
                            if (TimeClicked != null) {
                                TimeClicked(ScheduleMarkerHelper, e);
                            }
                        }
                    }
                }
            });
        }



        /// <summary>
        /// Paints every cell whose ten-minute slot ends after the given time, through 23:50. For
        /// time 08:15, the 08:10 cell (ending 08:20) is painted, but the 08:00 cell (ending 08:10)
        /// is not. Because everything from that point onward is painted, a later call overwrites
        /// the tail of an earlier one. The time must carry the date 2000-01-01: a later date paints
        /// nothing and an earlier date paints every cell. A null value paints nothing.
        /// </summary>
        public void MarkTimes(DateTime time, Brush color, String value, ScheduleMarkerHelper markerHelper, bool setStartPoint = false) {
            var count = 0;
            Visibility = Visibility.Collapsed;
            foreach (KeyValuePair<CustomCanvas, DateTime> kvp in _labelDictionary) {
                if (kvp.Value.AddMinutes(10) > time) {
                    if (value != null) {
                        // Only the first matching cell this enumeration reaches can get the start
                        // point.
                        if (count == 0) {
                            if (setStartPoint) {
                                kvp.Key.SetStartPoint(Visibility.Visible);
                            }
                        }
                        kvp.Key.SetColor(color);
                        kvp.Key.ToolTip = value;
                        kvp.Key.Tag = markerHelper;
                        count++;
                    }
                }
            }
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Uses the same cell selection as MarkTimes but only records the result in _markingTable.
        /// Nothing changes on screen until Paint runs.
        /// </summary>
        public void SetMarkingsTemporary(DateTime time, Brush color, String value, ScheduleMarkerHelper markerHelper, bool setStartPoint = false) {
            if (_markingTable == null) {
                _markingTable = new Dictionary<CustomCanvas, Tuple<Brush, String, ScheduleMarkerHelper, bool>>();
            }
            var count = 0;
            foreach (KeyValuePair<CustomCanvas, DateTime> kvp in _labelDictionary) {
                if (kvp.Value.AddMinutes(10) > time) {
                    if (value != null) {
                        // Only the first recorded cell keeps the caller's setStartPoint flag;
                        // every later cell stores false.
                        _markingTable[kvp.Key] = new Tuple<Brush, String, ScheduleMarkerHelper, bool>(color, value, markerHelper, ((count == 0) ? setStartPoint : false));
                        count++;
                    }
                }
            }

        }

        /// <summary>
        /// Applies the recorded _markingTable entries to their cells. Cells whose flag is false
        /// keep whatever start-point visibility they already had.
        /// </summary>
        public void Paint() {
            if (_markingTable != null) {
                foreach (KeyValuePair<CustomCanvas, Tuple<Brush, String, ScheduleMarkerHelper, bool>> pair in _markingTable) {
                    if (pair.Value.Item4) {
                        pair.Key.SetStartPoint(Visibility.Visible);
                    }
                    pair.Key.SetColor(pair.Value.Item1);
                    pair.Key.ToolTip = pair.Value.Item2;
                    pair.Key.Tag = pair.Value.Item3;
                }
            }
        }

        /// <summary>
        /// Resets all 144 cells to one brush and tooltip and hides their start points. Clearing Tag
        /// makes the cells unmarked, so clicks, edit double-clicks and drags ignore them
        /// afterwards.
        /// </summary>
        public void ClearAllTimes(Brush color, String value) {
            Visibility = Visibility.Collapsed;
            foreach (KeyValuePair<CustomCanvas, DateTime> kvp in _labelDictionary) {
                kvp.Key.SetColor(color);
                kvp.Key.ToolTip = value;
                kvp.Key.Tag = null;
                kvp.Key.SetStartPoint(Visibility.Collapsed);
            }
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs the action synchronously on the control's dispatcher thread, either directly or
        /// through Dispatcher.Invoke, so handlers always touch the cells from the UI thread.
        /// </summary>
        protected void DoDispatch(Action action) {
            if (Dispatcher.CheckAccess()) {
                action();
            }
            else {
                Dispatcher.Invoke((Action)(() => action()));
            }
        }




        /// <summary>
        /// Drag state: the mouse-down position, the payload under the "myFormat" key, and the cell
        /// the drag started from. Mouse-down resets all three, and Drop clears the payload and
        /// source.
        /// </summary>
        Point startPoint;
        DataObject dataToDrag;
        DependencyObject dragSource;
        /// <summary>
        /// Arms a drag only when the pressed cell is marked and reports CanBeMoved; otherwise the
        /// payload and source stay null and mouse moves start no drag.
        /// </summary>
        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            startPoint = e.GetPosition(null);
            dataToDrag = null;
            dragSource = null;

            var Label = FindAnchestor<CustomCanvas>(e.OriginalSource as DependencyObject);
            if (Label != null) {
                if (Label.Tag != null) {
                    if (Label.CanBeMoved() == true) {
                        dataToDrag = new DataObject("myFormat", Label.Tag);
                        dragSource = Label;
                    }
                }
            }
        }

        /// <summary>
        /// Starts the drag only while the left button is down and the pointer has moved past the
        /// system minimum drag distance on either axis. This keeps ordinary clicks from starting
        /// drags.
        /// </summary>
        private void UserControl_PreviewMouseMove(object sender, MouseEventArgs e) {
            Point position = e.GetPosition(null);
            Vector diff = startPoint - position;
            if (e.LeftButton == MouseButtonState.Pressed && (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)) {
                if (dragSource != null && dataToDrag != null) {
                    DragDrop.DoDragDrop(dragSource, dataToDrag, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Walks up the visual tree from the hit element until it finds a T, so a click on a child
        /// element inside a cell still resolves to that cell. Returns null when no ancestor
        /// matches.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject {
            do {
                if (current is T) {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        /// <summary>
        /// Effects are set to None before the check and stay None after a successful drop too; the
        /// move itself is left to TimeDroped handlers, which get the dragged marker and the target
        /// cell's time.
        /// </summary>
        private void UserControl_Drop(object sender, DragEventArgs e) {
            e.Effects = DragDropEffects.None;
            ScheduleMarkerHelper toDragMarker;
            CustomCanvas dragOverlbl;
            if (CanItemDroped(e, out toDragMarker, out dragOverlbl)) {
                if (TimeDroped != null) {
                    TimeDroped(toDragMarker, dragOverlbl.LabelTime, e);
                }
                dragOverlbl.SetDragOver(Visibility.Hidden);
            }
            dataToDrag = null;
            dragSource = null;
            e.Handled = true;
        }

        private void UserControl_DragOver(object sender, DragEventArgs e) {
            e.Effects = DragDropEffects.None;
            ScheduleMarkerHelper toDragMarker;
            CustomCanvas dragOverlbl;
            if (CanItemDroped(e, out toDragMarker, out dragOverlbl)) {
                e.Effects = DragDropEffects.Move;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Accepts a drop only when the drag started in this instance, the pointer is over a cell
        /// whose CanBeMoved is false, and the data carries "myFormat". Note that the dragged marker
        /// is read from the source cell's Tag, not from the drag data.
        /// </summary>
        private bool CanItemDroped(DragEventArgs e, out ScheduleMarkerHelper toDragMarker, out CustomCanvas dragOverrlbl) {
            bool ret = false;
            toDragMarker = null;
            dragOverrlbl = FindAnchestor<CustomCanvas>(e.OriginalSource as DependencyObject);
            if (dragOverrlbl == null) {
                return false;
            }
            var dragOverrMarker = dragOverrlbl.Tag as ScheduleMarkerHelper;
            var oldDrag = dragSource as CustomCanvas;
            if (oldDrag != null) {
                if (dragOverrlbl.CanBeMoved() == false) {
                    if (e.Data.GetDataPresent("myFormat")) {
                        toDragMarker = oldDrag.Tag as ScheduleMarkerHelper;
                        // A marked target is valid if it belongs to the same marker as the dragged
                        // one. It is also valid if it is on the same weekday and its BacNet object
                        // equals, by ==, the object of the dragged marker's TimeValueBefore.
                        if (dragOverrMarker != null) {
                            if (dragOverrMarker == toDragMarker) {
                                ret = true;
                            }
                            else {
                                if (toDragMarker != null) {
                                    if (toDragMarker.TimeValueBefore != null) {
                                        if (dragOverrMarker.TimeValue.Weekday == toDragMarker.TimeValue.Weekday) {
                                            if (toDragMarker.TimeValueBefore.BacNetTimeValueObject == dragOverrMarker.TimeValue.BacNetTimeValueObject) {
                                                ret = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else {
                            // An unmarked target is valid only for a marker with no
                            // TimeValueBefore.
                            if (toDragMarker != null) {
                                if (toDragMarker.TimeValueBefore == null) {
                                    ret = true;
                                }
                            }
                        }

                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Shows the drag-over highlight only on cells where a drop would be accepted.
        /// </summary>
        private void UserControl_DragEnter(object sender, DragEventArgs e) {
            e.Effects = DragDropEffects.None;
            ScheduleMarkerHelper toDragMarker;
            CustomCanvas dragOverlbl;
            if (CanItemDroped(e, out toDragMarker, out dragOverlbl)) {
                dragOverlbl.SetDragOver(Visibility.Visible);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Hides the highlight under the same test DragEnter used to show it.
        /// </summary>
        private void UserControl_DragLeave(object sender, DragEventArgs e) {
            e.Effects = DragDropEffects.None;
            ScheduleMarkerHelper toDragMarker;
            CustomCanvas dragOverlbl;
            if (CanItemDroped(e, out toDragMarker, out dragOverlbl)) {
                dragOverlbl.SetDragOver(Visibility.Hidden);
            }
            e.Handled = true;
        }
    }
}
