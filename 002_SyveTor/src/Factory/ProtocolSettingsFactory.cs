/*
 * Declares an internal factory class that holds no state and has only an empty constructor.
 */
using SyveTor.Model.BACnet;
using SyveTor.Model;
using SyveTor.StringTables;

using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory
{
    class ProtocolSettingsFactory
    {
        public ProtocolSettingsFactory()
        {
        }
    }
}
