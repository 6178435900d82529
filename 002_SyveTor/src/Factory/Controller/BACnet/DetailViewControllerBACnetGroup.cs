/*
 * Shows a BACnet group object by extending the general detail controller with its member list and
 * present value, both handled as strings. As in the base properties, each getter returns any value
 * TryGetChangedValueString yields before the value read from the device, and each setter records
 * an edit only for an existing, writable property. Unlike the base setters, these also raise their
 * change notification as soon as the edit is recorded. NotifyAll adds the member list to the names
 * the base announces, so a finished read updates it too.
 */
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetGroup : DetailViewControllerBACnet
    {
        #region Constructor

        /// <param name="bacObj">The device the window should show</param>
        /// <param name="deviceInstance">The BACnet device</param>
        public DetailViewControllerBACnetGroup(BACnetObjectGroup bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Casts the inherited Instance to the group model; the group getters below read through
        /// this cast.
        /// </summary>
        private BACnetObjectGroup TypedInstance
        {
            get
            {
                return Instance as BACnetObjectGroup;
            }
        }

        #region Group
        public string ListOfGroupMembers
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyListOfGroupMembers, out value))
                {
                    return value;
                }
                if (PropertyListOfGroupMembers != null && PropertyListOfGroupMembers.Value != null)
                {
                    return PropertyListOfGroupMembers.Value;
                }
                return string.Empty;
            }

            set
            {
                if (Instance != null &&
                    PropertyListOfGroupMembers != null &&
                    PropertyListOfGroupMembers.PropertyId != null &&
                    !PropertyListOfGroupMembers.IsReadOnly)
                {
                    // The notification follows the recorded edit so the getter, which prefers the
                    // changed value, is reread with the new text.
                    AddChangedValue(PropertyListOfGroupMembers, value);
                    NotifyPropertyChanged("ListOfGroupMembers");
                }
            }
        }

        public BACnetPropertyObjectString PropertyListOfGroupMembers
        {
            get { return TypedInstance.ListOfGroupMembers; }
        }

        public string PresentValue
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyPresentValue, out value))
                {
                    return value;
                }
                if (PropertyPresentValue != null && PropertyPresentValue.Value != null)
                {
                    return PropertyPresentValue.Value;
                }
                return string.Empty;
            }

            set
            {
                if (Instance != null &&
                    PropertyPresentValue != null &&
                    PropertyPresentValue.PropertyId != null &&
                    !PropertyPresentValue.IsReadOnly)
                {
                    AddChangedValue(PropertyPresentValue, value);
                    NotifyPropertyChanged("PresentValue");
                }
            }
        }

        public BACnetPropertyObjectString PropertyPresentValue
        {
            get { return TypedInstance.PresentValue; }
        }


        #endregion Group

        #endregion Properties

        /// <summary>
        /// PresentValue is already announced by the base version; ListOfGroupMembers is the name
        /// the base list lacks.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("ListOfGroupMembers");

        }

        private readonly bool _deviceSupportsReadPropMultiple;
    }
}
