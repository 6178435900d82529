using System.Windows;
using System.Windows.Controls;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Controls
{
    /// <summary>
    /// Edits the range filter with which a log buffer is read: the kind of range and its
    /// reference index, sequence number or times, and the count.
    /// </summary>
    public partial class ReadRangeFilter : UserControl
    {
        private readonly DetailViewControllerReadRangeFilter _controller;

        public ReadRangeFilter(DetailViewControllerReadRangeFilter controller)
        {
            InitializeComponent();
            _controller = controller;
            DataContext = controller;
            ShowTimes();
        }

        private void OnEditBeginTimeClick(object sender, RoutedEventArgs e)
        {
            EditTime(_controller.PropertyFilterByTimeBeginRefTime, _controller.FilterByTimeBeginRefTime);
        }

        private void OnEditEndTimeClick(object sender, RoutedEventArgs e)
        {
            EditTime(_controller.PropertyFilterByTimeEndRefTime, _controller.FilterByTimeEndRefTime);
        }

        /// <summary>
        /// A time not read yet opens as unspecified. A confirmed time becomes a changed value of
        /// the controller, which FilterByTimeBeginRefTime and FilterByTimeEndRefTime read first.
        /// </summary>
        private void EditTime(BACnetPropertyObjectBACnetDateTime prop, BACnetDateTime current)
        {
            var dialog = new EditBACnetDateTime(current ?? new BACnetDateTime { Date = BACnetDate.UnspecifiedDate, Time = BACnetTime.UnspezifiedTime }, prop.Caption);
            if (dialog.ShowDialog() == true && dialog.NewValue != null)
            {
                _controller.AddChangedValue(prop, dialog.NewValue);
                ShowTimes();
            }
        }

        private void ShowTimes()
        {
            txtBeginTime.Text = _controller.PropertyFilterByTimeBeginRefTime.GetTextForValue(_controller.FilterByTimeBeginRefTime);
            txtEndTime.Text = _controller.PropertyFilterByTimeEndRefTime.GetTextForValue(_controller.FilterByTimeEndRefTime);
        }
    }
}
