/*
 * Code-behind for a dialog that edits BACnet communication settings held by a
 * ProtocolSettingsAndOptionsControllerBACnet. Any edit to text, a check box or a selection enables
 * the Save button. Values are pushed into the controller only on Save, through explicit
 * UpdateSource calls, and are pulled back into the controls whenever the dialog becomes visible.
 * On Save, a changed IP address or port is first checked against connections already in use. The
 * check for a network restart then runs before the bindings are pushed, so the controller's stored
 * values are compared with the edited ones.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.StringTables;

namespace SyveTor.Views
{
    /// <summary>
    ///    Dialog Box für BACnet Kommunikations Parameter
    /// </summary>
    public partial class ProtocolSettingsBACnet
    {
        #region Fields (3)

        /// <summary>
        /// The change callback copies every new DataSource into DataContext through SetDataSource.
        /// </summary>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof (ProtocolSettingsAndOptionsControllerBACnet), typeof (ProtocolSettingsBACnet),
            new PropertyMetadata(null, OnDataSourceChanged));

        /// <summary>
        /// True only while the constructor runs. ForeignDeviceCheckedEventHandler ignores check
        /// events during this time, so events raised while the XAML loads do not toggle the
        /// foreign-device controls or enable Save.
        /// </summary>
        private bool _initialize;

        #endregion Fields

        #region  N E U E S

        public ProtocolSettingsBACnet(ProtocolSettingsAndOptionsControllerBACnet vm)
        {
            _initialize = true;
            // DataSource is set before InitializeComponent, so DataContext is already in place
            // when the XAML bindings are created.
            DataSource = vm;
            InitializeComponent();
            _initialize = false;
        }

        #endregion

        #region Properties (1)

        private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ProtocolSettingsBACnet view = o as ProtocolSettingsBACnet;
            if (view != null)
            {
                view.SetDataSource();
            }
        }

        /// <summary>
        ///     Get/set for protocol settings and options controller.
        /// </summary>
        public ProtocolSettingsAndOptionsControllerBACnet DataSource
        {
            get { return (ProtocolSettingsAndOptionsControllerBACnet) GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        internal void SetDataSource()
        {
            DataContext = DataSource;
        }

        #endregion Properties

        #region Event-Handling (13)

        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            // If the IP address and port are unchanged, this is false and the save goes ahead. If
            // they are in use, nothing is pushed and Save stays enabled so the user can correct
            // them.
            if (CheckIfConnectionIsAlreadyInUse() == false)
            {
                // This must be evaluated before UpdateSourceForAllBindings, because it compares
                // the controller's current values with the text in the controls.
                bool mustRestart = CheckIfNetworkConnectionMustRestarted();
                UpdateSourceForAllBindings();
                if (mustRestart)
                {
                    DataSource.RestartNetworkScanAfterChangedSettings();
                }
                EnableSaveButton(false);
            }
            else
            {
                MessageBox.Show(string.Format(DialogsText.STR_ERR_CONNECTION_ALREADY_EXISTS_PROPERTY, GetIpAdress(), GetPortNumber()), StringTables.Resources.ProductName);
            }                        
        }

        /// <summary>
        /// Returns true when the port, adapter IP or network number differs from the controller.
        /// For example, text "47809" against a stored UdpPort of 47808 gives true.
        /// </summary>
        private bool CheckIfNetworkConnectionMustRestarted()
        {
            bool result = false;
            uint newPort = GetPortNumber();
            string newIpAdress = GetIpAdress();
            uint newNetworkNumber = GetNetworkNumber();
            if (newPort != DataSource.UdpPort ||
                newIpAdress != DataSource.SelectedNetworkAdapter.IpAddress || 
                newNetworkNumber != DataSource.NetworkNumber)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The helper is only asked when the port or IP differs from the current values. The
        /// connection the dialog already owns is therefore never reported as in use.
        /// </summary>
        private bool CheckIfConnectionIsAlreadyInUse()
        {
            bool result = false;
            uint newPort = GetPortNumber();
            string newIpAdress = GetIpAdress();
            
            if (newPort != DataSource.UdpPort ||
                newIpAdress != DataSource.SelectedNetworkAdapter.IpAddress)
            {
                result = Tools.HelpFunctions.CheckIfConnectionIsAlreadyUsed(newIpAdress, newPort);
            }

            return result;
        }

        /// <summary>
        /// TryParse leaves 0 on failure, so empty text or a value above uint.MaxValue such as
        /// "5000000000" yields port 0.
        /// </summary>
        private uint GetPortNumber()
        {
            uint.TryParse(txtUdpPort.Text, out uint port);
            return port;
        }

        private string GetIpAdress()
        {
            // Stays empty when no adapter is selected or the selection is not a NetworkAdapter.
            string result = string.Empty;
            NetworkAdapter adapter = cboNwAdapter.SelectedItem as NetworkAdapter;
            if (adapter != null)
            {
                result = adapter.IpAddress;
            } 

            return result;
        }

        private uint GetNetworkNumber()
        {
            uint.TryParse(txtNetNumber.Text, out uint networkNumber);
            return networkNumber;
        }

        /// <summary>
        /// Pushes every edited control into the controller at once. The adapter combo box writes
        /// SelectedItem, while the write-priority combo box writes SelectedValue.
        /// </summary>
        private void UpdateSourceForAllBindings()
        {
            UpdateSourceForTextBox(txtUdpPort);
            UpdateSourceForTextBox(txtNetNumber);
            UpdateSourceForTextBox(txtFDAddress);
            UpdateSourceForTextBox(txtFDPort);
            UpdateSourceForTextBox(txtFDTimeout);
            UpdateSourceForTextBox(txtFrom);
            UpdateSourceForTextBox(txtTo);
            UpdateSourceForTextBox(txtNetworkScanTimeout);
            UpdateSourceForTextBox(txtResolution);
            UpdateSourceForTextBox(txtPollingInterval);
            UpdateSourceForTextBox(txtPollingIntervalZoom);
            UpdateSourceForTextBox(TxtEventNotificationsMaxEntries);
            // Device properties edited in the separate dialog are only applied when marked dirty.
            if (DataSource.DeviceProperties.IsDirty)
            {
                DataSource.DeviceProperties.ApplyChanges();
            }
            
            UpdateSourceForCheckBox(bolReadPropertyMultipleActived);
            UpdateSourceForCheckBox(bolStartNetworkScanByProgramStart);            
            UpdateSourceForCheckBox(bolFD);
            UpdateSourceForCheckBox(bolUseCOV);
            UpdateSourceForCheckBox(BolUseStaticDeviceAddressBinding);
            UpdateSourceForCheckBox(chkUseDeviceIdForRecipientList);            
            UpdateSourceForComboBox(cboNwAdapter, Selector.SelectedItemProperty);
            UpdateSourceForComboBox(cboWritePrio, Selector.SelectedValueProperty);
        }

        private void UpdateSourceForTextBox(TextBox textBox)
        {
            // A missing binding returns null and is skipped, so controls without a binding do not
            // fail.
            BindingExpression binding = textBox.GetBindingExpression(TextBox.TextProperty);
            if (binding != null)
            {
                binding.UpdateSource();
            }            
        }

        private void UpdateSourceForComboBox(ComboBox comboBox, DependencyProperty bindingProperty)
        {
            BindingExpression binding = comboBox.GetBindingExpression(bindingProperty);
            if (binding != null)
            {
                binding.UpdateSource();
            }
        }

        private void UpdateSourceForCheckBox(CheckBox checkBox)
        {
            BindingExpression binding = checkBox.GetBindingExpression(CheckBox.IsCheckedProperty);
            if (binding != null)
            {
                binding.UpdateSource();
            }            
        }

        /// <summary>
        /// Overwrites the controls with the controller's values and discards unsaved edits. The
        /// adapter combo box is left out here; IsVisibleChangedEventHandler sets its selection
        /// directly.
        /// </summary>
        public void UpdateTargetForAllBindings()
        {
            UpdateTargetForTextBox(txtUdpPort);
            UpdateTargetForTextBox(txtNetNumber);
            UpdateTargetForTextBox(txtFDAddress);
            UpdateTargetForTextBox(txtFDPort);
            UpdateTargetForTextBox(txtFDTimeout);
            UpdateTargetForTextBox(txtFrom);
            UpdateTargetForTextBox(txtTo);
            UpdateTargetForTextBox(txtNetworkScanTimeout);
            UpdateTargetForTextBox(txtResolution);
            UpdateTargetForTextBox(txtPollingInterval);
            UpdateTargetForTextBox(txtPollingIntervalZoom);
            UpdateTargetForTextBox(TxtEventNotificationsMaxEntries);
            UpdateTargetForCheckBox(bolReadPropertyMultipleActived);
            UpdateTargetForCheckBox(bolStartNetworkScanByProgramStart);
            UpdateTargetForCheckBox(bolFD);
            UpdateTargetForCheckBox(bolUseCOV);
            UpdateTargetForCheckBox(BolUseStaticDeviceAddressBinding);
            UpdateTargetForCheckBox(chkUseDeviceIdForRecipientList);
            UpdateTargetForComboBox(cboWritePrio, Selector.SelectedValueProperty); 
        }

        private void UpdateTargetForTextBox(TextBox textBox)
        {
            BindingExpression binding = textBox.GetBindingExpression(TextBox.TextProperty);
            if (binding != null)
            {
                binding.UpdateTarget();
            }
        }

        private void UpdateTargetForComboBox(ComboBox comboBox, DependencyProperty bindingProperty)
        {
            BindingExpression binding = comboBox.GetBindingExpression(bindingProperty);
            if (binding != null)
            {
                binding.UpdateTarget();
            }
        }

        private void UpdateTargetForCheckBox(CheckBox checkBox)
        {
            BindingExpression binding = checkBox.GetBindingExpression(CheckBox.IsCheckedProperty);
            if (binding != null)
            {
                binding.UpdateTarget();
            }
        }
        
        private void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e)
        {
            // Requires both a removed and an added item. The first selection, which has no removed
            // item, or reselecting the same item does not enable Save.
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0 && e.RemovedItems[0] != e.AddedItems[0])
            {
                EnableSaveButton(true);              
            }
        }

        private void TextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // Also fires for text set by UpdateTargetForAllBindings, which is why
            // IsVisibleChangedEventHandler sets the button state again afterwards.
            EnableSaveButton(true);
        }

        private void EnableSaveButton(bool enable)
        {
            // Skipped while SaveButton is still null, so change events raised before the button
            // exists have no effect.
            if (SaveButton !=null)
            {
                SaveButton.IsEnabled = enable;
            }
        }

        private void CheckedChangedEventHandler(object sender, RoutedEventArgs e)
        {
            EnableSaveButton(true);
        }

        private void IsVisibleChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the dialog becomes visible, not when it is hidden.
            if ((bool)e.NewValue)
            {
                bool buttonEnabled = false;
                NetworkAdapter lastSelectedNetworkAdapter = DataSource.SelectedNetworkAdapter;
                object lastSelectedItemInList = cboNwAdapter.SelectedItem;
                // Refreshes the adapter list before the snapshots above are compared with the
                // adapter proposed for selection.
                NetworkAdapter nextToSelectNetworkAdapter = DataSource.RefreshListOfNetworkAdapters();
                if (nextToSelectNetworkAdapter != null)
                {
                    if (lastSelectedNetworkAdapter == null || lastSelectedItemInList == null)
                    {
                        buttonEnabled = true;
                    }
                    else if(!lastSelectedNetworkAdapter.IsUp && nextToSelectNetworkAdapter.IsUp || 
                            lastSelectedNetworkAdapter.IpAddress.CompareTo(nextToSelectNetworkAdapter.IpAddress) != 0)
                    {
                        buttonEnabled = true;
                    }
                }
                // The bindings are refreshed after the adapter is selected. EnableSaveButton runs
                // last, so it overrides the enabling caused by the TextChanged events that the
                // refresh raises.
                cboNwAdapter.SelectedItem = nextToSelectNetworkAdapter;
                UpdateTargetForAllBindings();
                EnableSaveButton(buttonEnabled);                
            }
            
        }

        private void ForeignDeviceCheckedEventHandler(object sender, RoutedEventArgs e)
        {
            if (!_initialize)
            {
                // IsChecked is a nullable bool, so == true treats the indeterminate state like
                // unchecked.
                txtFDAddress.IsEnabled = bolFD.IsChecked == true;
                txtFDPort.IsEnabled = bolFD.IsChecked == true;
                txtFDTimeout.IsEnabled = bolFD.IsChecked == true;
                lblFDAddress.IsEnabled = bolFD.IsChecked == true;
                lblFDPort.IsEnabled = bolFD.IsChecked == true;
                lblFDTimeout.IsEnabled = bolFD.IsChecked == true;
                EnableSaveButton(true);
            }
        }

        private void PreviewTextInputEventHandlerForNumericTextBox(object sender, TextCompositionEventArgs e)
        {
            // IsMatch searches anywhere in e.Text. "a" is blocked, while "5" passes, and so does a
            // multi-character input such as "5a".
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[0-9]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        private void PreviewTextInputEventHandlerForNetworkScanTextBox(object sender, TextCompositionEventArgs e)
        {
            // Same rule as the numeric handler, but '*' is accepted as well.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[0-9*]");
            if (!regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        private void OnBacEyeDeviceObjectProperties(object sender, RoutedEventArgs e)
        {
            // The dialog edits a BACeyeDeviceProperties built from the controller's current
            // properties.
            BACeyeDeviceDialog dialog = new BACeyeDeviceDialog
            {
                Owner = Application.Current.MainWindow,
                DataContext = new BACeyeDeviceProperties(DataSource.DeviceProperties)
            };

            // Only when the dialog returns true is its DataContext assigned back and Save enabled.
            // The values reach the controller on Save through ApplyChanges when they are dirty.
            if (dialog.ShowDialog() == true)
            {
                DataSource.DeviceProperties = dialog.DataContext as BACeyeDeviceProperties;
                EnableSaveButton(true);
            }
        }

        private void BtnStaticDeviceAddressBinding_Click(object sender, RoutedEventArgs e)
        {
            // Opens the static address binding list on the current project's controller. Its
            // result is ignored and the Save button is left as it was.
            ListViewStaticDeviceAddressBinding dialog = new ListViewStaticDeviceAddressBinding(DataSource.CurrentProject.StaticDeviceAddressBindingController)
            {
                Owner = Application.Current.MainWindow
            };

            dialog.ShowDialog();
        }

        #endregion Event-Handling
    }
}
