/*
 * Starts a single-instance WPF application and saves its state on exit. OnStartup runs a fixed
 * order. It takes a named mutex, registers TextBox class handlers and parses command-line switches
 * into Args. It then sets the UI culture from Args, copies that culture to the string tables,
 * loads the license, upgrades settings and builds the status brushes; it shuts down if the mutex
 * or the settings step fails. Next it creates the main window, opens the last project or a default
 * file, and may show an upgrade dialog. Closing saves the project and user settings, and Closed
 * releases the mutex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyveTor.Model;
using SyveTor.Tools;
using static SyveTor.Tools.Enums;
using Resources = SyveTor.StringTables.Resources;
using System.Configuration;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Globalization;
using SyveTor.StringTables;
using SyveTor.Views;

namespace SyveTor
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {

        /// <summary>
        /// Held from startup until the main window closes; while it is held, later starts of the
        /// same build fail their exclusive check.
        /// </summary>
        private Mutex _mutexExclusivStart;
        private string _projectfilePath;
        public Project CurrentProject;

        protected override void OnStartup(StartupEventArgs e)
        {
            // A null mutex means another instance is already running, so this one shuts down
            // before any window is created.
            if((_mutexExclusivStart = InitExclusiveStart()) == null)
            {
                Application.Current.Shutdown();
                return;
            }

            RegisterClassHandler();
            // Args must be filled before the culture and licensing steps, which read the L and lic
            // switches from it.
            InitArguments();
            InitCurrentUiCulture();
            InitCultureForStringTables();
            InitLicensing();
            // A false result means reading the settings raised a ConfigurationException, and the
            // error has already been shown.
            if (!InitSettings())
            {
                Application.Current.Shutdown();
                return;    
            }

            // Built from the entry assembly's folder, e.g. a program in folder X gives
            // X\ProjectFiles\DefaultProject.xml.
            DefaultFilePath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), @"ProjectFiles\DefaultProject.xml");
            
            if (string.IsNullOrEmpty(_projectfilePath))
            {
                _projectfilePath = DefaultFilePath;
            }
            
            // The window takes its navigation width and pinned state from settings, which
            // InitSettings has already upgraded by this point.
            AppMainWindow = new Views.MainWindow(this, SyveTor.Properties.Settings.Default.NavigationWidth, SyveTor.Properties.Settings.Default.NavigationIsPinned);
            AppMainWindow.Closing += OnMainWindowClosing;
            AppMainWindow.Closed += OnMainWindowClosed;

            // The stored last project is opened only if its file still exists; otherwise the
            // fallback path is opened with the second argument set to true.
            if (string.IsNullOrEmpty(this.LastProject) || !File.Exists(this.LastProject))
            {
                CurrentProject = new SyveTor.Model.Project(_projectfilePath, true, this);
            }
            else
            {
                CurrentProject = new SyveTor.Model.Project(LastProject, false, this);
            }

            // Only a project with a selected network adapter is handed to the window.
            // OverrideMetadata may be applied only once per type, which holds because OnStartup
            // runs once per process; it lets tooltips and context menus of all controls show while
            // they are disabled.
            if (CurrentProject.IsAnyNetworkAdapterSelected)
            {
                AppMainWindow.CurrentProject = CurrentProject;
                ToolTipService.ShowOnDisabledProperty.OverrideMetadata(typeof(Control), new FrameworkPropertyMetadata(true));
                ContextMenuService.ShowOnDisabledProperty.OverrideMetadata(typeof(Control), new FrameworkPropertyMetadata(true));
            }

            // Must come after project creation because it reads CurrentProject.
            ShowUpgradeDialog();

            base.OnStartup(e);
        }

        private void ShowUpgradeDialog()
        {
            // Starts are counted only for licenses that list at least one vendor. The third
            // counted start shows the dialog, and every start after that shows it again until the
            // user chooses not to see it again.
            if (Licensing.CurrentLicense != null && Licensing.CurrentLicense.ValidVendors != null && Licensing.CurrentLicense.ValidVendors.Count > 0)
            {
                // The incremented count lives in settings and reaches disk only when SaveSettings
                // later calls Save.
                ApplicationStartCount++;
                var app_name = CurrentProject.MainApp;

                if (ApplicationStartCount >= 3 && UpgradeDialogVendorDoNotShowAgain == false)
                {
                    UpgradeLicenseDialog dialog = new UpgradeLicenseDialog();
                    dialog.ShowDialog();
                    if (dialog.DoNotShowAgain())
                    {
                        UpgradeDialogVendorDoNotShowAgain = true;
                    }
                }
            }
        }

		private Mutex InitExclusiveStart()
        {
            bool CreatedNew;
            // With initiallyOwned true, createdNew tells whether this process created the mutex.
            // The name is the App type's GUID, so every start of this build competes for the same
            // name.
            Mutex result = new Mutex(true, this.GetType().GUID.ToString(), out CreatedNew);
            if (!CreatedNew)
            {
                MessageBox.Show(StringTables.Resources.AppAlreadyRunningMessage, Assembly.GetEntryAssembly().GetName().Name);
                // The handle is closed at once so the losing instance holds nothing while it shuts
                // down.
                result.Close();
                result = null;
            }
            return result;
        }

        public Dictionary<string, string> Args
        {
            get;
            private set;
        }

        /// <summary>
        /// Turns switches into Args entries: "-L de -lic" gives L = de and lic = empty, because a
        /// following token that starts with a dash is not taken as a value. Tokens without a dash
        /// are only ever read as values, a bare "-" is ignored, and a repeated switch keeps its
        /// last value. Index 0, the program path, is skipped.
        /// </summary>
        private void InitArguments()
        {
            this.Args = new Dictionary<string, string>();
            string[] array = Environment.GetCommandLineArgs();
            for (int i = 1; i < array.Length; i++)
            {
                if (array[i].StartsWith("-"))
                {
                    string text = array[i].Substring(1);
                    if (!string.IsNullOrEmpty(text))
                    {
                        string value = ((i + 1 < array.Length) ? array[i + 1] : string.Empty);
                        this.Args[text] = (value.StartsWith("-") ? string.Empty : value);
                    }
                }
            }
        }

        private void InitCurrentUiCulture()
        {
            string cult;
            if (this.Args.TryGetValue("L", out cult))
            {
                SetCurrentUiCulture(cult);
            }
        }

        /// <summary>
        /// The short names de and en, in any letter case, widen to de-DE and en-US; other names
        /// without a dash, e.g. fr, pass through unchanged. Only the calling thread's UI culture is
        /// set, and an unknown name makes CultureInfo throw.
        /// </summary>
        public void SetCurrentUiCulture(string culture)
        {
            if (!culture.Contains("-"))
            {
                switch (culture.ToLower())
                {
                    case "de": { culture = "de-DE"; break; }
                    case "en": { culture = "en-US"; break; }
                }
            }
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture, false);
        }

        /// <summary>
        /// Sets the current culture for the string tables SyveTor.StringTables.Resources and 
        /// SyveTor.StringTables.DialogsText from the property System.Threading.Thread.CurrentThread.CurrentUICulture.
        /// </summary>
        private void InitCultureForStringTables()
        {
            // Fixing the culture on the resource classes makes their lookups use it no matter
            // which thread's culture is current.
            StringTables.Resources.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            DialogsText.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        }

        private void InitLicensing()
        {
            try
            {
                string pathToLicense;
                // If no lic switch was given, pathToLicense stays null and is passed on as it is.
                this.Args.TryGetValue("lic", out pathToLicense);
                Licensing.LicensingError error = Licensing.ReadLicense(pathToLicense);

                // Only Corrupt and ResellerOnly produce a warning, and any other result continues
                // silently. A LicensingException shows an error, but startup still goes on.
                switch (error)
                {
                    case Licensing.LicensingError.Corrupt: { MessageBox.Show(StringTables.Resources.CorruptLicenseMessage, StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing, MessageBoxButton.OK, MessageBoxImage.Warning); break; }
                    case Licensing.LicensingError.ResellerOnly: { MessageBox.Show(StringTables.Resources.ResellerOnlyLicenseMessage, StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing, MessageBoxButton.OK, MessageBoxImage.Warning); break; }
                }
            }
            catch (LicensingException exc)
            {
                MessageBox.Show(exc.Message, StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void OnMainWindowClosing(object sender, CancelEventArgs e)
        {
            // There is nothing to save when no project was created.
            if (CurrentProject == null)
            {
                return;
            }

            CurrentProject.SaveFileSilently();

            // Select the network adapter from the settings
            Dictionary<string, string> prot_settings;
            string bacnet_lan_name;
            // Looks for an adapter whose address text equals the BACnet lan_name and, if one is
            // found, stores it as the default adapter before SaveSettings writes the settings out.
            if (CurrentProject.ProtocolSettings.TryGetValue(Protocols.BACnet, out prot_settings) && prot_settings.TryGetValue("lan_name", out bacnet_lan_name))
            {
                NetworkInterface[] network_adapters = NetworkInterface.GetAllNetworkInterfaces();

                foreach (var network_adapter in network_adapters)
                {

                    IPInterfaceProperties properties = network_adapter.GetIPProperties();
                    string ip_string = string.Empty;

                    // Each pass overwrites ip_string, so only the adapter's last unicast address
                    // is compared; e.g. an adapter listing an IPv6 and then an IPv4 address is
                    // matched on the IPv4 text.
                    foreach (UnicastIPAddressInformation ip in properties.UnicastAddresses)
                    {
                        ip_string = ip.Address.ToString();
                    }

                    if (ip_string == bacnet_lan_name)
                    {
                        DefaultNetworkAdapter = ip_string;
                        break;
                    }
                }
            }

            // Saves the navigation layout, the last project path, the brushes and every value set
            // through the settings-backed properties.
            SaveSettings();
            AppMainWindow.WriteRecentFileListToRegistry();
        }

        private void OnMainWindowClosed(object sender, EventArgs e)
        {
            // Closing the handle lets a new instance pass InitExclusiveStart.
            if (_mutexExclusivStart != null)
            {
                _mutexExclusivStart.Close();
                _mutexExclusivStart = null;
            }
        }

        /// <summary>
        /// Class handlers apply to every TextBox in the app, including ones created later. The
        /// first click into an unfocused box only focuses it, and gaining focus or double-clicking
        /// selects all the text.
        /// </summary>
        private void RegisterClassHandler()
        {
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(this.SelectivelyIgnoreMouseButton));
            EventManager.RegisterClassHandler(typeof(TextBox), UIElement.GotKeyboardFocusEvent, new RoutedEventHandler(this.SelectAllText));
            EventManager.RegisterClassHandler(typeof(TextBox), Control.MouseDoubleClickEvent, new RoutedEventHandler(this.SelectAllText));
        }

        private void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // The click may land on a part inside the TextBox template, so the visual tree is
            // walked up to the TextBox. A source that is not a UIElement leaves d null, and the
            // click passes through unchanged.
            DependencyObject d = e.OriginalSource as UIElement;

            while (d != null && !(d is TextBox))
                d = VisualTreeHelper.GetParent(d);

            if (d != null)
            {
                var tb = (TextBox)d;
                if (!tb.IsKeyboardFocusWithin)
                {
                    tb.Focus();
                    // Marking the click handled keeps the caret placement from undoing the
                    // select-all done on focus.
                    e.Handled = true;
                }
            }
        }

        private void SelectAllText(object sender, RoutedEventArgs e)
        {
            TextBox tb = e.OriginalSource as TextBox;
            if (tb != null)
            {
                tb.SelectAll();
            }
        }

        /// <summary>
        /// Brushes for the alarm, fault, reliability and out-of-service states, built in
        /// InitSettings from stored color strings and written back by SaveSettings.
        /// </summary>
        public Brush AlarmBrush 
        {
            get;
            set;
        }

        public Brush FaultBrush
        {
            get;
            set;
        }

        public Brush ReliabilityBrush
        {
            get;
            set;
        }

        public Brush OutOfServiceBrush
        {
            get;
            set;
        }

        
        public string DefaultFilePath
        {
            get;
            set;
        }

        public MainWindow AppMainWindow
        {
            get;
            set;
        }

        /*
         Save in settings
          */

        public string Language
        {
            // These properties read and write Settings.Default directly; changes reach disk only
            // when Save runs in SaveSettings.
            get { return SyveTor.Properties.Settings.Default.Language; }
            set { SyveTor.Properties.Settings.Default.Language = value; } 
        }

        public string LastProject
        {
            get { return SyveTor.Properties.Settings.Default.LastProject; }
        }

        public string DefaultNetworkAdapter
        {
            get { return SyveTor.Properties.Settings.Default.DefaultNetworkAdapter; }
            set { SyveTor.Properties.Settings.Default.DefaultNetworkAdapter = value; }
        }

        public uint ViewMode
        {
            get { return SyveTor.Properties.Settings.Default.ViewMode; }
            set { SyveTor.Properties.Settings.Default.ViewMode = value; }
        }

		public SendDialogMode SendDialogMode
		{
			// The value is stored as a uint, and the cast back does not check that the number is a
			// defined SendDialogMode.
			get { return (SendDialogMode)SyveTor.Properties.Settings.Default.SendDialogMode; }
			set { SyveTor.Properties.Settings.Default.SendDialogMode = (uint)value; }
		}

        /*
         End
           */


        #region UpgradeDialog

        public static uint ApplicationStartCount
        {
            get { return SyveTor.Properties.Settings.Default.ApplicationStartCount; }
            set { SyveTor.Properties.Settings.Default.ApplicationStartCount = value; }
        }

        public static bool UpgradeDialogVendorDoNotShowAgain
        {
            get { return SyveTor.Properties.Settings.Default.UpgradeDialogVendorDoNotShowAgain; }
            set { SyveTor.Properties.Settings.Default.UpgradeDialogVendorDoNotShowAgain = value; }
        }
        #endregion UpgradeDialog

        private bool InitSettings()
        {
            try
            {
                // Settings.Upgrade copies user values saved by a previous version; clearing the
                // flag limits this to the first start of a new version.
                if (SyveTor.Properties.Settings.Default.UpgradeRequired == true)
                {
                    SyveTor.Properties.Settings.Default.Upgrade();
                    SyveTor.Properties.Settings.Default.UpgradeRequired = false;
                }

                // A color string that converts to null leaves that brush unset, yet SaveSettings
                // later needs all four brushes to be non-null.
                var alarmBrushValue = ColorConverter.ConvertFromString(SyveTor.Properties.Settings.Default.ColorAlarm);
                if (alarmBrushValue != null)
                {
                    AlarmBrush = new SolidColorBrush((Color)alarmBrushValue);
                }

                var faultBrushAlarmBrushValue = ColorConverter.ConvertFromString(SyveTor.Properties.Settings.Default.ColorFault);
                if (faultBrushAlarmBrushValue != null)
                {
                    FaultBrush = new SolidColorBrush((Color)faultBrushAlarmBrushValue);
                }

                var reliabilityBrushAlarmBrushValue = ColorConverter.ConvertFromString(SyveTor.Properties.Settings.Default.ColorReliability);
                if (reliabilityBrushAlarmBrushValue != null)
                {
                    ReliabilityBrush = new SolidColorBrush((Color)reliabilityBrushAlarmBrushValue);
                }

                var oosBrushAlarmBrushValue = ColorConverter.ConvertFromString(SyveTor.Properties.Settings.Default.ColorOutOfService);
                if (oosBrushAlarmBrushValue != null)
                {
                    OutOfServiceBrush = new SolidColorBrush((Color)oosBrushAlarmBrushValue);
                }
            }
            catch (ConfigurationException confExc)
            {
                // Only configuration errors are caught here, and the false result makes OnStartup
                // shut the application down.
                DetailMessageBox.ShowException(Assembly.GetEntryAssembly().GetName().Name, confExc, DetailMessageBox.MessageBoxButton.Ok, DetailMessageBox.MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called from OnMainWindowClosing; it needs AppMainWindow, CurrentProject and all four
        /// brushes to be set. A SolidColorBrush turns into a #AARRGGBB string, which ColorConverter
        /// reads back on the next start.
        /// </summary>
        public void SaveSettings()
        {
            SyveTor.Properties.Settings.Default.NavigationWidth = AppMainWindow.NavigationWidth;
            SyveTor.Properties.Settings.Default.NavigationIsPinned = AppMainWindow.NavigationIsPinned;
            SyveTor.Properties.Settings.Default.LastProject = CurrentProject.ProjectFilePath;
            SyveTor.Properties.Settings.Default.ColorAlarm = AlarmBrush.ToString();
            SyveTor.Properties.Settings.Default.ColorFault = FaultBrush.ToString();
            SyveTor.Properties.Settings.Default.ColorReliability = ReliabilityBrush.ToString();
            SyveTor.Properties.Settings.Default.ColorOutOfService = OutOfServiceBrush.ToString();
            SyveTor.Properties.Settings.Default.Save();
        }
    }
}
