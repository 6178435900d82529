using System.ComponentModel;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Model
{
    /// <summary>
    /// A BACnetDevObjRefs Adapter for BACnetDevObjRefs in the Grid
    /// </summary>
    public class BACnetDevObjRefDisplay : INotifyPropertyChanged
    {
        /// <summary>
        /// Read-Only: the local embedded BACnetDevObjRef
        /// </summary>
        public BACnetDevObjReference DevObjRef { get; private set; }

        /// <summary>
        /// Instantiates a new BACnetDevObjRefDisplay object from a BACnetDevObjRef object.
        /// </summary>
        /// <param name="devObjRef"></param>
        public BACnetDevObjRefDisplay(BACnetDevObjReference devObjRef)
        {
            // Unlike the other adapters, this one makes no copy and stores the given reference.
            DevObjRef = devObjRef;
        }

        public string ObjectId
        {
            get { return DevObjRef.ObjectId.ToString(); }
        }

        /// <summary>
        /// Empty when the device id is not valid, so the grid shows a blank cell.
        /// </summary>
        public string DeviceId
        {
            get
            {
                if (!DevObjRef.IsDeviceIdValid)
                {
                    return string.Empty;
                }
                return DevObjRef.DeviceId.ToString();
            }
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
