/*
 * Declares an empty settings factory that has only a parameterless constructor and holds no state
 * or other members.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Windows.Media.Effects;
using Microsoft.Win32;


namespace SyveTor.Factory
{
    public class ProjectSettingsFactory
    {
        #region Constructor
        public ProjectSettingsFactory()
        {
        }
        #endregion
    }
}
