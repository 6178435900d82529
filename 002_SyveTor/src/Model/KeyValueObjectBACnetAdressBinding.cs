using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model
{
    /// <summary>
    /// A row of a device address binding list shown in a grid: the device, its network number and
    /// its address as text.
    /// </summary>
    public class KeyValueObjectBACnetAdressBinding
    {
        public BACnetObjectId DeviceId { get; set; }

        public ushort NetworkNumber { get; set; }

        public string Address { get; set; }
    }
}
