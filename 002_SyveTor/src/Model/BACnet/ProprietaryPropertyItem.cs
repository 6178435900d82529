/*
 * Wraps a BACnet property object so its EPICs text can be edited. The constructor copies that text
 * into a separate string, and PropertyValue holds the edits. Replacing BaseProperty reloads the
 * string and raises change notifications for the object, its id and the value.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
    public class ProprietaryPropertyItem : INotifyPropertyChanged
    {
        #region Ctor

        public ProprietaryPropertyItem(BACnetPropertyObject property)
        {
            _property = property;
            // This is a copy held in a field, so edits through PropertyValue do not write back
            // into the property object.
            _propertyValue = property.EPICs;
        }
        #endregion

        #region Prop´s

        /// <summary>
        /// Reads through the wrapped object on every call, so it follows a BaseProperty
        /// replacement.
        /// </summary>
        public uint? PropertyId { get { return _property.Property.PropertyId.Value; } }

        public string PropertyValue
        {
            get { return _propertyValue; }
            set
            {
                // Assigning an equal string raises no event.
                if (_propertyValue != value)
                {
                    _propertyValue = value;
                    Event_NotifyPropertyChanged("PropertyValue");

                }
            }
        }

        public bool EpcisStringChanged { get; set; }

        public BACnetPropertyObject BaseProperty
        {
            get { return _property; }
            set
            {
                _property = value;
                Event_NotifyPropertyChanged("BaseProperty");
                Event_NotifyPropertyChanged("PropertyId");
                // Goes through the setter, so the value notification fires only when the new EPICs
                // text differs from the current one.
                PropertyValue = _property.EPICs;
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        private string _propertyValue;
        private BACnetPropertyObject _property;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region PRIVATE METHODEN
        // Description: This method raises the PropertyChanged event, pass it the
        // property changes are for from your class
        private void Event_NotifyPropertyChanged(string name)
        {
            // With no subscribers nothing is dispatched; otherwise the helper is handed the
            // current handler delegate.
            if (PropertyChanged != null)
            {
                UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, true);
            }
        }

      


        #endregion

    }
}
