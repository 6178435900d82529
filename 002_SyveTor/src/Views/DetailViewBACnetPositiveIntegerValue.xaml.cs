#region Using Directives

using System.Windows;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Diagnostics.Contracts;

#endregion

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetPositiveIntegerValue.xaml
    /// </summary>
    /// 
    
    #region documentation
    /*
        This class is a WPF (XAML based) View class for the class described in the same namespace as 
        DetailViewcontrollerBACnetPositiveIntegerValue.

        It also inherits DetailViewBase whichs contains common code for all the derives DetailView.. classes.
    */
    #endregion
    public partial class DetailViewBACnetPositiveIntegerValue : DetailViewBase
    {
        #region constructor
        /// <summary>
        /// Builds the detail view around its controller; the controller is the data source, the
        /// auto refresh target and the source of change events for the send button handling in
        /// DetailViewBase.
        /// </summary>
        public DetailViewBACnetPositiveIntegerValue(DetailViewcontrollerBACnetPositiveIntegerValue vm)
        {
            // Contract.Ensures states a postcondition, not a precondition, so a null vm is not
            // rejected here and fails at the first member access below.
            Contract.Ensures(vm != null, "The parameter vm might not be null!");

            InitializeComponent();

            // Setting DataSource runs OnDataSourceChanged, which makes the controller the
            // DataContext, so bindings resolve before the handlers are attached.
            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331; /* width is bigger as in other controls because here might be an additional tabItem */

            autoRefresh.ReferenceController = vm;

            // These subscriptions are never removed in this class, so the controller keeps the
            // view reachable for as long as the controller lives.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;

            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;   
        }
        #endregion
    
        protected override System.Windows.Controls.Button SendButton
        {
            get { return btnSend; }
        }

        protected override System.Windows.Controls.Button RefreshButton
        {
            get { return BtnRefresh; }
        }
        protected override System.Windows.Controls.TabItem TabItemProperietaryProperties
        {
            get { return tabProprietary; }
        }

        #region dependencies properties
        /// <summary>
        /// Registered with this view as owner; the change callback is the only place DataContext
        /// follows DataSource.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewcontrollerBACnetPositiveIntegerValue), typeof(DetailViewBACnetPositiveIntegerValue),
            new PropertyMetadata(null, OnDataSourceChanged));

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var uc = o as DetailViewBACnetPositiveIntegerValue;
            if (uc != null)
                uc.SetDataSource();
        }

        #endregion

        #region properties
        public DetailViewcontrollerBACnetPositiveIntegerValue DataSource
        {
            get
            {
                return (DetailViewcontrollerBACnetPositiveIntegerValue)DoGetValue(DataSourceProperty);
            }
            set
            {
                DoSetValue(DataSourceProperty, value);
            }
        }

        #endregion


        #region additional methods 

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion



        /// <summary>
        /// Records the new value on the controller and raises notification for all properties, so
        /// bindings such as the send button state refresh.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {            
            //enable the send button
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        /// <summary>
        /// Only KeyValuePair&lt;int, string&gt; items carry a priority; a null selection or any
        /// other item type is ignored and no priority is set.
        /// </summary>
        private void PrioSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var combo = sender as System.Windows.Controls.ComboBox;  
            
            //with selectedItem.GetType() you can check which kind of item is 
            //actually selected, because there might be also other items selectable.
            //In normal BACnet Explorer the Dropdownlist should not be empty, but like here 
            //this push button is not disabled we have to check if SelectedItem is unequal null
            if (combo != null && combo.SelectedItem != null && combo.SelectedItem is System.Collections.Generic.KeyValuePair<int, string>)
            {
                // The Key is the priority number passed on; the string part is only the display
                // text.
                DataSource.CheckAndSetHigherPrio(((System.Collections.Generic.KeyValuePair<int, string>)combo.SelectedItem).Key);
            }            
        }
    }
}
