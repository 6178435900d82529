using System.Windows;
using System.Windows.Controls;
using SyveTor.StringTables;
using SyveTor.Tools;

namespace SyveTor.Views
{
    public partial class UpgradeLicenseDialog : Window
    {
        public UpgradeLicenseDialog()
        {
            InitializeComponent();
            image1.Source = BacEye.DynamicResources.ResourceProvider.Resources.AboutLogo;
            if (Licensing.CurrentLicenseType != Licensing.LicenseType.Standard)
            {

                if (Licensing.CurrentLicense != null)
                    Copyright.Text += " - " + Licensing.CurrentLicense.Name;
            }
        }

        /// <summary>
        /// Get the status of the DO_NOT_SHOW_AGAIN check box.
        /// </summary>
        /// <returns>bool</returns>
        public bool DoNotShowAgain()
        {
            bool? doNotShow = ChkDoNotShowAgain.IsChecked;
            // An unchecked box and an indeterminate (null) box both yield false.
            return doNotShow.GetValueOrDefault() && doNotShow.HasValue;
        }

        #region Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void OnButtonCloseClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the window and makes ShowDialog return true.
            DialogResult = true;
        }

        private void OnButtonBuyLicenseClick(object sender, RoutedEventArgs e)
        {
            HelpFunctions.TryOpenUrl("http://www.product-shop.example/kaufen/");
        }

        #endregion

        /// <summary>
        /// Clicking the logo opens the link held in the string resources.
        /// </summary>
        private void Image1MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HelpFunctions.TryOpenUrl(StringTables.Resources.ManufacturerURL);
        }

    }
}
