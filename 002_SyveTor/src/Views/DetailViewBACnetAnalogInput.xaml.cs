/*
 * Binds a WPF detail view to its analog input controller and passes user edits on to it. The
 * constructor builds the XAML controls and stores the controller in the DataSource dependency
 * property, whose change callback makes it the DataContext. It then links the search box and
 * auto-refresh control to this view and controller, and routes the controller's events to the
 * view's handlers. The three overridden properties give DetailViewBase this view's send button,
 * refresh button and proprietary tab.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using Controls = SyveTor.Controls;
using BACnetControllers = SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetAnalogInput.xaml
    /// </summary>
    public partial class DetailViewBACnetAnalogInput : DetailViewBase
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(BACnetControllers.DetailViewControllerBACnetAnalogInput), typeof(DetailViewBACnetAnalogInput), new PropertyMetadata(null, OnDataSourceChanged));
		
        public DetailViewBACnetAnalogInput(BACnetControllers.DetailViewControllerBACnetAnalogInput vm)
        {
            // Must run first, because it creates txtSearch, autoRefresh, notCl and the other named
            // controls used below.
            InitializeComponent();
            // Moving away from the null default fires OnDataSourceChanged, which sets DataContext.
            // vm must not be null, because the subscriptions below dereference DataSource.
            DataSource = vm;
            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            DataSource.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            notCl.PreviewTextInput += new System.Windows.Input.TextCompositionEventHandler(notCl_PreviewTextInput);
            DataSource.ChangedValuePropertyObjectAdded += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            DataSource.ChangedValuePropertyObjectRemoved +=new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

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

        /// <summary>
        /// Any text typed into notCl unchecks auto-refresh. The preview event runs before the text
        /// reaches notCl.
        /// </summary>
        void notCl_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            autoRefresh.chkAutoRefresh.IsChecked = false;
        }        

        /// <summary>
        /// Records value as a pending change for prop on the controller, then calls NotifyAll.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
				        
        /// <summary>
        /// WPF invokes this callback only when the stored value changes, so assigning the same
        /// controller again leaves DataContext untouched.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DetailViewBACnetAnalogInput view = o as DetailViewBACnetAnalogInput;
            if (view != null)
                view.SetDataSource();
        }

        public BACnetControllers.DetailViewControllerBACnetAnalogInput DataSource
        {
            get { return (BACnetControllers.DetailViewControllerBACnetAnalogInput)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;                       
        }
    }
}
