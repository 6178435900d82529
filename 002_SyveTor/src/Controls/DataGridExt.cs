using System;
using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Data grid that also reports when a sort has been done; DataGrid itself only raises Sorting,
    /// before the rows are in their new order.
    /// </summary>
    public class DataGridExt : DataGrid
    {
        public event EventHandler<DataGridSortedEventArgs> Sorted;

        /// <summary>
        /// The base call sorts the rows (unless a Sorting handler took over), so Sorted comes after
        /// the rows are in their new order.
        /// </summary>
        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            base.OnSorting(eventArgs);
            var handler = Sorted;
            if (handler != null)
            {
                handler(this, new DataGridSortedEventArgs(eventArgs.Column));
            }
        }
    }
}
