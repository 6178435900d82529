/*
 * Holds a BACnet property identifier together with an untyped new value for that property.
 */
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class ChangedValue
    {
        public eBACnetPropertyId PropertyId { get; set; }

        public object NewValue { get; set; }
    }

}
