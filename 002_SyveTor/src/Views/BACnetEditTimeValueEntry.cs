/*
 * A WPF dialog for creating or editing one time/value entry, bound to the controller object passed
 * to its constructor. The constructor fills the hour, minute and second pickers and then assigns
 * DataSource, whose change callback makes that controller the window's DataContext. Changing the
 * data type seeds a default value when none exists and swaps the template of the value editor to
 * match. OK asks the controller to save and closes with true only when the save succeeds and the
 * entry has changed.
 */
using SyveTor.Factory.Controller.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for BACnetEditTimeValueEntry.xaml
    /// </summary>
    public partial class BACnetEditTimeValueEntry : Window
    {
        /// <summary>
        /// Set to the inverse of editMode, so it is true only when a new entry is being created.
        /// </summary>
        public bool DataTypeCanChange { get; set; }
        /// <summary>
        /// Filled in the constructor with "False" then "True", in that order.
        /// </summary>
        private List<string> _boolComboBoxValues = new List<string>();
        public List<string> BoolComboBoxValues
        {
            get { return this._boolComboBoxValues; }
        }       
        public BACnetEditTimeValueEntry(DetailViewControllerBACnetEditSchedulerTimeValue vm, bool editMode)
        {
            this._boolComboBoxValues.Add("False");
            this._boolComboBoxValues.Add("True"); 
           

            this.DataTypeCanChange = !editMode;

            // Must run before the pickers are touched, because cbHour, cbMinute and cbSecond are
            // created here.
            this.InitializeComponent();


            this.cbHour.ItemsSource = this.GetIntegerValueDictionary(0, 23);
            this.cbMinute.ItemsSource = this.GetIntegerValueDictionary(0, 59);
            this.cbSecond.ItemsSource = this.GetIntegerValueDictionary(0, 59);
            // Assigning this raises OnDataSourceChanged, which makes the controller the
            // DataContext for every binding in the window.
            this.DataSource = vm;

            // A new entry counts as changed from the start, so pressing OK without edits still
            // returns true.
            if (!editMode)
            {
                this.DataSource.HasChanged = true;
            }
            
        }
               
        /// <summary>
        /// Runs on every assignment of DataSource, including the one in the constructor.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            BACnetEditTimeValueEntry w = o as BACnetEditTimeValueEntry;
            if (w != null)
            {
                w.SetDataSource();                
            }
        }
        public DetailViewControllerBACnetEditSchedulerTimeValue DataSource
        {
            get { return (DetailViewControllerBACnetEditSchedulerTimeValue)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>
        /// The default is null, so DataContext stays unset until the constructor assigns a
        /// controller.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(DetailViewControllerBACnetEditSchedulerTimeValue),
            typeof(BACnetEditTimeValueEntry),
            new PropertyMetadata(null, new PropertyChangedCallback(OnDataSourceChanged)));

        internal void SetDataSource()
        {
            // target is EditTimeValueEntry Window contained DataSource (DetailViewControllerBACnetEditSchedulerTimeValue)
            this.DataContext = this.DataSource;
        }
        
        public int SelectedDay
        {
            get
            {
                return this.DataSource.SelectedDay;
            }
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// A failed save shows a message and leaves DialogResult unset, so the dialog stays open
        /// for correction. Setting DialogResult to either value closes the window.
        /// </summary>
        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            if ( this.DataSource.Save())
            {
                if (this.DataSource.HasChanged == true)
                {
                    this.DialogResult = true;
                }
                else
                {
                    this.DialogResult = false;
                }
            }
            else
            {
                MessageBox.Show(StringTables.Resources.STR_INVALID_VALUE, StringTables.Resources.ProductName);
            }
        }
        
        /// <summary>
        /// For (0, 23) this returns 25 entries: key 255 shown as "*", then keys 0 through 23 shown
        /// as their digits. maxValue must stay below 255, because adding key 255 a second time
        /// throws ArgumentException.
        /// </summary>
        private Dictionary<int, string> GetIntegerValueDictionary(int minValue, int maxValue)
        {
            Dictionary<int, string> integerValueDictionary = new Dictionary<int, string>();

            integerValueDictionary.Add(255, "*");

            for (int index = minValue; index <= maxValue; index++)
            {
                integerValueDictionary.Add(index, index.ToString(CultureInfo.InvariantCulture));
            }    
               
            return integerValueDictionary;
        }

        private void DataTypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox dataTypecomboBox = sender as ComboBox;

            if (dataTypecomboBox != null)
            {
                if (dataTypecomboBox.SelectedItem != null)
                {
                    eBACnetDataType dataType = (eBACnetDataType)dataTypecomboBox.SelectedItem;
                    // A default is seeded only when there is no value yet, so switching type on an
                    // existing entry keeps its current value.
                    if (this.DataSource.Value == null)
                    {
                        if (dataType != eBACnetDataType.Null)
                        {
                            // Boolean gets false and the numeric types get the integer 0. Date and
                            // any other type leave the value null here.
                            switch (dataType)
                            {
                                case eBACnetDataType.Boolean:
                                    this.DataSource.Value = false;
                                    break;                                                          
                                case eBACnetDataType.Enumerated:
                                case eBACnetDataType.Signed:
                                case eBACnetDataType.Unsigned:
                                case eBACnetDataType.Real:
                                case eBACnetDataType.Double:
                                    this.DataSource.Value = 0;
                                    break;                                
                                default:
                                    break;
                            }                                                    
                        }             
                 
                    }

                    // When the value panel is not available, the value and the watermark are left
                    // untouched.
                    if (this.valuePanel != null)
                    {
                        // Clearing the template first makes the editor rebuild even when the new
                        // type uses the same template as the old one.
                        valuePanel.ContentTemplate = null;

                        // Both are made visible again here because choosing Null hides them.
                        this.textBlockValue.Visibility = Visibility.Visible;
                        this.valuePanel.Visibility = Visibility.Visible;
                        if (dataType == eBACnetDataType.Boolean)
                        {
                            this.valuePanel.ContentTemplate = this.gridElement.Resources["templateComboBox"] as DataTemplate;
                        }
                        else if (dataType == eBACnetDataType.Date)
                        {
                            // A stored date, as read ("Monday,24-January-2011") or as saved
                            // ("Monday,05-03-2012"), is kept; anything else becomes the current time.
                            DateTime storedDate;
                            // A value that is already a DateTime is kept as it is. Any other
                            // value, such as the 0 left over from a numeric type, is turned into a
                            // string and parsed with either pattern; if parsing fails, the current
                            // time is used.
                            if (!(this.DataSource.Value is DateTime))
                            {
                                this.DataSource.Value = DateTime.TryParseExact(Convert.ToString(this.DataSource.Value, CultureInfo.InvariantCulture),
                                    new[] { "dddd,d-MMMM-yyyy", "dddd,d-M-yyyy" }, new CultureInfo("en-US"), DateTimeStyles.None, out storedDate)
                                    ? storedDate : DateTime.Now;
                            }
                            this.valuePanel.ContentTemplate = this.gridElement.Resources["templateDatePicker"] as DataTemplate;
                        }
                        else if (dataType == eBACnetDataType.Null)
                        {
                            // Hidden rather than Collapsed, so the dialog layout keeps its space.
                            this.textBlockValue.Visibility = Visibility.Hidden;
                            this.valuePanel.Visibility = Visibility.Hidden;
                        }
                        else if (dataType == eBACnetDataType.Double || dataType == eBACnetDataType.Real )
                        {
                            // Real and Double share the decimal text box. Enumerated, Signed,
                            // Unsigned and any other type fall through to the plain text box.
                            this.valuePanel.ContentTemplate = this.gridElement.Resources["templateTextBoxDouble"] as DataTemplate;
                        }                     
                        else
                        {
                            this.valuePanel.ContentTemplate = this.gridElement.Resources["templateTextBox"] as DataTemplate;
                        }

                        // The watermark is taken from the controller after each switch, so it
                        // always describes the current type.
                        this.textBlockWatermark.Text = this.DataSource.Watermark();
                    }
                }
            }            
        }

        private void PreviewTextInputForNumbersEventHandler(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Marking the event handled discards input that contains neither a digit nor an
            // asterisk.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[0-9\*]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged(String name)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        private void textBoxValue_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // The controller supplies the pattern for the current type. A null pattern means any
            // input is accepted.
            System.Text.RegularExpressions.Regex regex = this.DataSource.GetValidInsertForTextInput();
            if ( regex != null && !regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }           
        }

        private void cboDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
