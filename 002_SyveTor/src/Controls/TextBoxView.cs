using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Text box of the detail views. Its own type lets the views find their value boxes by type
    /// (DetailViewBase, SearchClass) apart from other text boxes.
    /// </summary>
    public class TextBoxView : TextBox
    {
    }
}
