/*
 * Binds a detail view to a DetailViewControllerBACnetFile. The constructor stores the controller
 * in the DataSource dependency property, whose change callback copies it into DataContext for the
 * XAML bindings, and then subscribes inherited handlers to the controller's property-change and
 * changed-value events. The overridden properties hand this view's send button, refresh button and
 * proprietary tab to the base class, and ValueChanged pushes an edited value back into the
 * controller.
 */
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Windows;
using System.Windows.Controls;
namespace SyveTor.Views
{
  /// <summary>
  /// Interaktionslogik für DetailViewBACnetFile.xaml
  /// </summary>
  public partial class DetailViewBACnetFile
  {
    /// <summary>
    /// The default is null, so the change callback first runs when a non-null controller is
    /// assigned.
    /// </summary>
    public static readonly DependencyProperty DataSourceProperty =
      DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetFile), typeof(DetailViewBACnetFile), new PropertyMetadata(null, OnDataSourceChanged));
    public DetailViewBACnetFile(DetailViewControllerBACnetFile vm)
    {
      // This must run first, because InitializeComponent creates txtSearch, autoRefresh and the
      // other named controls used below.
      this.InitializeComponent();
      this.DataSource = vm;
      txtSearch.ReferenceControl = this;
      txtSearch.TextBoxWidth = 331;
      this.autoRefresh.ReferenceController = vm;

      // vm must not be null, because these subscriptions dereference DataSource.
      this.DataSource.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourcePropertyChanged);
      this.DataSource.ChangedValuePropertyObjectAdded += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectAdded);
      this.DataSource.ChangedValuePropertyObjectRemoved += new System.ComponentModel.PropertyChangedEventHandler(OnDataSourceChangedValuePropertyObjectRemoved);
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

    private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      // The callback is static and shared by all instances, so the view is recovered from o, and
      // the type check skips any other object.
      DetailViewBACnetFile view = o as DetailViewBACnetFile;

      if (view != null)
      {
        view.SetDataSource();
      }
    }

    public DetailViewControllerBACnetFile DataSource
    {
      get
      {
        return (DetailViewControllerBACnetFile)DoGetValue(DataSourceProperty);
      }

      set
      {
        DoSetValue(DataSourceProperty, value);
      }
    }

    internal void SetDataSource()
    {
      this.DataContext = DataSource;
    }

    private void ValueChanged(object value, BACnetPropertyObject prop)
    {
      // The change is recorded before NotifyAll is called, so the notification follows the stored
      // value.
      DataSource.AddChangedValue(prop, value);
      DataSource.NotifyAll();
    }
  }
}
