/*
 * Shows a BACnet averaging object through a DetailViewControllerBACnetAveraging. The controller
 * goes into the DataSource dependency property, and the property's change callback sets
 * DataContext so the XAML bindings resolve against it. Next, the search box is given this view and
 * the auto-refresh control is given the controller. The controller's property-changed and
 * changed-value added and removed events are then routed to DetailViewBase handlers. ValueChanged
 * passes each edited value to the controller and calls NotifyAll.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Controls;
using SyveTor.Model.BACnet;
using SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
	/// <summary>
	/// Interaction logic for DetailViewBACnetAveraging.xaml
	/// </summary>
	public partial class DetailViewBACnetAveraging : DetailViewBase
    {
        #region Data members

        /// <summary>
        /// The null default means the constructor's non-null assignment is a real change, so
        /// OnDataSourceChanged fires.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
                                                                                                   typeof(DetailViewControllerBACnetAveraging),
                                                                                                   typeof(
                                                                                                       DetailViewBACnetAveraging
                                                                                                       ),
                                                                                                   new PropertyMetadata(
                                                                                                       null,
                                                                                                       OnDataSourceChanged
                                                                                                       )
            );

        #endregion

        #region Constructors

        public DetailViewBACnetAveraging(DetailViewControllerBACnetAveraging vm)
        {
            // The named controls used in the lines below are created here, so nothing may touch
            // them before this call.
            this.InitializeComponent();
            // If vm is null, the property does not change and the later DataSource event
            // subscriptions throw.
            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            // The handlers belong to DetailViewBase, so the base class learns about added or
            // removed pending values without this view tracking them.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #endregion

        #region Base class override

        /// <summary>
        /// Returns the XAML button so DetailViewBase can work on it without knowing this view's
        /// layout.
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

        #region Event handler

        /// <summary>
        /// AddChangedValue runs before NotifyAll, so the notification goes out after the edit has
        /// been recorded.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        #endregion

        #region Dependency Properties' change handler invoker methods

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The static callback gets the view back from the sender; an object of any other type
            // passes through untouched.
            var dv = o as DetailViewBACnetAveraging;
            if (dv != null) dv.SetDataSource();
        }

        #endregion

        #region Properties

        public DetailViewControllerBACnetAveraging DataSource
        {
            get { return (DetailViewControllerBACnetAveraging)(DoGetValue(DataSourceProperty)); }
            set { DoSetValue(DataSourceProperty, value); }
        }
        #endregion

        #region Class methods

        /// <summary>
        /// Keeps DataContext and DataSource pointing at the same controller after each change of
        /// the dependency property.
        /// </summary>
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion
    }
}
