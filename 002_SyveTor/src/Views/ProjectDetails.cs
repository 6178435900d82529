/*
 * Shows a project in a dialog by making it the data context for the XAML bindings; the close
 * button ends the dialog with a true result.
 */
using System.Windows;
using SyveTor.Model;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for ProjectDetails.xaml
    /// </summary>
    public partial class ProjectDetails
    {
        public ProjectDetails(Project currentProject)
        {
            InitializeComponent();
            DataContext = currentProject;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
