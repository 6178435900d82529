/*
 * A property-change argument that carries its own property name and keeps the sender and arguments
 * of the notification it wraps.
 */
using System.ComponentModel;

namespace SyveTor.Tools.ObservableCollectionMt
{
    public class PropertyChangedEventArgsWrapper : PropertyChangedEventArgs
    {
        private readonly PropertyChangedEventArgs _propertyChangedEventArgsOriginal;
        private object _senderOriginal;

        public PropertyChangedEventArgsWrapper(string propertyName, object senderOriginal, PropertyChangedEventArgs propertyChangedEventArgsOriginal) : base(propertyName)
        {
            _propertyChangedEventArgsOriginal = propertyChangedEventArgsOriginal;
            _senderOriginal = senderOriginal;
        }

        /// <summary>
        /// Gives access to the wrapped notification's original arguments.
        /// </summary>
        public PropertyChangedEventArgs PropertyChangedEventArgsOriginal
        {
            get { return _propertyChangedEventArgsOriginal; }
        }
    }
}
