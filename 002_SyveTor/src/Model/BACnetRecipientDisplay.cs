using System;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model
{
    /// <summary>
    /// A BACnetRecipient adapter for the recipient grids.
    /// </summary>
    public class BACnetRecipientDisplay
    {
        public BACnetRecipientDisplay(BACnetRecipient recipient)
        {
            BACnetRecipient = recipient;
        }

        public BACnetRecipient BACnetRecipient { get; private set; }

        /// <summary>
        /// A device shows its instance number, an address "(net) hex", e.g. "(5) 0A1B".
        /// </summary>
        public string Recipient
        {
            get
            {
                if (BACnetRecipient.Recipient is BACnetAddress address)
                {
                    return string.Format("({0}) {1}", address.net, BitConverter.ToString(address.adr).Replace("-", ""));
                }
                if (BACnetRecipient.Recipient is BACnetObjectId objectId)
                {
                    return objectId.instNumber.ToString();
                }
                return Convert.ToString(BACnetRecipient.Recipient);
            }
        }
    }
}
