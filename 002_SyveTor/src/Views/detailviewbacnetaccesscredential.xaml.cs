/*
 * Code-behind for a WPF detail view that edits an access-credential object through its controller.
 * The constructor builds the XAML tree and stores the controller in the DataSource dependency
 * property, whose registered callback makes it the DataContext. It then points the search box and
 * auto-refresh control at this view and controller, and subscribes to the controller's change
 * events. The overridden properties give the base view this view's own send button, refresh button
 * and proprietary tab.
 */
using System.Windows;
using System.Windows.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;

namespace SyveTor.Views
{
    public partial class DetailViewBACnetAccessCredential
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetAccessCredentials), typeof(DetailViewBACnetAccessCredential), new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetAccessCredential(DetailViewControllerBACnetAccessCredentials vm)
        {
            InitializeComponent();

            DataSource = vm;

            txtSearch.ReferenceControl = this;
            txtSearch.TextBoxWidth = 331;

            autoRefresh.ReferenceController = vm;

            // These subscriptions read the controller back through DataSource, so they must stay
            // after the assignment above.
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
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
        /// WPF calls this whenever DataSource changes. The cast skips any object that is not this
        /// view.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var detailView = o as DetailViewBACnetAccessCredential;
            if (detailView != null)
            {
                detailView.SetDataSource();
            }
        }

        public DetailViewControllerBACnetAccessCredentials DataSource
        {
            get { return (DetailViewControllerBACnetAccessCredentials)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }


        internal void SetDataSource()
        {
            DataContext = DataSource;
        }


        /// <summary>
        /// Records the edited value on the controller before NotifyAll, so listeners see the value
        /// already added.
        /// </summary>
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}
