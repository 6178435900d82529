using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Label of a property in the detail views. UIHelper finds it by its text, so a missing
    /// property's label can be greyed out and struck through.
    /// </summary>
    public class TextBlockLabel : TextBlock
    {
    }
}
