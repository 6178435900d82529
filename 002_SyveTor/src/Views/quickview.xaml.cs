/*
 * Window listing BACnetQuickViewItem rows in dgQuickView, bound to a
 * ListViewControllerBACnetQuickView that also receives this window as its Window. Loading on open
 * and item removal run on a BackgroundWorker held in _bw. The UI thread builds the argument, the
 * worker calls into the controller, and the completion handler unhooks the handlers and clears
 * _bw. Closing cancels a busy worker and informs the controller. Rows are chosen either by grid
 * selection or by per-row and select-all check boxes, and a header context menu shows and hides
 * columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Controls;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for QuickView.xaml
    /// </summary>
    public partial class QuickView : ListViewBase, IWindow
    {
        #region member variables

        /// <summary>
        /// The worker of the running operation, or null between operations. Each start overwrites
        /// it, so only the latest worker can be cancelled from OnClosing. Worker code reads it to
        /// pass the worker to the controller.
        /// </summary>
        private BackgroundWorker _bw;

        #endregion member variables

        #region dependency properties

        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
                                                                                                   typeof (
                                                                                                       ListViewControllerBACnetQuickView
                                                                                                       ),
                                                                                                   typeof (QuickView),
                                                                                                   new
                                                                                                       PropertyMetadata(
                                                                                                       null,
                                                                                                       OnDataSourceChanged));

        #endregion dependency properties

        #region ctor

        public QuickView(ListViewControllerBACnetQuickView vm)
        {
            InitializeComponent();
            // The controller gets its Window reference before DataSource is set, so the reference
            // is in place when the DataContext switches.
            vm.Window = this;
            DataSource = vm;
            InitializeDataGrid();
            Title = "BACeye - " + StringTables.Resources.Observierungsliste;
        }

        #endregion ctor

        #region private methods

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var m = o as QuickView;
            if (m != null)
            {
                m.SetDataSource();
            }
        }

        #endregion private methods

        #region public properties

        public ListViewControllerBACnetQuickView DataSource
        {
            get { return (ListViewControllerBACnetQuickView) GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        #endregion public properties

        #region internal methods

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion internal methods

        #region private methods

        private void OnDataGridMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Before the menu shows, each item's check mark is synced to its column's hidden
            // state, looked up by the column key held in the item's Tag. Every entry must be a
            // MenuItem, since the foreach casts each one.
            var contextMenu = dgQuickView.Resources["DataGridColumnHeaderContextMenu"];
            if (contextMenu != null && contextMenu is ContextMenu)
            {
                var menu = (ContextMenu) contextMenu;
                foreach (MenuItem item in menu.Items)
                {
                    item.IsChecked = !DataSource.ColumnDefinitions[(string) item.Tag].IsHidden;
                }
            }
        }

        private void OnRemoveSelectedItemsClicked(object sender, RoutedEventArgs e)
        {
            // The grid selection is copied into a list on the UI thread, since the worker thread
            // may not touch the DataGrid; a selected row of any other type makes Cast throw.
            var toRemove = dgQuickView.SelectedItems.Cast<BACnetQuickViewItem>().ToList();

            _bw = new BackgroundWorker {WorkerSupportsCancellation = true, WorkerReportsProgress = false};
            _bw.DoWork += BwDoRemoveSelectedItems;
            _bw.RunWorkerCompleted += BwRemoveSelectedItemsCompleted;
            // Controller and list travel in the argument because reading the DataSource dependency
            // property from the worker thread would fail WPF's thread check.
            _bw.RunWorkerAsync(new Tuple<ListViewControllerBACnetQuickView, List<BACnetQuickViewItem>>(DataSource,
                                                                                                       toRemove));
        }

        private void OnRemoveClicked(object sender, RoutedEventArgs e)
        {
            // Unlike the handler above, this takes every item in ListViewItems whose IsSelected
            // flag was set by the check boxes, rather than the grid selection.
            List<BACnetQuickViewItem> toRemove = DataSource.ListViewItems.Cast<BACnetQuickViewItem>().Where(p => p.IsSelected).ToList();

            _bw = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = false };
            _bw.DoWork += BwDoRemoveSelectedItems;
            _bw.RunWorkerCompleted += BwRemoveSelectedItemsCompleted;
            _bw.RunWorkerAsync(new Tuple<ListViewControllerBACnetQuickView, List<BACnetQuickViewItem>>(DataSource,
                                                                                                       toRemove));
        }

        private void OnCustomizeColumnSettingsClicked(object sender, RoutedEventArgs e)
        {
            if (!(sender is MenuItem))
            {
                return;
            }
            var item = (MenuItem) sender;
            // Tag holds the column key, the same key OnDataGridMenuOpening looks up, and the
            // item's current check state becomes the column's visibility.
            SetColumnVisibility((string) item.Tag, item.IsChecked);
        }

        private void BwDoRemoveSelectedItems(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; an argument of any other type leaves the work empty.
            var tpl = e.Argument as Tuple<ListViewControllerBACnetQuickView, List<BACnetQuickViewItem>>;
           
            if (tpl != null)
            {
                tpl.Item1.RemoveItems(tpl.Item2, _bw);
            }
        }

        /// <summary>
        /// Runs on the UI thread that started the worker. It detaches both handlers, clears _bw so
        /// OnClosing sees no busy worker, and unticks the select-all box.
        /// </summary>
        private void BwRemoveSelectedItemsCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker) sender).DoWork -= BwDoRemoveSelectedItems;
            ((BackgroundWorker) sender).RunWorkerCompleted -= BwRemoveSelectedItemsCompleted;
            _bw = null;
            ckAll.IsChecked = false;
        }

        /// <summary>
        /// Checkbox Select All changed
        /// </summary>
        private void CheckBoxView_Checked(object sender, RoutedEventArgs e)
        {
            // dgQuickView.Items enumerates the grid's view, so only the rows currently shown are
            // changed; an indeterminate (null) check state counts as unchecked.
            foreach (object obj in dgQuickView.Items)
            {
                BACnetQuickViewItem item = obj as BACnetQuickViewItem;
                if (item != null)
                {
                    item.IsSelected = (ckAll.IsChecked.HasValue && ckAll.IsChecked.Value);
                }
            }
        }

        /// <summary>
        /// Checkbox Select changed
        /// </summary>
        private void ckSelect_Checked(object sender, RoutedEventArgs e)
        {
            var chk = sender as CheckBox;
            if (chk != null && chk.DataContext != null)
            {
                // The row's DataContext is its item; a null check state clears IsSelected.
                var i = chk.DataContext as BACnetQuickViewItem;
                if (i != null)
                {
                    i.IsSelected = (chk.IsChecked.HasValue && chk.IsChecked.Value);
                }
            }
        }

        #region window methods

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //if is busy, close background worker
            if (_bw != null && _bw.IsBusy)
            {
                // CancelAsync only sets CancellationPending; the worker ends early only if the
                // code it runs checks that flag. Closing is not held up or cancelled here.
                _bw.CancelAsync();
            }

            //inform model that window is closing
            if (DataSource != null)
            {
                DataSource.OnQuickViewClosing();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loading starts only once the window is loaded, with DataSource read here on the UI
            // thread and passed as the argument.
            _bw = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = false };
            _bw.DoWork += BwDoLoadQuickView;
            _bw.RunWorkerCompleted += BwLoadQuickViewCompleted;
            _bw.RunWorkerAsync(DataSource);
        }

        private void BwDoLoadQuickView(object sender, DoWorkEventArgs e)
        {
            var cont = e.Argument as ListViewControllerBACnetQuickView;

            if (cont != null)
            {
                // The controller receives the worker stored in _bw.
                cont.OnQuickViewLoaded(_bw);
            }
        }

        private void BwLoadQuickViewCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker) sender).DoWork -= BwDoLoadQuickView;
            ((BackgroundWorker) sender).RunWorkerCompleted -= BwLoadQuickViewCompleted;
            // Clearing _bw lets OnClosing skip cancelling a finished load.
            _bw = null;
        }

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        #endregion window methods

        #endregion private methods

        #region abstract class methods

        protected override Grid FilterGrid
        {
            // No filter grid exists in this window, so the base class receives null.
            get { return null; }
        }

        protected override DataGrid DataGrid
        {
            get { return dgQuickView; }
        }

        protected override ListViewController ListViewController
        {
            get { return DataSource; }
        }

        private void OnSwitchFilterButtonClicked(object sender, RoutedEventArgs e)
        {
            ShowDataGridFilter(FilterGrid.Visibility == Visibility.Collapsed);
        }

        #endregion abstract class methods

        #region IWindow

        /// <summary>
        /// The IWindow members forward explicitly to the Window methods, letting callers that hold
        /// only the interface show, activate and close this window.
        /// </summary>
        void IWindow.Show()
        {
            Show();
        }

        bool IWindow.Activate()
        {
            return Activate();
        }

        void IWindow.Close()
        {
            base.Close();
        }

        #endregion IWindow
    }
}
