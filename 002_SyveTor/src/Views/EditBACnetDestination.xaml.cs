/*
 * A modal dialog for editing a BACnet destination through a view model passed to the constructor.
 * The view model is stored in the DataSource dependency property, whose change callback copies it
 * into DataContext so XAML bindings resolve against it. The constructor fills the time combo boxes
 * with value lists, and the input handlers filter keystrokes, clamp numbers and hold focus on hex
 * boxes of odd length. OK asks the view model to save and closes with its HasChanged flag as the
 * result.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views
{
    public partial class EditBACnetDestination
        : Window
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
             "DataSource",
             typeof(DetailViewControllerEditBACnetDestination),
             typeof(EditBACnetDestination),
             new PropertyMetadata(null, OnDataSourceChanged)
             );

        public EditBACnetDestination(DetailViewControllerEditBACnetDestination vm, bool editMode)
        {
            // Must run before the ItemsSource assignments, because it creates the named combo
            // boxes.
            this.InitializeComponent();

            cbHour.ItemsSource = GetIntegerValueDictionary(0, 23);
            cbHourTo.ItemsSource = GetIntegerValueDictionary(0, 23);
            cbMinute.ItemsSource = GetIntegerValueDictionary(0, 59);
            cbSecond.ItemsSource = GetIntegerValueDictionary(0, 59);
            cbMinuteTo.ItemsSource = GetIntegerValueDictionary(0, 59);
            cbSecondTo.ItemsSource = GetIntegerValueDictionary(0, 59);
            cbHundreth.ItemsSource = GetIntegerValueDictionary(0, 99);
            cbHundrethTo.ItemsSource = GetIntegerValueDictionary(0, 99);

            // Assigning the property raises OnDataSourceChanged, which sets DataContext.
            this.DataSource = vm;
            if (!editMode)
            {
                // A new destination counts as changed, so OK returns true even if the user edits
                // nothing.
                DataSource.HasChanged = true;
            }

        }

        private static void OnDataSourceChanged(
            DependencyObject o,
            DependencyPropertyChangedEventArgs e)
        {
            // The callback receives the owner as a DependencyObject, so the cast narrows it before
            // use.
            EditBACnetDestination me = o as EditBACnetDestination;
            if (me != null)
            {
                me.SetDataSource();
            }
        }

        public DetailViewControllerEditBACnetDestination DataSource
        {
            get
            {
                return (DetailViewControllerEditBACnetDestination)GetValue(DataSourceProperty);
            }

            set
            {
                SetValue(DataSourceProperty, value);
            }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }

        /// <summary>
        /// Builds a key/display map for a combo box, e.g. (0, 23) gives 255→"*", then 0→"0" through
        /// 23→"23".
        /// </summary>
        private Dictionary<int, string> GetIntegerValueDictionary(int minValue, int maxValue)
        {
            Dictionary<int, string> valueDictionary = new Dictionary<int, string>();
            // Added before the loop so "*" is listed first; maxValue must stay below 255, or Add
            // throws on the duplicate key.
            valueDictionary.Add(255, "*");
            for (int i = minValue; i <= maxValue; i++)
            {
                valueDictionary.Add(i, i.ToString(CultureInfo.InvariantCulture));
            }
            return valueDictionary;
        }

        private void PreviewTextInputForNumbersEventHandler(object sender, TextCompositionEventArgs e)
        {
            // The pattern is unanchored, so text passes if any character is a digit or '*'; for
            // one keystroke that is the character itself.
            System.Text.RegularExpressions.Regex regx = new System.Text.RegularExpressions.Regex("[0-9\\*]");
            if (!regx.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // An address that is not whole hex bytes keeps the dialog open.
            if (!DataSource.Save())
            {
                MessageBox.Show(StringTables.Resources.IncorrectHex);
                return;
            }
            // False when nothing changed, so the caller can skip applying the destination.
            DialogResult = DataSource.HasChanged;
        }

        /// <summary>
        /// Reads through DataSource, so it reflects whatever the view model holds after Save.
        /// </summary>
        public BACnetDestination Destination
        {
            get
            {
                return DataSource.Destination;
            }

        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog.
            DialogResult = false;
        }

        private void txtInstNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox obj = sender as TextBox;
            // One handler serves both boxes and picks the limit by control name. Writing the
            // clamped text raises TextChanged again, but the value then equals the limit, so it
            // settles after one pass. For example, 5000000 becomes 4194303.
            if (obj != null && obj.Name == "txtInstNo")
            {
                uint number = 0;
                if (uint.TryParse(obj.Text, out number))
                {
                    if (number < 0)
                    {
                        obj.Text = "0";
                    }
                    else if (number > 4194303)
                    {
                        obj.Text = "4194303";
                    }
                }
                else
                {
                    // Empty or non-numeric text fails TryParse and is left as typed.
                    e.Handled = true;
                }
            }
            else if (obj != null && obj.Name == "txtNetNo")
            {
                uint number = 0;
                if (uint.TryParse(obj.Text, out number))
                {
                    if (number < 0)
                    {
                        obj.Text = "0";
                    }
                    else if (number > 65535)
                    {
                        obj.Text = "65535";
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        private void TextBoxView_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Allows only hex digits, so addresses are typed as pairs of hex characters.
            System.Text.RegularExpressions.Regex regx = new System.Text.RegularExpressions.Regex("[0-9a-fA-F]");
            if (!regx.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        private void TextBoxView_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox obj = sender as TextBox;
            // Empty text has even length and passes; "A1F" (length 3) is rejected.
            if (obj != null && obj.Text.Length % 2 != 0)
            {
                MessageBox.Show(StringTables.Resources.IncorrectHex);
                // Marking the preview event handled cancels the focus change, keeping the cursor
                // in the box until the length is even.
                e.Handled = true;
            }
        }
    }
}
