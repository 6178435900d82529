/*
 * Wraps a BACnetDevObjPropReference for display in a grid. The constructor stores a copy made by
 * CopyBACnetDevObjPropReference, and the properties read from that copy. When IsDeviceIdValid is
 * false they substitute a placeholder device id or empty text. NotifyAll raises PropertyChanged
 * for every exposed property so bound views re-read them.
 */
using System.ComponentModel;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model
{
    /// <summary>
    /// A BACnetDevObjPropReference Adapter for BACnetDevObjPropReference in the Grid
    /// </summary>
    public class BACnetDevObjPropRefGridDisplay : INotifyPropertyChanged
    {
        /// <summary>
        /// The local embedded BACnetDevObjPropReference
        /// </summary>
        public BACnetDevObjPropReference DevObjPropRef { get; set; }

        #region Constructors

        /// <summary>
        /// Instantiates a new BACnetDevObjPropRefGridDisplay object from a BACnetDevObjPropReference object.
        /// </summary>
        /// <param name="devObjPropRef"></param>
        public BACnetDevObjPropRefGridDisplay(BACnetDevObjPropReference devObjPropRef)
        {
            DevObjPropRef = CopyBACnetDevObjPropReference(devObjPropRef);
        }

        #endregion Constructors

        #region CopyFunctions

        /// <summary>
        /// Copies the array index and validity flag, builds new object ids from type and instance
        /// number, and builds a new property id carrying both Value and EnumValue. DeviceId is
        /// copied even when it is flagged invalid.
        /// </summary>
        private static BACnetDevObjPropReference CopyBACnetDevObjPropReference(BACnetDevObjPropReference toCopy)
        {
            var retVal = new BACnetDevObjPropReference();

            retVal.ArrayIndex = toCopy.ArrayIndex;
            retVal.IsDeviceIdValid = toCopy.IsDeviceIdValid;
            retVal.DeviceId = new BACnetObjectId(toCopy.DeviceId.type, toCopy.DeviceId.instNumber);
            retVal.ObjectId = new BACnetObjectId(toCopy.ObjectId.type, toCopy.ObjectId.instNumber);
            var pi = new BACnetPropertyId();
            var val = toCopy.PropertyId;
            pi.Value = val.Value;
            pi.EnumValue = toCopy.PropertyId.EnumValue;
            retVal.PropertyId = pi;

            return retVal;

        }

        #endregion CopyFunctions

        public BACnetObjectId ObjectId
        {
            get { return DevObjPropRef.ObjectId; }
        }

        public BACnetObjectId DeviceId
        {
            get
            {
                // When the device id is flagged invalid, a placeholder of Device type with
                // instance 0 is returned instead of the stored value.
                var retVal = new BACnetObjectId(eBACnetObjectType.Device, 0);
                if (!DevObjPropRef.IsDeviceIdValid)
                {
                    return retVal;
                }
                return DevObjPropRef.DeviceId;
            }
        }

        public string DeviceIdText
        {
            get
            {
                // An invalid device id shows as blank text rather than as the placeholder id.
                if (!DevObjPropRef.IsDeviceIdValid)
                {
                    return string.Empty;
                }
                return DevObjPropRef.DeviceId.ToString();
            }
        }

        public eBACnetPropertyId PropertyId
        {
            // Relies on a conversion from BACnetPropertyId to eBACnetPropertyId.
            get { return (eBACnetPropertyId)DevObjPropRef.PropertyId; }
        }

        public int ArrayIndex
        {
            get { return DevObjPropRef.ArrayIndex; }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each string must match a property name of this class for its binding to refresh.
        /// </summary>
        public void NotifyAll()
        {
            NotifyPropertyChanged("ObjectId");
            NotifyPropertyChanged("DeviceId");
            NotifyPropertyChanged("DeviceIdText");
            NotifyPropertyChanged("PropertyId");
            NotifyPropertyChanged("ArrayIndex");
        }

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
