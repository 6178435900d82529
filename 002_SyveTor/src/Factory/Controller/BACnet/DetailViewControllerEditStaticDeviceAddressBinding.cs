/*
 * Wraps a BACnet static device address binding for an editing view, forwarding IP address lookups
 * to it and exposing a PropertyChanged event for change notification.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using SyveTor.Model.BACnet;
using System;


namespace SyveTor.Factory.Controller.BACnet
{
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "Design is OK.")]
    public sealed class DetailViewControllerEditStaticDeviceAddressBinding : INotifyPropertyChanged
    {
        public readonly BacNetStaticDeviceAddressBinding StaticDeviceAddressBinding;

        public DetailViewControllerEditStaticDeviceAddressBinding(BacNetStaticDeviceAddressBinding staticDeviceAddressBinding)
        {
            StaticDeviceAddressBinding = staticDeviceAddressBinding;
        }

        public string GetIpAddress(UInt16 netNumber, string macAddress)
        {
            // Passes both arguments through unchanged, so the result is whatever the wrapped
            // binding computes for that network number and MAC address.
            return StaticDeviceAddressBinding.GetIpAddress(netNumber, macAddress);
        }


        public bool Save()
        {
            // Reports success without changing the wrapped binding.
            return true;
        }



        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // Checked first because invoking an event with no subscribers would throw a
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // Events
    }
}
