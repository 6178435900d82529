// Stand-in for AvalonEdit's C# indentation strategy (the editor is not served here): indents a
// line by the bracket nesting before it, which is how the EPICS editor lays out values.
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Indentation.CSharp
{
    /// <summary>
    /// Indents each line with one tab per bracket that is open at its start. Brackets inside
    /// double quotes do not count, and a line that starts with a closing bracket is indented one
    /// level less.
    /// </summary>
    public class CSharpIndentationStrategy : IIndentationStrategy
    {
        private const string OpeningBrackets = "{([";
        private const string ClosingBrackets = "})]";

        public void IndentLine(TextDocument document, DocumentLine line)
        {
            int depth = 0;
            bool inString = false;
            for (int i = 0; i < line.Offset; i++)
            {
                char c = document.GetCharAt(i);
                if (c == '"')
                    inString = !inString;
                else if (!inString && OpeningBrackets.IndexOf(c) >= 0)
                    depth++;
                else if (!inString && ClosingBrackets.IndexOf(c) >= 0 && depth > 0)
                    depth--;
            }
            int indentLength = 0;
            while (indentLength < line.Length && char.IsWhiteSpace(document.GetCharAt(line.Offset + indentLength)))
                indentLength++;
            if (indentLength < line.Length && depth > 0 && ClosingBrackets.IndexOf(document.GetCharAt(line.Offset + indentLength)) >= 0)
                depth--;
            document.Replace(line.Offset, indentLength, new string('\t', depth));
        }
    }
}
