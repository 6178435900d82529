/*
 * Code-behind for the event-log detail view. It binds a controller as data context and hands the
 * send button, refresh button and proprietary tab to DetailViewBase through overrides. It forwards
 * edited property values and the read-log-buffer request to the controller.
 */
#region Using Directives

using System.Windows;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Diagnostics.Contracts;

#endregion

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetEventLog.xaml
    /// </summary>
    /// 
    
    #region documentation
    /*
        This class is a WPF (XAML based) View class for the class described in the same namespace as 
        DetailViewControllerBACnetEventLog.

        It also inherits DetailViewBase whichs contains common code for all the derives DetailView.. classes.
    */
    #endregion
    public partial class DetailViewBACnetEventLog : DetailViewBase
    {
        #region constructor
        /// <summary>
        /// InitializeComponent must come before the named controls are touched, since it creates
        /// them. DataSource must be assigned before the event subscriptions, which dereference it.
        /// </summary>
        public DetailViewBACnetEventLog(DetailViewControllerBACnetEventLog vm)
        {
            Contract.Ensures(vm != null, "The parameter vm might not be null!");

            InitializeComponent();

            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331; /* width is bigger as in other controls because here might be an additional tabItem */

            autoRefresh.ReferenceController = vm;

            DataSource.PropertyChanged += OnDataSourcePropertyChanged;

            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;   
        }
        #endregion
    
        /// <summary>
        /// These overrides are how DetailViewBase reaches this view's own send and refresh buttons
        /// and proprietary tab.
        /// </summary>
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
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetEventLog), typeof(DetailViewBACnetEventLog),
            new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Keeps DataContext in step with DataSource whenever it is assigned, so the constructor's
        /// assignment already sets the binding context.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var uc = o as DetailViewBACnetEventLog;
            if (uc != null)
                uc.SetDataSource();
        }

        #endregion

        #region properties
        public DetailViewControllerBACnetEventLog DataSource
        {
            get
            {
                return (DetailViewControllerBACnetEventLog)DoGetValue(DataSourceProperty);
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
        /// The value is recorded before NotifyAll, so whatever the notification refreshes already
        /// sees it.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {            
            //enable the send button
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        /// <summary>
        /// Opens the event-log window through the controller; nothing is read here.
        /// </summary>
        private void OnReadLogBuffer(object sender, RoutedEventArgs e)
        {
            DataSource.ShowEventLogWnd();
        }
    }
}
