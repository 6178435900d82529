using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// A new and a delete button; the view that holds them handles BtnNew.Click and
    /// BtnDelete.Click.
    /// </summary>
    public partial class AddAndRemoveButtons : UserControl
    {
        public AddAndRemoveButtons()
        {
            InitializeComponent();
        }
    }
}
