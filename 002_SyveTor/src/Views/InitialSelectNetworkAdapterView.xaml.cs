/*
 * Startup dialog for choosing the network adapter the BACnet controller will use. The constructor
 * fills the combo box from the controller's adapters and preselects the first one while IsInit is
 * set, so that preselection does not trigger a choice. Afterward, a selection change or the button
 * click checks that the adapter's IP with the controller's UDP port is not already in use. If it
 * is free, the dialog stores the adapter, raises the flag and closes with true. If not, it shows a
 * message and stays open. Escape closes with false.
 */
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Tools;
using Microsoft.Win32;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for InitialSelectNetworkAdapterView.xaml
    /// </summary>
    public partial class InitialSelectNetworkAdapterView
    {
        /// <summary>
        /// Set only when an adapter was accepted. A caller can read it after the dialog closes.
        /// </summary>
        public bool IsAnyNetworkAdapterSelected;
        private readonly ProtocolSettingsAndOptionsControllerBACnet _viewModel;

        /// <summary>
        /// True only during construction, so that the index-0 preselection does not immediately
        /// close the dialog.
        /// </summary>
        private bool IsInit { get; set; }

        public InitialSelectNetworkAdapterView(ProtocolSettingsAndOptionsControllerBACnet vm)
        {
            IsInit = true;
            InitializeComponent();
            image1.Source = BacEye.DynamicResources.ResourceProvider.Resources.AboutLogo;
            Copyright.Text = BacEye.DynamicResources.ResourceProvider.Resources.CopyrightCompanyNameYearLocationInDialogs;
            Version.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
            _viewModel = vm;
            cboNwAdapter.ItemsSource = (IEnumerable)_viewModel.Adapters;
            if (cboNwAdapter.Items != null && cboNwAdapter.Items.Count > 0)
                cboNwAdapter.SelectedIndex = 0;
            IsInit = false;
        }

        private void CboNwAdapterSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsInit)
                UseSelectedNetworkAdapter();
        }

        private void UseSelectedNetworkAdapter()
        {
            if (cboNwAdapter.SelectedItem == null)
                return;

            var adapter = cboNwAdapter.SelectedItem as NetworkAdapter;
            if (adapter == null)
                return;

            // The check is made against the controller's current UdpPort. For example, if another
            // connection already holds port 47808 on that IP, the adapter is rejected.
            if (!HelpFunctions.CheckIfConnectionIsAlreadyUsed(adapter.IpAddress, _viewModel.UdpPort))
            {
                _viewModel.SelectedNetworkAdapter = adapter;
                IsAnyNetworkAdapterSelected = true;
                // Setting DialogResult closes the modal window with a true result.
                DialogResult = true;
                return;
            }

            // The dialog stays open here, so the user can pick another adapter.
            MessageBox.Show(
                string.Format(StringTables.DialogsText.STR_ERR_CONNECTION_ALREADY_EXISTS_SELECTADAPTER, _viewModel.UdpPort, adapter.IpAddress),
                StringTables.Resources.ProductName);
        }

        private void Image1MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HelpFunctions.TryOpenUrl(StringTables.Resources.ManufacturerURL);
        }

        internal static bool TryOpenUrl(string url)
        {
            try
            {
                // The first attempt takes the user's http open command from the registry and puts
                // the URL in place of %1. If the value is absent or empty, this attempt is
                // skipped.
                string command = Registry.GetValue("HKEY_CURRENT_USER\\Software\\Classes\\http\\shell\\open\\command", "", null) as string;
                if (!string.IsNullOrEmpty(command))
                {
                    string commandLine = command.Replace("%1", url);
                    Process.Start(commandLine);
                    return true;
                }
            }
            catch
            {
            }

            // The second attempt hands the URL to the shell. Any exception from an earlier attempt
            // is swallowed and leads to the next one.
            try
            {
                Process.Start(url);
                return true;
            }
            catch
            {
            }

            try
            {
                // Quoting keeps a URL that contains spaces or ampersands as a single argument to
                // explorer.exe.
                string quotedUrl = "\"" + url + "\"";
                Process.Start("explorer.exe", quotedUrl);
                return true;
            }
            catch
            {
            }

            // False is reached only when all three start attempts threw.
            return false;
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            UseSelectedNetworkAdapter();
        }

        private void WindowKeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels with a false result, and IsAnyNetworkAdapterSelected stays false.
            if (e.Key == Key.Escape)
                DialogResult = false;
        }
    }
}
