/*
 * Checks that SvnUpdateAccess.ReadVersionInfo reads the version file's section named by the
 * product. The section name and keys match regardless of case, surrounding spaces are trimmed,
 * other sections are ignored, and a missing section leaves Version empty. A malformed or missing
 * file sets Error and leaves its cause in the static IniFile.LastError.
 */
using System;
using System.IO;
using SolreZo.WebUpdater;
using Xunit;

namespace SyveTor.Tests.Updater
{
    /// <summary>
    /// The version file that the update check exports from the repository and reads with 007's IniFile.
    /// </summary>
    public class VersionFileTests
    {
        static string Write(string text)
        {
            // GetTempFileName creates the file, and each test deletes it itself.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ReadVersionInfoTakesTheProductSection()
        {
            string path = Write("; update\n[Other]\nVersion=9.9\n\n[bACeye]\n version = 2.1.0.5\nInfo=info/ReadMe_<lang>.txt\nUpdate=setup/Setup.exe\n");
            UpdateVersionInfo info = SvnUpdateAccess.ReadVersionInfo(path, "BACeye");
            Assert.False(info.Error);
            Assert.Equal("2.1.0.5", info.Version);
            Assert.Equal("info/ReadMe_<lang>.txt", info.InfoFile);
            Assert.Equal("setup/Setup.exe", info.UpdateFile);
            Assert.Equal("", SvnUpdateAccess.ReadVersionInfo(path, "Missing").Version);
            File.Delete(path);
        }

        [Fact]
        public void UnreadableVersionFileIsAnError()
        {
            // A line without '=' inside a section makes parsing fail with FormatException.
            string path = Write("[BACeye]\nVersion 2.1\n");
            Assert.True(SvnUpdateAccess.ReadVersionInfo(path, "BACeye").Error);
            Assert.IsType<FormatException>(IniFile.LastError);
            File.Delete(path);
            // The file is read again after deletion: Error is set once more, and IniFile.Read
            // returns null with FileNotFoundException as LastError.
            Assert.True(SvnUpdateAccess.ReadVersionInfo(path, "BACeye").Error);
            Assert.Null(IniFile.Read(path));
            Assert.IsType<FileNotFoundException>(IniFile.LastError);
        }
    }
}
