/*
 * A modal WPF dialog that shows a bracketed value with EPICS-Value highlighting, brace folding and
 * adjustable line breaking. The constructor loads the embedded highlighting definition into
 * AvalonEdit's global manager and installs folding; when the window loads, the text is reformatted
 * at depth 1. Each text change recomputes the folds through BraceFoldingStrategy and, once loading
 * is done, enables OK unless the dialog is read-only. The indent buttons reformat the current text
 * one level deeper or shallower. OK copies the editor text into EpicsString, and EpicsValue
 * returns that text with CR, LF and tabs removed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Reflection;
using System.Xml;
using SyveTor.StringTables;
using SyveTor.Model.BACnet;
using ICSharpCode.AvalonEdit.Folding;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Views
{
    /// <summary>
    /// Interaction logic for EpicsEditor.xaml
    /// </summary>
    public partial class EpicsEditor : Window
    {
        /// <summary>
        /// Folds each bracket pair that spans a line break. Only the innermost expected closer is
        /// tracked, so a closer that does not match it is treated as plain text.
        /// </summary>
        public class BraceFoldingStrategy : ICSharpCode.AvalonEdit.Folding.AbstractFoldingStrategy
        {
            #region Private Data

            private Dictionary<char, char> _foldingBraces = null;
            
            #endregion

            #region Public Properties

            public Dictionary<char, char> FoldingBraces
            {
                // Created on first access and then reused; because the same mutable dictionary is
                // returned, any pair added to it affects later fold passes.
                get { return _foldingBraces ?? (_foldingBraces = new Dictionary<char, char> { { '{', '}' }, { '(', ')' }, { '[', ']' } }); }
            }

            #endregion

            public override IEnumerable<NewFolding> CreateNewFoldings(ICSharpCode.AvalonEdit.Document.TextDocument document, out int firstErrorOffset)
            {
                // -1 tells AvalonEdit there is no error offset, and this scan never reports one.
                firstErrorOffset = -1;
                return CreateNewFoldings((ICSharpCode.AvalonEdit.Document.ITextSource)document);
            }

            public IEnumerable<NewFolding> CreateNewFoldings(ICSharpCode.AvalonEdit.Document.ITextSource document)
            {
                List<NewFolding> folds = new List<NewFolding>();
                // Each entry holds the opener's offset and the closer expected before that opener,
                // so a pop restores the enclosing context.
                Stack<Tuple<int, char>> braceOffsets = new Stack<Tuple<int, char>>();

                int lastNewLineChar = 0;
                // '\0' marks that no bracket is open; the Count check on the closer branch keeps a
                // NUL character at top level from being treated as a closer.
                char closeFoldChar = '\0';

                for (int i = 0; i < document.TextLength; i++)
                {
                    char c = document.GetCharAt(i);
                    char closeChar;

                    if (FoldingBraces.TryGetValue(c, out closeChar))
                    {
                        braceOffsets.Push(new Tuple<int, char>(i, closeFoldChar));
                        closeFoldChar = closeChar;
                    }
                    else if (c == closeFoldChar && braceOffsets.Count > 0)
                    {
                        Tuple<int, char> newIndex = braceOffsets.Pop();

                        // A fold is made only if a line break came after the opener. For example,
                        // "{a}" gives no fold, while in "{a\nb}" the newline sets lastNewLineChar
                        // to 3, which is greater than 0, so the closer at 4 yields the fold 0..5.
                        if (newIndex.Item1 < lastNewLineChar)
                            folds.Add(new NewFolding(newIndex.Item1, i + 1));

                        closeFoldChar = newIndex.Item2;
                    }
                    else if (c == '\n' || c == '\r')
                    {
                        // For a CRLF this runs twice; only the last position matters.
                        lastNewLineChar = i + 1;
                    }
                }

                // Inner pairs close first, so folds come out in end order; AvalonEdit's
                // UpdateFoldings expects them sorted by start offset.
                folds.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
                return folds;
            }
        }

        #region Private Data

        private ICSharpCode.AvalonEdit.Folding.FoldingManager _foldingManager;
        private ICSharpCode.AvalonEdit.Folding.AbstractFoldingStrategy _foldingStrategy;
        private int _indent = 0;
        private string _epicsString = string.Empty;

        #endregion

        #region Private Properties

        /// <summary>
        /// Set to true from construction until the first reformat in OnWindowLoaded has finished,
        /// so text set during setup does not enable OK.
        /// </summary>
        private bool Init 
        {
            get;
            set;
        }

        private ICSharpCode.AvalonEdit.Folding.FoldingManager FoldingManager
        {
            get { return _foldingManager; }
        }

        private ICSharpCode.AvalonEdit.Folding.AbstractFoldingStrategy FoldingStrategy
        {
            get { return _foldingStrategy; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The setter changes the decrease button only when the value changes, disabling it at 0;
        /// the constructor sets the button's initial state itself.
        /// </summary>
        public int Indent
        {
            get { return _indent; }
            set
            {
                if (_indent != value)
                {
                    _indent = value;
                    xBtnRemoveIndent.IsEnabled = (_indent > 0);
                }
            }
        }

        /// <summary>
        /// Removes CR, LF and tabs, then inserts CRLF after an opener and before its closer while
        /// fewer than indent brackets enclose it, and after commas at depth up to indent. The
        /// editor's indentation strategy then indents each line. For "{a,(b,c)}" at indent 1 this
        /// gives "{", "a,", "(b,c)", "}" on separate lines and returns 1, the deepest nesting
        /// reached, capped at indent.
        /// </summary>
        private int RefreshEpicsStringIndentation(string epicsString, int indent)
        {
            int actIndent = 0;
            // The cursor is restored in the finally block even if loading the text throws.
            Cursor oldCursor = Cursor;
            try
            {
                Cursor = Cursors.Wait;
                // Only braces and parentheses cause breaks here; square brackets are copied as
                // plain text, although BraceFoldingStrategy folds them.
                Dictionary<char, char> foldingBraces = new Dictionary<char, char> { { '{', '}' }, { '(', ')' } };
                string s = epicsString ?? string.Empty;
                StringBuilder builder = new StringBuilder(s.Length);
                char closeFoldChar = '\0';
                Stack<Tuple<int, char>> braceOffsets = new Stack<Tuple<int, char>>();
                int lastNewLineChar = 0;
                char[] exclude = new char[] { '\r', '\n', '\t' };
                // Existing breaks and tabs are dropped first, so reformatting at any depth starts
                // from the same flat text.
                foreach (char c in s.ToCharArray().Where(c => !exclude.Contains(c)))
                {
                    char closeChar;
                    if (foldingBraces.TryGetValue(c, out closeChar))
                    {
                        builder.Append(c);
                        if (braceOffsets.Count < indent)
                        {
                            builder.Append("\r\n");
                            lastNewLineChar += 2;
                        }
                        braceOffsets.Push(new Tuple<int, char>(lastNewLineChar, closeFoldChar));
                        if (actIndent < indent)
                        {
                            if (actIndent < braceOffsets.Count)
                                actIndent = braceOffsets.Count;
                        }
                        closeFoldChar = closeChar;
                    }
                    else if (c == closeFoldChar && braceOffsets.Count > 0)
                    {
                        if (braceOffsets.Count > 0)
                        {
                            Tuple<int, char> newIndex = braceOffsets.Pop();
                            if (braceOffsets.Count < indent)
                            {
                                builder.Append("\r\n");
                                lastNewLineChar += 2;
                            }
                            closeFoldChar = newIndex.Item2;
                        }
                        builder.Append(c);
                    }
                    else if (c == ',')
                    {
                        builder.Append(c);
                        // Because the test is <=, commas directly inside the deepest broken
                        // bracket also break. At indent 0 no bracket breaks and only top-level
                        // commas do.
                        if (braceOffsets.Count <= indent)
                        {
                            builder.Append("\r\n");
                            lastNewLineChar += 2;
                        }
                    }
                    else
                        builder.Append(c);
                    lastNewLineChar += 1;
                }
                // Setting Text raises TextChanged, which recomputes the folds and, once Init is
                // false, enables OK.
                xEpicsEditor.Text = builder.ToString();
                foreach (var ln in xEpicsEditor.Document.Lines)
                {
                    // Uses the CSharpIndentationStrategy installed in the constructor to add
                    // leading whitespace per nesting level.
                    xEpicsEditor.TextArea.IndentationStrategy.IndentLine(xEpicsEditor.Document, ln);
                }
            }
            finally
            {
                Cursor = oldCursor;
            }
            return actIndent;
        }

        public string EpicsString
        {
            get { return _epicsString; }
            set { _epicsString = value; }
        }

        /// <summary>
        /// Requires EpicsString to be non-null. Spaces are kept, so "{\r\n\ta\r\n}" becomes "{a}".
        /// </summary>
        public string EpicsValue
        {
            get
            {
                StringBuilder builder = new StringBuilder(_epicsString.Length);
                char[] exclude = new char[] { '\r', '\n', '\t' };
                foreach (char c in _epicsString.ToCharArray().Where(c => !exclude.Contains(c)))
                    builder.Append(c);
                return builder.ToString();
            }
        }

        #endregion

        #region Public Methods

        public EpicsEditor(string epicsString, bool readOnly, BACnetPropertyObject propertyObject)
        {
            Init = true;
            EpicsString = epicsString;
            // init EPICS highlighting
            var assembly = typeof(EpicsEditor).Assembly;
            // The name must match the embedded .xshd resource exactly; if the resource is missing,
            // the constructor throws before the window is built.
            using (System.IO.Stream s = assembly.GetManifestResourceStream("SyveTor.EPICS-Value.xshd"))
            {
                if (s == null)
                    throw new InvalidOperationException("Could not find embedded resource");
                using (XmlReader reader = new XmlTextReader(s))
                {
                    var highlightEPICS = ICSharpCode.AvalonEdit.Highlighting.Xshd.HighlightingLoader.Load(reader, ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance);
                    // Registration goes into the process-wide HighlightingManager, so each new
                    // editor registers the "EPICS-Value" name again.
                    ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance.RegisterHighlighting("EPICS-Value", new[] { ".cool" }, highlightEPICS);
                }
            }
            InitializeComponent();
            // handle events
            xEpicsEditor.SyntaxHighlighting = ICSharpCode.AvalonEdit.Highlighting.HighlightingManager.Instance.GetDefinition("EPICS-Value");
            xEpicsEditor.ShowLineNumbers = true;
            xEpicsEditor.TextArea.IndentationStrategy = new ICSharpCode.AvalonEdit.Indentation.CSharp.CSharpIndentationStrategy();
            _foldingStrategy = new BraceFoldingStrategy();
            _foldingManager = ICSharpCode.AvalonEdit.Folding.FoldingManager.Install(xEpicsEditor.TextArea);

            // Subscribed before any text is set; the first text arrives in OnWindowLoaded.
            xEpicsEditor.TextChanged += new EventHandler(OnEpicsEditorTextChanged);
            xEpicsEditor.IsReadOnly = readOnly;
            // A read-only dialog hides OK and relabels Cancel as Close, so it can only be
            // dismissed.
            if (readOnly)
            {
                xOk.Visibility = Visibility.Hidden;
                xCancel.Content = StringTables.Resources.Close;
            }
            xBtnRemoveIndent.IsEnabled = Indent > 0;
            if (propertyObject != null)
                txtbCaption.Text = string.Format(StringTables.Resources.EpicsEditorCaption, propertyObject.Caption);
        }

        #endregion

        #region Event Handler

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Init is cleared only after this reformat, so its TextChanged does not enable OK.
            Indent = RefreshEpicsStringIndentation(_epicsString, 1);
            Init = false;
        }

        private void OnEpicsEditorTextChanged(object sender, EventArgs e)
        {
            FoldingStrategy.UpdateFoldings(FoldingManager, xEpicsEditor.Document);
            if (!Init)
                xOk.IsEnabled = !xEpicsEditor.IsReadOnly;
        }

        private void OnOkClicked(object sender, RoutedEventArgs e)
        {
            // Takes the text as shown, including the inserted line breaks; callers that need the
            // flat form read EpicsValue.
            EpicsString = xEpicsEditor.Text;
            DialogResult = true;
        }

        private void OnCancelClicked(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void OnDecreaseIndent(object sender, RoutedEventArgs e)
        {
            Indent = RefreshEpicsStringIndentation(xEpicsEditor.Text, Indent - 1);
        }

        private void OnIncreaseIndent(object sender, RoutedEventArgs e)
        {
            // The result is capped at the deepest nesting in the text. For text nested two deep at
            // Indent 2, asking for 3 returns 2, so Indent stays the same.
            Indent = RefreshEpicsStringIndentation(xEpicsEditor.Text, Indent + 1);
        }

        #endregion

    }
}
