// Stand-in for AvalonEdit's DocumentLine (the editor is not served here): one line of a
// TextDocument, kept up to date by the document when its text changes.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// A line of a <see cref="TextDocument"/>.
    /// </summary>
    public sealed class DocumentLine
    {
        /// <summary>
        /// Gets the offset of the line's first character.
        /// </summary>
        public int Offset { get; internal set; }

        /// <summary>
        /// Gets the length of the line, without its line break.
        /// </summary>
        public int Length { get; internal set; }
    }
}
