// Stand-in for AvalonEdit's IIndentationStrategy (the editor is not served here): the strategy
// that the EPICS editor sets on the text area and calls for each line.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Indentation
{
    /// <summary>
    /// Indents lines of a document.
    /// </summary>
    public interface IIndentationStrategy
    {
        /// <summary>
        /// Sets the indentation of the given line.
        /// </summary>
        void IndentLine(TextDocument document, DocumentLine line);
    }
}
