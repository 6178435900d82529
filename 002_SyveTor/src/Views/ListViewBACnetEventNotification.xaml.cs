/*
 * Lists BACnet event notifications in a window backed by a
 * ListViewControllerBACnetEventNotification. The constructor links the controller back to this
 * window and binds it through DataSource. It then calls InitializeDataGrid, which works on the
 * grid, filter grid and search box this class supplies through overrides. Row checkboxes, the
 * context menu, double-click and the buttons each pass their action to the controller or open a
 * modal details dialog. Closing the window clears the controller's link back to it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Controls;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using Microsoft.Win32;
using SyveTor.StringTables;

namespace SyveTor.Views
{
    public partial class ListViewBACnetEventNotification : ListViewBase, IWindow
    {
        public static readonly DependencyProperty DataSourceProperty =
             DependencyProperty.Register("DataSource", typeof(ListViewControllerBACnetEventNotification), typeof(ListViewBACnetEventNotification),
                                         new PropertyMetadata(null, OnDataSourceChanged));

        public ListViewBACnetEventNotification(ListViewControllerBACnetEventNotification dataSource)
        {
            InitializeComponent();
            
            this.Title = "BACeye - " + StringTables.Resources.ListOfEventNotifications;
            // The controller keeps this window as its IWindow and gets it back as null in
            // OnClosed.
            dataSource.Window = this;

            this.DataSource = dataSource;
            
            // This runs last because it uses the overrides below, including ListViewController,
            // which is only non-null once DataSource is set.
            this.InitializeDataGrid();
        }

        protected override DataGrid DataGrid
        {
            get { return this.xDataGridEventNotifications; }
        }

        protected override ListViewController ListViewController
        {
            get { return this.DataSource; }
        }

        protected override Grid FilterGrid
        {
            get { return this.filterGridEventNotifications; }
        }

        protected override TextBox SearchTextBox
        {
            get { return this.txtSearch; }
        }

        private static void OnDataSourceChanged(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var v = o as ListViewBACnetEventNotification;
            if (v != null)
            {
                v.SetDataSource();
            }
        }

        public ListViewControllerBACnetEventNotification DataSource
        {
            get { return (ListViewControllerBACnetEventNotification)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
                this.DataContext = DataSource;
        }

        protected override void OnClosed(EventArgs e)
        {
            // This drops the controller's reference to a window that can no longer be shown.
            this.DataSource.Window = null;
            base.OnClosed(e);
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void OnIsSelectedChecked(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            var fe = e.OriginalSource as FrameworkElement;
            if (cb != null && cb.IsChecked != null && fe != null)
            {
                var item = fe.DataContext as BACnetEventNotification;
                // Nothing happens when the row already holds the checkbox's value.
                if (item != null && item.IsSelected != cb.IsChecked.Value)
                {
                    // a little bit ugly but it works
                    // unfortunately there is no CommitEdit Method or something like that for a DataGrid
                    // first of all set this item to the desired value
                    item.IsSelected = cb.IsChecked.Value;
                    // The clicked row is set first, then every selected row gets the same value,
                    // so a multi-row selection toggles together.
                    foreach (var obj in xDataGridEventNotifications.SelectedItems.OfType<BACnetEventNotification>())
                    {
                        obj.IsSelected = cb.IsChecked.Value;
                    }
                }
            }
        }

        private void OnSelectAllChecked(object sender, RoutedEventArgs e)
        {
            var checkbox = sender as CheckBox;

            if (checkbox != null)
            {
                // An indeterminate (null) checkbox state counts as unchecked.
                DataSource.SetSelectionOfAllVisibleEventNotifications(checkbox.IsChecked.HasValue && checkbox.IsChecked.Value);
            }
        }

        /// <summary>
        /// This holds the row item under the pointer when the context menu last opened, and the
        /// menu's Show Details item reads it.
        /// </summary>
        private BACnetEventNotification _dataGridMenuOpeningDataContext;

        private void OnDataGridMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;
            // The field is overwritten on every opening. If the click was not on a notification
            // row it becomes null, and marking the event handled keeps the menu from opening.
            if (fe == null || (this._dataGridMenuOpeningDataContext = fe.DataContext as BACnetEventNotification) == null)
            {
                e.Handled = true;
            }
        }

        private void OnContextMenuItemShowDetailsClicked(object sender, RoutedEventArgs e)
        {
            this.ShowEventNotificationDetails(this._dataGridMenuOpeningDataContext);
        }

        private void OnContextMenuItemDeleteSelectedClicked(object sender, RoutedEventArgs e)
        {
            // ToList takes a snapshot first, so the loop does not walk the grid's live
            // SelectedItems while items are being removed.
            var selectedItems = this.xDataGridEventNotifications.SelectedItems.OfType<BACnetEventNotification>().ToList();
            foreach (var eventNotification in selectedItems)
            {
                this.DataSource.RemoveListViewItem(eventNotification);
            }
        }

        private void OnSwitchFilterButtonMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            // Passing true when the filter grid is collapsed and false otherwise toggles its
            // visibility, and the controller is then told the settings changed.
            this.ShowDataGridFilter(this.filterGridEventNotifications.Visibility == Visibility.Collapsed);
            this.DataSource.OnSettingsChanged();
        }

        private void OnDataGridDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;
            if (fe == null)
            {
                return;
            }

            // A double-click outside a row gives a DataContext that is not a notification, and the
            // cast to null makes ShowEventNotificationDetails return early.
            this.ShowEventNotificationDetails(fe.DataContext as BACnetEventNotification);
        }

        private void ShowEventNotificationDetails(BACnetEventNotification eventNotification)
        {
            if (eventNotification == null)
            {
                return;
            }

            // Setting Owner to this window keeps the modal dialog on top of the list.
            var window = new BACnetEventNotificationDetails { DataContext = eventNotification, Owner = this };
            window.ShowDialog();
        }

        private void OnRemoveClicked(object sender, RoutedEventArgs e)
        {
            this.DataSource.RemoveSelectedEventNotifications();
        }

        private void OnSaveClicked(object sender, RoutedEventArgs e)
        {
            // Configure save file dialog box
            var sfd = new SaveFileDialog
            {
                AddExtension = true,
                DefaultExt = "xml",
                OverwritePrompt = true,
                Title = this.Title,
                ValidateNames = true,
                Filter = StringTables.Resources.FileDialogFilterXMLFiles
            };

            // Show save file dialog box
            var result = sfd.ShowDialog(this);
            // ShowDialog returns a nullable bool, and false means the user cancelled.
            if (result.Value == false)
            {
                return;
            }

            // Save document
            var xml = this.DataSource.ExportEventNotificationsToXml(true);
            // AddExtension with DefaultExt appends ".xml" when the chosen name has no extension,
            // and OverwritePrompt has already confirmed replacing an existing file.
            xml.Save(sfd.FileName);
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #region IWindow Implementation

        /// <summary>
        /// The IWindow members are implemented explicitly and pass each call through to the
        /// window's own Show, Activate and Close.
        /// </summary>
        void IWindow.Show()
        {
            this.Show();
        }

        bool IWindow.Activate()
        {
            return this.Activate();
        }

        void IWindow.Close()
        {
            this.Close();
        }

        #endregion
    }
}
