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
                Assert.False(SolreZo.BACnet.BACnetObjectLibrary.Tools.ZipFolder(dir, Path.Combine(dir, "..", "a" + Guid.NewGuid().ToString("N")), false, "secret"));
                Assert.False(SolreZo.BACnet.BACnetObjectLibrary.Tools.UnzipFolder(notZip, Path.Combine(dir, "out"), string.Empty));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
