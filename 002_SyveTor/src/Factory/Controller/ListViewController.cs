/*
 * Keeps a master list of items and derives two views from it: the items that pass the column
 * filters and, from those, the items that also match the search words. ListViewItems holds
 * everything, FilteredListViewItems holds what FilterListViewItem accepts while UseFilter is on,
 * and VisibleListViewItems is the collection that is shown. Changing a filter or the search text
 * rebuilds the later stages from the earlier ones and swaps in new collections. Adds and removes
 * update all three stages directly, and every rebuild, add and remove runs under LockRefresh.
 */
namespace SyveTor.Factory.Controller
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using SyveTor.Model;
    using SyveTor.Tools;
    using SyveTor.Tools.ObservableCollectionMt;

    public class ListViewController : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by column name; SetColumnFilter looks columns up here and ignores names that are
        /// missing.
        /// </summary>
        private Dictionary<string, DataGridColumnDefinition> _columnDefinitions;
        private ListMt<System.ComponentModel.INotifyPropertyChanged> _listViewItems;
        private ListMt<System.ComponentModel.INotifyPropertyChanged> _filteredListViewItems;
        private ObservableCollectionMt<System.ComponentModel.INotifyPropertyChanged> _visibleListViewItems;

        public IWindow Window { get; set; }

        public Dictionary<string, DataGridColumnDefinition> ColumnDefinitions
        {
            // Created on first access, so callers can add definitions without any setup call.
            get { return _columnDefinitions ?? (_columnDefinitions = new Dictionary<string, DataGridColumnDefinition>()); }
        }

        public virtual void OnSettingsChanged()
        {
        }

        public ListMt<System.ComponentModel.INotifyPropertyChanged> ListViewItems 
        {
            get { return _listViewItems ?? (_listViewItems = new ListMt<System.ComponentModel.INotifyPropertyChanged>()); }
        }

        /// <summary>
        /// Used only while UseFilter is on; RefreshSearchResult reads ListViewItems instead when it
        /// is off.
        /// </summary>
        protected ListMt<System.ComponentModel.INotifyPropertyChanged> FilteredListViewItems 
        {
            get { return _filteredListViewItems ?? (_filteredListViewItems = new ListMt<System.ComponentModel.INotifyPropertyChanged>()); }
            set 
            {
                // The new list is stored before the old one is emptied, so the filter stage is
                // never left pointing at a cleared list.
                var oldFilteredListViewItems = _filteredListViewItems;
                _filteredListViewItems = value;

                if (oldFilteredListViewItems != null)
                {
                    oldFilteredListViewItems.Clear();
                }
            }
        }

        public ObservableCollectionMt<System.ComponentModel.INotifyPropertyChanged> VisibleListViewItems
        {
            get { return _visibleListViewItems ?? (_visibleListViewItems = new ObservableCollectionMt<System.ComponentModel.INotifyPropertyChanged>()); }
            set 
            {
                var oldListViewItems = _visibleListViewItems;
                _visibleListViewItems = value;
                NotifyPropertyChanged("VisibleListViewItems");

                if (oldListViewItems != null)
                {
                    oldListViewItems.Clear();
                }
            }
        }

        protected object LockRefresh
        {
            get { return _lockRefresh ?? (_lockRefresh = new object()); }
        }
        private object _lockRefresh;

        private bool _useFilter;
        public bool UseFilter
        {
            get { return _useFilter; }
            set
            {
                // Rebuilds only on a real change, so setting the same value twice costs nothing.
                if (_useFilter != value)
                {
                    _useFilter = value;
                    RefreshColumnFiltering();
                }
            }
        }

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                // Splits into lowercase words and drops empty pieces, so "  Foo  bar " becomes
                // ["foo", "bar"]. Whitespace-only text gives an empty array, not null, so
                // UseSearch stays true.
                _searchTextArray = !string.IsNullOrEmpty(_searchText)
                    ? _searchText.Trim().ToLowerInvariant().Split(' ').Where(t => t.Length > 0).ToArray()
                    : null;
                RefreshSearchResult();
                NotifyPropertyChanged("SearchText");
            }
        }

        public bool UseSearch
        {
            get { return _searchTextArray != null; }
        }


        private string[] _searchTextArray;
        protected string[] SearchTextArray
        {
            get { return _searchTextArray; }
        }

        #region === Refresh Filter and Search Result ===========================================

        /// <summary>
        /// Rebuilds the filtered list from the master list when filtering is on, then always
        /// rebuilds the visible list, because search works on top of the filter result.
        /// </summary>
        protected virtual void RefreshColumnFiltering()
        {
            if (UseFilter)
            {
                lock (LockRefresh)
                {
                    var filteredListViewItems = new ListMt<System.ComponentModel.INotifyPropertyChanged>(ListViewItems.Where(FilterListViewItem));
                    FilteredListViewItems = filteredListViewItems;
                }
            }
            RefreshSearchResult();
        }


        /// <summary>
        /// Accepts every item; overrides decide which items pass the column filters.
        /// </summary>
        protected virtual bool FilterListViewItem(System.ComponentModel.INotifyPropertyChanged listViewItem)
        {
            return true;
        }

        protected virtual void RefreshSearchResult()
        {
            lock (LockRefresh)
            {
                var resultListViewItems = UseFilter ? FilteredListViewItems : ListViewItems;
                // Builds a new collection rather than editing the shown one, and
                // VisibleListViewItems then swaps it in.
                var visibleListViewItems = new ObservableCollectionMt<System.ComponentModel.INotifyPropertyChanged>(UseSearch ? resultListViewItems.Where(SearchListViewItem) : resultListViewItems);

                VisibleListViewItems = visibleListViewItems;
            }
        }

        /// <summary>
        /// Returns true only when no search is active, so without an override an active search
        /// hides every item. RefreshSearchResult calls this only while UseSearch is true.
        /// </summary>
        protected virtual bool SearchListViewItem(System.ComponentModel.INotifyPropertyChanged listViewItem)
        {
            return _searchTextArray == null;
        }


        /// <summary>
        /// The flags in searchResults build up over calls, so a caller can pass the same array for
        /// each column value of one item, and a word counts as found if any value contains it. With
        /// words ["ab", "cd"], "xAB" gives [true, false] and returns false; "cd" next gives [true,
        /// true] and returns true. The array needs at least as many flags as there are words.
        /// </summary>
        protected bool CheckSearchText(string[] searchTextArray, string valueText, bool[] searchResults)
        {
            if (searchTextArray == null)
            {
                return false;
            }

            if (searchTextArray.Length == 0)
            {
                return true;
            }

            // A null value leaves the flags untouched, so words found in earlier values still
            // count.
            if (valueText == null)
            {
                return false;
            }

            var valueTextLower = valueText.ToLowerInvariant();

            bool ret = true; 
            for(int i=0; i<searchTextArray.Length; i++)
            {
                searchResults[i] |= valueTextLower.Contains(searchTextArray[i]);
                ret &= searchResults[i];
            }

            return ret;
        }

        protected bool CheckFilterValue(DataGridColumnDefinition columnDefinition, object value)
        {
            // A column without a filter lets every value through.
            if (columnDefinition.Filter == null)
            {
                return true;
            }

            switch (columnDefinition.FilterColumnType)
            {
                case DataGridColumnDefinition.eDataGridColumnType.Text:
                {
                    var filter = columnDefinition.Filter.ToString();
                    // A case-insensitive substring test, where an empty filter text lets
                    // everything through, null values included.
                    var ret = filter.Length == 0 || (value != null && value.ToString().ToLowerInvariant().Contains(filter.ToLowerInvariant()));
                    return ret;
                }
                default:
                    // Other column types need an exact match by Equals, and a null value never
                    // passes.
                    return value != null && columnDefinition.Filter.Equals(value);
            }
        }

        #endregion // Refresh Filter and Search Result

        #region === Filtering ==================================================================

        public void SetColumnFilter(string columnName, object filter)
        {
            DataGridColumnDefinition columnDefinition;
            if (columnName == null || !ColumnDefinitions.TryGetValue(columnName, out columnDefinition))
            {
                return;
            }
            // Both values are typed object, so this compares references, and an equal but separate
            // value, such as a newly boxed number, still causes a rebuild.
            if (columnDefinition.Filter != filter)
            {
                columnDefinition.Filter = filter;
                RefreshColumnFiltering();
            }
        }
        #endregion // Filtering

        #region === Add and remove listviewItems ===============================================
        public bool RemoveListViewItem(System.ComponentModel.INotifyPropertyChanged listViewItem)
        {
            bool ret;
            lock (LockRefresh)
            {
                VisibleListViewItems.Remove(listViewItem);
                // The result reflects only the master list; the item may not have been in the
                // other two.
                ret = ListViewItems.Remove(listViewItem);
                FilteredListViewItems.Remove(listViewItem);
            }
            return ret;
        }

        /// <summary>
        /// Add one item to the ListView
        /// </summary>
        /// <param name="listViewItem">The item to add</param>
        /// <param name="isVisible">An item can be visible or invisible</param>
        /// <returns>0 if the item was not added, 1 otherwise</returns>
        public int AddListViewItem(System.ComponentModel.INotifyPropertyChanged listViewItem, bool isVisible = true)
        {
            bool ret;
            lock (LockRefresh)
            {
                ListViewItems.Add(listViewItem);
                if (isVisible)
                {
                    // The assignment inside the condition records whether the filter accepted the
                    // item. An item that passes the filter stays in the filtered list even if the
                    // search then hides it.
                    if (UseFilter && (isVisible = FilterListViewItem(listViewItem)))
                    {
                        FilteredListViewItems.Add(listViewItem);
                    }
                    if (UseSearch && isVisible)
                    {
                        isVisible = SearchListViewItem(listViewItem);
                    }
                    if (isVisible)
                    {
                        // Only this step goes through UIHelper.Invoke with the window, while the
                        // lists behind the shown collection are changed directly.
                        UIHelper.Invoke(this.Window as DependencyObject, () => { VisibleListViewItems.Add(listViewItem); });
                    }
                }
                // When isVisible is false the item goes only into the master list and the method
                // returns 0, though a later rebuild may show it.
                ret = isVisible;
            }
            return ret ? 1 : 0;
        }

        /// <summary>
        /// Add a list of items to the ListView
        /// </summary>
        /// <param name="listViewItems">The items to add</param>
        /// <param name="isVisible">An item can be visible or invisible</param>
        /// <returns>The number of items that were added</returns>
        public int AddListViewItems(List<System.ComponentModel.INotifyPropertyChanged> listViewItems, bool isVisible = true)
        {
            if (listViewItems.Count == 0)
            {
                return 0;
            }

            List<System.ComponentModel.INotifyPropertyChanged> visibleListViewItems;
            lock (LockRefresh)
            {
                ListViewItems.AddRange(listViewItems);
                if (isVisible)
                {
                    // The predicate adds filter-passing items to FilteredListViewItems as a side
                    // effect, and ToList runs it exactly once per item. With UseFilter off, ret
                    // starts true, so only the search can hide an item.
                    visibleListViewItems = listViewItems.Where(delegate(System.ComponentModel.INotifyPropertyChanged item) { bool ret = true; if (UseFilter && (ret = FilterListViewItem(item))) { FilteredListViewItems.Add(item); } if (UseSearch && ret) { ret = SearchListViewItem(item); } return ret;}).ToList();
                    UIHelper.Invoke(this.Window as DependencyObject, () => { VisibleListViewItems.AddRange(visibleListViewItems); });
                    // The count is of items made visible, not of items added to the master list.
                    return visibleListViewItems.Count;
                }
            }
            return 0;
        }

        /// <summary>
        /// Remove all items from the ListView
        /// </summary>
        public void RemoveAllListViewItems()
        {
            lock (LockRefresh)
            {
                ListViewItems.Clear();
                FilteredListViewItems.Clear();
                // Null makes the setter announce the change and clear the old collection, and the
                // getter then creates an empty one on the next read.
                VisibleListViewItems = null;
            }
        }

        #endregion // Add and remove ListView items

        public void CloseWindow()
        {
            if (this.Window != null)
            {
                this.Window.Close();
            }
        }

        #region === Notify property changed() =================================================
        //
        // Notify PropertyChanged
        //
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string name, bool async = false)
        {
            // The async flag is passed through to UIHelper; PropertyChanged may be null when there
            // are no listeners.
            UIHelper.DispatchPropertyChangedEvent(this, this.PropertyChanged, name, async);
        }
        #endregion // Notify PropertyChanged()
    }
}
