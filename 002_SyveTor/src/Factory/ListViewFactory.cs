/*
 * Declares an internal class with only an empty constructor and no members.
 */
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using System.Windows;
using SyveTor.Views;

namespace SyveTor.Factory
{
    internal class ListViewFactory
    {
        public ListViewFactory()
        {
        }
    }
}
