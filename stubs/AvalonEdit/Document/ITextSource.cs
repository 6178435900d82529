// Stand-in for AvalonEdit's ITextSource (the editor is not served here): read access to the text,
// as the EPICS editor's folding strategy uses it.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// Read-only access to a text.
    /// </summary>
    public interface ITextSource
    {
        /// <summary>
        /// Gets the length of the text.
        /// </summary>
        int TextLength { get; }

        /// <summary>
        /// Gets the character at the given offset.
        /// </summary>
        char GetCharAt(int offset);
    }
}
