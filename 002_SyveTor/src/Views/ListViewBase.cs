/*
 * Builds a WPF DataGrid and an optional filter row from the column definitions in a
 * ListViewController, then keeps them in sync. Derived windows supply the grid and the controller,
 * and may supply a filter Grid and a search TextBox. InitializeDataGrid creates one DataGridColumn
 * per definition in DisplayIndex order and records each in ColumnReordering. It also builds the
 * filter Grid with one tagged grid column per visible definition. Event handlers then copy user
 * changes back into the definitions (resized widths, reordered indexes, search text, per-column
 * filters), each followed by OnSettingsChanged, and reordering or hiding rebuilds the filter row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using SyveTor.Controls;
using SyveTor.Model;
using SyveTor.Factory.Controller;
using SyveTor.Tools;
using ColumnDefinition = SyveTor.Model.DataGridColumnDefinition;
using DataGridExt = SyveTor.Controls.DataGridExt;

namespace SyveTor.Views
{
    public abstract class ListViewBase : Window
    {
        /// <summary>
        /// Maps each definition's dictionary key to the DataGridColumn built for it. It is created
        /// on first access, refilled by InitializeDataGridColumns, and read on reorder to copy the
        /// grid's current DisplayIndex values back into the definitions.
        /// </summary>
        private Dictionary<string, DataGridColumn> _columnReordering;
        protected Dictionary<string, DataGridColumn> ColumnReordering
        {
            get { return _columnReordering ?? (_columnReordering = new Dictionary<string, DataGridColumn>()); }
        }

        protected abstract DataGrid DataGrid { get; }
        protected abstract ListViewController ListViewController { get; }

        /// <summary>
        /// Null, the default, means the window has no filter row. Every use below except
        /// ShowDataGridFilter checks for it, so that method may only be called when an override
        /// returns a grid.
        /// </summary>
        protected virtual Grid FilterGrid
        {
            get { return null; }
        }

        /// <summary>
        /// Null by default; the search handler is only attached when an override returns a box.
        /// </summary>
        protected virtual TextBox SearchTextBox
        {
            get { return null; }
        }

        /// <summary>
        /// Must run once ListViewController returns a controller, since column creation reads its
        /// ColumnDefinitions. Columns are built before the handlers are attached and before the
        /// filter row. That way ColumnReordering is filled when the first reorder arrives, and the
        /// filter row is laid out in the same DisplayIndex order as the grid.
        /// </summary>
        protected void InitializeDataGrid()
        {
            InitializeDataGridColumns();

            DataGrid.LayoutUpdated += OnDataGridLayoutUpdated;
            DataGrid.ColumnReordered += OnDataGridColumnReordered;

            if (SearchTextBox != null)
            {
                SearchTextBox.TextChanged += OnSearchTextChanged;
            }

            if (FilterGrid != null)
            {
                InitializeFilterGridColumns();
                ShowDataGridFilter(ListViewController.UseFilter);
            }
        }

        /// <summary>
        /// Copies the data grid's rendered column widths onto the filter columns and the stored
        /// definitions. Filter grid columns without a string Tag (such as the trailing spacer) are
        /// skipped, as are columns whose name has no definition. The data column is matched by
        /// DisplayIndex, not by name.
        /// </summary>
        protected virtual void OnDataGridLayoutUpdated(object sender, EventArgs e)
        {
            if (ListViewController == null || FilterGrid == null)
            {
                return;
            }

            foreach (var columnDefinition in FilterGrid.ColumnDefinitions)
            {
                var columnName = columnDefinition.Tag as string;

                ColumnDefinition cd;
                if (columnName == null || !ListViewController.ColumnDefinitions.TryGetValue(columnName, out cd))
                {
                    continue;
                }

                var column = DataGrid.Columns.FirstOrDefault(col => col.DisplayIndex == cd.DisplayIndex);
                // LayoutUpdated fires on every layout pass, so widths within 0.1 count as equal
                // and settings are not rewritten each time. For example, stored 100 and actual
                // 100.05 is skipped, while actual 120 sets both the definition and the filter
                // column to 120.
                if (column == null || Math.Abs(cd.Width - column.ActualWidth) <= 0.1)
                {
                    continue;
                }

                ListViewController.OnSettingsChanged();
                cd.Width = column.ActualWidth;
                columnDefinition.Width = new GridLength(cd.Width);
            }
        }

        /// <summary>
        /// After a drag the DataGrid has updated DisplayIndex on its columns, so every recorded
        /// column's current index is written into its definition. This is why ColumnReordering must
        /// hold every built column. Keys missing from the controller are skipped, and the filter
        /// row is then rebuilt to follow the new order.
        /// </summary>
        protected virtual void OnDataGridColumnReordered(object sender, DataGridColumnEventArgs e)
        {
            if (ListViewController == null)
            {
                return;
            }

            foreach (var kvp in ColumnReordering)
            {
                ColumnDefinition cd;
                if (!ListViewController.ColumnDefinitions.TryGetValue(kvp.Key, out cd))
                {
                    continue;
                }

                cd.DisplayIndex = kvp.Value.DisplayIndex;
                ListViewController.OnSettingsChanged();
            }

            if (FilterGrid != null)
            {
                InitializeFilterGridColumns();
            }
        }

        /// <summary>
        /// Forwards each text change straight to the controller and reports a settings change; no
        /// delay or trimming is applied here.
        /// </summary>
        protected virtual void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            if (ListViewController == null)
            {
                return;
            }

            ListViewController.SearchText = SearchTextBox.Text;
            ListViewController.OnSettingsChanged();
        }

        /// <summary>
        /// Uses Collapsed rather than Hidden, so the filter row takes no space when switched off.
        /// The choice is also stored on the controller.
        /// </summary>
        protected virtual void ShowDataGridFilter(bool useFilter)
        {
            FilterGrid.Visibility = useFilter ? Visibility.Visible : Visibility.Collapsed;
            ListViewController.UseFilter = useFilter;
        }

        /// <summary>
        /// Clears both the grid columns and the name map first, so calling this again rebuilds from
        /// scratch instead of adding duplicates. Definitions are visited in ascending DisplayIndex.
        /// </summary>
        protected virtual void InitializeDataGridColumns()
        {
            DataGrid.Columns.Clear();
            ColumnReordering.Clear();

            foreach (var kvp in ListViewController.ColumnDefinitions.OrderBy(kvp => kvp.Value.DisplayIndex))
            {
                InitializeDataGridColumn(DataGrid, kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Creates one column for a definition. The four bound column types share the same binding:
        /// OneWay for read-only definitions and TwoWay otherwise. The definition's converter is
        /// cast to IValueConverter, which throws InvalidCastException if it holds anything else.
        /// </summary>
        protected virtual void InitializeDataGridColumn(DataGrid dataGrid, string columnName, ColumnDefinition columnDefinition)
        {
            DataGridColumn col = null;

            switch (columnDefinition.ColumnType)
            {
                case ColumnDefinition.eDataGridColumnType.Text:
                    {
                        var binding = new Binding(columnDefinition.BindingPath)
                                          {
                                              Mode = columnDefinition.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                                              Converter = (IValueConverter)columnDefinition.Converter,
                                              ConverterParameter = columnDefinition.ConverterParameter,
                                          };
                        col = new DataGridTextColumn { Binding = binding };
                    }
                    break;
                case ColumnDefinition.eDataGridColumnType.CheckBox:
                    {
                        var binding = new Binding(columnDefinition.BindingPath)
                        {
                            Mode = columnDefinition.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                            Converter = (IValueConverter)columnDefinition.Converter,
                            ConverterParameter = columnDefinition.ConverterParameter,
                        };
                        col = new DataGridCheckBoxColumn { Binding = binding };
                    }
                    break;
                case ColumnDefinition.eDataGridColumnType.ComboBox:
                    {
                        var binding = new Binding(columnDefinition.BindingPath)
                        {
                            Mode = columnDefinition.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                            Converter = (IValueConverter)columnDefinition.Converter,
                            ConverterParameter = columnDefinition.ConverterParameter,
                        };
                        // Combo box columns bind the selected item rather than the displayed text.
                        col = new DataGridComboBoxColumn { SelectedItemBinding = binding };
                    }
                    break;
                case ColumnDefinition.eDataGridColumnType.Hyperlink:
                    {
                        var binding = new Binding(columnDefinition.BindingPath)
                        {
                            Mode = columnDefinition.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay,
                            Converter = (IValueConverter)columnDefinition.Converter,
                            ConverterParameter = columnDefinition.ConverterParameter,
                        };
                        col = new DataGridHyperlinkColumn { Binding = binding };
                    }
                    break;
                // Template columns use a resource named "tmpl" + ColumnName + "Cell" when
                // TryFindResource finds one; otherwise the column has no cell template.
                case ColumnDefinition.eDataGridColumnType.Template:
                    {
                        var tc = new DataGridTemplateColumn();
                        var tmpl = TryFindResource("tmpl" + columnDefinition.ColumnName + "Cell") as DataTemplate;
                        if (tmpl != null)
                        {
                            tc.CellTemplate = tmpl;
                        }
                        col = tc;
                    }
                    break;
            }

            // A column type not handled above yields no column, so the definition is neither shown
            // nor recorded in ColumnReordering.
            if (col == null)
            {
                return;
            }

            col.Header = columnDefinition.Header;
            col.DisplayIndex = columnDefinition.DisplayIndex;
            col.CanUserReorder = columnDefinition.CanUserReorder;
            col.Width = columnDefinition.Width;
            col.CanUserResize = columnDefinition.CanUserResize;
            col.CanUserSort = columnDefinition.CanUserSort;
            // Sorting uses SortMemberPath when given and falls back to the binding path; with
            // sorting off, the path is left unset.
            if (columnDefinition.CanUserSort)
            {
                col.SortMemberPath = columnDefinition.SortMemberPath ?? columnDefinition.BindingPath;
            }
            col.IsReadOnly = columnDefinition.IsReadOnly;

            // A header template resource named "tmpl" + ColumnName + "Header" takes precedence
            // over the plain header.
            var template = TryFindResource("tmpl" + columnDefinition.ColumnName + "Header") as DataTemplate;
            if (template != null)
            {
                col.HeaderTemplate = template;
            }
            else
            {
                col.Header = columnDefinition.Header;
            }

            col.Visibility = columnDefinition.IsHidden ? Visibility.Collapsed : Visibility.Visible;

            // Recorded under the dictionary key passed in, which is the key the reorder handler
            // looks up in the controller.
            ColumnReordering[columnName] = col;
            dataGrid.Columns.Add(col);
        }

        /// <summary>
        /// Rebuilds the whole filter row. Old controls are detached and removed, then one grid
        /// column is added per visible definition in DisplayIndex order, so grid column 0 lines up
        /// with the first visible data column. The "Filter:" label sits in row 0 across five
        /// columns, and an auto-width spacer column follows the filter columns.
        /// </summary>
        protected virtual void InitializeFilterGridColumns()
        {
            ClearFilter(FilterGrid);

            foreach (var columnDefinition in ListViewController.ColumnDefinitions.Values.OrderBy(cd => cd.DisplayIndex))
            {
                InitializeFilterGridColumn(FilterGrid, columnDefinition);
            }

            // show text "Filter:" on left side of the grid
            var textBlockFilter = new TextBlock
                                      {
                                          FontSize = 10,
                                          FontWeight = FontWeights.Bold,
                                          Margin = new Thickness(0, 4, 0, 0),
                                          VerticalAlignment = VerticalAlignment.Center,
                                          Text = StringTables.Resources.ObjectsListBACnet__Filter_
                                      };
            Grid.SetColumn(textBlockFilter, 0);
            Grid.SetRow(textBlockFilter, 0);
            Grid.SetColumnSpan(textBlockFilter, 5);
            FilterGrid.Children.Add(textBlockFilter);

            // add space column
            var colDef = new System.Windows.Controls.ColumnDefinition()
                             {
                                 Name = "cdBlender",
                                 Width = GridLength.Auto
                             };
            FilterGrid.ColumnDefinitions.Add(colDef);
        }

        /// <summary>
        /// Hidden definitions get no grid column at all, which keeps the filter columns aligned
        /// with the visible data columns. Every visible definition gets a column of its width, even
        /// without an active filter. Each is tagged with the column name so the width handler can
        /// find its definition.
        /// </summary>
        protected virtual void InitializeFilterGridColumn(Grid filterGrid, ColumnDefinition columnDefinition)
        {
            if (columnDefinition.IsHidden)
            {
                return;
            }

            Control ctrl = null;

            var colDef = new System.Windows.Controls.ColumnDefinition()
                             {
                                 Name = "cdFilter" + columnDefinition.ColumnName,
                                 Width = new GridLength(columnDefinition.Width),
                                 Tag = columnDefinition.ColumnName
                             };
            filterGrid.ColumnDefinitions.Add(colDef);

            // Columns without an active filter stay as empty spacers.
            if (!columnDefinition.IsActiveFilter)
            {
                return;
            }

            switch (columnDefinition.FilterColumnType)
            {
                case ColumnDefinition.eDataGridColumnType.Text:
                    {
                        var tb = new TextBox
                                     {
                                         Text = columnDefinition.Filter as string,
                                         Name = "textBoxFilter" + columnDefinition.ColumnName,
                                         HorizontalAlignment = HorizontalAlignment.Stretch,
                                         Tag = columnDefinition.ColumnName
                                     };
                        tb.TextChanged += OnFilterChanged;
                        ctrl = tb;
                    }
                    break;

                // Three-state, so a null Filter shows as indeterminate and means no filter; a
                // non-null Filter that is not a bool makes the cast throw.
                case ColumnDefinition.eDataGridColumnType.CheckBox:
                    {
                        var cb = new CheckBox
                                     {
                                         Name = "checkBoxFilter" + columnDefinition.ColumnName,
                                         Template = TryFindResource("templateBigCheck") as ControlTemplate,
                                         IsThreeState = true,
                                         HorizontalAlignment = HorizontalAlignment.Stretch,
                                         IsChecked = (bool?)columnDefinition.Filter,
                                         Tag = columnDefinition.ColumnName
                                     };
                        cb.ToolTip = columnDefinition.Header;
                        cb.Checked += OnFilterChanged;
                        cb.Unchecked += OnFilterChanged;
                        cb.Indeterminate += OnFilterChanged;
                        ctrl = cb;
                    }
                    break;

                // Items are expected to expose Key and Value: Value is shown, and Key is the
                // selected value stored as the filter.
                case ColumnDefinition.eDataGridColumnType.ComboBox:
                    {
                        var cb = new ComboBox
                                     {
                                         ItemsSource = columnDefinition.ItemsSource,
                                         DisplayMemberPath = "Value",
                                         SelectedValue = columnDefinition.Filter,
                                         SelectedValuePath = "Key",
                                         Name = "comboBoxFilter" + columnDefinition.ColumnName,
                                         HorizontalAlignment = HorizontalAlignment.Stretch,
                                         Tag = columnDefinition.ColumnName
                                     };
                        cb.SelectionChanged += OnFilterChanged;
                        ctrl = cb;
                    }
                    break;

                // Hyperlink and template columns offer no filter control, so they reach the early
                // return below.
                case ColumnDefinition.eDataGridColumnType.Hyperlink:
                    break;

                case ColumnDefinition.eDataGridColumnType.Template:
                    break;
            }

            if (ctrl == null)
            {
                return;
            }

            // Check boxes show their header as a tooltip instead, so only other filter types get a
            // caption in row 1. The control itself goes in row 2 of the same column.
            if (columnDefinition.Header != null && columnDefinition.FilterColumnType != ColumnDefinition.eDataGridColumnType.CheckBox)
            {
                var textBlock = new TextBlock
                                    {
                                        FontSize = 10,
                                        Text = columnDefinition.Header.ToString()
                                    };
                // Placement uses the index of the filter column added above, so hidden columns
                // that come earlier do not shift it.
                Grid.SetColumn(textBlock, filterGrid.ColumnDefinitions.IndexOf(colDef));
                Grid.SetRow(textBlock, 1);
                filterGrid.Children.Add(textBlock);
            }

            Grid.SetColumn(ctrl, filterGrid.ColumnDefinitions.IndexOf(colDef));
            Grid.SetRow(ctrl, 2);
            filterGrid.Children.Add(ctrl);
        }

        /// <summary>
        /// Identifies the column from the sending control's Tag and reads its value. That is the
        /// text for a TextBox, IsChecked (possibly null) for a CheckBox, and the selected Key for a
        /// ComboBox. The value goes to SetColumnFilter, then a settings change is reported.
        /// </summary>
        protected virtual void OnFilterChanged(object sender, RoutedEventArgs e)
        {
            if (ListViewController == null)
            {
                return;
            }

            string columnName = null;
            object filter = null;

            var tb = sender as TextBox;
            if (tb != null)
            {
                columnName = tb.Tag as string;
                filter = tb.Text;
            }
            else
            {
                var cb = sender as CheckBox;
                if (cb != null)
                {
                    columnName = cb.Tag as string;
                    filter = cb.IsChecked;
                }
                else
                {
                    var combo = sender as ComboBox;
                    if (combo != null)
                    {
                        columnName = combo.Tag as string;
                        // Index 0 counts as no filter: selecting the first item passes null, while
                        // selecting index 2 passes that item's Key.
                        if (combo.SelectedIndex > 0)
                        {
                            filter = combo.SelectedValue;
                        }
                    }
                }
            }

            ListViewController.SetColumnFilter(columnName, filter);
            ListViewController.OnSettingsChanged();
        }

        /// <summary>
        /// Handlers are removed before the children are cleared, so discarded controls no longer
        /// call OnFilterChanged. Column definitions are cleared too, since
        /// InitializeFilterGridColumns adds them again.
        /// </summary>
        protected virtual void ClearFilter(Grid filterGrid)
        {
            foreach (var ctrl in filterGrid.Children)
            {
                var tb = ctrl as TextBox;
                if (tb != null)
                {
                    tb.TextChanged -= OnFilterChanged;
                    continue;
                }

                var cb = ctrl as CheckBox;
                if (cb != null)
                {
                    cb.Checked -= OnFilterChanged;
                    cb.Unchecked -= OnFilterChanged;
                    cb.Indeterminate -= OnFilterChanged;
                    continue;
                }

                var combo = ctrl as ComboBox;
                if (combo != null)
                {
                    combo.SelectionChanged -= OnFilterChanged;
                }
            }

            filterGrid.Children.Clear();
            filterGrid.ColumnDefinitions.Clear();
        }

        /// <summary>
        /// Reads the dependency property through UIHelper.Invoke on this window. ret starts as a
        /// boxed 0 and is replaced by the value the delegate reads.
        /// </summary>
        protected object DoGetValue(DependencyProperty dp)
        {
            object ret = 0;
            UIHelper.Invoke(this, () => ret = GetValue(dp));
            return ret;
        }

        /// <summary>
        /// Writes the dependency property through UIHelper.Invoke on this window, as the
        /// counterpart of DoGetValue.
        /// </summary>
        protected void DoSetValue(DependencyProperty dp, object value)
        {
            UIHelper.Invoke(this, () => SetValue(dp, value));
        }

        /// <summary>
        /// Shows or hides a column by name. The definition's IsHidden is updated, and the data
        /// column with the same DisplayIndex is made Visible or Collapsed. The filter row is then
        /// rebuilt so a hidden column loses its filter column and a shown one regains it; null or
        /// unknown names change nothing.
        /// </summary>
        protected virtual void SetColumnVisibility(string columnName, bool visible)
        {
            if (columnName == null)
            {
                return;
            }

            ColumnDefinition cd;
            if (!ListViewController.ColumnDefinitions.TryGetValue(columnName, out cd))
            {
                return;
            }

            cd.IsHidden = !visible;

            var col = DataGrid.Columns.FirstOrDefault(column => column.DisplayIndex == cd.DisplayIndex);
            if (col != null)
            {
                col.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            }

            if (FilterGrid != null)
            {
                InitializeFilterGridColumns();
            }
        }
    }
}
