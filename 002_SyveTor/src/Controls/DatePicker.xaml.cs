/*
 * A date field that shows a calendar (dpMonth) when its button is clicked. Choosing a date stores
 * it in SelectedDate, hides the calendar again and raises SelcedDateChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Controls
{
    public partial class DatePicker
    {
        #region Events

        public event RoutedEventHandler SelcedDateChanged;

        #endregion


        public DatePicker()
        {
            InitializeComponent();
        }


        private void BtnCalClick(object sender, RoutedEventArgs e)
        {
            dpMonth.Visibility = Visibility.Visible;
        }


        private void CalPickerSelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection is ignored, so SelectedDate keeps its last date.
            if (null == calPicker.SelectedDate) return;
            SelectedDate = (DateTime) calPicker.SelectedDate;
            dpMonth.Visibility = Visibility.Hidden;
            // The date itself is passed as the sender.
            if (SelcedDateChanged != null)
                SelcedDateChanged(SelectedDate, e);
        }


        public DateTime SelectedDate { get; set; }
    }
}
