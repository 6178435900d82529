// Stand-in for AvalonEdit's NewFolding (the editor is not served here): a foldable range that a
// folding strategy creates.
namespace ICSharpCode.AvalonEdit.Folding
{
    /// <summary>
    /// A range of the document that can be folded.
    /// </summary>
    public class NewFolding
    {
        public NewFolding(int start, int end)
        {
            StartOffset = start;
            EndOffset = end;
        }

        /// <summary>
        /// Gets the offset where the folding starts.
        /// </summary>
        public int StartOffset { get; private set; }

        /// <summary>
        /// Gets the offset just past the folding's end.
        /// </summary>
        public int EndOffset { get; private set; }
    }
}
