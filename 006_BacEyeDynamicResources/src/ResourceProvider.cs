/*
 * Supplies one fixed set of branding values for the provider interface. Images are loaded from
 * files packed into this assembly. Strings are either literals or read from the EMail and
 * UpdateConfig tables. The static Resources property creates one instance on first read and
 * returns that same instance on every later read. The getters keep no state, so they can be read
 * in any order.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using BacEye.DynamicResources.StringTables;

namespace BacEye.DynamicResources
{
    public class ResourceProvider : IResourceProvider
    {
        static IResourceProvider _resourceProvider;
        public static IResourceProvider Resources
        {
            get { return _resourceProvider ?? (_resourceProvider = new ResourceProvider()); }
        }

        #region IResourceProvider Members
        public ImageSource SplashScreenLogo
        {
            // Every read builds a new BitmapImage, so repeated reads return separate objects;
            // AboutLogo and SplashImageCompanyUpperLeft load the same file.
            get { return new BitmapImage(GetResourcesUri("Logo_ZALRIVO_color_RGB_10cm.png")); }
        }

        public ImageSource AboutLogo
        {
            get { return new BitmapImage(GetResourcesUri("Logo_ZALRIVO_color_RGB_10cm.png")); }
        }

        public ImageSource SplashImageCompany
        {
            // No company image is supplied here, and the height of 0 and Stretch.None below go
            // with this null value.
            get { return null; }
        }

        public int SplashImageCompanyHeight
        {
            get { return 0; }
        }

        public Stretch SplashImageCompanyStretch
        {
            get { return Stretch.None; }
        }

        public ImageSource SplashImageCompanyUpperLeft
        {
            get { return new BitmapImage(GetResourcesUri("Logo_ZALRIVO_color_RGB_10cm.png")); }
        }

        public int SplashImageCompanyHeightUpperLeft
        {
            get { return 105; }
        }

        public Stretch SplashImageCompanyStretchUpperLeft
        {
            get { return Stretch.None; }
        }

        public string SupportEmailAdr
        {
            get { return EMail.SupportEmailAdr; }
        }

        public string DeviceObjectDescription
        {
            get { return "BACeye Lanverex Calvirel Controls"; }
        }

        public string VendorName
        {
            get { return "ZALRIVO"; }
        }

        public uint VendorIdentifier
        {
            get { return 89; }
        }

        public string UpdateRepository
        {
            // The update settings are passed straight through from UpdateConfig, with no checks or
            // defaults added here.
            get { return UpdateConfig.Repository; }
        }

        public string UpdateLogin
        {
            get { return UpdateConfig.Login; }
        }

        public string UpdatePwd
        {
            get { return UpdateConfig.Pwd; }
        }
        public string UpdateVersion
        {
            get { return UpdateConfig.Version; }
        }
        public string UpdateSectionName
        {
            get { return UpdateConfig.SectionName; }
        }

        public string ManufacturerUrl
        {
            get { return @"http://www.manufacturer.example"; }
        }

        public string CopyrightCompanyNameYearLocation
        {
            get { return null; }
        }

        public string CopyrightCompanyNameYearLocationInDialogs
        {
            // Delegates to the property above, so both return null here, and editing that getter
            // also changes the text shown in dialogs.
            get { return CopyrightCompanyNameYearLocation; }
        }

        public string ManufacturerCompanyName
        {
            get { return "ZALRIVO"; }
        }
        #endregion

        #region helpers
        Uri GetResourcesUri(string resourceName)
        {
            // Pack URI into this assembly; the file must be built into it under Resources, or
            // loading fails when the image is first used.
            return new Uri(string.Format(@"pack://application:,,,/BacEye.DynamicResources;component/Resources/{0}", resourceName));
        }
        #endregion
    }
}
