using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Combo box of the detail views and edit dialogs.
    /// </summary>
    public class ComboBoxView : ComboBox
    {
    }
}
