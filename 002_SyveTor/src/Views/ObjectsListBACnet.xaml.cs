/*
 * Shows BACnet objects from an ObjectListControllerBACnet, either in a full grid with a filter row
 * and search box or in a slimmer navigation grid. The constructor stores every possible column as
 * a named resource. InitGridView then adds the columns named in the controller's
 * ObjectGridColumnOrder, and InitFilterGridView builds a filter control for each FilterDict entry
 * at the matching column position. Every filter control reports to SwitchFilter, which replaces
 * the controller's FilterDict entry and asks it to refresh. Layout passes pin filter columns to
 * the grid's column widths and store those widths in the controller, and the controller vets
 * selection changes under its IsSelectedObjectChanging flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.StringTables;

using Brushes = System.Windows.Media.Brushes;
using DataGrid = System.Windows.Controls.DataGrid;
using MessageBox = System.Windows.MessageBox;
using ContextMenu = System.Windows.Controls.ContextMenu;

namespace SyveTor.Views
{
    public partial class ObjectsListBACnet
    {
        /// <summary>
        /// Changing DataSource, including the assignment in the constructor, runs
        /// OnDataSourceChanged, which makes the controller the DataContext so XAML bindings resolve
        /// against it.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", // name of the DependencyProperty
            typeof(ObjectListControllerBACnet), // type of the DependencyProperty
            typeof(ObjectsListBACnet), // type of the owner of the DependencyProperty
            new PropertyMetadata(null, OnDataSourceChanged)); // default value for the DependencyProperty

        /// <summary>
        /// Fixed at construction; when true, only DGObjectsNavigation gets columns and the filter
        /// and search UI stay hidden.
        /// </summary>
        private readonly bool viewNavigationMode;
        /// <summary>
        /// Copy of the controller's FilterDict, taken at the start of each InitFilterGridView run;
        /// the filter row is built from this copy, while filter edits go to the controller's own
        /// dictionary.
        /// </summary>
        private Dictionary<string, GridFilter> gridFilterDict;

        public ObjectsListBACnet(ObjectListControllerBACnet vm, bool viewNavigationMode)
        {
            // Must run first: the column templates fetched from Resources below come from the
            // XAML, and the named elements used later exist only after it.
            this.InitializeComponent();
            this.DataSource = vm;
            // Set here, before InitGridView, which reads it to choose the grid that receives the
            // columns.
            this.viewNavigationMode = viewNavigationMode;

            // Each column is stored as a resource under the same key used in ObjectGridColumnOrder
            // and FilterDict, so InitGridView can find it by name; template columns set
            // SortMemberPath to that key, which later width and navigation checks compare against.
            DataGridTemplateColumn typeNameColumn = new DataGridTemplateColumn
                                                    {
                                                        CellTemplate =
                                                            this.Resources["tmplObjectId"]
                                                            as DataTemplate,
                                                        Header = vm.HeaderObjectId,
                                                        SortMemberPath = "ObjectId"
                                                    };
            this.Resources.Add("ObjectId", typeNameColumn);

            Binding nameBinding = new Binding("ObjectName");

            // Header texts come from the controller; the widths given here are starting values
            // that stored widths in ObjectGridColumnWidth override in InitGridView.
            DataGridTextColumn nameColumn = new DataGridTextColumn
                                            {
                                                Header = vm.HeaderObjectName,
                                                Binding = nameBinding,
                                                Width = 350
                                            };
            this.Resources.Add("ObjectName", nameColumn);

            nameBinding = new Binding("ObjectTypeName");

            nameColumn = new DataGridTextColumn
                         {
                             Header = vm.HeaderObjectType,
                             Binding = nameBinding,
                             Width = 180
                         };
            this.Resources.Add("ObjectTypeName", nameColumn);

            typeNameColumn = new DataGridTemplateColumn
                             {
                                 CellTemplate =
                                     this.Resources["tmplObjectTypeNameShort"] as DataTemplate,
                                 Header = vm.HeaderObjectTypeShort,
                                 SortMemberPath = "ObjectTypeNameShort"
                             };
            this.Resources.Add("ObjectTypeNameShort", typeNameColumn);

            nameBinding = new Binding("Description");

            nameColumn = new DataGridTextColumn
                         {
                             Header = vm.HeaderDescription,
                             Binding = nameBinding,
                             Width = 350
                         };
            this.Resources.Add("Description", nameColumn);

            // Show present value bold, italic and orange while a COV subscription is active
            DataTrigger t = CreateDataTriggerForPresentValueColumn();

            // ElementStyle styles the text a cell shows when it is not being edited, so the
            // trigger affects only the displayed present value.
            Style elementStyle = new Style();
            elementStyle.Triggers.Add(t);

            nameBinding = new Binding("PresentValue");

            nameColumn = new DataGridTextColumn
                         {
                             Header = vm.HeaderPresentValue,
                             Binding = nameBinding,
                             Width = 150,
                             ElementStyle = elementStyle
                         };
            this.Resources.Add("PresentValue", nameColumn);

            // This column and the ones below pin MinWidth, Width and MaxWidth to one value and
            // disable resizing, giving fixed icon cells of 14 pixels, or 20 for the COV column.
            typeNameColumn = new DataGridTemplateColumn
                             {
                                 CellTemplate =
                                     this.Resources["tmplStatusInAlarm"] as DataTemplate,
                                 MinWidth = 14,
                                 Width = 14,
                                 MaxWidth = 14,
                                 HeaderTemplate =
                                     this.Resources["tmplStatusInAlarmHeader"] as DataTemplate,
                                 CanUserResize = false,
                                 SortMemberPath = "StatusInAlarm"
                             };
            this.Resources.Add("StatusInAlarm", typeNameColumn);

            typeNameColumn = new DataGridTemplateColumn
                             {
                                 CellTemplate =
                                     this.Resources["tmplStatusFault"] as DataTemplate,
                                 MinWidth = 14,
                                 Width = 14,
                                 MaxWidth = 14,
                                 HeaderTemplate =
                                     this.Resources["tmplStatusFaultHeader"] as DataTemplate,
                                 CanUserResize = false,
                                 SortMemberPath = "StatusFault"
                             };
            this.Resources.Add("StatusFault", typeNameColumn);

            typeNameColumn = new DataGridTemplateColumn
                             {
                                 CellTemplate =
                                     this.Resources["tmplIsOutOfService"] as DataTemplate,
                                 MinWidth = 14,
                                 Width = 14,
                                 MaxWidth = 14,
                                 HeaderTemplate =
                                     this.Resources["tmplIsOutOfServiceHeader"] as DataTemplate,
                                 CanUserResize = false,
                                 SortMemberPath = "IsOutOfService"
                             };
            this.Resources.Add("IsOutOfService", typeNameColumn);

            typeNameColumn = new DataGridTemplateColumn
                             {
                                 CellTemplate = this.Resources["tmplIsOverridden"] as DataTemplate,
                                 MinWidth = 14,
                                 Width = 14,
                                 MaxWidth = 14,
                                 HeaderTemplate =
                                     this.Resources["tmplIsOverriddenHeader"] as DataTemplate,
                                 CanUserResize = false,
                                 SortMemberPath = "IsOverridden"
                             };
            this.Resources.Add("IsOverridden", typeNameColumn);

            var covSubscriptionColumn = new DataGridTemplateColumn
                                        {
                                            CellTemplate =
                                                this.Resources["templateCOVSubscription"] as DataTemplate,
                                            MinWidth = 20,
                                            Width = 20,
                                            MaxWidth = 20,
                                            HeaderTemplate =
                                                this.Resources["templateCOVSubscriptionHeader"] as DataTemplate,
                                            CanUserResize = false,
                                            SortMemberPath = "COVSubscription"
                                        };
            this.Resources.Add("COVSubscription", covSubscriptionColumn);

            // All columns must be in Resources before InitGridView looks them up; the filter row
            // is then built from FilterDict, independently of the grid columns.
            this.InitGridView();
            this.InitFilterGridView();

            // If any stored filter is active, the view reopens with the filter row expanded and
            // filtering on; otherwise the row starts collapsed with UseFilter off, and the two
            // toggle buttons show whichever state applies.
            if (this.DataSource.FilterDict.Values.Any(p => p.IsActive))
            {
                this.FilterGrid.Visibility = Visibility.Visible;
                this.DataSource.UseFilter = true;
                this.switchFilterButtonOff.Visibility = Visibility.Collapsed;
                this.switchFilterButtonOn.Visibility = Visibility.Visible;
            }
            else
            {
                this.FilterGrid.Visibility = Visibility.Collapsed;
                this.DataSource.UseFilter = false;
                this.switchFilterButtonOff.Visibility = Visibility.Visible;
                this.switchFilterButtonOn.Visibility = Visibility.Collapsed;
            }

            // Sizes the filter columns and the search box from the current grid column widths; it
            // runs again on every DgObjectsLayoutUpdated.
            this.UpdateFilterGridLayOut();

            // Navigation mode strips the border, headline, filter row and search area and shows
            // only DGObjectsNavigation; the early return leaves DGObjects collapsed.
            if (this.viewNavigationMode)
            {
                this.gridContainerBorder.Background = new SolidColorBrush(Colors.Transparent);
                this.gridContainerBorder.BorderThickness = new Thickness(0);
                this.gridContainerBorder.CornerRadius = new CornerRadius(0);
                this.Headline.Visibility = Visibility.Collapsed;
                this.FilterGrid.Visibility = Visibility.Collapsed;
                this.searchAndFilterGrid.Visibility = Visibility.Collapsed;
                this.DGObjectsNavigation.Visibility = Visibility.Visible;
                this.DGObjects.Visibility = Visibility.Collapsed;
                return;
            }

            // Full view: DGObjects shows the columns added in InitGridView and the navigation grid
            // stays hidden.
            this.DGObjectsNavigation.Visibility = Visibility.Collapsed;
            this.DGObjects.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Builds the trigger for the present value column: while a row's CovSubscriptionActive is
        /// true its text turns bold, italic and dark orange; when it turns false the setters stop
        /// applying and the default look returns.
        /// </summary>
        private static DataTrigger CreateDataTriggerForPresentValueColumn()
        {
            DataTrigger t = new DataTrigger
                            {
                                Binding = new Binding { Path = new PropertyPath("CovSubscriptionActive") },
                                Value = true
                            };
            t.Setters.Add(
                new Setter(
                    FontWeightProperty,
                    FontWeights.Bold));
            t.Setters.Add(
                new Setter(
                    FontStyleProperty,
                    FontStyles.Italic));
            t.Setters.Add(
                new Setter(
                    ForegroundProperty,
                    Brushes.DarkOrange));

            return t;
        }

        // Identify DataSource update value
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // Convert the inbound DependencyObject to your Control.
            var myUserControl = o as ObjectsListBACnet;
            // Only instances of this control are handled; any other owner is ignored.
            if (myUserControl != null)
            {
                // re-bind all assigned member properties.
                myUserControl.SetDataSource();
            }
        }

        // Content property to hand over a ProjectView to the Control by e.g. XMLAML view
        public ObjectListControllerBACnet DataSource
        {
            get { return (ObjectListControllerBACnet)this.GetValue(DataSourceProperty); }
            set { this.SetValue(DataSourceProperty, value); }
        }

        /// <summary>
        /// Called from the DataSource change callback; replacing DataContext rebinds every XAML
        /// binding to the new controller.
        /// </summary>
        internal void SetDataSource()
        {
            this.DataContext = this.DataSource;
        }

        private void InitGridView()
        {
            // Positions are read from 0 to Count-1, so a missing position is skipped and any key
            // at or above Count is never read. Example: the order {0:"ObjectId", 1:"ObjectName",
            // 3:"PresentValue"} has Count 3, so i runs from 0 to 2, position 2 finds nothing, and
            // PresentValue is not shown.
            for (var i = 0; i < this.DataSource.ObjectGridColumnOrder.Count; i++)
            {
                this.DataSource.ObjectGridColumnOrder.TryGetValue(i, out var c);
                if (!string.IsNullOrEmpty(c))
                {
                    // TryFindResource returns null for unknown names and the type check skips
                    // resources that are not columns, so a stale name in the order simply shows no
                    // column.
                    object r = this.TryFindResource(c);
                    if (r != null && r is DataGridColumn)
                    {
                        // Init the grid column with the correct widths from the ObjectGridColumnWidth-Dictionary
                        DataGridColumn gridColumn = (DataGridColumn)r;

                        if (this.viewNavigationMode)
                        {
                            // The navigation grid takes only these eight columns: the status
                            // icons, COV, id, name and short type. Any other column in the order
                            // is left out of both grids.
                            if (gridColumn.SortMemberPath == "StatusInAlarm" ||
                                gridColumn.SortMemberPath == "StatusFault" ||
                                gridColumn.SortMemberPath == "IsOutOfService" ||
                                gridColumn.SortMemberPath == "IsOverridden" ||
                                gridColumn.SortMemberPath == "COVSubscription" ||
                                gridColumn.SortMemberPath == "ObjectId" ||
                                gridColumn.SortMemberPath == "ObjectName" ||
                                gridColumn.SortMemberPath == "ObjectTypeNameShort")
                            {
                                this.DGObjectsNavigation.Columns.Add(
                                    gridColumn);
                            }
                        }
                        else
                        {
                            // In the full view every column named in the order is added in
                            // position order, so each column's index follows its stored position.
                            this.DGObjects.Columns.Add(gridColumn);
                        }
                    }
                }
            }

            // Stored widths are applied only to DGObjects, so they have no effect in navigation
            // mode. Each key sets the first column whose SortMemberPath matches, and keys with no
            // match are ignored.
            foreach (var kvp in this.DataSource.ObjectGridColumnWidth)
            {
                foreach (DataGridColumn c in this.DGObjects.Columns)
                {
                    if (kvp.Key == c.SortMemberPath)
                    {
                        // The stored pixel value is converted to a DataGridLength; these values
                        // come from the ActualWidth that UpdateFilterGridLayOut writes back.
                        c.Width = kvp.Value;
                        break;
                    }
                }
            }
        }

        private void InitFilterGridView()
        {
            // Rebuilt on every call, so calls after a reorder or reset start from the controller's
            // current FilterDict.
            this.gridFilterDict = new Dictionary<string, GridFilter>();
            foreach (var kvp in this.DataSource.FilterDict)
            {
                this.gridFilterDict.Add(kvp.Key, kvp.Value);
            }

            // Clear grid before re-use if not empty
            this.FilterGrid.Children.Clear();
            // Both children and column definitions are cleared because this method runs again
            // after column reordering and filter resets.
            this.FilterGrid.ColumnDefinitions.Clear();
            int columnIndex;

            // Create Filter View Header Controls for not "Hidden" Columns List
            var colDefs = new ColumnDefinition[this.gridFilterDict.Count];
            // Each entry yields a caption TextBlock and a value control; only entries whose column
            // appears in ObjectGridColumnOrder are placed, at that column's position.
            foreach (KeyValuePair<string, GridFilter> kvp in this.gridFilterDict)
            {
                var t = new TextBlock { FontSize = 10 };
                // The control's Name is the filter key; that name ties it to the grid column order
                // here and later to the FilterDict entry it edits.
                Control valueControl = this.CreateFilterControls(kvp, t);

                // If the column is hidden in the object grid view, do not show it
                if (!this.DataSource.ObjectGridColumnOrder.ContainsValue(valueControl.Name))
                {
                    continue;
                }

                // The key of the first order entry holding this name is the column's display
                // position, and colDefs is indexed by it, so each position must be below the
                // number of filter entries. Example: "PresentValue" at position 4 with 11 filters
                // goes into colDefs[4].
                columnIndex =
                    this.DataSource.ObjectGridColumnOrder.FirstOrDefault(
                            p => p.Value == valueControl.Name)
                        .Key;
                // Named "cd" plus the filter key, e.g. "cdPresentValue"; UpdateFilterGridLayOut
                // finds the definition by "cd" plus the grid column's SortMemberPath and copies
                // that column's width into it.
                var nameColumn = new ColumnDefinition { Name = "cd" + kvp.Key };
                colDefs[columnIndex] = nameColumn;

                // Row 1 holds the caption and row 2 the input, both in the same column as the
                // matching grid column.
                Grid.SetColumn(t, columnIndex);
                Grid.SetRow(t, 1);
                this.FilterGrid.Children.Add(t);

                Grid.SetColumn(valueControl, columnIndex);
                Grid.SetRow(valueControl, 2);
                this.FilterGrid.Children.Add(valueControl);

                var filter = new TextBlock
                             {
                                 FontSize = 10,
                                 FontWeight = FontWeights.Bold,
                                 Margin = new Thickness(0, 4, 0, 0),
                                 VerticalAlignment = VerticalAlignment.Center,
                                 Text = StringTables.Resources.ObjectsListBACnet__Filter_
                             };
                // The bold filter label sits in row 0, starting at the first column and spanning
                // five columns.
                Grid.SetColumn(filter, 0);
                Grid.SetRow(filter, 0);
                Grid.SetColumnSpan(filter, 5);
                this.FilterGrid.Children.Add(filter);
            }

            // Definitions are added in position order; a position without a placed filter
            // contributes none.
            for (columnIndex = 0; columnIndex < this.gridFilterDict.Count; columnIndex++)
            {
                if (colDefs[columnIndex] != null)
                {
                    this.FilterGrid.ColumnDefinitions.Add(colDefs[columnIndex]);
                }
            }

            // Needful to assign free space for filterGrid alignment
            var blender = new ColumnDefinition { Name = "blender", Width = GridLength.Auto };
            this.FilterGrid.ColumnDefinitions.Add(blender);
        }

        /// <summary>
        /// Maps a filter key to its input control and sets the caption in tb. Text keys get a
        /// TextBox, the two type keys a ComboBox, and status keys a three-state CheckBox whose
        /// header text becomes a tooltip while the caption stays empty. An unmatched key returns a
        /// bare Control without a Name.
        /// </summary>
        private Control CreateFilterControls(KeyValuePair<string, GridFilter> kvp, TextBlock tb)
        {
            Control valueControl = new Control();
            switch (kvp.Key)
            {
                case "ObjectId":
                    tb.Text = this.DataSource.HeaderObjectId;
                    var valueControlTb = this.CreateTextBoxForFilterView(kvp);
                    valueControl = valueControlTb;
                    break;

                case "ObjectName":
                    tb.Text = this.DataSource.HeaderObjectName;
                    var valueControlName = this.CreateTextBoxForFilterView(kvp);
                    valueControl = valueControlName;
                    break;

                // The long type list binds to TypeList; FilterForComboBox stores the selected
                // item's string form as the filter value.
                case "ObjectTypeName":
                    tb.Text = this.DataSource.HeaderObjectType;
                    ComboBox typeList = new ComboBox
                                        {
                                            ItemsSource = this.DataSource.TypeList,
                                            Name = kvp.Key,
                                            HorizontalAlignment = HorizontalAlignment.Stretch
                                        };
                    typeList.SelectionChanged += this.SwitchFilter;
                    valueControl = typeList;
                    break;

                case "Description":
                    tb.Text = this.DataSource.HeaderDescription;
                    var valueControlDescription = this.CreateTextBoxForFilterView(kvp);
                    valueControl = valueControlDescription;
                    break;

                case "PresentValue":
                    tb.Text = this.DataSource.HeaderPresentValue;
                    var valueControlPV = this.CreateTextBoxForFilterView(kvp);
                    valueControl = valueControlPV;
                    break;

                case "StatusInAlarm":
                    var checkSia = this.CreateCheckBoxForFilterView(kvp, this.DataSource.HeaderAlarm);
                    valueControl = checkSia;
                    break;

                case "StatusFault":
                    var checkSfa = this.CreateCheckBoxForFilterView(kvp, this.DataSource.HeaderFault);
                    valueControl = checkSfa;
                    break;

                case "IsOutOfService":
                    var checkOos = this.CreateCheckBoxForFilterView(kvp, this.DataSource.HeaderOutOfService);
                    valueControl = checkOos;
                    break;

                case "IsOverridden":
                    var checkOvr = this.CreateCheckBoxForFilterView(kvp, this.DataSource.HeaderOverridden);
                    valueControl = checkOvr;
                    break;

                case "COVSubscription":
                    tb.Text = this.DataSource.HeaderCovSubscription;
                    var checkCov = this.CreateCheckBoxForFilterView(kvp);
                    valueControl = checkCov;
                    break;

                // TypeShortList items are shown by Item2, while FilterForComboBox filters by the
                // tuple's Item1.
                case "ObjectTypeNameShort":
                    tb.Text = this.DataSource.HeaderObjectTypeShort;
                    ComboBox typeShortList = new ComboBox
                                             {
                                                 ItemsSource = this.DataSource.TypeShortList,
                                                 Name = kvp.Key,
                                                 HorizontalAlignment = HorizontalAlignment.Stretch,
                                                 DisplayMemberPath = "Item2"
                                             };
                    typeShortList.SelectionChanged += this.SwitchFilter;
                    valueControl = typeShortList;
                    break;
            }

            return valueControl;
        }

        /// <summary>
        /// The initial state comes from the stored value's string form, compared in lower case: a
        /// boxed bool true prints "True" and becomes checked, and "False" becomes unchecked.
        /// COVSubscription passes no tooltip and uses the caption instead.
        /// </summary>
        private CheckBox CreateCheckBoxForFilterView(
            KeyValuePair<string, GridFilter> kvp,
            string toolTip = null)
        {
            // A three-state box shows an active stored filter, else starts indeterminate, which
            // FilterForCheckbox treats as no filter.
            // The checked and unchecked states filter for true and false.
            CheckBox cb = new CheckBox
                          {
                              Name = kvp.Key,
                              Template = TryFindResource("templateBigCheck") as ControlTemplate,
                              IsThreeState = true,
                              HorizontalAlignment = HorizontalAlignment.Stretch,
                              IsChecked = kvp.Value.IsActive && kvp.Value.FilterValue != null ? (bool?)(kvp.Value.FilterValue.ToString().ToLowerInvariant() == "true") : null // null equals INDETERMINATE state during IsThreeState use
                          };

            // Only the status boxes receive a tooltip.
            if (toolTip != null)
            {
                cb.ToolTip = toolTip;
            }

            // All three state changes feed SwitchFilter, so every move between checked, unchecked
            // and indeterminate rewrites the filter entry. The handlers are attached after
            // IsChecked is set, so building the box fires none of them.
            cb.Checked += this.SwitchFilter;
            cb.Unchecked += this.SwitchFilter;
            cb.Indeterminate += this.SwitchFilter;

            return cb;
        }

        /// <summary>
        /// The stored FilterValue must not be null here, since its string form becomes the initial
        /// text; the empty string stored by ResetFilters gives an empty box.
        /// </summary>
        private TextBox CreateTextBoxForFilterView(KeyValuePair<string, GridFilter> kvp)
        {
            TextBox tb = new TextBox
                         {
                             Text = kvp.Value.FilterValue.ToString(),
                             Name = kvp.Key,
                             HorizontalAlignment = HorizontalAlignment.Stretch
                         };
            // Attached after the initial Text is set, so each later edit replaces the filter entry
            // through SwitchFilter.
            tb.TextChanged += this.SwitchFilter;

            return tb;
        }

        /// <summary>
        /// Builds a true/false combo whose indexes 0, 1 and 2 mean no filter, false and true,
        /// matching how FilterForComboBox reads them back.
        /// </summary>
        private ComboBox CreateComboBoxForFilterView(KeyValuePair<string, GridFilter> kvp)
        {
            ComboBox cb = new ComboBox
                          {
                              ItemsSource = this.DataSource.TrueFalseComboItems,
                              HorizontalAlignment = HorizontalAlignment.Stretch,
                              Name = kvp.Key
                          };

            GridFilter gf = kvp.Value;
            // The stored value's lower-case string picks the index: a bool false ("False") selects
            // 1, true selects 2, and anything else, including an empty string, selects 0.
            switch (gf.FilterValue.ToString().ToLowerInvariant())
            {
                case "false":
                    cb.SelectedIndex = 1;
                    break;

                case "true":
                    cb.SelectedIndex = 2;
                    break;

                default:
                    cb.SelectedIndex = 0;
                    break;
            }

            cb.SelectionChanged += this.SwitchFilter;
            return cb;
        }

        // Event when Objects Datagrids columns were changed in width or order position
        // handle ObjectGridColumnOrder-Dictionary (from "SettingsBACnet") when all column positions are changed at once.
        // Restore and initialize the FilterGrid with the related FilterBy TextBox control in the right desired order
        private void DgObjectsColumnReordered(object sender, DataGridColumnEventArgs e)
        {
            // The grid's DisplayIndex values are distinct, so each column becomes one key; for
            // example, dragging PresentValue to the front gives {0:"PresentValue", 1:"ObjectId",
            // ...}.
            Dictionary<int, string> plannedObjectGridViewOrder =
                this.DGObjects.Columns.ToDictionary(col => col.DisplayIndex, col => col.SortMemberPath);

            // Replacing the order and rebuilding the filter row moves each filter control under
            // its column's new position.
            this.DataSource.ObjectGridColumnOrder = plannedObjectGridViewOrder;
            this.InitFilterGridView();
        }

        // Public Interface to filter objectnumber from extern (Tabbed Value), without using SerachAndFilter-UI
        public void ChangeSearchText(string searchText)
        {
            // Uses the controller's navigation-view search, which is separate from the txtSearch
            // box handled by TxtSearchTextChanged.
            this.DataSource.SetSearchStringNavigationView(searchText);
        }

        /// <summary>
        /// Shared handler for every filter control and the filter toggle: it dispatches on the
        /// sender's type, updates the controller's FilterDict and then refreshes.
        /// </summary>
        private void SwitchFilter(object sender, RoutedEventArgs e)
        {
            // 1 - handle TextBoxes
            if (sender as TextBox != null)
            {
                this.FilterForTextBox((TextBox)sender);
            }

            // Only the button named switchFilterButtonOn clears the filters; it reaches this
            // handler through SwitchFilterButtonMouseLeftButtonUp, which passes its own sender.
            if (sender as Button != null && ((Button)sender).Name == "switchFilterButtonOn")
            {
                this.ResetFilters();
            }

            // 2 - handle ComboBoxes, one for every position 
            if (sender as ComboBox != null)
            {
                ComboBox cbo = (ComboBox)sender;
                this.FilterForComboBox(cbo);
            }

            // 3 - handle checkboxes, one for every position 
            if (sender as CheckBox != null)
            {
                CheckBox cb = (CheckBox)sender;
                this.FilterForCheckbox(cb);
            }

            // Refresh the filtered view
            if (this.DGObjects != null && this.DGObjects.ItemsSource != null)
            {
                // Skipped while DGObjects has no items source, so changes made before the grid is
                // bound only update FilterDict.
                this.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Whitespace is trimmed before both the active test and the stored value, so a box holding
        /// only spaces yields an inactive empty filter.
        /// </summary>
        private void FilterForTextBox(TextBox tb)
        {
            // Entries are replaced, not edited: the old one is removed and a fresh GridFilter is
            // added under the control's Name, which is the filter key.
            this.DataSource.FilterDict.Remove(tb.Name);
            GridFilter gf = new GridFilter
                            {
                                IsActive = !string.IsNullOrEmpty(tb.Text.Trim()),
                                FilterValue = tb.Text.Trim()
                            };
            this.DataSource.FilterDict.Add(tb.Name, gf);
        }

        private void FilterForComboBox(ComboBox cbo)
        {
            // Three kinds of combo are told apart by Name: the long type list, the short type list
            // of tuples, and any other combo, which is read by index as a choice of none, false or
            // true.
            if (cbo.Name == "ObjectTypeName")
            {
                this.DataSource.FilterDict.Remove(cbo.Name);
                // The selected item's string form is the filter value; an empty string leaves the
                // filter inactive.
                string filterValue = cbo.SelectedItem.ToString();

                GridFilter gf = new GridFilter
                                {
                                    IsActive = !string.IsNullOrEmpty(filterValue),
                                    FilterValue = filterValue
                                };
                this.DataSource.FilterDict.Add(cbo.Name, gf);
            }
            else if (cbo.Name == "ObjectTypeNameShort")
            {
                // If the selection is not a tuple, for example when nothing is selected, the
                // previous filter entry is kept.
                if (cbo.SelectedItem is Tuple<string, string> item)
                {
                    this.DataSource.FilterDict.Remove(cbo.Name);

                    // A Tuple's string form is "(Item1, Item2)" and is never empty, so a selected
                    // tuple always makes the filter active, filtering on Item1.
                    GridFilter gf = new GridFilter
                                    {
                                        IsActive = !string.IsNullOrEmpty(cbo.SelectedItem.ToString()),
                                        FilterValue = item.Item1
                                    };
                    this.DataSource.FilterDict.Add(cbo.Name, gf);
                }
            }
            else
            {
                // Index 0 clears the filter and index 2 filters for true; any other index,
                // including 1 and -1 when nothing is selected, filters for false.
                this.DataSource.FilterDict.Remove(cbo.Name);
                GridFilter gf = new GridFilter();

                // 0
                if (cbo.SelectedIndex == 0)
                {
                    gf.FilterValue = string.Empty;
                    gf.IsActive = false;
                }

                // 1
                else
                {
                    gf.FilterValue = cbo.SelectedIndex == 2;
                    gf.IsActive = true;
                }

                this.DataSource.FilterDict.Add(cbo.Name, gf);
            }
        }

        /// <summary>
        /// Indeterminate stores an inactive empty filter; checked and unchecked store the bool and
        /// activate it, and CreateCheckBoxForFilterView reads it back through its "true" or "false"
        /// string form.
        /// </summary>
        private void FilterForCheckbox(CheckBox checkBox)
        {
            this.DataSource.FilterDict.Remove(checkBox.Name);
            GridFilter gf = new GridFilter();

            // Default(NULL)
            if (!checkBox.IsChecked.HasValue)
            {
                gf.FilterValue = string.Empty;
                gf.IsActive = false;
            }

            // true/false
            else
            {
                // IsChecked has a value in this branch, so the stored object is a boxed true or
                // false.
                gf.FilterValue = checkBox.IsChecked;
                gf.IsActive = true;
            }

            this.DataSource.FilterDict.Add(checkBox.Name, gf);
        }

        /// <summary>
        /// Every existing key is kept but set to an inactive filter with an empty value; the keys
        /// are copied to a list first because the loop removes and re-adds entries as it goes.
        /// </summary>
        private void ResetFilters()
        {
            List<string> keys = this.DataSource.FilterDict.Keys.ToList();
            foreach (string s in keys)
            {
                this.DataSource.FilterDict.Remove(s);

                GridFilter defaultGf = new GridFilter
                                       {
                                           IsActive = false,
                                           FilterValue = string.Empty,
                                       };
                this.DataSource.FilterDict.Add(s, defaultGf);
            }

            // Rebuilding the filter row makes the text boxes show empty text and the check boxes
            // show indeterminate.
            this.InitFilterGridView();
        }

        // Search a specific text-value within the object-grid-content
        private void TxtSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            // Passes the full text of the search box to the controller on every change; this
            // search is separate from FilterDict.
            this.DataSource.SetSearchString(this.txtSearch.Text);
        }

        /// <summary>
        /// Pins each filter column to the width of the grid column with the same key so the filters
        /// stay under their columns, sizes the search box to the total, and stores the widths in
        /// the controller.
        /// </summary>
        private void UpdateFilterGridLayOut()
        {
            var filterGridWidht = 0.0;

            // Set Filtergrid and Searchfield positon and width
            foreach (DataGridColumn c in this.DGObjects.Columns)
            {
                foreach (ColumnDefinition cd in this.FilterGrid.ColumnDefinitions)
                {
                    if (cd.Name == "cd" + c.SortMemberPath)
                    {
                        // Setting MinWidth and MaxWidth to the same ActualWidth fixes the filter
                        // column's width exactly.
                        cd.MinWidth = c.ActualWidth;
                        cd.MaxWidth = c.ActualWidth;
                        break;
                    }
                }
            }

            // Example: filter columns of 14, 350 and 150 pixels give a search box 514 pixels wide;
            // the blender column adds nothing.
            filterGridWidht = this.FilterGrid.ColumnDefinitions.Sum(columnDefinition => columnDefinition.MinWidth);

            this.txtSearch.Width = filterGridWidht;

            // Set the new width to the appropriate position in the defaultHeader-Dictionary                   
            Dictionary<string, double> dict = this.DGObjects.Columns.ToDictionary(col => col.SortMemberPath, col => col.ActualWidth);
            // Widths are keyed by SortMemberPath, the same keys InitGridView reads back when it
            // sizes the columns.
            this.DataSource.ObjectGridColumnWidth = dict;
        }

        // Rearrange FilterGrid in case Objects-DataGrid-Properties are changed (autosize etc)
        private void DgObjectsLayoutUpdated(object sender, EventArgs e)
        {
            // Runs after each layout pass, so auto-sized or dragged column widths reach the filter
            // row and the stored widths.
            this.UpdateFilterGridLayOut();
        }

        /// <summary>
        /// Read through the controller's project on every access, not cached.
        /// </summary>
        public Brush AlarmBrush { get { return this.DataSource.CurrentProject.MainApp.AlarmBrush; } }

        public Brush FaultBrush { get { return this.DataSource.CurrentProject.MainApp.FaultBrush; } }

        public Brush ReliabilityBrush { get { return this.DataSource.CurrentProject.MainApp.ReliabilityBrush; } }

        public Brush OutOfServiceBrush { get { return this.DataSource.CurrentProject.MainApp.OutOfServiceBrush; } }

        /// <summary>
        /// Each status handler opens the filter row if needed and then checks the matching filter
        /// box; if that box was not already checked, its Checked event runs SwitchFilter, which
        /// activates the filter and refreshes.
        /// </summary>
        private void AlarmBlockChecked(object sender, RoutedEventArgs e)
        {
            this.ExpandTheFilterViewWhenItIsCollapsed();

            this.SetStatusFilter("StatusInAlarm", true);
        }

        private void FaultBlockChecked(object sender, RoutedEventArgs e)
        {
            this.ExpandTheFilterViewWhenItIsCollapsed();

            this.SetStatusFilter("StatusFault", true);
        }

        private void ReliabilityChecked(object sender, RoutedEventArgs e)
        {
            this.ExpandTheFilterViewWhenItIsCollapsed();

            // This handler sets the IsOverridden filter.
            this.SetStatusFilter("IsOverridden", true);
        }

        private void OutOfServiceChecked(object sender, RoutedEventArgs e)
        {
            this.ExpandTheFilterViewWhenItIsCollapsed();

            this.SetStatusFilter("IsOutOfService", true);
        }

        /// <summary>
        /// Does the same as the constructor's active-filter branch, and nothing when the filter row
        /// is already shown.
        /// </summary>
        private void ExpandTheFilterViewWhenItIsCollapsed()
        {
            if (this.FilterGrid.Visibility == Visibility.Collapsed)
            {
                this.FilterGrid.Visibility = Visibility.Visible;
                this.DataSource.UseFilter = true;
                this.switchFilterButtonOff.Visibility = Visibility.Collapsed;
                this.switchFilterButtonOn.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The status filter's check box is looked up by its filter key; setting it raises
        /// SwitchFilter. True shows only objects with that status, null shows all. A filter whose
        /// column is hidden has no check box and is left as it is.
        /// </summary>
        private void SetStatusFilter(string filterName, bool? isChecked)
        {
            // Nothing is done while the filter row has no children.
            if (this.FilterGrid.Children != null && this.FilterGrid.Children.Count > 0)
            {
                if (this.FilterGrid.Children.OfType<CheckBox>().FirstOrDefault(c => c.Name == filterName) is CheckBox statusCheckBox)
                {
                    statusCheckBox.IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// Opens a Windows Forms color dialog and converts the chosen colour, component by
        /// component, into a WPF SolidColorBrush; on any result other than OK the brush passed in
        /// is returned unchanged.
        /// </summary>
        private Brush ChangeColorOfBrush(Brush brush)
        {
            Brush alarmBrushNew = brush;

            var dlg = new System.Windows.Forms.ColorDialog { FullOpen = true };

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                alarmBrushNew = new SolidColorBrush(Color.FromArgb(dlg.Color.A, dlg.Color.R, dlg.Color.G, dlg.Color.B));
            }

            return alarmBrushNew;
        }

        /// <summary>
        /// Setting the box to null makes it indeterminate, so its Indeterminate event runs
        /// SwitchFilter and the status filter becomes inactive.
        /// </summary>
        private void AlarmBlockUnchecked(object sender, RoutedEventArgs e)
        {
            this.SetStatusFilter("StatusInAlarm", null);
        }

        private void FaultBlockUnchecked(object sender, RoutedEventArgs e)
        {
            this.SetStatusFilter("StatusFault", null);
        }

        private void ReliabilityUnchecked(object sender, RoutedEventArgs e)
        {
            this.SetStatusFilter("IsOverridden", null);
        }

        private void OutOfServiceUnchecked(object sender, RoutedEventArgs e)
        {
            this.SetStatusFilter("IsOutOfService", null);
        }

        /// <summary>
        /// Toggles the filter row and the two buttons, then passes the click on to SwitchFilter;
        /// when the sender is switchFilterButtonOn, that call clears all filters and rebuilds the
        /// row.
        /// </summary>
        private void SwitchFilterButtonMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
            if (this.FilterGrid.Visibility == Visibility.Collapsed)
            {
                this.FilterGrid.Visibility = Visibility.Visible;
                this.DataSource.UseFilter = true;
                this.switchFilterButtonOff.Visibility = Visibility.Collapsed;
                this.switchFilterButtonOn.Visibility = Visibility.Visible;
            }
            else
            {
                this.FilterGrid.Visibility = Visibility.Collapsed;
                this.DataSource.UseFilter = true;
                this.switchFilterButtonOff.Visibility = Visibility.Visible;
                this.switchFilterButtonOn.Visibility = Visibility.Collapsed;
            }
            this.SwitchFilter(sender, e);
        }

        /// <summary>
        /// event handler for new add to quick view menu item
        /// </summary>
        private void AddSelectedObjectToQuickView(object sender, RoutedEventArgs e)
        {
            // Cast requires every selected item to be an ObjectListDisplayValues; ToList hands the
            // controller a separate list of the current selection.
            this.DataSource.AddSelectedObjectsToQuickView(
                this.DGObjects.SelectedItems
                    .Cast<ObjectListDisplayValues>()
                    .ToList());
        }

        /// <summary>
        /// Works like AddSelectedObjectToQuickView but reads the navigation grid's selection.
        /// </summary>
        private void AddSelectedObjectFromNavigationListToQuickView(
            object sender,
            RoutedEventArgs e)
        {
            this.DataSource.AddSelectedObjectsToQuickView(
                this.DGObjectsNavigation.SelectedItems
                    .Cast<ObjectListDisplayValues>()
                    .ToList());
        }

        /// <summary>
        /// The matching menu item is enabled only while a selected object has an active COV
        /// subscription, as set in ContextMenu_Opened.
        /// </summary>
        private void RemoveSelectedObjectFromQuickView(object sender, RoutedEventArgs e)
        {
            this.DataSource.RemoveSelectedObjectsFromQuickView(
                this.DGObjects.SelectedItems
                    .Cast<ObjectListDisplayValues>()
                    .ToList());
        }

        /// <summary>
        ///     Event Handler on DataGridRow.MouseDoubleClick - selects the object and hands the double click
        ///     over to the controller
        /// </summary>
        private void DgObjectsMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The grid's current selection is given to the controller before ObjectDoubleClick
            // runs, so the controller acts on that object.
            if (this.DGObjects.SelectedItem is ObjectListDisplayValues vm)
            {
                this.DataSource.SelectedObject = vm;
                this.DataSource.ObjectDoubleClick();
            }
        }

        /// <summary>
        ///     Enables or disables the quick view context menu items for the object under the cursor
        /// </summary>
        private void DGObjectsNavigation_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Right click on grid with no selected item -> e.Source = DataGrid, e.OriginalSource = ScrollBar
            // Right click on a specific item -> e.Source = DataGrid, e.OriginalSource = DataGridRow
            var source = e.Source as FrameworkElement;
            // Menu items change only when the click lands on an element whose DataContext is a row
            // object; a click on empty space leaves them as they were.
            if (source != null)
            {
                ContextMenu menu = source.ContextMenu;

                var original = e.OriginalSource as FrameworkElement;
                if (original != null)
                {
                    // Elements inside a row inherit the row's item as their DataContext, so a
                    // click on a cell's text also resolves to the object.
                    ObjectListDisplayValues obj = original.DataContext as ObjectListDisplayValues;
                    if (obj != null)
                    {
                        bool enableQuickViewCtx =
                            this.DataSource.EnableQuickViewContextMenu(obj);

                        // The controller decides once per opening, and that single result enables
                        // or disables every item in the menu.
                        foreach (MenuItem item in menu.Items)
                        {
                            item.IsEnabled = enableQuickViewCtx;
                        }
                    }
                }
            }
        }

        // Identify selection changed in Object List
        private void OnObjectListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While SetSelectedObject is assigning, the selection changes that assignment causes
            // are swallowed so they are not checked or applied again.
            if (this.DataSource.IsSelectedObjectChanging)
            {
                e.Handled = true;
                return;
            }

            DataGrid datagrid = sender as DataGrid;
            if (datagrid != null)
            {
                // Only a single selection reaches the controller; when zero or several rows are
                // selected, its SelectedObject stays as it was.
                var selectionCount = datagrid.SelectedItems.Count;
                if (selectionCount == 1)
                {
                    ObjectListDisplayValues properSelection =
                        (ObjectListDisplayValues)datagrid.SelectedItem;
                    // The controller may refuse the change, in which case the previously selected
                    // object is restored.
                    if (this.DataSource.VerifyObjectSelectionChanging(properSelection))
                    {
                        this.SetSelectedObject(properSelection);
                    }
                    else
                    {
                        ObjectListDisplayValues oldSelection =
                            e.RemovedItems.OfType<ObjectListDisplayValues>().FirstOrDefault();

                        // The restore is queued at ContextIdle so it runs after the current
                        // selection change has finished; oldSelection is null if no item was
                        // deselected.
                        this.DGObjectsNavigation.Dispatcher.BeginInvoke(
                            (Action)(() => this.SetSelectedObject(oldSelection)),
                            DispatcherPriority.ContextIdle);
                    }
                }
            }

            // Marks the bubbling SelectionChanged as handled, so enclosing elements that listen
            // only to unhandled events do not react to it.
            e.Handled = true;
        }

        /// <summary>
        /// Raises the flag around the assignment so OnObjectListSelectionChanged ignores the
        /// selection events the assignment causes.
        /// </summary>
        private void SetSelectedObject(ObjectListDisplayValues selection)
        {
            try
            {
                this.DataSource.IsSelectedObjectChanging = true;
                this.DataSource.SelectedObject = selection;
            }
            finally
            {
                // Cleared in finally, so the flag is reset even if the SelectedObject setter
                // throws.
                this.DataSource.IsSelectedObjectChanging = false;
            }
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // With nothing selected, Any returns false and the remove item is disabled.
            this.mnuRemoveSelectedFromQuickView.IsEnabled = this.DGObjects.SelectedItems
                .Cast<ObjectListDisplayValues>()
                .Any(item => item.CovSubscriptionActive);
        }
    }
}
