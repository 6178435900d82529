using System;
using System.ComponentModel;
using System.Globalization;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// A device that is reached at a fixed address instead of one found by Who-Is: its instance
    /// number, network number and MAC address (hex text), with the IP address shown for it and a
    /// comment. A row of the static device address binding list.
    /// </summary>
    public class BacNetStaticDeviceAddressBinding : INotifyPropertyChanged
    {
        private uint _instNumber;
        private ushort _netNumber;
        private string _macAddress = string.Empty;
        private string _ipAddress = string.Empty;
        private string _comment = string.Empty;
        private bool _isSelected;

        #region Constructors

        public BacNetStaticDeviceAddressBinding()
        {
        }

        /// <summary>
        /// Copies the five edited fields of binding; the copy is not selected.
        /// </summary>
        public BacNetStaticDeviceAddressBinding(BacNetStaticDeviceAddressBinding binding)
            : this(binding.InstNumber, binding.NetNumber, binding.MacAddress, binding.IpAddress, binding.Comment)
        {
        }

        public BacNetStaticDeviceAddressBinding(uint instNumber, ushort netNumber, string macAddress, string ipAddress, string comment)
        {
            _instNumber = instNumber;
            _netNumber = netNumber;
            _macAddress = macAddress;
            _ipAddress = ipAddress;
            _comment = comment;
        }

        #endregion Constructors

        public uint InstNumber
        {
            get { return _instNumber; }
            set { _instNumber = value; NotifyPropertyChanged("InstNumber"); }
        }

        public ushort NetNumber
        {
            get { return _netNumber; }
            set { _netNumber = value; NotifyPropertyChanged("NetNumber"); }
        }

        public string MacAddress
        {
            get { return _macAddress; }
            set { _macAddress = value; NotifyPropertyChanged("MacAddress"); }
        }

        public string IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; NotifyPropertyChanged("IpAddress"); }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; NotifyPropertyChanged("Comment"); }
        }

        /// <summary>
        /// Marks the row for removal.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// Returns the IP address and UDP port that a BACnet/IP MAC address on the local network
        /// (network number 0) holds: "C0A8010ABAC0" gives "192.168.1.10:47808". Another network
        /// number or a MAC address that is not 6 bytes gives an empty string, as such a MAC
        /// address is no IP address of this network.
        /// </summary>
        /// <exception cref="FormatException">The MAC address holds a character that is no hex digit.</exception>
        public string GetIpAddress(UInt16 netNumber, string macAddress)
        {
            string mac = macAddress.Trim();
            if (netNumber != 0 || mac.Length != 12)
            {
                return string.Empty;
            }
            byte[] bytes = new byte[6];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(mac.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}:{4}", bytes[0], bytes[1], bytes[2], bytes[3], bytes[4] * 256 + bytes[5]);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members
    }
}
