/*
 * Code-behind of a detail view over a DetailViewControllerBACnetAnalogOutput. The constructor
 * stores the controller as DataSource, whose change callback makes it the DataContext. It then
 * points the search box and the auto-refresh control at the controller and subscribes to its
 * change events. The button, combo box and value-edit handlers pass user actions straight to the
 * controller.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Model.BACnet;
using BACnetControllers = SyveTor.Factory.Controller.BACnet;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für DetailViewBACnetAnalogOutput.xaml
    /// </summary>
    public partial class DetailViewBACnetAnalogOutput : DetailViewBase
    {
        /// <summary>
        /// The change callback keeps DataContext in step with DataSource.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(BACnetControllers.DetailViewControllerBACnetAnalogOutput), typeof(DetailViewBACnetAnalogOutput), new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// vm must not be null. The subscriptions below read it back through DataSource. A null
        /// value would also leave DataContext unset, since setting the default null raises no
        /// change callback.
        /// </summary>
        public DetailViewBACnetAnalogOutput(BACnetControllers.DetailViewControllerBACnetAnalogOutput vm)
        {
            // This runs first: txtSearch, autoRefresh and the buttons are created by it and are
            // null before.
            InitializeComponent();
            DataSource = vm;
            this.txtSearch.ReferenceControl = this;
            this.txtSearch.TextBoxWidth = 331;
            autoRefresh.ReferenceController = vm;
            DataSource.PropertyChanged += new PropertyChangedEventHandler(OnDataSourcePropertyChanged);
            DataSource.ChangedValuePropertyObjectAdded += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
            DataSource.ChangedValuePropertyObjectRemoved += new PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
        }

        /// <summary>
        /// These overrides hand the XAML's send and refresh buttons and its proprietary tab to the
        /// base view.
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

        private void SetNull_Click(object sender, RoutedEventArgs e)
        {
            DataSource.SetPVNull();
        }

        /// <summary>
        /// Only a KeyValuePair&lt;int,string&gt; item is accepted; its key is the priority.
        /// </summary>
        private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox c = sender as ComboBox;
            if (c != null && c.SelectedItem != null && c.SelectedItem is KeyValuePair<int, string>)
            {
                // SelectedItem is typed object, so the pair is unboxed before its key goes to the
                // controller.
                DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)c.SelectedItem).Key);
            }
        }

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // WPF calls this shared static callback only when the stored value changes, so the
            // view is found through the sender.
            DetailViewBACnetAnalogOutput view = o as DetailViewBACnetAnalogOutput;
            if (view != null)
                view.SetDataSource();
        }

        public BACnetControllers.DetailViewControllerBACnetAnalogOutput DataSource
        {
            get { return (BACnetControllers.DetailViewControllerBACnetAnalogOutput)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        private void ValueChanged(object value, BACnetPropertyObject prop)
        {
            // The value is first recorded against its property, and only then does NotifyAll run.
            DataSource.AddChangedValue(prop, value);
            DataSource.NotifyAll();
        }
    }
}
