/*
 * Drives the detail view for a DetailViewControllerBACnetLargeAnalogValue, keeping the controller
 * in the DataSource dependency property and mirroring it into DataContext through that property's
 * change callback. After setup, the view subscribes inherited handlers to the controller's
 * property-change and changed-value events, and its overrides expose the send button, refresh
 * button and proprietary tab to the base class. User input flows back to the controller: edited
 * values are recorded and then broadcast, the SetNull button calls SetPVNull, and a priority combo
 * box passes the numeric key of its selection on.
 */
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Views
{
  /// <summary>
  /// Interaktionslogik für DetailViewBACnetLargeAnalogValue.xaml
  /// </summary>
  public partial class DetailViewBACnetLargeAnalogValue
  {
    public static readonly DependencyProperty DataSourceProperty =
      DependencyProperty.Register("DataSource", typeof(DetailViewControllerBACnetLargeAnalogValue), typeof(DetailViewBACnetLargeAnalogValue), new PropertyMetadata(null, OnDataSourceChanged));
    public DetailViewBACnetLargeAnalogValue(DetailViewControllerBACnetLargeAnalogValue vm)
    {
      // This creates txtSearch, autoRefresh and the other named controls, so it precedes every
      // line that touches them.
      this.InitializeComponent();
      this.DataSource = vm;
      txtSearch.ReferenceControl = this;
      txtSearch.TextBoxWidth = 331;
      this.autoRefresh.ReferenceController = vm;

      // vm must not be null, because these subscriptions dereference the controller just stored in
      // DataSource.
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
      // The static callback serves all instances, so the view whose property changed is taken from
      // o.
      DetailViewBACnetLargeAnalogValue view = o as DetailViewBACnetLargeAnalogValue;

      if (view != null)
      {
        view.SetDataSource();
      }
    }

    public DetailViewControllerBACnetLargeAnalogValue DataSource
    {
      get
      {
        return (DetailViewControllerBACnetLargeAnalogValue)DoGetValue(DataSourceProperty);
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
      // The value is added before NotifyAll, so the notification follows the stored change.
      DataSource.AddChangedValue(prop, value);
      DataSource.NotifyAll();
    }

    private void SetNull_Click(object sender, RoutedEventArgs e)
    {
      DataSource.SetPVNull();
    }

    private void PrioSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      ComboBox combo = sender as ComboBox;
      if(combo != null)
      {
        if(combo.SelectedItem != null)
        {
          // Only KeyValuePair<int, string> items count: a selected pair {8, text} passes 8, while
          // a cleared selection, another item type or a non-ComboBox sender does nothing.
          if(combo.SelectedItem is KeyValuePair<int, string>)
          {
            DataSource.CheckAndSetHigherPrio(((KeyValuePair<int, string>)combo.SelectedItem).Key);

          }
        }
      }

    }
  }
}
