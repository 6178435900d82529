/*
 * Shows the given text in a text box. Its one handler sets DialogResult true even for the cancel
 * button, which closes a dialog shown with ShowDialog.
 */
using System.Windows;

namespace SyveTor.Views
{
    /// <summary>
    ///     Interaktionslogik für DialogShowLog.xaml
    /// </summary>
    public partial class DialogShowLog
    {
        public DialogShowLog(string textToShow)
        {
            InitializeComponent();
            logTextBox.Text = textToShow;
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
