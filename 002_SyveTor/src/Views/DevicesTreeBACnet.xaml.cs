/*
 * Hosts a WPF device list backed by a DeviceTreeControllerBACnet. The constructor stores the
 * controller in a dependency property, whose change callback makes it the DataContext, and also
 * hands it to the main window. It builds four read-only text columns and stores them in the
 * control's resources. It then adds them to one of two grids, chosen by the navigation-mode flag,
 * and collapses the other grid. Filter text and double clicks on a single selected device row are
 * forwarded to the controller.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetObjectLibrary;


namespace SyveTor.Views
{
    public partial class DevicesTreeBACnet : INotifyPropertyChanged
    {
        /// <summary>
        /// The change callback runs whenever the stored value changes, including the assignment in
        /// the constructor, and resets DataContext through SetDataSource.
        /// </summary>
        public static readonly DependencyProperty
            DataSourceProperty = DependencyProperty.Register(
              "DataSource",
              typeof(DeviceTreeControllerBACnet),
              typeof(DevicesTreeBACnet),
              new PropertyMetadata(
                null,
                OnDataSourceChanged));


        /// <summary>
        /// Fixed at construction. It decides which grid is shown and receives the columns, and
        /// which controller search method SetFilter calls.
        /// </summary>
        private readonly bool _viewNavigationMode;
        public readonly MainWindow MainWindow;


        public readonly BACnetProtocol CurrentProtocol;

        public DevicesTreeBACnet(MainWindow mainWindow, BACnetProtocol protocol, DeviceTreeControllerBACnet vm, bool viewNavigationMode)
        {
            InitializeComponent();

            MainWindow = mainWindow;
            CurrentProtocol = protocol;
            // Setting this runs OnDataSourceChanged, which makes the controller the DataContext of
            // this view.
            DataSource = vm;
            MainWindow.DataSource = vm;
            _viewNavigationMode = viewNavigationMode;
            NotifyPropertyChanged("IsDeviceSearchActive");
            NotifyPropertyChanged("VisScan");
            NotifyPropertyChanged("VisStop");

            // One style shared by the network and ID columns. It right-aligns content within a
            // stretched header and cell, while the name and description columns keep the default
            // style.
            var st = new Style();
            Setter s = new Setter(HorizontalContentAlignmentProperty, HorizontalAlignment.Right);
            st.Setters.Add(s);
            s = new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            st.Setters.Add(s);

            Binding bind = new Binding("NetworkNumber");
            DataGridTextColumn c = new DataGridTextColumn
            {
                Header = DialogsText.DevicesTreeBACnet_DevicesTreeBACnet_Netz,
                Binding = bind,
                IsReadOnly = true,
                HeaderStyle = st,
                CellStyle = st
            };
            // Resource keys match the binding paths and are read back by InitGridView through
            // FindResource. Adding an existing key to a ResourceDictionary throws, so each key is
            // added only once.
            Resources.Add("NetworkNumber", c);
            bind = new Binding("InstNumber");
            c = new DataGridTextColumn
            {
                Header = StringTables.Resources.BACnet_ID,
                Binding = bind,
                IsReadOnly = true,
                HeaderStyle = st,
                CellStyle = st
            };
            Resources.Add("InstNumber", c);

            bind = new Binding("DeviceName");
            c = new DataGridTextColumn
            {
                Header = StringTables.Resources.DeviceName,
                Binding = bind,
                IsReadOnly = true,
            };
            Resources.Add("DeviceName", c);

            bind = new Binding("Description");
            c = new DataGridTextColumn
            {
                Header = StringTables.Resources.Description,
                Binding = bind,
                IsReadOnly = true,

            };
            Resources.Add("Description", c);


            // Navigation mode shows DevicesGridNavigation and hides the bordered DevicesGrid;
            // otherwise it is the reverse.
            if (_viewNavigationMode)
            {
                DevicesGridBorder.Visibility = Visibility.Collapsed;
                DevicesGridNavigation.Visibility = Visibility.Visible;
            }
            else
            {
                DevicesGridBorder.Visibility = Visibility.Visible;
                DevicesGridNavigation.Visibility = Visibility.Collapsed;
            }

            InitGridView();
           
            NotifyPropertyChanged("IsDeviceSearchActive");
            NotifyPropertyChanged("ButtonNetworkScanCaption");
        }

        #region helpers

        /// <summary>
        /// Initializes the grid view.
        /// </summary>
        void InitGridView()
        {
            // The casts hold because the constructor stored DataGridTextColumn objects under these
            // keys; FindResource throws if a key is missing.
            DataGridColumn networkNumber = (DataGridColumn)FindResource("NetworkNumber");
            DataGridColumn instNumber = (DataGridColumn)FindResource("InstNumber");
            DataGridColumn name = (DataGridColumn)FindResource("DeviceName");
            DataGridColumn des = (DataGridColumn)FindResource("Description");
            // The columns go to whichever grid the constructor made visible.
            if (_viewNavigationMode == false)
            {
                DevicesGrid.Columns.Add(networkNumber);
                DevicesGrid.Columns.Add(instNumber);
                DevicesGrid.Columns.Add(name);
                DevicesGrid.Columns.Add(des);
            }
            else
            {
                DevicesGridNavigation.Columns.Add(networkNumber);
                DevicesGridNavigation.Columns.Add(instNumber);
                DevicesGridNavigation.Columns.Add(name);
                DevicesGridNavigation.Columns.Add(des);
            }
        }

        /// <summary>
        /// A static callback, as dependency property callbacks are. It routes the change to the
        /// owning instance and ignores any other object type.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o,
                               DependencyPropertyChangedEventArgs e)
        {

            var element = o as DevicesTreeBACnet;
            if (element != null)
            {
                element.SetDataSource();
            }
        }

        public DeviceTreeControllerBACnet DataSource
        {
            get { return (DeviceTreeControllerBACnet)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            // Makes the controller the source for bindings in this view.
            DataContext = DataSource;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="property">The property.</param>
        private void NotifyPropertyChanged(string property)
        {
            // Raised directly on the calling thread with no dispatching, and skipped when nobody
            // subscribes.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        /// <summary>
        /// The mode selects which of the controller's search strings receives the filter.
        /// DataSource must already be set, or this throws a NullReferenceException.
        /// </summary>
        public void SetFilter(string filter)
        {
            if (_viewNavigationMode)
            {
                DataSource.SetSearchStringNavigationView(filter);
            }
            else
            {
                DataSource.SetSearchStringDetailView(filter);
            }
        }
        public void SetNetworkFilter(string filter)
        {
            // Applies in both modes.
            DataSource.SetSearchStringNetworkFilter(filter);
        }

        #region NETWORK TREE ACTIONS

        
        private void DevicesGridMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double clicks that pass the row check reach the controller, and the clicked row
            // itself is not passed on.
            if (IsValidRowBeSeletected(sender, e))
            {
                DataSource.DeviceDoubleClick();
            }
        }

        #endregion

        bool IsValidRowBeSeletected(Object sender, MouseButtonEventArgs e)
        {
            bool ret = false;
            var dep = e.MouseDevice.DirectlyOver;
            var grid = sender as DataGrid;
            // Only an element whose logical parent is a DataGridCell counts, so clicks on headers
            // or blank grid area are rejected.
            if (dep != null && dep is FrameworkElement && ((FrameworkElement)dep).Parent is DataGridCell)
            {
                // Exactly one selected item is required, so double clicks while several rows are
                // selected do nothing.
                if (grid != null && grid.SelectedItems != null && grid.SelectedItems.Count == 1)
                {

                    // The selected item must be a device row object; other item types fail the
                    // check.
                    var row = grid.SelectedItem as DeviceViewControllerBACnet;
                    if (row != null)
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }
    }
}
