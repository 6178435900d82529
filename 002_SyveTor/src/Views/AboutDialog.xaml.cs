using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using SyveTor.StringTables;
using SyveTor.Tools;
using BacEye.DynamicResources;

namespace SyveTor.Views
{
    // Dialog for the about function
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();

            this.image1.Source = ResourceProvider.Resources.AboutLogo;
            this.Copyright.Text = ResourceProvider.Resources.CopyrightCompanyNameYearLocationInDialogs;
            this.Version.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();

            #region License Text
            // check type of license for text
            if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
            {
                // No licence: the demo version
                this.Demoversion.Visibility = Visibility.Visible;
                // Without a licence only the demo marker shows, and every licence holder field is hidden.
                this.Licensed.Visibility = Visibility.Collapsed;
                // Gives the licence holder's name, company and location no room in the layout
                // while no licence is active.
                this.CustomerName.Visibility = Visibility.Collapsed;
                this.CustomerCompany.Visibility = Visibility.Collapsed;
                this.CustomerLocation.Visibility = Visibility.Collapsed;
                this.License.Visibility = Visibility.Collapsed;
                this.Licensenumber.Visibility = Visibility.Collapsed;
                this.LicensedUntil.Visibility = Visibility.Collapsed;
                this.LicenseEnd.Visibility = Visibility.Collapsed;
                
            }
            else
            {
                // License is a full license 
                this.CustomerName.Text = Licensing.CurrentLicense.Name;
                this.CustomerCompany.Text = Licensing.CurrentLicense.Company;
                this.CustomerLocation.Text = Licensing.CurrentLicense.Location;
                this.Licensenumber.Text = Licensing.CurrentLicense.Number;
                // Only a time-limited licence writes an end date into LicenseEnd, as a long date
                // string.
                if (Licensing.CurrentLicense.IsLimited)
                {
                    this.LicenseEnd.Text = Licensing.CurrentLicense.End.ToLongDateString();
                }
                // Appends with += so a limited licence reads as "<long date> - (<kind>)";
                // UseDongle picks the floating licence text, otherwise the personal licence text.
                this.LicenseEnd.Text += String.Format(" - ({0})", (Licensing.CurrentLicense.UseDongle) ? DialogsText.AboutDialogFloatingLicense : DialogsText.AboutDialogPersonalLicense);
                
            }
            #endregion
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {

        }

        private void OnButtonCloseClick(object sender, RoutedEventArgs e)
        {
            // set dialog result to true and close dialog
            this.DialogResult = true;
        }

        private void Image1MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The logo doubles as a link to the manufacturer URL from the string table.
            Tools.HelpFunctions.TryOpenUrl(StringTables.Resources.ManufacturerURL);
        }


    }
}
