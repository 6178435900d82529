using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Batch backup or restore of the selected devices (the controller's BackupWindowIsInRestoreMode
    /// tells which).
    /// </summary>
    public partial class BACnetBackupRestoreView : ListViewBase
    {
        public BACnetBackupRestoreView(BackupRestoreController vm)
        {
            InitializeComponent();
            DataSource = vm;
            DataContext = vm;
            // The controller swaps VisibleListViewItems on every search, so the filtered view is
            // bound to the property rather than to one collection.
            BindingOperations.SetBinding((CollectionViewSource)Resources["DevicesSource"], CollectionViewSource.SourceProperty, new Binding("VisibleListViewItems") { Source = vm });
            InitializeDataGrid();
        }

        public BackupRestoreController DataSource { get; private set; }

        protected override DataGrid DataGrid
        {
            get { return dgDevices; }
        }

        protected override ListViewController ListViewController
        {
            get { return DataSource; }
        }

        protected override TextBox SearchTextBox
        {
            get { return xSearchText; }
        }

        /// <summary>
        /// A restore lists only the devices that have files in the selected archive.
        /// </summary>
        private void CollectionViewSourceFilter(object sender, FilterEventArgs e)
        {
            DeviceViewControllerBACnet device = e.Item as DeviceViewControllerBACnet;
            e.Accepted = device != null && device.ShowInDeviceList
                         && (!DataSource.BackupWindowIsInRestoreMode || device.HasBackupFilesInCurrentlySelectedArchiveFile);
        }

        private void OnIsSelectedForBackupClicked(object sender, RoutedEventArgs e)
        {
            DataSource.RefreshButtonEnabler();
        }

        private void OnBackupClicked(object sender, RoutedEventArgs e)
        {
            DataSource.StartBackup();
        }

        private void OnRestoreClicked(object sender, RoutedEventArgs e)
        {
            DataSource.StartRestore();
        }

        private void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            if (DataSource.BackupWindowIsInRestoreMode)
            {
                DataSource.CancelRestore();
            }
            else
            {
                DataSource.CancelBackup();
            }
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The window stays open while a backup or restore runs; closing it ends the backup
        /// session, which removes the session's temporary folder and clears the device selection.
        /// </summary>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            if (DataSource.BackupOrRestoreInProgress)
            {
                MessageBox.Show(this,
                                StringTables.Resources.BACnetBackupRestoreView_WindowClosing_Zur_Zeit_ist_ein_Sicherungs__oder_Wiederherstellungsvorgang_aktiv__Bitte_warten_Sie__bis_dieser_abgeschlossen_ist_oder_klicken_Sie_den_Abbrechen_Button__bevor_Sie_das_Fenster_schließen_,
                                StringTables.Resources.BACnetBackupRestoreView_WindowClosing_Fenster_kann_nicht_geschlossen_werden,
                                MessageBoxButton.OK, MessageBoxImage.Warning);
                e.Cancel = true;
                return;
            }
            DataSource.BackupSessionActive = false;
        }
    }
}
