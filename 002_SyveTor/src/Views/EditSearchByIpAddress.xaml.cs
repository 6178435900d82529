/*
 * Implements a dialog where the user types an IP address, has the controller look for a device
 * there, and can accept the result. When the dialog is built, it assigns the controller to
 * DataSource, which also makes it the DataContext. Search disables Accept and hands the controller
 * two callbacks: one to run when property reading finishes and one to show messages. Once reading
 * finishes, the text fields are filled and Accept is re-enabled only for a device that is in
 * neither the device list nor the static list. Accept adds a static address binding to the project
 * if that instance number has none yet, then updates the factory's bound devices.
 */
using System.ComponentModel;
using System.Windows;
using System;
using System.Text.RegularExpressions;
using System.Windows.Input;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaktionslogik für EditSearchByIpAddress.xaml.
    /// </summary>
    public partial class EditSearchByIpAddress : Window
    {
        public static readonly DependencyProperty DataSourceProperty =
        DependencyProperty.Register(
            "DataSource", 
            typeof (DetailViewControllerEditSearchByIpAddress), 
            typeof (EditSearchByIpAddress), 
            new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// Copies each new DataSource value into DataContext, including the value assigned by the
        /// constructor.
        /// </summary>
        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            EditSearchByIpAddress value = o as EditSearchByIpAddress;
            if (value != null)
            {
                value.DataContext = value.DataSource;
            }
        }

        public DetailViewControllerEditSearchByIpAddress DataSource
        {
            get { return (DetailViewControllerEditSearchByIpAddress)GetValue(DataSourceProperty); }
            set
            {
                SetValue(DataSourceProperty, value);
            }
        }

        public EditSearchByIpAddress(DetailViewControllerEditSearchByIpAddress vm)
        {
            // This runs before InitializeComponent, so the DataContext is already set when the
            // XAML elements are created.
            DataSource = vm;
            InitializeComponent();
            TxtIpAddr.Focus();
        }

        private void BtnCancelClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void showProcessMessage(string message)
        {
            MessageBox.Show(message);
        }

        private void BtnSearchClick(object sender, RoutedEventArgs e)
        {
            // Accept stays disabled until the finish callback confirms a device that can be added.
            BtnAccept.IsEnabled = false;
            bool success = DataSource.ProcessIpInput(TxtIpAddr.Text, OnDidFinishedReadingPropertiesAction,showProcessMessage);
            if (success)
            {
                // The wait cursor is set only when the controller reports success, and the finish
                // callback restores the arrow.
                Cursor = Cursors.Wait;
            }
        }

        private void OnDidFinishedReadingPropertiesAction()
        {
            Cursor = Cursors.Arrow;
            bool deviceFound = DataSource.DeviceFound();
            if (deviceFound)
            {
                Model.BACnet.BACnetDevice device = DataSource.BacNetDevice;
                int instNumber = device.InstNumber;
                // Formats the number with the invariant culture so the text does not depend on the
                // user's locale.
                TxtInstNumber.Text = instNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                TxtDeviceName.Text = device.DeviceName.Value;
                TxtDescription.Text = device.Description.Value;
                TxtLocation.Text = device.Location.Value;
                TxtModelName.Text = device.ModelName.Value;
                // Both duplicate checks return early, which leaves Accept disabled after the
                // message is shown.
                if (DataSource.AlreadyInDeviceList())
                {
                    MessageBox.Show(
                        string.Format(StringTables.DialogsText.EditSearchByIpAddress_AlreadyInDeviceListMessage, instNumber,TxtIpAddr.Text));
                    return;
                }
                if(DataSource.AlreadyInStaticList())
				{
                    MessageBox.Show(
                        string.Format(StringTables.DialogsText.EditSearchByIpAddress_AlreadyInStaticListMessage, instNumber,TxtIpAddr.Text));
                    return;
				}
                BtnAccept.IsEnabled = true;
            }
            else
            {
                // Clears the fields so a failed search does not leave data from an earlier device
                // on screen.
                TxtInstNumber.Text = null;
                TxtDeviceName.Text = null;
                TxtDescription.Text = null;
                TxtLocation.Text = null;
                TxtModelName.Text = null;
                MessageBox.Show(StringTables.DialogsText.DeviceNotFound);
                BtnAccept.IsEnabled = false;
            }
        }

        
        public BACnetDeviceInstance Inst { get; set; }


      
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged(string name)
        {
            // Copies the handler to a local so it cannot become null between the check and the
            // call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        
        private void BtnAccept_Click(object sender, RoutedEventArgs e)
        {
            Model.BACnet.BACnetDevice device = DataSource.BacNetDevice;
            // A binding is added only if this instance number has none yet, but the factory update
            // below runs either way.
            if (! DataSource.CurrentProject.StaticDeviceAddressBindingController.InstNumbers.Contains((uint) device.InstNumber))
            {
                    BacNetStaticDeviceAddressBinding tmp =
                        new BacNetStaticDeviceAddressBinding ((UInt32)device.InstNumber, (UInt16)0, device.BacNetMac, device.DeviceAddress + ":" + device.Port, StringTables.DialogsText.EditSearchByIpAddress_StaticEntryComment);
                DataSource.CurrentProject.StaticDeviceAddressBindingController.AddListViewItem(tmp, true);
            }
            BACnetObjectFactory.SetSingleStaticallyBoundDevices(device.Instance);
            // Setting DialogResult to true tells the caller that the dialog was accepted.
            DialogResult = true;
            BACnetObjectFactory.ShowStaticallyBoundDevices();
            Close();
        }

        private void TxtIpAddr_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {

            // The pattern is unanchored, so typed text passes if any one character is a digit, dot
            // or colon; "a1" passes, while "a" is blocked.
            Regex regex = new Regex ("[0-9.:]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }
    }
}
