/*
 * Checks Tools.ZipFolder and Tools.UnzipFolder on plain temp folders, without the BACnet stack.
 * One test expects false from a zip with a password and from unpacking a file that is not an
 * archive; the other expects unpacking to overwrite a file already at the target. Each test makes
 * its own uniquely named folder and deletes it in finally.
 */
using System;
using System.IO;
using SolreZo.BACnet.BACnetObjectLibrary;
using Xunit;

namespace SyveTor.Tests.ObjectLibrary
{
    public class ToolsTests
    {
        [Fact]
        public void PasswordsAndBrokenArchivesFail()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SyveTorTools" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string notZip = Path.Combine(dir, "config.bin");
            File.WriteAllText(notZip, "settings");
            try
            {
                // The archive path lies one level above dir under a fresh name, outside the folder
                // being zipped, and the non-empty password makes ZipFolder return false.
                Assert.False(SolreZo.BACnet.BACnetObjectLibrary.Tools.ZipFolder(dir, Path.Combine(dir, "..", "a" + Guid.NewGuid().ToString("N")), false, "secret"));
                // config.bin holds plain text, so UnzipFolder must return false rather than throw.
                Assert.False(SolreZo.BACnet.BACnetObjectLibrary.Tools.UnzipFolder(notZip, Path.Combine(dir, "out"), string.Empty));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void UnpackingOverTheArchivesFilesReplacesThem()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SyveTorTools" + Guid.NewGuid().ToString("N"));
            string zip = Path.Combine(dir, "b.bak"), target = Path.Combine(dir, "restore");
            Directory.CreateDirectory(Path.Combine(dir, "backup", "Device_100"));
            // target already holds a cfg.bin with different text, so the read after unpacking
            // shows which content won.
            Directory.CreateDirectory(Path.Combine(target, "Device_100"));
            File.WriteAllText(Path.Combine(dir, "backup", "Device_100", "cfg.bin"), "archived");
            File.WriteAllText(Path.Combine(target, "Device_100", "cfg.bin"), "unpacked before");
            try
            {
                Assert.True(SolreZo.BACnet.BACnetObjectLibrary.Tools.ZipFolder(Path.Combine(dir, "backup"), zip, false, string.Empty));
                Assert.True(SolreZo.BACnet.BACnetObjectLibrary.Tools.UnzipFolder(zip, target, string.Empty));
                Assert.Equal("archived", File.ReadAllText(Path.Combine(target, "Device_100", "cfg.bin")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
