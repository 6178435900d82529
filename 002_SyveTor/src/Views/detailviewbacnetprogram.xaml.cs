using System.Windows;
using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Windows.Controls.Primitives;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for DetailViewBACnetProgram.xaml
    /// </summary>
    public partial class DetailViewBACnetProgram : DetailViewBase
    {
        #region Constructor

        public DetailViewBACnetProgram(DetailViewControllerBACnetProgram vm)
            : base()
        {
            InitializeComponent();

            // DataSource must be set before listening to events to avoid unneccessary updates of the entire screen.
            this.DataSource = vm;

            // The search box gets this view as its reference control, and the fixed width of 331
            // is passed to it before the view is shown.
            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
            // Auto-refresh is driven by the same view model that serves as DataSource.
            this.autoRefresh.ReferenceController = vm;

            // These handlers are attached only after DataSource is set above, so that first
            // assignment raises no view updates through them.
            this.DataSource.PropertyChanged += OnDataSourcePropertyChanged;
            this.DataSource.ChangedValuePropertyObjectAdded += OnDataSourceChangedValuePropertyObjectAdded;
            this.DataSource.ChangedValuePropertyObjectRemoved += OnDataSourceChangedValuePropertyObjectRemoved;
        }

        #endregion

        #region DataSource Protocol

        /// <summary>
        /// This dependency property object acts as data binding between the ViewModel of this view <see cref="SyveTor.Factory.Controller.BACnet.DetailViewControllerBACnetProgram"/> and the view.
        /// <note importance="high">Method <see cref="OnDataSourceChanged"/> is part of this implementation. OnDataSourceChanged()</note>
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetProgram), typeof(DetailViewBACnetProgram), new PropertyMetadata(null, OnDataSourceChanged));

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var view = o as DetailViewBACnetProgram;
            if (view != null)
            {
                // Called from the static property-changed callback, so DataContext follows every
                // assignment of DataSource, including the one in the constructor.
                view.SetDataSource();
            }
        }

        /// <summary>
        /// Gets or sets the ViewModel <see cref="SyveTor.Factory.Controller.BACnet.DetailViewControllerBACnetProgram"/> of this view.
        /// </summary>
        public DetailViewControllerBACnetProgram DataSource
        {
            get
            {
                return (DetailViewControllerBACnetProgram)this.DoGetValue(DataSourceProperty);
            }
            set
            {
                this.DoSetValue(DataSourceProperty, value);
            }
        }

        /// <summary>
        /// Sets the DataSource as DataContext of this view. Called whenever DataSource changes.
        /// </summary>
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion

        #region Event Methods
        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // The changed value is recorded against its property first, then NotifyAll is called
            // so the view reflects the new pending change.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }

        #endregion

        #region Overrided Properties

        /// <summary>
        /// The base class uses these overrides to reach the concrete buttons and the proprietary
        /// tab declared in the XAML.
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

        #endregion

        
    }
}
