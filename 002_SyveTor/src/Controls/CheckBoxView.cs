using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Check box of the settings views.
    /// </summary>
    public class CheckBoxView : CheckBox
    {
    }
}
