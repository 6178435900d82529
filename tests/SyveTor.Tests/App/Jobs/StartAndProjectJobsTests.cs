using System.IO;
using SyveTor.Tools;
using Xunit;

namespace SyveTor.Tests.App
{
    /// <summary>
    /// Start, close and the project and file jobs. Close, New, Open, Save, Exit, project details
    /// and notes all run through Project, a window or RegistryPersister (which shows a MessageBox),
    /// none of which load under Mono; only the start's licence read runs here.
    /// </summary>
    public class StartAndProjectJobsTests
    {
        // Start: App.InitLicensing reads the licence named by -lic (or none); without a file the
        // program starts unlicensed, and a file whose checksum does not match is reported corrupt.
        [Fact]
        public void StartReadsLicenseArgumentUnlicensed()
        {
            var path = Path.GetTempFileName();
            Assert.Equal(Licensing.LicensingError.Ok, Licensing.ReadLicense(path + ".missing"));
            File.WriteAllText(path, "<BACeye version=\"1\"><code>0</code><license number=\"1\" type=\"1\" valid=\"\" date=\"\" /><customer name=\"a\" company=\"b\" location=\"c\" /></BACeye>");
            Assert.Equal(Licensing.LicensingError.Corrupt, Licensing.ReadLicense(path));
            Assert.Null(Licensing.CurrentLicense);
            File.Delete(path);
        }
    }
}
