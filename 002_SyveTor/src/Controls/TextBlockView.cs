using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Read-only value text of the detail views and value controls; DetailViewBase finds it by
    /// the binding of its Text.
    /// </summary>
    public class TextBlockView : TextBlock
    {
    }
}
