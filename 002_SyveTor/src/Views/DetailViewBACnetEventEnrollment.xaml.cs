/*
 * Displays a BACnet event enrollment object, using a DetailViewControllerBACnetEventEnrollment as
 * both its DataSource and its DataContext. Assigning DataSource goes through the dependency
 * property's change callback, which copies the controller into DataContext. The constructor then
 * connects the search box and auto-refresh control to the view and controller, and subscribes to
 * the controller's change events. ValueChanged sends user edits back into the controller.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
	/// <summary>
	/// Interaction logic for DetailViewBACnetEventEnrollment.xaml
	/// </summary>
	public partial class DetailViewBACnetEventEnrollment : DetailViewBase
	{
		#region Fields (1) 

	    /// <summary>
	    /// The change callback runs on every assignment to DataSource, including the one in the
	    /// constructor, and that is how DataContext stays equal to DataSource.
	    /// </summary>
	    public static readonly DependencyProperty DataSourceProperty =
	        DependencyProperty.Register("DataSource", typeof (DetailViewControllerBACnetEventEnrollment),
	            typeof (DetailViewBACnetEventEnrollment),
	            new PropertyMetadata(null, OnDataSourceChanged));

		#endregion Fields 

		#region Constructors (1) 

		public DetailViewBACnetEventEnrollment(DetailViewControllerBACnetEventEnrollment vm)
		{
            InitializeComponent ();
		    // Runs after InitializeComponent so that the named controls exist, and before the
		    // subscriptions below, which dereference DataSource.
		    DataSource = vm;
            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
		    DataSource.PropertyChanged += OnDataSourcePropertyChanged;
		    DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
		}

		#endregion Constructors 

		#region Properties (6) 

        protected override Button SendButton => btnSend;

        protected override Button RefreshButton => BtnRefresh;

        protected override TabItem TabItemProperietaryProperties => tabProprietary;

	    private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
	    {
	        // Instances of other types are ignored, so the callback only acts on this view.
	        DetailViewBACnetEventEnrollment view = o as DetailViewBACnetEventEnrollment;
	        if (view != null)
	        {
	            view.SetDataSource();
	        }
	    }
        
        // Using a DependencyProperty as the backing store for DataSource.  This enables animation, styling, binding, etc...
		public DetailViewControllerBACnetEventEnrollment DataSource
		{
            get { return (DetailViewControllerBACnetEventEnrollment)DoGetValue(DataSourceProperty); }
			set { DoSetValue(DataSourceProperty, value); }
		}

	    internal void SetDataSource()
	    {
	        DataContext = DataSource;
	    }

		#endregion Properties 

		#region Event-Handling (1) 
        /// <summary>
        /// Records the edited value for the property in the controller first, then calls NotifyAll,
        /// so the notification is raised after the new value has been stored.
        /// </summary>
        void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
		#endregion Event-Handling 
	}
}
