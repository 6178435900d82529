// Stand-in for AvalonEdit's XSHD loader (the editor is not served here): reads a syntax definition
// file. The stand-in shows no colours, so it checks the root element and keeps the name.
using System.Xml;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    /// <summary>
    /// Loads syntax definitions from XSHD files.
    /// </summary>
    public static class HighlightingLoader
    {
        private const string XshdNamespace = "http://icsharpcode.net/sharpdevelop/syntaxdefinition/2008";

        /// <summary>
        /// Reads the definition that reader is positioned at. resolver would resolve references
        /// to other definitions, which the stand-in does not follow.
        /// </summary>
        /// <exception cref="XmlException">The root element is not an XSHD SyntaxDefinition.</exception>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager resolver)
        {
            reader.MoveToContent();
            if (reader.LocalName != "SyntaxDefinition" || reader.NamespaceURI != XshdNamespace)
                throw new XmlException("Expected the XSHD element SyntaxDefinition, found " + reader.Name + ".");
            return new XshdDefinition(reader.GetAttribute("name"));
        }

        private sealed class XshdDefinition : IHighlightingDefinition
        {
            public XshdDefinition(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }
    }
}
