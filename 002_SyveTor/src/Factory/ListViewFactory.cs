using SyveTor.Functions.Common;
using SyveTor.Model;
using SyveTor.Model.Controls;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using System.Windows;
using SyveTor.Model.Controls.TypedControls;
using BacnetLibrary;
using SyveTor.Views;

namespace SyveTor.Factory
{
    /// <summary>
    /// Holds no members or state; any instance is interchangeable and building one has no side
    /// effects.
    /// </summary>
    internal class ListViewFactory
    {
        public ListViewFactory()
        {
        }
    }
}
