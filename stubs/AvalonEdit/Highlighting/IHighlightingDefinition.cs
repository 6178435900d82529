// Stand-in for AvalonEdit's IHighlightingDefinition (the editor is not served here): a loaded
// syntax definition. The stand-in's TextBox shows text in one colour, so only its name is kept.
namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>
    /// A syntax highlighting definition.
    /// </summary>
    public interface IHighlightingDefinition
    {
        /// <summary>
        /// Gets the name given in the definition.
        /// </summary>
        string Name { get; }
    }
}
