using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using SyveTor.Controls;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Factory.Controller;
using SyveTor.StringTables;
using System.Text.RegularExpressions;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for EditBacNetRecipient.xaml
    /// </summary>
    public partial class EditBacNetRecipient : Window
    {
        #region Constructor

        public EditBacNetRecipient(DetailViewControllerEditBacNetRecipient vm, bool editMode)
            : base()
        {
            InitializeComponent();

            DataSource = vm;


            // A new recipient counts as changed from the start, so pressing OK returns true even
            // if no field was edited.
            if (!editMode)
                DataSource.HasChanged = true;
        }

        #endregion

        #region DataSource Protocol

        /// <summary>
        /// This dependency property object acts as data binding between the ViewModel of this view <see cref="SyveTor.Factory.Controller.BACnet.DetailViewControllerEditBacNetRecipient"/> and the view.
        /// <note importance="high">Method <see cref="OnDataSourceChanged"/> is part of this implementation. OnDataSourceChanged()</note>
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty =
            DependencyProperty.Register("DataSource", typeof(DetailViewControllerEditBacNetRecipient), typeof(EditBacNetRecipient), new PropertyMetadata(null, OnDataSourceChanged));

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var view = o as EditBacNetRecipient;
            if (view != null)
            {
                view.SetDataSource();
            }
        }

        /// <summary>
        /// Gets or sets the ViewModel <see cref="SyveTor.Factory.Controller.BACnet.DetailViewControllerEditBacNetRecipient"/> of this view.
        /// </summary>
        public DetailViewControllerEditBacNetRecipient DataSource
        {
            get
            {
                return (DetailViewControllerEditBacNetRecipient)GetValue(DataSourceProperty);
            }
            set
            {
                SetValue(DataSourceProperty, value);
            }
        }

        /// <summary>
        /// Sets the DataSource as DataContext of this view. Called whenever DataSource changes.
        /// </summary>
        internal void SetDataSource()
        {
            DataContext = DataSource;
        }
        #endregion

        #region Event Methods
        private void PreviewTextInputForNumbersEventHandler(object sender, TextCompositionEventArgs e)
        {
            // Only digits and '*' get through; a composition that contains none of these
            // characters is swallowed.
            Regex regex = new Regex("[0-9\\*]");
            if(!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        } 

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // An address that is not whole hex bytes keeps the dialog open.
            if (!DataSource.Save())
            {
                MessageBox.Show(SyveTor.StringTables.Resources.IncorrectHex);
                return;
            }
            // The dialog result follows HasChanged after saving, so OK on an unchanged recipient
            // in edit mode returns false, as Cancel does.
            DialogResult = DataSource.HasChanged;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void txtInstNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = sender as TextBox;

            // One handler serves both boxes and tells them apart by control name, so the names
            // checked here must match the names the boxes carry.
            if (textbox != null && textbox.Name == "txtInstNo")
            {
                uint result;

                if (uint.TryParse(textbox.Text, out result))
                {
                    // Values above the limit are replaced by the limit itself: typing 5000000
                    // leaves "4194303" in the box.
                    if (result > 4194303)
                    {
                        textbox.Text = "4194303";
                    }
                }
                else
                {
                    // Text that does not parse as uint, for example empty or negative, stays in
                    // the box; the event is only marked handled.
                    e.Handled = true;
                }
            }
            else if (textbox != null && textbox.Name == "txtNetNo")
            {
                uint result;

                if (uint.TryParse(textbox.Text, out result))
                {
                    // Same clamping for the network number: 70000 becomes "65535".
                    if (result > 65535)
                    {
                        textbox.Text = "65535";
                    }
                }
                else
                {
                    e.Handled = true;
                    return;
                }
            }
        }
        #endregion

        private void TextBoxView_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches one hex digit anywhere in the input text, so only input with no
            // hex digit at all is rejected.
            Regex regex = new Regex("[0-9a-fA-F]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        private void TextBoxView_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textbox = sender as TextBox;
            // Hex text must hold an even number of characters, whole bytes only: "ABC" fails and
            // "0ABC" passes. An empty box passes as well.
            if(textbox != null && textbox.Text.Length % 2 != 0)
            {
                MessageBox.Show(SyveTor.StringTables.Resources.IncorrectHex);
                // Marking the event handled keeps keyboard focus in the box until the hex length
                // is even.
                e.Handled = true;
            }
        }


    }
}
