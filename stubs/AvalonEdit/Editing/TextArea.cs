// Stand-in for AvalonEdit's TextArea (the editor is not served here): a plain WPF TextBox that
// edits the TextDocument and holds the indentation strategy the EPICS editor sets.
using System;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Indentation;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// The editing area of a <see cref="TextEditor"/>. Typed text goes into the document, and
    /// changes of the document are shown.
    /// </summary>
    public class TextArea : TextBox
    {
        private readonly TextDocument _document = new TextDocument();

        public TextArea()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            _document.TextChanged += OnDocumentTextChanged;
        }

        /// <summary>
        /// Gets the document that is edited.
        /// </summary>
        public TextDocument Document
        {
            get { return _document; }
        }

        /// <summary>
        /// Gets or sets the strategy that indents lines.
        /// </summary>
        public IIndentationStrategy IndentationStrategy { get; set; }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_document.Text != Text)
                _document.Text = Text;
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            if (Text != _document.Text)
                Text = _document.Text;
        }
    }
}
