/*
 * Code-behind for a detail view of a BACnet access door object. The constructor gives the
 * controller to DataSource and links the search box and the auto-refresh control to the view and
 * the controller. It then subscribes the base class's handlers to the controller's change events.
 * The overridden properties hand the base class this view's own send button, refresh button and
 * proprietary tab. The handlers below pass edited values, null requests and priority choices on to
 * the controller.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetAccessDoor.xaml
    /// </summary>
    public partial class DetailViewBACnetAccessDoor : DetailViewBase
    {
        #region public dependence property registration

        public DetailViewBACnetAccessDoor(DetailViewControllerBACnetAccessDoor vm)
        {
            // Must come first: it creates the named elements, such as txtSearch, autoRefresh and
            // btnSend, that the following lines use.
            InitializeComponent();

            // The subscriptions below read DataSource back, so it has to be assigned before them.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;

            // Subscribed once here; assigning another controller to DataSource later leaves these
            // handlers attached to vm.
            DataSource.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            DataSource.ChangedValuePropertyObjectAdded += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            DataSource.ChangedValuePropertyObjectRemoved += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

        // the virtual send button
        protected override Button SendButton
        {
            get
            {
                // Gives the base class the send button declared in this view's XAML.
                return btnSend;
            }
        }

        protected override Button RefreshButton
        {
            get
            {
                return this.BtnRefresh;
            }
        }

        // the virtual tabitem
        protected override TabItem TabItemProperietaryProperties
        {
            get
            {
                return tabProprietary;
            }
        }

        /// <summary>
        /// The default is null, and every change of the value runs OnDataSourceChanged.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetAccessDoor), typeof(DetailViewBACnetAccessDoor), new PropertyMetadata(null, new PropertyChangedCallback(OnDataSourceChanged)));

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the owning view is taken from o; an object of any other
            // type is ignored.
            var detailViewBACnetAccessDoor = o as DetailViewBACnetAccessDoor;
            if (detailViewBACnetAccessDoor != null)
            {
                detailViewBACnetAccessDoor.SetDataSource();
            }
        }

        public DetailViewControllerBACnetAccessDoor DataSource
        {
            get // get the value of this bindable object property. 
            {
                return (DetailViewControllerBACnetAccessDoor)DoGetValue(DataSourceProperty);
            }
            set // set the value of this bindable object property.
            {
                DoSetValue(DataSourceProperty, value);
            }
        }

        #endregion

        #region public functions

        // The DataSourceProperty will set the data context of the view
        internal void SetDataSource()
        {
            // Makes the controller the source for the view's bindings.
            DataContext = DataSource;
        }

        void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // The change is recorded before NotifyAll, so whatever the notification refreshes
            // already includes it.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        /// <summary>
        /// Sets the Priority
        /// </summary>
        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // SelectedItem is typed as object; only KeyValuePair<int, string> items are used,
                // and their Key is the priority, so an item (8, "8") passes 8. A null selection
                // does nothing.
                if (comboBox.SelectedItem != null && comboBox.SelectedItem is KeyValuePair<int, string>)
                {
                    DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)comboBox.SelectedItem).Key);
                }
            }
        }

        #endregion

    }
}
