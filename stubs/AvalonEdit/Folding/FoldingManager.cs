// Stand-in for AvalonEdit's FoldingManager (the editor is not served here). The stand-in's text
// area is a TextBox, which cannot hide text, so the manager keeps the foldings without showing
// them.
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding
{
    /// <summary>
    /// Holds the foldings of a text area.
    /// </summary>
    public class FoldingManager
    {
        private List<NewFolding> _foldings = new List<NewFolding>();

        private FoldingManager()
        {
        }

        /// <summary>
        /// Creates the folding manager of a text area.
        /// </summary>
        public static FoldingManager Install(TextArea textArea)
        {
            return new FoldingManager();
        }

        /// <summary>
        /// Replaces the foldings with newFoldings. Where a strategy reports a parse error at
        /// firstErrorOffset (not -1), the old foldings from that offset on are kept.
        /// </summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            List<NewFolding> foldings = newFoldings.ToList();
            if (firstErrorOffset >= 0)
                foldings.AddRange(_foldings.Where(f => f.StartOffset >= firstErrorOffset));
            _foldings = foldings;
        }
    }
}
