/*
 * Wraps a BACnet property object for display, pairing its current value (read live from the
 * object) with an editable new value and a send-result flag, where only the send result raises
 * change notifications.
 */
using SyveTor.Model.BACnet;
using System.ComponentModel;

namespace SyveTor.Views
{
    internal class BACnetPropertyObjectItem : INotifyPropertyChanged
    	{
        /// <summary>
        /// Null until a send outcome is recorded; the constructor resets it to null.
        /// </summary>
        private bool? _sendingSucceeded;

    	public BACnetPropertyObjectItem(BACnetPropertyObject property, string value)
    		{
            PropertyObject = property;
            _sendingSucceeded = null;
            NewValue = value;
    		}
    
    	public string Caption
        {
            get { return PropertyObject.Caption; }
        }

        public bool SendToNetwork
        {
            get { return PropertyObject.SendToNetwork; }
            // Writes straight through to the wrapped object, so the flag lives there rather than
            // here.
            set { PropertyObject.SendToNetwork = value; }
        }

        /// <summary>
        /// Plain auto-property that raises no PropertyChanged.
        /// </summary>
        public string NewValue { get; set; }
        public string OldValue
        {
            get { return PropertyObject.ValueAsString; }
        }

        public bool? SendingSucceeded
        {
            get { return _sendingSucceeded; }
            set
            {
                _sendingSucceeded = value;
                NotifyPropertyChanged("SendingSucceeded");
            }
        }

        public BACnetPropertyObject PropertyObject { get; private set; }

        #region for INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void NotifyPropertyChanged(string name)
        {
            // Skips raising when no handler is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
