using System;
using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Tells which column a DataGridExt has just been sorted by.
    /// </summary>
    public class DataGridSortedEventArgs : EventArgs
    {
        public DataGridSortedEventArgs(DataGridColumn column)
        {
            Column = column;
        }

        public DataGridColumn Column { get; private set; }
    }
}
