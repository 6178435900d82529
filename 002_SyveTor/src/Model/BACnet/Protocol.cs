using System.ComponentModel;
using SyveTor.Tools;
using SyveTor.Tools.ObservableCollectionMt;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Base of the protocol models: the devices found over the protocol, and PropertyChanged raised
    /// on the thread of each listener.
    /// </summary>
    public class Protocol : INotifyPropertyChanged
    {
        private readonly ObservableCollectionMt<Device> _devices = new ObservableCollectionMt<Device>();

        public ObservableCollectionMt<Device> Devices => _devices;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string name)
        {
            UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, true);
        }
    }
}
