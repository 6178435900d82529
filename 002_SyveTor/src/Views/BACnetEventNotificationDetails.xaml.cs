using System.ComponentModel;
using System.Windows;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Shows one received event notification (the DataContext) and acknowledges its alarm at the
    /// device that sent it.
    /// </summary>
    public partial class BACnetEventNotificationDetails : Window
    {
        public BACnetEventNotificationDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The acknowledgement waits for the device's answer, so it runs on a worker thread; the
        /// button stays disabled until the answer is shown.
        /// </summary>
        private void OnAcknowledgeClicked(object sender, RoutedEventArgs e)
        {
            var notification = DataContext as BACnetEventNotification;
            if (notification == null)
            {
                return;
            }

            btnAcknowledge.IsEnabled = false;
            var bw = new BackgroundWorker();
            bw.DoWork += (s, args) => args.Result = notification.AcknowledgeAlarm();
            bw.RunWorkerCompleted += OnAcknowledgeCompleted;
            bw.RunWorkerAsync();
        }

        private void OnAcknowledgeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnAcknowledge.IsEnabled = true;
            if (e.Error != null)
            {
                MessageBox.Show(this, StringTables.Resources.EventNotificationAcknowledgeFailedByError + " " + e.Error.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if ((bool)e.Result)
            {
                MessageBox.Show(this, StringTables.Resources.EventNotificationAcknowledged, Title, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show(this, StringTables.Resources.EventNotificationAcknowledgeFailedByDevice, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
