using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Linq;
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

        // Start: WPF resolves App.xaml's StartupUri against App.xaml's own place, since App.xaml
        // is compiled as a page (it holds Application.Resources); the start page must be a
        // compiled page there.
        [Fact]
        public void StartPageResolvesToACompiledPage()
        {
            string app = Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "..", "002_SyveTor", "src", "App.xaml");
            string startup = (string)XDocument.Load(app).Root.Attribute("StartupUri");
            using (var reader = new ResourceReader(typeof(Dongle).Assembly.GetManifestResourceStream("SyveTor.g.resources")))
            {
                var pages = reader.Cast<DictionaryEntry>().Select(e => (string)e.Key).ToList();
                var appUri = new Uri(pages.Contains("src/app.baml") ? "http://app/src/app.xaml" : "http://app/");
                string page = new Uri(appUri, startup.Replace('\\', '/')).AbsolutePath.TrimStart('/').ToLowerInvariant();
                Assert.Contains(Path.ChangeExtension(page, ".baml"), pages);
            }
        }

        private static string SourceFile([CallerFilePath] string path = "")
        {
            return path;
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
