using System.Collections;

namespace SyveTor.Model
{
    /// <summary>
    /// Describes a column of a list view's grid and the filter control above it: how the column
    /// binds and shows its cells, what the user may do with it, and its current filter. Width,
    /// DisplayIndex, IsHidden and the filter settings change while the view is used and are
    /// saved with the view's settings.
    /// </summary>
    public class DataGridColumnDefinition
    {
        /// <summary>
        /// The kinds of cell (ColumnType) and of filter control (FilterColumnType).
        /// </summary>
        public enum eDataGridColumnType
        {
            Text,
            CheckBox,
            ComboBox,
            Hyperlink,
            Template
        }

        /// <summary>
        /// The key of the definition; template columns find their templates by it.
        /// </summary>
        public string ColumnName { get; set; }

        public eDataGridColumnType ColumnType { get; set; }

        public eDataGridColumnType FilterColumnType { get; set; }

        public string Header { get; set; }

        public double Width { get; set; }

        public int DisplayIndex { get; set; }

        public bool CanUserResize { get; set; }

        public bool CanUserReorder { get; set; }

        public bool CanUserSort { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The row property the cells bind to.
        /// </summary>
        public string BindingPath { get; set; }

        /// <summary>
        /// The row property to sort by, where it is not BindingPath.
        /// </summary>
        public string SortMemberPath { get; set; }

        /// <summary>
        /// The cells' IValueConverter; held as object so that the list controllers load without WPF.
        /// </summary>
        public object Converter { get; set; }

        public object ConverterParameter { get; set; }

        /// <summary>
        /// Whether the column gets a filter control.
        /// </summary>
        public bool IsActiveFilter { get; set; }

        /// <summary>
        /// Whether the search text is looked for in this column.
        /// </summary>
        public bool IsSearchKey { get; set; }

        public bool IsHidden { get; set; }

        /// <summary>
        /// The filter value: a text, a bool? of a check box, or the selected key of a combo box;
        /// null filters nothing.
        /// </summary>
        public object Filter { get; set; }

        /// <summary>
        /// The choices of a combo box filter, as key-value pairs.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
    }
}
