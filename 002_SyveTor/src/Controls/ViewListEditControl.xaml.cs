using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.Views;

namespace SyveTor.Controls
{
    /// <summary>
    /// Editor of a list property that has no editor of its own. The grid holds copies of the
    /// property's rows, so Cancel leaves the property as it was. OK returns the edited list as
    /// NewValue for string lists, bit arrays, unsigned lists and property reference lists; for
    /// other lists NewValue stays null.
    /// </summary>
    public partial class ViewListEditControl : Window
    {
        private BACnetPropertyObject _propertyObject;
        private readonly ObservableCollection<object> _rows = new ObservableCollection<object>();
        private bool _hasChanged;

        public ViewListEditControl()
        {
            InitializeComponent();
            dgEntries.ItemsSource = _rows;
            AddAndRemoveButtons.BtnNew.Click += BtnNewClick;
            AddAndRemoveButtons.BtnDelete.Click += BtnDeleteClick;
        }

        public object NewValue { get; private set; }

        /// <summary>
        /// Rows and columns come from the property's ItemsSource and ItemsSourceColumns; rows can
        /// be added and removed only where the property allows it.
        /// </summary>
        public BACnetPropertyObject PropertyObject
        {
            get { return _propertyObject; }
            set
            {
                _propertyObject = value;
                Title = value.Caption;
                Width = value.EditDialogWidth;
                Height = value.EditDialogHeight;
                AddAndRemoveButtons.Visibility = value.CanAddAndRemove ? Visibility.Visible : Visibility.Collapsed;

                _rows.Clear();
                // Each list type has its own ItemsSource property, so it is read by name.
                var itemsSource = value.GetType().GetProperty("ItemsSource")?.GetValue(value) as IEnumerable;
                if (itemsSource != null)
                {
                    foreach (object item in itemsSource)
                    {
                        _rows.Add(CopyRow(item));
                    }
                }

                dgEntries.Columns.Clear();
                foreach (DataGridColumInfo info in value.ItemsSourceColumns ?? new List<DataGridColumInfo>())
                {
                    DataGridBoundColumn column;
                    if (info.ColumnType == eColumnType.CheckBoxColumn)
                    {
                        column = new DataGridCheckBoxColumn();
                    }
                    else
                    {
                        column = new DataGridTextColumn();
                    }
                    column.Header = info.Header;
                    column.Binding = new Binding(info.PropertyName);
                    column.IsReadOnly = info.IsReadOnly;
                    dgEntries.Columns.Add(column);
                }
            }
        }

        /// <summary>
        /// Rows of the editable kinds are copied; other rows are only shown, so they stay as they
        /// are.
        /// </summary>
        private static object CopyRow(object item)
        {
            var keyValue = item as KeyValueObject;
            if (keyValue != null)
            {
                return new KeyValueObject { Key = keyValue.Key, Value = keyValue.Value };
            }
            var keyValueUInt = item as KeyValueObjectUInt;
            if (keyValueUInt != null)
            {
                return new KeyValueObjectUInt { Key = keyValueUInt.Key, Value = keyValueUInt.Value, Value2 = keyValueUInt.Value2 };
            }
            var keyValueBool = item as KeyValueObjectBool;
            if (keyValueBool != null)
            {
                return new KeyValueObjectBool { Key = keyValueBool.Key, Value = keyValueBool.Value, Description = keyValueBool.Description };
            }
            var reference = item as BACnetDevObjPropRefGridDisplay;
            if (reference != null)
            {
                // The display's constructor copies the reference.
                return new BACnetDevObjPropRefGridDisplay(reference.DevObjPropRef);
            }
            return item;
        }

        /// <summary>
        /// New unsigned entries take the property's default entry value; a new property reference
        /// is entered in its edit dialog.
        /// </summary>
        private void BtnNewClick(object sender, RoutedEventArgs e)
        {
            var listUInt = PropertyObject as BACnetPropertyObjectListUInt;
            if (listUInt != null)
            {
                _rows.Add(new KeyValueObjectUInt { Key = listUInt.DefaultEntryValue });
                _hasChanged = true;
            }
            else if (PropertyObject is BACnetPropertyObjectListBACnetDevObjPropReference)
            {
                var reference = new BACnetDevObjPropRefGridDisplay(new BACnetDevObjPropReference());
                if (EditReference(reference, false))
                {
                    _rows.Add(reference);
                }
            }
        }

        private void BtnDeleteClick(object sender, RoutedEventArgs e)
        {
            foreach (object row in dgEntries.SelectedItems.Cast<object>().ToList())
            {
                _rows.Remove(row);
                _hasChanged = true;
            }
        }

        private void DgEntriesMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var reference = dgEntries.SelectedItem as BACnetDevObjPropRefGridDisplay;
            if (reference != null && PropertyObject.CanAddAndRemove)
            {
                EditReference(reference, true);
            }
        }

        /// <summary>
        /// The dialog writes a confirmed reference into the row itself.
        /// </summary>
        private bool EditReference(BACnetDevObjPropRefGridDisplay reference, bool isEditMode)
        {
            var dialog = new EditListOfObjectPropertyReference(new DetailViewControllerEditListOfObjectPropertyReference(reference), isEditMode) { Owner = this };
            if (dialog.ShowDialog() == true)
            {
                _hasChanged = true;
                return true;
            }
            return false;
        }

        private void DgEntriesCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit)
            {
                _hasChanged = true;
            }
        }

        /// <summary>
        /// As in the other list editors, OK without a change closes like Cancel.
        /// </summary>
        private void OkClick(object sender, RoutedEventArgs e)
        {
            dgEntries.CommitEdit(DataGridEditingUnit.Row, true);
            if (PropertyObject is BACnetPropertyObjectListString)
            {
                NewValue = _rows.Cast<KeyValueObject>().Select(r => r.Value).ToList();
            }
            else if (PropertyObject is BACnetPropertyObjectBitArray)
            {
                NewValue = new BitArray(_rows.Cast<KeyValueObjectBool>().Select(r => r.Value).ToArray());
            }
            else if (PropertyObject is BACnetPropertyObjectListUInt)
            {
                NewValue = _rows.Cast<KeyValueObjectUInt>().Select(r => r.Key).ToList();
            }
            else if (PropertyObject is BACnetPropertyObjectListBACnetDevObjPropReference)
            {
                NewValue = _rows.Cast<BACnetDevObjPropRefGridDisplay>().Select(r => r.DevObjPropRef).ToList();
            }
            DialogResult = _hasChanged;
        }
    }
}
