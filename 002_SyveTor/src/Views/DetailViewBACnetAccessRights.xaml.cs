/*
 * Shows a BACnet access-rights object by binding to a DetailViewControllerBACnetAccessRights and
 * passing user edits on to it. The constructor stores the controller in the DataSource dependency
 * property. That triggers OnDataSourceChanged, which makes the controller the DataContext. The
 * constructor then points the search box and auto-refresh control at this view and controller, and
 * hooks the base-class handlers to the controller's events. ValueChanged adds each edit to the
 * controller's pending changes and then calls NotifyAll. The overrides give DetailViewBase this
 * view's send button, refresh button and proprietary tab.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Controls;
using SyveTor.Model.BACnet;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
	/// <summary>
	/// Interaction logic for DetailViewBACnetAccessRights.xaml
	/// </summary>
	public partial class DetailViewBACnetAccessRights : DetailViewBase
    {
        #region Data members

        /// <summary>
        /// The default is null, so the first non-null controller assigned counts as a value change
        /// and runs OnDataSourceChanged.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
                                                                                                   typeof(DetailViewControllerBACnetAccessRights),
                                                                                                   typeof(
                                                                                                       DetailViewBACnetAccessRights
                                                                                                       ),
                                                                                                   new PropertyMetadata(
                                                                                                       null,
                                                                                                       OnDataSourceChanged
                                                                                                       )
            );

        #endregion

        #region Constructors

        public DetailViewBACnetAccessRights(DetailViewControllerBACnetAccessRights vm)
        {
            // This has to come first, because txtSearch, autoRefresh and the buttons only exist
            // once InitializeComponent has run.
            this.InitializeComponent();
            // A null vm leaves the property at its null default, so the subscriptions below would
            // throw a NullReferenceException.
            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            // These lines read DataSource back instead of using vm, so they rely on the assignment
            // above.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #endregion

        #region Base class override

        /// <summary>
        /// Gives DetailViewBase the button declared in this view's XAML, so the shared base logic
        /// can use it.
        /// </summary>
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

        #region Dependency Properties' change handler invoker methods

        /// <summary>
        /// WPF metadata callbacks are static, so the cast gets the instance back; any other kind of
        /// object is ignored.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetAccessRights dv = o as DetailViewBACnetAccessRights;
            if (dv != null) dv.SetDataSource();
        }

        #endregion

        #region Properties

        public DetailViewControllerBACnetAccessRights DataSource
        {
            get { return (DetailViewControllerBACnetAccessRights)(DoGetValue(DataSourceProperty)); }
            set { DoSetValue(DataSourceProperty, value); }
        }
        #endregion

        #region Class methods

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion

        #region Event handler

        /// <summary>
        /// The edit is queued before NotifyAll, so anything that reacts to the notification already
        /// sees the new pending value.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        #endregion
    }
}
