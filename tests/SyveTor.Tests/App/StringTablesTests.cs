using System;
using System.Linq;
using System.Reflection;
using Xunit;

namespace SyveTor.Tests.App
{
    public class StringTablesTests
    {
        /// <summary>
        /// A key that the designer class names but the .resx lacks reads as null.
        /// </summary>
        [Theory]
        [InlineData(typeof(StringTables.Resources))]
        [InlineData(typeof(StringTables.DialogsText))]
        [InlineData(typeof(StringTables.EnumDescriptions))]
        [InlineData(typeof(StringTables.PropertyLabel))]
        [InlineData(typeof(StringTables.PropertyToolTips))]
        public void EveryKeyHasText(Type table)
        {
            var missing = table.GetProperties(BindingFlags.Public | BindingFlags.Static)
                               .Where(p => p.PropertyType == typeof(string) && p.GetValue(null) == null)
                               .Select(p => p.Name);
            Assert.Empty(missing);
        }

        /// <summary>
        /// Values that the code uses as data: the file dialogs' filters (FileDialog.Filter throws
        /// on a value that is not pairs of caption|pattern), the scan range's open bound and the
        /// manufacturer's web address that the About box and the licence reminders open.
        /// </summary>
        [Fact]
        public void DialogFiltersScanAsteriskAndManufacturerUrlAreData()
        {
            foreach (string filter in new[] { StringTables.Resources.FileDialogFilterXMLFiles, StringTables.Resources.FileDialogFilterZIPFiles,
                                              StringTables.Resources.FileDialogueFilterIniFilesOrAllFiles, StringTables.Resources.LicenseFileFilter })
            {
                string[] parts = filter.Split('|');
                Assert.True(parts.Length % 2 == 0 && parts.Where((p, i) => i % 2 == 1).All(p => p.StartsWith("*.")), filter);
            }
            Assert.Equal("*", StringTables.Resources.Asterisk);
            Assert.True(Uri.IsWellFormedUriString(StringTables.Resources.ManufacturerURL, UriKind.Absolute));
        }
    }
}
