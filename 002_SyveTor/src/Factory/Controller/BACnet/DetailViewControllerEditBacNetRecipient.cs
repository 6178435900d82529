/*
 * Edits one notification class recipient held by a list entry, either as a device recipient with
 * an instance number or as an address recipient with a network number and a hex address. The
 * constructor copies the entry's type and data into editable fields, turning the address bytes
 * into a hex string. Every setter sets HasChanged, and changing RecType also refreshes the two
 * visibility properties that choose which inputs are shown. Save writes the fields back into the
 * same entry only after an edit, and only if an address parses as hex.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SyveTor.Model;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerEditBacNetRecipient : INotifyPropertyChanged
    {
        /// <summary>
        /// The entry being edited; the constructor reads it and only Save writes to it.
        /// </summary>
        private readonly ListViewControllerNotificationClassRecipient _lvcNotificationClassRecipient;
        private KeyValueObject _recType;
        private uint _instNo;
        private ushort _netNo;
        private string _address;


        public DetailViewControllerEditBacNetRecipient(ListViewControllerNotificationClassRecipient lvcNotificationClassRecipient)
        {
            _lvcNotificationClassRecipient = lvcNotificationClassRecipient;

            ItemsSourceRecType = new List<KeyValueObject>
            {
                new KeyValueObject
                {
                    Key = (int)eBACnetRecipientType.RecipientDevice,
                    Value = eBACnetRecipientType.RecipientDevice.ToString()
                },
                new KeyValueObject
                {
                    Key = (int)eBACnetRecipientType.RecipientAddress,
                    Value = eBACnetRecipientType.RecipientAddress.ToString()
                }
            };
            // An unknown recipient type falls back to the first choice, RecipientDevice, so
            // RecType is not null when the visibility getters read it.
            _recType = ItemsSourceRecType.FirstOrDefault(p => p.Key == (int) _lvcNotificationClassRecipient.RecipientType) ??
                       ItemsSourceRecType[0];

            // Data of an unexpected kind is not read, and the fields keep their defaults. The
            // return skips the address branch, which cannot match here.
            if ((_lvcNotificationClassRecipient.RecipientType == eBACnetRecipientType.RecipientDevice) &&
                (_lvcNotificationClassRecipient.RecipientData is BACnetObjectId))
            {
                var bInstNo = (BACnetObjectId) _lvcNotificationClassRecipient.RecipientData;
                _instNo = bInstNo.instNumber;
                return;
            }

            if ((_lvcNotificationClassRecipient.RecipientType == eBACnetRecipientType.RecipientAddress) &&
                (_lvcNotificationClassRecipient.RecipientData is BACnetAddress))
            {
                var bAdr = (BACnetAddress) _lvcNotificationClassRecipient.RecipientData;

                _netNo = bAdr.net;
                // Only the first len bytes are shown. The bytes 0x0A and 0x1B give "0A-1B", and
                // removing the dashes yields "0A1B", the form that StringToByteArray reads back.
                var hex = BitConverter.ToString(bAdr.adr, 0, bAdr.len);
                hex = hex.Replace("-", "");
                _address = hex;
            }
        }


        public string Address
        {
            get { return _address; }

            set
            {
                _address = value;
                HasChanged = true;
                NotifyPropertyChanged("Address");
            }
        }

        /// <summary>
        /// Unlike Address and RecType, NetNo and InstanceNo raise no change notification; they only
        /// set HasChanged.
        /// </summary>
        public ushort NetNo
        {
            get { return _netNo; }
            set
            {
                _netNo = value;
                HasChanged = true;
            }
        }

        public uint InstanceNo
        {
            get { return _instNo; }
            set
            {
                _instNo = value;
                HasChanged = true;
            }
        }

        public KeyValueObject RecType
        {
            get { return _recType; }

            set
            {
                _recType = value;
                HasChanged = true;
                NotifyPropertyChanged("RecType");
                NotifyPropertyChanged("DeviceVisibility");
                NotifyPropertyChanged("AddressVisibility");
            }
        }

        public List<KeyValueObject> ItemsSourceRecType { get; set; }

        /// <summary>
        /// Hidden rather than Collapsed keeps the unused input's layout space, so the view does not
        /// shift when the type changes.
        /// </summary>
        public System.Windows.Visibility DeviceVisibility
        {
            get
            {
                return RecType.Key == (int) eBACnetRecipientType.RecipientDevice
                    ? System.Windows.Visibility.Visible
                    : System.Windows.Visibility.Hidden;
            }
        }

        public System.Windows.Visibility AddressVisibility
        {
            get
            {
                return RecType.Key == (int) eBACnetRecipientType.RecipientAddress
                    ? System.Windows.Visibility.Visible
                    : System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Every setter sets this, even when the value is unchanged, and nothing here resets it, so
        /// a later Save writes the entry again.
        /// </summary>
        public bool HasChanged { get; set; }


        /// <summary>
        /// Without an edit, nothing is written back to the list entry. An address recipient whose
        /// address is not whole hex bytes is not written either, and false is returned.
        /// </summary>
        public bool Save()
        {
            if (!HasChanged)
                return true;
            // The address is checked before anything is written, so a bad address leaves the entry
            // wholly unchanged.
            if (RecType.Key == (int) eBACnetRecipientType.RecipientAddress && StringToByteArray(Address) == null)
                return false;

            _lvcNotificationClassRecipient.RecType = RecType;
            _lvcNotificationClassRecipient.RecipientType =
                (eBACnetRecipientType) Enum.ToObject(typeof (eBACnetRecipientType), RecType.Key);

            if (_lvcNotificationClassRecipient.RecipientType == eBACnetRecipientType.RecipientDevice)
            {
                // A device recipient is stored as an object id of type Device, and its instance
                // number is also copied onto the entry.
                var bacObjectId = new BACnetObjectId
                {
                    instNumber = InstanceNo,
                    type = (BACnetObjectType) eBACnetObjectType.Device
                };

                _lvcNotificationClassRecipient.RecipientData = bacObjectId;
                _lvcNotificationClassRecipient.InstanceNo = InstanceNo;
                return true;
            }

            if (_lvcNotificationClassRecipient.RecipientType == eBACnetRecipientType.RecipientAddress)
            {
                // Address is parsed a second time here, and len follows the parsed length, so
                // "0A1B" gives two bytes and len 2.
                var bacAdr = new BACnetAddress
                {
                    net = NetNo,
                    adr = StringToByteArray(Address),
                };
                bacAdr.len = (byte) bacAdr.adr.Length;

                _lvcNotificationClassRecipient.Address = Address;
                _lvcNotificationClassRecipient.NetNo = NetNo;
                _lvcNotificationClassRecipient.RecipientData = bacAdr;
            }
            // Any other recipient type has had only its type written and still counts as saved.
            return true;
        }

        /// <summary>
        /// Reads the string two characters at a time as hex, so "0A1B" becomes { 0x0A, 0x1B }.
        /// Null, an odd length or a non-hex character gives null.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
        {
            try
            {
                // Only even indexes start a pair. An odd length fails on the last Substring and
                // reaches the catch, while an empty string gives an empty array, which Save
                // accepts as an address of length zero.
                return Enumerable.Range(0, hex.Length).Where(x => x%2 == 0)
                    .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                    .ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        #region Property Changed Stuff

        private void NotifyPropertyChanged(String propertyName)
        {
            // Nothing is raised while no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
