using System.ComponentModel;
using SyveTor.Tools;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Base of the device models: raises PropertyChanged on the thread of each listener.
    /// </summary>
    public class Device : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string name)
        {
            UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, true);
        }
    }
}
