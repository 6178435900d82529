using System;
using System.IO;
using SolreZo.BACnet.BACnetObjectLibrary;
using Xunit;

namespace SyveTor.Tests.ObjectLibrary
{
    public class ToolsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "SyveTorTools" + Guid.NewGuid().ToString("N"));

        public ToolsTests()
        {
            Directory.CreateDirectory(Path.Combine(_dir, "in", "Device_100"));
            File.WriteAllText(Path.Combine(_dir, "in", "Device_100", "config.bin"), "settings");
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void FolderSurvivesZipAndUnzip()
        {
            string zip = Path.Combine(_dir, "backup.bak");
            Assert.True(Tools.ZipFolder(Path.Combine(_dir, "in"), zip, false, string.Empty));
            Assert.True(Tools.UnzipFolder(zip, Path.Combine(_dir, "out"), string.Empty));
            Assert.Equal("settings", File.ReadAllText(Path.Combine(_dir, "out", "Device_100", "config.bin")));
        }

        [Fact]
        public void PasswordsAndBrokenArchivesFail()
        {
            Assert.False(Tools.ZipFolder(Path.Combine(_dir, "in"), Path.Combine(_dir, "a.bak"), false, "secret"));
            Assert.False(File.Exists(Path.Combine(_dir, "a.bak")));
            string notZip = Path.Combine(_dir, "in", "Device_100", "config.bin");
            Assert.False(Tools.UnzipFolder(notZip, Path.Combine(_dir, "out"), string.Empty));
        }
    }
}
