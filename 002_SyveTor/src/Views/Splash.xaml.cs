/*
 * Shows a splash window with branding, version and license holder; after four seconds it runs an
 * update check, shows the main window and closes itself. A Windows Forms timer drives the timeout,
 * and its tick calls Unload, which can also be called directly to end the splash early.
 */
using System;
using System.Reflection;
using System.Windows;
using SyveTor.Model;
using System.IO;


namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for Splash.xaml
    /// </summary>
    public partial class Splash
    {
        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that created it, so Unload can touch
        /// window state from the tick.
        /// </summary>
        readonly System.Windows.Forms.Timer _timer;

        public Splash()
        {
            InitializeComponent();
            Web.Text = BacEye.DynamicResources.ResourceProvider.Resources.ManufacturerUrl;
            ImgCompany.Source = BacEye.DynamicResources.ResourceProvider.Resources.SplashImageCompany;
            ImgCompany.Stretch = BacEye.DynamicResources.ResourceProvider.Resources.SplashImageCompanyStretch;
            ImgCompany.Height = BacEye.DynamicResources.ResourceProvider.Resources.SplashImageCompanyHeight;

            ImgCompanyUpperLeft.Source = BacEye.DynamicResources.ResourceProvider.Resources.SplashImageCompanyUpperLeft;
            ImgCompanyUpperLeft.Stretch = BacEye.DynamicResources.ResourceProvider.Resources.SplashImageCompanyStretchUpperLeft;
            ImgCompanyUpperLeft.Height = BacEye.DynamicResources.ResourceProvider.Resources.SplashImageCompanyHeightUpperLeft;

            Copyright.Text = BacEye.DynamicResources.ResourceProvider.Resources.CopyrightCompanyNameYearLocation;

            // The version of the assembly that contains this window.
            Version.Text = @"Version " + Assembly.GetExecutingAssembly().GetName().Version;

            // Without a license, the demo notice replaces the licensee details; otherwise the
            // licensee's name and company are filled in.
            if (Tools.Licensing.CurrentLicenseType == Tools.Licensing.LicenseType.None)
            {
                Demoversion.Visibility = Visibility.Visible;
                Licensed.Visibility = Visibility.Collapsed;
                CustomerCompany.Visibility = Visibility.Collapsed;
            }
            else
            {
                CustomerName.Text = Tools.Licensing.CurrentLicense.Name;
                CustomerCompany.Text = Tools.Licensing.CurrentLicense.Company;
            }

            // 4000 ms, so the splash stays up for about four seconds unless Unload is called
            // sooner.
            _timer = new System.Windows.Forms.Timer { Interval = 4000 };
            _timer.Tick += COVTimerTick;
            _timer.Start();
        }

        void COVTimerTick(object sender, EventArgs e)
        {
            Unload();
        }

        public void Unload()
        {
            // Stopped first, so a later tick cannot repeat the update check and Close.
            _timer.Stop();

            // Do Update Check
            DoUpdateCheck(this);

            // Show MainWindow
            var w = Application.Current.MainWindow;
            // If no main window is set, only the splash closes.
            if (w != null)
                w.Show();

            // close Spalshscreen
            Close();
        }

        static void DoUpdateCheck(Window owner, bool askByNothingNew = false)
        {
            SetProgramVersionFromAssembly();

            // Update data is kept in a BACeye folder under the machine-wide application data
            // directory.
            SolreZo.WebUpdater.UpdateConfig.Config.UpdatePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BACeye");
            
            Model.Updater.SearchForUpdates(true, null, askByNothingNew, false);
        }

        static void SetProgramVersionFromAssembly()
        {

            // GetEntryAssembly can return null, for example when called from unmanaged code, so
            // the version is only passed on when an entry assembly with a version exists.
            if (Assembly.GetEntryAssembly() != null && Assembly.GetEntryAssembly().GetName().Version != null)
            {
                Version localVersion = Assembly.GetEntryAssembly().GetName().Version;
                if (localVersion != null)
                    SolreZo.WebUpdater.UpdateConfig.Config.SetCurrentApplicationVersion(localVersion);
            }
        }
    }
}
