// Stand-in for AvalonEdit's TextDocument (the editor is not served here): holds the text and its
// lines with their offsets, as the EPICS editor reads and re-indents them.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// The text of an editor and its lines.
    /// </summary>
    public sealed class TextDocument : ITextSource
    {
        private readonly List<DocumentLine> _lines = new List<DocumentLine>();
        private string _text = string.Empty;

        /// <summary>
        /// Creates an empty document, which has one empty line.
        /// </summary>
        public TextDocument()
        {
            UpdateLines();
        }

        /// <summary>
        /// Raised after the text has changed.
        /// </summary>
        public event EventHandler TextChanged;

        /// <summary>
        /// Gets or sets the whole text.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                UpdateLines();
                if (TextChanged != null)
                    TextChanged(this, EventArgs.Empty);
            }
        }

        public int TextLength
        {
            get { return _text.Length; }
        }

        /// <summary>
        /// Gets the lines. Their objects stay the same while the text changes, so a caller may
        /// change the text of lines while it enumerates them, as long as the count of lines stays.
        /// </summary>
        public IList<DocumentLine> Lines
        {
            get { return _lines; }
        }

        public char GetCharAt(int offset)
        {
            return _text[offset];
        }

        /// <summary>
        /// Replaces length characters at offset with text.
        /// </summary>
        public void Replace(int offset, int length, string text)
        {
            Text = _text.Remove(offset, length).Insert(offset, text ?? string.Empty);
        }

        /// <summary>
        /// Splits the text at "\r\n", "\r" and "\n" and updates the line objects in place.
        /// </summary>
        private void UpdateLines()
        {
            int count = 0;
            int start = 0;
            for (int i = 0; i <= _text.Length; i++)
            {
                bool end = i == _text.Length;
                if (!end && _text[i] != '\r' && _text[i] != '\n')
                    continue;
                if (count == _lines.Count)
                    _lines.Add(new DocumentLine());
                _lines[count].Offset = start;
                _lines[count].Length = i - start;
                count++;
                if (!end && _text[i] == '\r' && i + 1 < _text.Length && _text[i + 1] == '\n')
                    i++;
                start = i + 1;
            }
            if (_lines.Count > count)
                _lines.RemoveRange(count, _lines.Count - count);
        }
    }
}
