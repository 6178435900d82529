/*
 * Shows the details of a BACnet group bound to a DetailViewControllerBACnetGroup. The constructor
 * stores the controller in the DataSource dependency property, whose change callback makes it the
 * DataContext. It then hands the controller to the search and auto-refresh controls and subscribes
 * to its events. The overrides give the base class this view's send and refresh buttons and
 * proprietary tab, and ValueChanged passes edits back to the controller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;

namespace SyveTor.Views
{
    public partial class DetailViewBACnetGroup : DetailViewBase
    {
        /// <summary>
        /// Every new value, including one set by binding, goes through OnDataSourceChanged, so
        /// DataContext follows DataSource.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetGroup), typeof(DetailViewBACnetGroup),
                    new PropertyMetadata(null, OnDataSourceChanged));

        public DetailViewBACnetGroup(DetailViewControllerBACnetGroup vm) : base()
        {
            InitializeComponent();

            // This must come before the subscriptions below, which read DataSource back and would
            // fail on null.
            this.DataSource = vm;
            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
            this.autoRefresh.ReferenceController = vm;
            this.DataSource.PropertyChanged += this.OnDataSourcePropertyChanged;
            this.DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            this.DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        protected override Button SendButton
        {
            get { return this.btnSend; }
        }

        protected override Button RefreshButton
        {
            get { return this.BtnRefresh; }
        }

        protected override TabItem TabItemProperietaryProperties
        {
            get { return this.tabProprietary; }
        }

        /// <summary>
        /// The change is stored on the controller before NotifyAll runs.
        /// </summary>
        void ValueChanged(object value, BACnetPropertyObject prop)
        {
            this.DataSource.AddChangedValue(prop, value);
            this.DataSource.NotifyAll();
        }
        
        #region Dependency properties

        private static void OnDataSourceChanged(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the owner is cast back to this view and ignored if it is
            // another type.
            var v = o as DetailViewBACnetGroup;
            if (v != null)
            {
                v.SetDataSource();
            }
        }

        public DetailViewControllerBACnetGroup DataSource
        {
            get { return (DetailViewControllerBACnetGroup)DoGetValue(DataSourceProperty); }
            set { DoSetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
                this.DataContext = DataSource;
        }
        #endregion
    }
}
