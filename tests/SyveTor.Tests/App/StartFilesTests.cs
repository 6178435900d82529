using System;
using System.IO;
using System.Xml;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using SyveTor.Tools;
using Xunit;

namespace SyveTor.Tests.App
{
    public class StartFilesTests
    {
        // Licence check: the dongle driver finds no dongle here, so no number passes.
        [Fact]
        public void CheckDongleWithoutDongleReportsNoDongle()
        {
            Assert.Equal(CheckDongleResult.NoDongleFound, Dongle.CheckDongle("0"));
        }

        // EPICS editor: the embedded syntax definition loads under the name the editor asks for.
        [Fact]
        public void EpicsSyntaxDefinitionLoadsFromResource()
        {
            using (var s = typeof(Dongle).Assembly.GetManifestResourceStream("SyveTor.EPICS-Value.xshd"))
            using (var reader = new XmlTextReader(s))
                Assert.Equal("EPICS-Value", HighlightingLoader.Load(reader, HighlightingManager.Instance).Name);
        }

        // Start: the default project has the current file format, so the update leaves it as it is.
        [Fact]
        public void DefaultProjectNeedsNoUpdate()
        {
            var path = Path.GetTempFileName();
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProjectFiles", "DefaultProject.xml"), path, true);
            var before = File.ReadAllText(path);
            Assert.True(UpdateProjectFile.Update(path, "1.0.2.1", out var error), error);
            Assert.Equal(before, File.ReadAllText(path));
            File.Delete(path);
        }
    }
}
