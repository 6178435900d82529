/*
 * Dialog that edits one object property reference held by a
 * DetailViewControllerEditListOfObjectPropertyReference, which becomes the DataContext through the
 * DataSource dependency property. When it is not in edit mode, the constructor marks the
 * controller as changed straight away. Keystrokes in the numeric fields are filtered to digits,
 * and the array index also accepts a minus sign. OK asks the controller to Save. On success the
 * window closes with true. On failure, the reported invalid field either closes the window with
 * false or turns the matching label red and leaves the window open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using System.Text.RegularExpressions;
using SyveTor.Controls;
using SyveTor.Factory.Controller;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für EditListOfObjectPropertyReference.xaml
    /// </summary>
    public partial class EditListOfObjectPropertyReference : Window
    {
        public EditListOfObjectPropertyReference(DetailViewControllerEditListOfObjectPropertyReference vm, bool isEditMode)
        {
            this.InitializeComponent();
            this.DataSource = vm;
            // For a new entry, HasChanged is set before any edit so the controller treats the
            // entry as changed from the start.
            if (!isEditMode)
            {
                vm.HasChanged = true;
            }
        }

        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
            typeof(DetailViewControllerEditListOfObjectPropertyReference), typeof(EditListOfObjectPropertyReference),
            new PropertyMetadata(null, new PropertyChangedCallback(OnDataSourceChanged)));

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            EditListOfObjectPropertyReference c = o as EditListOfObjectPropertyReference;
            if (c != null)
            {
                c.SetDataSource();
            }
        }

        public DetailViewControllerEditListOfObjectPropertyReference DataSource
        {
            get
            {
                return (DetailViewControllerEditListOfObjectPropertyReference)GetValue(DataSourceProperty);
            }
            set
            {
                SetValue(DataSourceProperty, value);
            }
        }

        internal void SetDataSource()
        {
            DataContext = this.DataSource;
        }

        private void txtArrayIndex_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // IsMatch is unanchored, so a multi-character input passes if any one character is a
            // digit or a minus. For typed keys, '7' or '-' passes, while 'a' is marked Handled and
            // never reaches the box.
            Regex regex = new Regex("[0-9\\-]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        private void txt_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            // Same filter without the minus, so only the digits 0 to 9 get through for a single
            // typed character.
            Regex regex = new Regex("[0-9]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // When the window is shown with ShowDialog, setting DialogResult closes it.
            this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Color cB = Colors.Black;
            Color cR = Colors.Red;
            SolidColorBrush bB = new SolidColorBrush(cB);
            SolidColorBrush bR = new SolidColorBrush(cR);
            // Both labels are reset to black first, so red marks from an earlier failed Save are
            // cleared before the new result is shown.
            this.lblProperty.Foreground = bB;
            this.lblObjectType.Foreground = bB;
            DetailViewControllerEditListOfObjectPropertyReference.eInvaldFields inv;
            if (this.DataSource.Save(out inv))
            {
                this.DialogResult = true;
            }
            else
            {
                switch (inv)
                {
                    // Save failed without naming a field, so the window closes with false, just as
                    // Cancel does.
                    case DetailViewControllerEditListOfObjectPropertyReference.eInvaldFields.None:
                        this.DialogResult = false;
                        break;
                    case DetailViewControllerEditListOfObjectPropertyReference.eInvaldFields.PropertyId:
                        // The field cases leave DialogResult unset, so the window stays open and
                        // the user can correct the red-marked field.
                        this.lblProperty.Foreground = bR;
                        break;
                    case DetailViewControllerEditListOfObjectPropertyReference.eInvaldFields.ObjectType:
                        this.lblObjectType.Foreground = bR;
                        break;
                    default:
                        break;
                }
            }

        }
    }
}
