// Stand-in for the folding strategy base class that older AvalonEdit releases shipped (the editor
// is not served here): the base of the EPICS editor's BraceFoldingStrategy.
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Folding
{
    /// <summary>
    /// Creates the foldings of a document.
    /// </summary>
    public abstract class AbstractFoldingStrategy
    {
        /// <summary>
        /// Creates the foldings of document and hands them to manager.
        /// </summary>
        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            int firstErrorOffset;
            IEnumerable<NewFolding> foldings = CreateNewFoldings(document, out firstErrorOffset);
            manager.UpdateFoldings(foldings, firstErrorOffset);
        }

        /// <summary>
        /// Creates the foldings of document, ordered by start offset. firstErrorOffset is the
        /// offset of the first parse error, or -1.
        /// </summary>
        public abstract IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset);
    }
}
