using System;
using System.IO;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using Xunit;

namespace SyveTor.Tests.App
{
    /// <summary>
    /// Backup and restore themselves need a device (whose model loads the project) and
    /// HelpFunctions (a message box): only the end of a session runs without a window.
    /// </summary>
    public class BackupRestoreControllerTests
    {
        [Fact]
        public void EndingTheSessionDeletesTheStagingFolderNamedAfterTheArchive()
        {
            string name = "SyveTorBackup" + Guid.NewGuid().ToString("N");
            string staging = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Temp\" + name;
            Directory.CreateDirectory(Path.Combine(staging, "Device_7"));
            var controller = new BackupRestoreController { Devices = new DeviceList(), BackupZipName = @"C:\Backups\" + name + ".bak" };

            controller.BackupSessionActive = false;

            Assert.False(Directory.Exists(staging));
        }
    }
}
