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
    }
}
