/*
 * A small dialog that edits a string: OK copies the text box into Value and sets Result true,
 * Cancel keeps the passed-in Value.
 */
using System.Windows;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for BACnetEditStringValue.xaml
    /// </summary>
    public partial class BACnetEditStringValue
    {
        public string Value { get; set; }
        /// <summary>
        /// Stays false unless OK is clicked, including when the window is closed some other way.
        /// </summary>
        public bool Result { get; set; }

        public BACnetEditStringValue(string val)
        {
            InitializeComponent();
            Value = val;
            NoteTextBox.Text = val;
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            Result = false;
            Close();
        }

        private void BtnOkClick(object sender, RoutedEventArgs e)
        {
            Result = true;
            Value = NoteTextBox.Text;
            Close();
        }
    }
}
