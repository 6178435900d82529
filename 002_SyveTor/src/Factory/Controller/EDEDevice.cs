/*
 * Wraps a BACnet device as a bindable row for choosing devices to export. Assigning Device copies
 * the device's name, instance number, description, location and model name into properties that
 * raise change notifications. HasObjects and IsVendorValid instead read the wrapped device each
 * time they are accessed. Every notification goes through UIHelper.DispatchPropertyChangedEvent,
 * and Device must be set before HasObjects or IsVendorValid is read.
 */
using System;
using System.Linq;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.Tools;
using System.ComponentModel;

namespace SyveTor.Factory.Controller
{
    public class EDEDevice : INotifyPropertyChanged
    {
        private BACnetDevice _device;
        public BACnetDevice Device
        {
            get { return _device; }
            // Values are copied once here, so later changes on the wrapped device show up only
            // after Device is assigned again; the value must not be null because its members are
            // dereferenced immediately, and Device itself raises no notification.
            set {_device = value;
                DeviceName = Device.DeviceName.Value;
                InstNumber = Device.InstNumber;
                // A null description value becomes an empty string; otherwise the string form from
                // ValueAsString is used rather than Value.
                DeviceDescription = Device.Description.Value == null ? string.Empty : Device.Description.ValueAsString;
                Location = Device.Location.Value;
                ModelName = Device.ModelName.Value;


            }

        }
        private bool _IsSelectedForExport;

        public bool IsSelectedForExport
        {
            get { return _IsSelectedForExport; }
            set { _IsSelectedForExport = value; NotifyPropertyChanged("IsSelectedForExport"); }
        }

        private int _instNumber;
        public int InstNumber
        {
            get { return _instNumber; }
            set { _instNumber = value; NotifyPropertyChanged("InstNumber"); }
        }

        private string _deviceName;
        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; NotifyPropertyChanged("DeviceName"); }
        }

        private string _deviceDescription;
        public string DeviceDescription
        {
            get { return _deviceDescription; }
            set { _deviceDescription = value; NotifyPropertyChanged("DeviceDescription"); }
        }

        private string _location;
        public string Location
        {
            get { return _location; }
            set { _location = value; NotifyPropertyChanged("Location"); }
        }

        private string _modelName;
        public string ModelName
        {
            get { return _modelName; }
            set { _modelName = value; NotifyPropertyChanged("ModelName"); }
        }

        public bool HasObjects
        {
            get
            {
                var objects = Device.Objects;
                // True only for more than one object: a device with exactly one object gives
                // false.
                if (objects.Count() > 1)
                    return true;
                return false;
            }
        }

        public bool IsVendorValid
        {
            // Read from the wrapped device on each access, with no change notification.
            get { return _device.IsVendorValid; }
        }

        /// <summary>
        /// Implement IPropertyChange Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creat IPropertyChanged event That is easy to use 
        /// </summary>
        /// <param name="name">Name Of the property that will be implemented</param>
        protected void NotifyPropertyChanged(String name)
        {
            // Each setter passes its property name as a literal string, so renaming a property
            // means updating that string too.
            UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, true);
        }
    }
}
