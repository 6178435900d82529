/*
 * Shows a priority array as an editable grid in a dialog window and marks which entry is currently
 * in effect. Setting PropertyObject fills an observable collection with one
 * PriorityArrayDisplayItem per key/value entry, binds it to the grid, builds the columns from the
 * property's column descriptions and then highlights the first non-null entry. Edits reach the
 * rows through event handlers: a text box commits its text on focus loss, a button clears an entry
 * to null, and clicking a cell opens a date/time editor seeded from the row or the present value.
 * Each row tracks whether it was changed and restyles itself when it is. OK and Cancel only set
 * the dialog result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics; // For Debugger
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Input;

using SyveTor.StringTables;
using SyveTor.Tools;
using SyveTor.Model.BACnet;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using SyveTor.Model;
using SyveTor.Tools.ObservableCollectionMt;

namespace SyveTor.Controls
{
    /// <summary>
    /// Interaction logic for ViewListEditControlPriorityArray.xaml
    /// </summary>
    public partial class ViewListEditControlPriorityArray : Window
    {
        /// <summary>
        /// The priority array being edited; it is assigned through PropertyObject, which also
        /// rebuilds the grid from it.
        /// </summary>
        private BACnetPropertyObjectListObjectPriorityArray _propertyObject;
        /// <summary>
        /// Row wrapper around one key/value entry. It keeps its own copy of the value, so edits
        /// change this copy and set IsDirty rather than writing into the wrapped entry.
        /// </summary>
        private class PriorityArrayDisplayItem : INotifyPropertyChanged
        {
            private KeyValueObject _keyValueObject;
            private object _value;
            /// <summary>
            /// Set from outside by SetActingValue to bold the entry in effect; Normal for every
            /// other row.
            /// </summary>
            private FontWeight _fontWeight = FontWeights.Normal;
            public PriorityArrayDisplayItem(KeyValueObject kvp)
            {
                KeyValueObject = kvp;
                // A freshly wrapped entry starts clean; only a later accepted change through Value
                // sets IsDirty.
                IsDirty = false;
            }

            KeyValueObject KeyValueObject
            {
                get { return _keyValueObject; }
                set
                {
                    _keyValueObject = value;
                    // An empty or null entry value is stored as null, which the row then shows as
                    // the text NULL.
                    _value = string.IsNullOrEmpty(_keyValueObject.Value) ? null : _keyValueObject.Value;
                    NotifyPropertyChanged("KeyValueObject");
                }
            }
            public Int32 Key { get { return KeyValueObject.Key; } }
            /// <summary>
            /// The entry with key 6 is the only one that cannot be changed; IsReadOnly is its exact
            /// inverse, for bindings that need the opposite sense.
            /// </summary>
            public Boolean IsWritable { get { return (Key != 6); } }
            public Boolean IsReadOnly { get { return (Key == 6); } }
            public String DisplayValue
            {
                get
                {
                    // Date, date-time and time values are formatted by their own helpers; anything
                    // else uses ToString, and null shows as NULL. Matching is by exact type, so a
                    // subclass falls through to ToString.
                    if (Value != null && Value.GetType() == typeof(SolreZo.BACnet.BACnetBaseLibrary.BACnetDate))
                    {
                        SolreZo.BACnet.BACnetBaseLibrary.BACnetDate o = (SolreZo.BACnet.BACnetBaseLibrary.BACnetDate)Value;
                        return BACnetObject.BacnetDateToString(o);
                    }
                    else if (Value != null && Value.GetType() == typeof(SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime))
                    {
                        SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime o = (SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime)Value;
                        return BACnetObject.BacnetDateTimeToString(o);
                    }
                    else if (Value != null && Value.GetType() == typeof(SolreZo.BACnet.BACnetBaseLibrary.BACnetTime))
                    {
                        SolreZo.BACnet.BACnetBaseLibrary.BACnetTime o = (SolreZo.BACnet.BACnetBaseLibrary.BACnetTime)Value;
                        return o.TimeToString();
                    }
                    return (Value == null) ? "NULL" : Value.ToString();
                }

            }
            public Object Value
            {
                get { return _value; }
                set
                {
                    // Text typed as NULL is treated like a real null, so a user can clear an entry
                    // by typing it, just as ButtonSetNull_Click does.
                    if (value != null && value.ToString() == "NULL")
                        value = null;
                    // A non-writable row keeps its old value; Value and DisplayValue are still
                    // announced below so bound controls read the value again and drop the rejected
                    // input.
                    if (IsWritable)
                    {
                        if (value != _value)
                        {
                            _value = value;
                            // Marks the row changed and refreshes the three style properties,
                            // since italic and gray depend on whether the value is now null.
                            IsDirty = true;
                            NotifyPropertyChanged("FontWeight");
                            NotifyPropertyChanged("FontStyle");
                            NotifyPropertyChanged("Foreground");
                        }
                    }

                    NotifyPropertyChanged("Value");
                    NotifyPropertyChanged("DisplayValue");
                }
            }
            public Boolean IsDirty { get; set; }
            public FontWeight FontWeight
            {
                get { return _fontWeight; }
                set
                {
                    _fontWeight = value;
                    NotifyPropertyChanged("FontWeight");
                }
            }
            public FontStyle FontStyle
            {
                get
                {
                    FontStyle fs = FontStyles.Normal;
                    // Empty entries are italic and, through Foreground, gray, so they stand apart
                    // from priorities that hold a value.
                    if (this.DisplayValue == "NULL")
                        fs = FontStyles.Italic;
                    return fs;
                }
            }

            public Brush Foreground
            {
                get
                {
                    SolidColorBrush brush = Brushes.Black;
                    if (this.DisplayValue == "NULL")
                        brush = Brushes.DarkGray;
                    return brush;
                }
            }


            #region INotifyPropertyChanged Members

            /// <summary>
            /// Raises PropertyChanged only when there is a subscriber; the names passed in must
            /// match the property names exactly for bindings to update.
            /// </summary>
            private void NotifyPropertyChanged(String propertyName)
            {
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion
        }

        /// <summary>
        /// The grid source has to exist before PropertyObject is set, because the setter clears and
        /// refills it. The window starts out read-only.
        /// </summary>
        public ViewListEditControlPriorityArray()
        {
            InitializeComponent();
            DataGridSource = new SyveTor.Tools.ObservableCollectionMt.ObservableCollectionMt<PriorityArrayDisplayItem>();
            IsReadOnly = true;
        }

        /// <summary>
        /// Finds the entry currently in effect: walking the grid rows in order, every row is reset
        /// to normal weight and the first row whose value is neither null nor the text NULL is
        /// bolded and copied to txtActVal. Example: if only keys 8 and 16 hold values, the key 8
        /// row wins. If no row has a value, txtActVal keeps its previous text.
        /// </summary>
        private void SetActingValue()
        {
            BACnetPropertyObjectListObject PropertyObject = _propertyObject;
            if (PropertyObject != null)
            {
                PropertyObject.ItemsSource.Sort(SyveTor.Tools.Sorting.CompareKeyValueObject);
                Boolean flag_ActFound = false;
                foreach (var item in dgEntries.Items)
                {
                    PriorityArrayDisplayItem e = item as PriorityArrayDisplayItem;
                    if (e != null)
                    {
                        e.FontWeight = FontWeights.Normal;
                        if (!flag_ActFound)
                        {
                            if (e.Value != null && e.Value.ToString() != "NULL")
                            {
                                txtActVal.Text = e.Value.ToString();
                                e.FontWeight = FontWeights.Bold;
                                flag_ActFound = true;
                            }
                        }
                    }
                }
            }
        }

        private SyveTor.Tools.ObservableCollectionMt.ObservableCollectionMt<PriorityArrayDisplayItem> DataGridSource { get; set; }
        public BACnetPropertyObjectListObjectPriorityArray PropertyObject
        {
            get
            {
                return _propertyObject;
            }
            set
            {
                // The caption is read straight away, so the value assigned here must not be null.
                _propertyObject = value;
                this.Title = "BACeye - " + _propertyObject.Caption;

                BACnetPropertyObjectListObject PropertyObject = _propertyObject;
                if (PropertyObject != null)
                {
                    // The collection is cleared and refilled on every assignment, so rows from a
                    // previous property, including their unsaved edits, are discarded.
                    DataGridSource.Clear();
                    foreach (KeyValueObject kvp in PropertyObject.ItemsSource)
                    {
                        DataGridSource.Add(new PriorityArrayDisplayItem(kvp));
                    }
                    dgEntries.ItemsSource = DataGridSource;
                    // AddColumns reads PropertyObject, which is already set at this point.
                    AddColumns();
                }
                // Also runs when value is null; SetActingValue then does nothing because it checks
                // the property itself.
                SetActingValue();
            }
        }



        private void CancelClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and hands false
            // back to the caller.
            DialogResult = false;
        }

        public Object NewValue { get; set; }
        public Boolean IsReadOnly { get; set; }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            // Closes the dialog reporting true; this handler copies no row values anywhere itself.
            DialogResult = true;
        }

        #region DataGrid

        /// <summary>
        /// Builds one grid column per entry of PropertyObject.ItemsSourceColumns, in that order,
        /// through AddTextColumn; the cell templates come from the window's resources.
        /// </summary>
        private void AddColumns()
        {
            DataGridTemplateColumn xt = new DataGridTemplateColumn();
            xt.CellTemplate = Resources["tmplEdit"] as DataTemplate;
            xt.MinWidth = 20;
            xt.Width = 20;
            xt.CanUserResize = false;

            foreach (DataGridColumInfo colInfo in PropertyObject.ItemsSourceColumns)
            {
                AddTextColumn(colInfo.PropertyName, colInfo.Header, dgEntries, colInfo.IsReadOnly);
            }

            DataGridTemplateColumn yb = new DataGridTemplateColumn();
            yb.CellTemplate = Resources["tmplButtonSetNull"] as DataTemplate;
            yb.MinWidth = 20;
            yb.Width = 26;
            yb.CanUserResize = false;
        }

        private void AddTextColumn(String PropertyName, String Header, DataGrid dg, bool isReadOnly)
        {
            // The priority column is recognized by its localized header text, not by property
            // name, and becomes a plain bound text column that honors the description's read-only
            // flag.
            if (Header == StringTables.Resources.Prio)
            {
                Binding binding = new Binding(PropertyName);

                DataGridTextColumn dtc = new DataGridTextColumn()
                {
                    Header = Header,
                    Binding = binding,
                    IsReadOnly = isReadOnly,
                    CanUserResize = false
                };

                dg.Columns.Add(dtc);
            }
            else
            {
                DataTemplate selTemplate;
                // Every other column shows the value. The template depends on the exact type of
                // the present value: date, date-time and time properties get the date-time
                // template, and every other type gets the plain value template.
                if (PropertyObject.PresentValue.GetType() == typeof(BACnetPropertyObjectBACnetDate) ||
                    PropertyObject.PresentValue.GetType() == typeof(BACnetPropertyObjectBACnetDateTime) ||
                    PropertyObject.PresentValue.GetType() == typeof(BACnetPropertyObjectBACnetTime))
                {
                    //value_datetime_column
                    selTemplate = Resources["tmplValueDateTime"] as DataTemplate;
                }
                else
                {
                    //value_column
                    selTemplate = Resources["tmplValue"] as DataTemplate;
                }

                // The isReadOnly argument is not used here; the value column is always marked
                // read-only at grid level.
                DataGridTemplateColumn dtc = new DataGridTemplateColumn()
                {
                    Header = Header,
                    CellStyle = Resources["ActiveCellStyle"] as Style,
                    IsReadOnly = true,
                    CanUserResize = false,
                    CellTemplate = selTemplate
                };
                dg.Columns.Add(dtc);
            }
        }



        /// <summary>
        /// Clears the row behind the clicked element by assigning null; for the key 6 row the Value
        /// setter keeps the old value.
        /// </summary>
        private void ButtonSetNull_Click(object sender, RoutedEventArgs e)
        {
            var selObject = sender as FrameworkElement;
            if (selObject != null && selObject.DataContext != null)
            {
                var dispItem = selObject.DataContext as PriorityArrayDisplayItem;
                if (dispItem != null)
                {
                    dispItem.Value = null;
                }
            }
        }

        
        /// <summary>
        /// Commits a text box's text to its row only when focus leaves, so typing alone changes
        /// nothing. The value is stored as a string, and typing NULL clears the entry.
        /// </summary>
        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var selObject = sender as FrameworkElement;
            var selTextbox = sender as TextBox;
            if (selTextbox != null && selObject != null && selObject.DataContext != null)
            {
                var dispItem = selObject.DataContext as PriorityArrayDisplayItem;
                if (dispItem != null)
                {
                    dispItem.Value = selTextbox.Text;
                }
            }
        }

        /// <summary>
        /// Opens the date/time editor for one row. The starting value is chosen by the exact type
        /// of the present value; if that type is none of the three, or no start value is found, no
        /// dialog opens. A cancelled dialog or a null result leaves the row unchanged.
        /// </summary>
        private void EditBacnetDateTime(PriorityArrayDisplayItem kvpDisplayItem)
        {
            object dateTimeVal = null;
            if (PropertyObject.PresentValue.GetType() == typeof(BACnetPropertyObjectBACnetDate))
            {
                dateTimeVal = SetDateWithBACnetDate(kvpDisplayItem);
            }
            else if (PropertyObject.PresentValue.GetType() == typeof(BACnetPropertyObjectBACnetDateTime))
            {
                dateTimeVal = SetDateWithBACnetDateTime(kvpDisplayItem);
            }
            else if (PropertyObject.PresentValue.GetType() == typeof(BACnetPropertyObjectBACnetTime))
            {
                dateTimeVal = SetDateWithBACnetTime(kvpDisplayItem);
            }

            if (dateTimeVal != null)
            {
                // The editor receives the property's caption and its UsePattern along with the
                // start value.
                EditBACnetDateTime dlg = new EditBACnetDateTime(dateTimeVal, PropertyObject.Caption, PropertyObject.UsePattern);
                dlg.ShowDialog();

                if (dlg.DialogResult == true)
                {
                    object newValue = dlg.NewValue;

                    if (newValue != null)
                    {
                        kvpDisplayItem.Value = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Start value for a time: the present value's time, replaced by the row's own value when
        /// that is already a time. Example: present value 10:00 and row value 08:30 open the editor
        /// at 08:30, while a row holding NULL opens it at 10:00.
        /// </summary>
        private object SetDateWithBACnetTime(PriorityArrayDisplayItem kvpDisplayItem)
        {
            object dateTimeVal = null;
            BACnetPropertyObjectBACnetTime time = PropertyObject.PresentValue as BACnetPropertyObjectBACnetTime;
            if (time != null)
            {
                dateTimeVal = time.Value;
            }

            if (kvpDisplayItem.Value != null && kvpDisplayItem.Value.GetType() == typeof(SolreZo.BACnet.BACnetBaseLibrary.BACnetTime))
            {
                dateTimeVal = kvpDisplayItem.Value as SolreZo.BACnet.BACnetBaseLibrary.BACnetTime;
            }

            return dateTimeVal;
        }

        /// <summary>
        /// Same choice as SetDateWithBACnetTime for date-time values: the row's value wins over the
        /// present value only when its type matches exactly.
        /// </summary>
        private object SetDateWithBACnetDateTime(PriorityArrayDisplayItem kvpDisplayItem)
        {
            object dateTimeVal = null;
            BACnetPropertyObjectBACnetDateTime dateTime = PropertyObject.PresentValue as BACnetPropertyObjectBACnetDateTime;
            if (dateTime != null)
            {
                dateTimeVal = dateTime.Value;
            }

            if (kvpDisplayItem.Value != null && kvpDisplayItem.Value.GetType() == typeof(SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime))
            {
                dateTimeVal = kvpDisplayItem.Value as SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime;
            }

            return dateTimeVal;
        }

        /// <summary>
        /// Same rule for plain dates: the present value's date, unless the row already holds a
        /// date.
        /// </summary>
        private object SetDateWithBACnetDate(PriorityArrayDisplayItem kvpDisplayItem)
        {
            object dateTimeVal = null;
            BACnetPropertyObjectBACnetDate date = PropertyObject.PresentValue as BACnetPropertyObjectBACnetDate;
            if (date != null)
            {
                dateTimeVal = date.Value;
            }

            if (kvpDisplayItem.Value != null && kvpDisplayItem.Value.GetType() == typeof(SolreZo.BACnet.BACnetBaseLibrary.BACnetDate))
            {
                dateTimeVal = kvpDisplayItem.Value as SolreZo.BACnet.BACnetBaseLibrary.BACnetDate;
            }

            return dateTimeVal;
        }


        #endregion DataGrid

        /// <summary>
        /// Clicking a cell opens the date/time editor for the row under it; for properties whose
        /// present value is not a date, date-time or time, EditBacnetDateTime does nothing.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var selObject = sender as FrameworkElement;
            if (selObject != null && selObject.DataContext != null)
            {
                var dispItem = selObject.DataContext as PriorityArrayDisplayItem;
                if (dispItem != null)
                {
                    EditBacnetDateTime(dispItem);
                }
            }
        }
    }
}
