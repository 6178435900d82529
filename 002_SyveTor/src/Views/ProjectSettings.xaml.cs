/*
 * Code-behind for a project settings view that lists notes in a data grid and works through the
 * ProjectSettingsController held in its DataSource dependency property, whose change callback
 * copies the controller into DataContext. The new button opens a note dialog and, if confirmed,
 * adds the note through the controller, refreshes the grid's view and selects the entry. Delete
 * asks for confirmation, removes the selected note from the current project and hides the main
 * window's details grid. Selecting or clicking a note loads it through the controller.
 */
using SyveTor.Factory.Controller;
using SyveTor.StringTables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für ProjectSettings.xaml
    /// </summary>
    public partial class ProjectSettings : UserControl
    {
        public ProjectSettings(ProjectSettingsController vm)
        {
            InitializeComponent();
            DataSource = vm;
        }

        const string DETAILDATASOURCE = "DataSource";
        /// <summary>
        /// Setting a different value runs OnDataSourceChanged, so the constructor's assignment also
        /// sets DataContext for the XAML bindings.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(DETAILDATASOURCE, typeof(ProjectSettingsController), typeof(ProjectSettings), new PropertyMetadata(null, OnDataSourceChanged));
        static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var dataSource = o as ProjectSettings;
            if (dataSource != null)
            {
                dataSource.SetDataSource();
            }
        }

        public ProjectSettingsController DataSource
        {
            get { return (ProjectSettingsController)this.GetValue(DataSourceProperty); }
            set { this.SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            this.DataContext = DataSource;
        }
        #region Events

        void BtnNewClick(object sender, RoutedEventArgs e)
        {
            var editDialog = new BACnetEditNoteEntry();
            editDialog.ShowDialog();
            // DialogResult is nullable, so a dialog closed without a result counts as cancelled.
            if (editDialog.DialogResult == true)
            {
                NoteEntry dialogNote = new NoteEntry(editDialog.Document);
                DataSource.AddNote(dialogNote, editDialog.Document, editDialog.Caption);
                // Anzeigen Refresh
                CollectionViewSource.GetDefaultView(NoteEntries.ItemsSource).Refresh();
                // Selected after the refresh so the grid's view already contains the new entry.
                noteEntries.SelectedItem = dialogNote;
            }
        }
        public DataGrid NoteEntries
        {
            get { return this.noteEntries; }

        }

        private void BtnDeleteClick(object sender, RoutedEventArgs e)
        {
            // Only SelectedItem, the first selected entry, is removed even when several rows are
            // selected.
            if (noteEntries.SelectedItems.Count > 0)
            {
                if (MessageBox.Show("Wollen Sie die ausgewählte Notiz wirklich löschen?", StringTables.Resources.ProductName, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    var noteEntry = (NoteEntry)noteEntries.SelectedItem;
                    DataSource.CurrentProject.RemoveNode(noteEntry);
                    CollectionViewSource.GetDefaultView(noteEntries.ItemsSource).Refresh();
                    DataSource.CurrentProject.MainApp.AppMainWindow.projectDetailsMainGrid.Visibility = Visibility.Hidden;
                }
            }
        }

        private void NoteEntriesSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var noteEntry = noteEntries.SelectedItem as NoteEntry;
            if (noteEntry != null)
            {
                DataSource.LoadNote(noteEntry);
            }
        }

        /// <summary>
        /// Reloads the note on a left click, because SelectionChanged is not raised when the same
        /// row stays selected.
        /// </summary>
        private void noteEntries_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var noteEntry = noteEntries.SelectedItem as NoteEntry;
            if (noteEntry != null)
            {
                DataSource.LoadNote(noteEntry);
            }
        }

        #endregion
    }
}
