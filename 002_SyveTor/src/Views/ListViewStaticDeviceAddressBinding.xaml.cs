/*
 * Lists the static device address bindings held by a ListViewControllerStaticDeviceAddressBinding
 * in a data grid, through the base class's DataGrid and ListViewController overrides. Setting
 * DataSource makes the controller the DataContext via the property's change callback. New and
 * double-clicked entries are edited in a modal EditStaticDeviceAddressBinding dialog and only
 * taken over when it returns true. After each add, edit or removal, the controller's
 * StaticallyBoundDevices result is passed to BACnetObjectFactory.SetStaticallyBoundDevices.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Views
{
    public partial class ListViewStaticDeviceAddressBinding : IWindow
    {
        /// <summary>
        /// Order matters here. InitializeComponent creates the named grid and buttons. DataSource
        /// must then be set before InitializeDataGrid, because ListViewController returns it and
        /// column building reads its definitions.
        /// </summary>
        public ListViewStaticDeviceAddressBinding(ListViewControllerStaticDeviceAddressBinding dataSource)
        {
            InitializeComponent();
            Title = "BACeye - " + StringTables.Resources.StaticDeviceAddressBindingTitle;

            dataSource.Window = this;
            DataSource = dataSource;
            InitializeDataGrid();

            AddAndRemoveButtons.BtnNew.Click += BtnNewClick;
            AddAndRemoveButtons.BtnDelete.Click += OnRemoveSelectedItemsClicked;
        }

        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof (ListViewControllerStaticDeviceAddressBinding), typeof (ListViewStaticDeviceAddressBinding),
            new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Goes through DoGetValue and DoSetValue; each set that changes the value also runs
        /// OnDataSourceChanged.
        /// </summary>
        public ListViewControllerStaticDeviceAddressBinding DataSource
        {
            get { return (ListViewControllerStaticDeviceAddressBinding)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        /// <summary>
        /// Called for every change of DataSource, including to null; other owner types are ignored.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var listViewComp = o as ListViewStaticDeviceAddressBinding;
            if (listViewComp == null)
            {
                return;
            }
            listViewComp.SetDataSource();
        }


        #region Overrides of ListViewBase

        protected override DataGrid DataGrid
        {
            get { return DataGridStaticDeviceAddressBinding; }
        }

        protected override ListViewController ListViewController
        {
            get { return DataSource; }
        }

        #endregion

        /// <summary>
        /// The dialog edits a fresh binding. On OK, a copy made with the copy constructor is added,
        /// so the list entry is a separate instance from the one the dialog worked on. A false or
        /// null result discards it.
        /// </summary>
        private void BtnNewClick(object sender, RoutedEventArgs e)
        {
            var newDeviceAddressBinding = new BacNetStaticDeviceAddressBinding();
            var deviceAddrBindingEditor =
                new EditStaticDeviceAddressBinding(new DetailViewControllerEditStaticDeviceAddressBinding(newDeviceAddressBinding), DataSource.InstNumbers, true)
                    {
                        DataContext = newDeviceAddressBinding,
                        Owner = this
                    };

            deviceAddrBindingEditor.ShowDialog();
            if (deviceAddrBindingEditor.DialogResult == true)
            {
                DataSource.AddListViewItem(new BacNetStaticDeviceAddressBinding(newDeviceAddressBinding), true);
                BACnetObjectFactory.SetStaticallyBoundDevices(DataSource.StaticallyBoundDevices());
            }
        }

        /// <summary>
        /// Sets IsSelected on the clicked row's item to the check box state, then applies it to
        /// every row selected in the grid, so one click marks a multi-row selection. Nothing
        /// happens when the state is indeterminate or already matches.
        /// </summary>
        private void OnIsSelectedChecked(object sender, RoutedEventArgs e)
        {
            var cb = sender as CheckBox;
            var fe = e.OriginalSource as FrameworkElement;
            if ((cb == null) || (cb.IsChecked == null) || (fe == null))
            {
                return;
            }

            var statDevAddrBinding = fe.DataContext as BacNetStaticDeviceAddressBinding;
            if ((statDevAddrBinding == null) || (statDevAddrBinding.IsSelected == cb.IsChecked.Value))
            {
                return;
            }

            statDevAddrBinding.IsSelected = cb.IsChecked.Value;

            foreach (var devAddrBinding in DataGridStaticDeviceAddressBinding.SelectedItems.OfType<BacNetStaticDeviceAddressBinding>())
            {
                devAddrBinding.IsSelected = cb.IsChecked.Value;
            }
        }

        /// <summary>
        /// Removes through the controller, then republishes the remaining bound devices to the
        /// factory.
        /// </summary>
        private void OnRemoveSelectedItemsClicked(object sender, RoutedEventArgs e)
        {
            DataSource.RemoveSelectedItems();
            BACnetObjectFactory.SetStaticallyBoundDevices(DataSource.StaticallyBoundDevices());
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Double-clicks on elements whose DataContext is not a binding, such as headers, pass null
        /// and are ignored.
        /// </summary>
        private void DataGridStaticDeviceAddressBinding_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;
            if (fe == null)
            {
                return;
            }

            ShowDeviceAddrBindingDetails(fe.DataContext as BacNetStaticDeviceAddressBinding);
        }

        /// <summary>
        /// The dialog works on a clone, so cancelling leaves the listed item unchanged. On OK, only
        /// InstNumber, IpAddress, MacAddress, NetNumber and Comment are copied back onto the
        /// original instance before the factory is updated.
        /// </summary>
        private void ShowDeviceAddrBindingDetails(BacNetStaticDeviceAddressBinding deviceAddrBinding)
        {
            if (deviceAddrBinding == null)
            {
                return;
            }

            var orgDeviceAddrBinding = deviceAddrBinding;
            var clonedDeviceAddrBinding = new BacNetStaticDeviceAddressBinding(orgDeviceAddrBinding);

            var diveAddrBindingEditor = new EditStaticDeviceAddressBinding(new DetailViewControllerEditStaticDeviceAddressBinding(clonedDeviceAddrBinding), DataSource.InstNumbers, false)
                {
                    DataContext = clonedDeviceAddrBinding,
                    Owner = this
                };

            diveAddrBindingEditor.ShowDialog();
            if (diveAddrBindingEditor.DialogResult == true)
            {
                var editedDeviceAddrBinding = diveAddrBindingEditor.DataContext as BacNetStaticDeviceAddressBinding;
                if (editedDeviceAddrBinding != null)
                {
                    deviceAddrBinding.InstNumber = editedDeviceAddrBinding.InstNumber;
                    deviceAddrBinding.IpAddress = editedDeviceAddrBinding.IpAddress;
                    deviceAddrBinding.MacAddress = editedDeviceAddrBinding.MacAddress;
                    deviceAddrBinding.NetNumber = editedDeviceAddrBinding.NetNumber;
                    deviceAddrBinding.Comment = editedDeviceAddrBinding.Comment;
                    BACnetObjectFactory.SetStaticallyBoundDevices(DataSource.StaticallyBoundDevices());
                }
            }
        }
    }
}
