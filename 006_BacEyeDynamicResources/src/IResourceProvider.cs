/*
 * Declares the read-only set of branding and deployment values a provider must supply: logos with
 * their display height and stretch, support and manufacturer text, update-server settings, and a
 * vendor name with a numeric identifier.
 */
using System.Windows.Media;

namespace BacEye.DynamicResources
{
    public interface IResourceProvider
    {
        ImageSource SplashScreenLogo { get; }
        ImageSource AboutLogo { get; }
        ImageSource SplashImageCompany { get; }
        /// <summary>
        /// Each height and stretch member pairs with the image member just above it, and the
        /// upper-left image has its own pair.
        /// </summary>
        int SplashImageCompanyHeight { get; }
        Stretch SplashImageCompanyStretch { get; }
        ImageSource SplashImageCompanyUpperLeft { get; }
        int SplashImageCompanyHeightUpperLeft { get; }
        Stretch SplashImageCompanyStretchUpperLeft { get; }
        string SupportEmailAdr { get; }
        string DeviceObjectDescription { get; }
        string UpdateRepository { get; }
        string UpdateLogin { get; }
        string UpdatePwd { get; }
        string UpdateVersion { get; }
        string UpdateSectionName { get; }
        string ManufacturerUrl { get; }
        string CopyrightCompanyNameYearLocation { get; }
        string CopyrightCompanyNameYearLocationInDialogs { get; }
        string ManufacturerCompanyName { get; }
        string VendorName { get; }
        uint VendorIdentifier { get; }
    }
}
