using System;
using SyveTor.Model.BACnet;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// The answer of the network to the write of one staged property.
    /// </summary>
    public class BacEyeResponseFromNetworkEventArgs : EventArgs
    {
        public BacEyeResponseFromNetworkEventArgs(BACnetPropertyObject propertyObject, bool succeeded)
        {
            PropertyObject = propertyObject;
            Succeeded = succeeded;
        }

        public BACnetPropertyObject PropertyObject { get; private set; }

        public bool Succeeded { get; private set; }
    }
}
