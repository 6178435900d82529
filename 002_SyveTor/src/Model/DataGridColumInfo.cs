namespace SyveTor.Model
{
    /// <summary>
    /// Describes a column of the grid that shows a property's list: the row property it binds to,
    /// its header, whether it can be edited and how it is shown.
    /// </summary>
    public class DataGridColumInfo
    {
        public string PropertyName { get; set; }

        public string Header { get; set; }

        public bool IsReadOnly { get; set; }

        public eColumnType ColumnType { get; set; }
    }
}
