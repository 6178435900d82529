/*
 * Connects the load-control detail view to its DetailViewControllerBACnetLoadControl. The
 * controller lives in the DataSource dependency property, and the WPF change callback for it
 * copies the controller into DataContext, which the XAML bindings read. The constructor also hands
 * the controller to the auto-refresh control and subscribes inherited handlers to the controller's
 * change events. The overrides expose the send and refresh buttons and the proprietary tab to the
 * base class.
 */
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Windows;
using System.Windows.Controls;
namespace SyveTor.Views
{
  /// <summary>
  /// Interaktionslogik für DetailViewLoadControl.xaml
  /// </summary>
  public partial class DetailViewBACnetLoadControl
  {
    public static readonly DependencyProperty DataSourceProperty =
      DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetLoadControl), typeof(DetailViewBACnetLoadControl), new PropertyMetadata(null, OnDataSourceChanged));
    public DetailViewBACnetLoadControl(DetailViewControllerBACnetLoadControl vm)
    {
      // This must come first, because it creates txtSearch and autoRefresh before they are
      // configured.
      this.InitializeComponent();
      this.DataSource = vm;
      txtSearch.ReferenceControl = this;
      txtSearch.TextBoxWidth = 331;
      this.autoRefresh.ReferenceController = vm;

      // The subscriptions come after the assignment, so the handlers attach to the stored
      // controller, and a null vm would fail here.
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

    /// <summary>
    /// WPF calls this static callback for every instance, so o identifies which view changed.
    /// </summary>
    private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      DetailViewBACnetLoadControl view = o as DetailViewBACnetLoadControl;

      if (view != null)
      {
        view.SetDataSource();
      }
    }

    public DetailViewControllerBACnetLoadControl DataSource
    {
      get
      {
        return (DetailViewControllerBACnetLoadControl)DoGetValue(DataSourceProperty);
      }

      set
      {
        DoSetValue(DataSourceProperty, value);
      }
    }

    internal void SetDataSource()
    {
      // Replacing DataContext rebinds the XAML bindings that inherit it to the new controller.
      this.DataContext = DataSource;
    }

    private void ValueChanged(object value, BACnetPropertyObject prop)
    {
      // The value is recorded first, and NotifyAll then runs on the updated controller.
      DataSource.AddChangedValue(prop, value);
      DataSource.NotifyAll();
    }
  }
}
