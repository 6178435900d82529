/*
 * Dialog window for editing a note entry; the OK and Cancel buttons set DialogResult, which closes
 * a dialog opened with ShowDialog, and the caller then reads the caption and text from the
 * embedded entryView.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for BACnetEditNoteEntry.xaml
    /// </summary>
    public partial class BACnetEditNoteEntry : Window
    {
        public BACnetEditNoteEntry()
        {
            InitializeComponent();
            Title = "BACeye - " + SyveTor.StringTables.Resources.Notes;
        }

        void BtnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        public string Caption
        {
            get { return entryView.Caption; }
        }

        /// <summary>
        /// Returns the entry view's TextRange, so the caller reads or changes the edited text
        /// directly.
        /// </summary>
        public System.Windows.Documents.TextRange Document
        {
            get 
            {
                return entryView.Document;
            }
        }
    }
}
