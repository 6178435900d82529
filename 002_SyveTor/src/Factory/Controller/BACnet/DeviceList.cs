using System;
using SyveTor.Tools.ObservableCollectionMt;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Adds no members; the list type and its thread handling come entirely from
    /// ObservableCollectionMt.
    /// </summary>
    public class DeviceList : ObservableCollectionMt<DeviceViewControllerBACnet>
    {
    }

    public class NetworkGridViewElement
    {
        //Constructor, when this constructor is called, the public Strings are instantiated. 
        public NetworkGridViewElement(String s)
        {
            // The string is stored as given, so null or empty network numbers pass through
            // unchanged.
            NetworkNumber = s;
        }

        public String NetworkNumber { get; set; }
    }
}
