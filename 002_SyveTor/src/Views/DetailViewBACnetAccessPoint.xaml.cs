/*
 * Binds the BACnet access-point detail view to its controller. The constructor stores the
 * controller in the DataSource dependency property, whose change callback makes it the
 * DataContext. It then points the search box and auto-refresh control at the controller and
 * subscribes to its property-changed and changed-value added and removed events. The three
 * overrides give the base class the concrete send, refresh and proprietary-tab controls from the
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetAccessPoint.xaml
    /// </summary>
    public partial class DetailViewBACnetAccessPoint : DetailViewBase
    {
        #region Private Data

        /// <summary>
        /// The change callback runs on every assignment of a different value, including the
        /// constructor's, so the DataContext follows DataSource; per WPF rules, assigning the same
        /// instance again does not re-run it.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetAccessPoint), typeof(DetailViewBACnetAccessPoint), new PropertyMetadata(null, OnDataSourceChanged));

        #endregion

        #region Private Methods
        #endregion

        #region constructor

        public DetailViewBACnetAccessPoint(DetailViewControllerBACnetAccessPoint vm)
        {
            InitializeComponent();
            // This assignment must come first: it sets DataContext through the callback, and the
            // following lines read DataSource, so a null controller fails at the event
            // subscriptions.
            DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            DataSource.PropertyChanged += new PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            DataSource.ChangedValuePropertyObjectAdded += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            DataSource.ChangedValuePropertyObjectRemoved += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

        #endregion

        #region virtual properties from base
        protected override Button SendButton
        {
            get { return btnSend; }
        }

        protected override Button RefreshButton
        {
            get { return BtnRefresh; }
        }

        protected override TabItem TabItemProperietaryProperties
        {
            get { return tabProprietary; }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// The cast ignores any other dependency object, so only an instance of this view has its
        /// DataContext refreshed.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetAccessPoint view = o as DetailViewBACnetAccessPoint;
            if (view != null)
                view.SetDataSource();
        }

        public DetailViewControllerBACnetAccessPoint DataSource
        {
            get { return (DetailViewControllerBACnetAccessPoint)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        #endregion

        #region Public Methods

        #endregion

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #region Event Handler

        /// <summary>
        /// Stores the edited value against its property object in the controller's pending changes,
        /// then calls NotifyAll on the controller so the change is announced.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        #endregion
    }
}
