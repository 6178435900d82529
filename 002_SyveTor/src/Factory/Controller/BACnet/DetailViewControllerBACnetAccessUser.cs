/*
 * Exposes the properties of a BACnet access-user object to a detail view as bindable values
 * layered over the underlying property objects. Each scalar getter first asks the base controller
 * for a recorded change and only then falls back to the property object's stored value or to a
 * default, so edits that have been recorded show through. Each scalar setter records the new value
 * with AddChangedValue and raises a change notification. It does this only for a writable property
 * that has an identifier, and it does not write to the property object itself. The three reference
 * lists have no setters, and NotifyAll raises a notification for every property declared here
 * after the base ones.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using SyveTor.Model.BACnet;

using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetAccessUser : DetailViewControllerBACnet
    {
        /// <summary>
        /// Copied once in the constructor, so later changes to the object's flag are not reflected
        /// in this field.
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        public DetailViewControllerBACnetAccessUser(BACnetObjectAccessUser bacObj, SolreZo.BACnet.BACnetObjectLibrary.BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }


        /// <summary>
        /// The `as` cast yields null when Instance is not an access-user object, and the Property
        /// getters below dereference it without a check, so they require Instance to be of that
        /// type.
        /// </summary>
        private BACnetObjectAccessUser TypedInstance
        {
            get { return Instance as BACnetObjectAccessUser; }
        }

        public uint GlobalIdentifier
        {
            get
            {
                uint value;
                // A recorded change takes priority over the device value: if 42 was set while the
                // property object still holds 7, this returns 42 rather than 7.
                if (TryGetChangedValueUInt(PropertyGlobalIdentifier, out value))
                {
                    return value;
                }

                // With no recorded change and no property object, the identifier reads as 0, which
                // cannot be told apart from a stored 0.
                if (PropertyGlobalIdentifier == null)
                    return 0;
                else
                    return PropertyGlobalIdentifier.Value;
            }
            set
            {
                // Instance is tested first because the property getter dereferences it. An
                // assignment to a read-only property, or to one without an identifier, is dropped
                // without a notification.
                if (Instance != null) if (PropertyGlobalIdentifier != null)

                        if (PropertyGlobalIdentifier.PropertyId.HasValue && !PropertyGlobalIdentifier.IsReadOnly)
                        {
                            // The value is stored as a change against this property object instead
                            // of being written into it, which is why the getter checks recorded
                            // changes before the stored value.
                            AddChangedValue(PropertyGlobalIdentifier, value);
                            NotifyPropertyChanged("GlobalIdentifier");
                        }

            }
        }

        public BACnetPropertyObjectUInt PropertyGlobalIdentifier
        {
            get { return TypedInstance.GlobalIdentifier; }
        }

        public string UserName
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyUserName, out value))
                {
                    return value;
                }

                // A missing property object and a null stored string both read as an empty string.
                if (PropertyUserName == null || PropertyUserName.Value == null)
                    return String.Empty;
                else
                    return PropertyUserName.Value;
            }
            set
            {
                if (Instance != null) if (PropertyUserName != null)

                        if (PropertyUserName.PropertyId.HasValue && !PropertyUserName.IsReadOnly)
                        {
                            AddChangedValue(PropertyUserName, value);
                            NotifyPropertyChanged("UserName");
                        }

            }
        }

        public BACnetPropertyObjectString PropertyUserName
        {
            get { return TypedInstance.UserName; }
        }

        public string UserExternalIdentifier
        {
            get
            {
                string value;
                // Same lookup order as UserName: a recorded change first, then the stored string,
                // then an empty string.
                if (TryGetChangedValueString(PropertyUserExternalIdentifier, out value))
                {
                    return value;
                }

                if (PropertyUserExternalIdentifier == null || PropertyUserExternalIdentifier.Value == null)
                    return String.Empty;
                else
                    return PropertyUserExternalIdentifier.Value;
            }
            set
            {
                if (Instance != null) if (PropertyUserExternalIdentifier != null)

                        if (PropertyUserExternalIdentifier.PropertyId.HasValue && !PropertyUserExternalIdentifier.IsReadOnly)
                        {
                            AddChangedValue(PropertyUserExternalIdentifier, value);
                            NotifyPropertyChanged("UserExternalIdentifier");
                        }

            }
        }

        public BACnetPropertyObjectString PropertyUserExternalIdentifier
        {
            get { return TypedInstance.UserExternalIdentifier; }
        }

        public string UserInformationReference
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyUserInformationReference, out value))
                {
                    return value;
                }

                if (PropertyUserInformationReference == null || PropertyUserInformationReference.Value == null)
                    return String.Empty;
                else
                    return PropertyUserInformationReference.Value;
            }
            set
            {
                if (Instance != null) if (PropertyUserInformationReference != null)

                        if (PropertyUserInformationReference.PropertyId.HasValue && !PropertyUserInformationReference.IsReadOnly)
                        {
                            AddChangedValue(PropertyUserInformationReference, value);
                            NotifyPropertyChanged("UserInformationReference");
                        }

            }
        }

        public BACnetPropertyObjectString PropertyUserInformationReference
        {
            get { return TypedInstance.UserInformationReference; }
        }

        public string UserType
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyUserType, out value))
                {
                    return value;
                }

                if (PropertyUserType == null || PropertyUserType.Value == null)
                    return String.Empty;
                else
                    return PropertyUserType.Value;
            }
            set
            {
                if (Instance != null) if (PropertyUserType != null)

                        if (PropertyUserType.PropertyId.HasValue && !PropertyUserType.IsReadOnly)
                        {
                            AddChangedValue(PropertyUserType, value);
                            NotifyPropertyChanged("UserType");
                        }

            }
        }

        public BACnetPropertyObjectString PropertyUserType
        {
            get { return TypedInstance.UserType; }
        }

        /// <summary>
        /// Read-only access to the member references. When the property or its list is missing, a
        /// new empty list is created on every call, so items added to that list are not stored
        /// anywhere.
        /// </summary>
        public List<BACnetDevObjReference> Members
        {
            get
            {
                if(PropertyMembers == null || PropertyMembers.Value == null)
                    return new List<BACnetDevObjReference>();
                return PropertyMembers.Value;
            }
        }

        public BACnetPropertyObjectListBACnetDevObjReference PropertyMembers
        {
            get { return TypedInstance.Members; }
        }


        /// <summary>
        /// Same fresh empty-list fallback as Members.
        /// </summary>
        public List<BACnetDevObjReference> MemberOf
        {
            get
            {
                if(PropertyMemberOf == null || PropertyMemberOf.Value == null)
                    return new List<BACnetDevObjReference>();
                return PropertyMemberOf.Value;
            }
        }

        public BACnetPropertyObjectListBACnetDevObjReference PropertyMemberOf
        {
            get { return TypedInstance.MemberOf; }
        }


        public List<BACnetDevObjReference> Credentials
        {
            get
            {
                if(PropertyCredentials == null || PropertyCredentials.Value == null)
                    return new List<BACnetDevObjReference>();
                return PropertyCredentials.Value;
            }
        }

        public BACnetPropertyObjectListBACnetDevObjReference PropertyCredentials
        {
            get { return TypedInstance.Credentials; }
        }


        /// <summary>
        /// Base notifications are raised first, then one per property declared here, including the
        /// three lists that have no setter. Each string has to match its property name exactly for
        /// a binding on that property to re-read.
        /// </summary>
        public override void NotifyAll()
        {
            base.NotifyAll();
            NotifyPropertyChanged("UserType");
            NotifyPropertyChanged("Members");
            NotifyPropertyChanged("MemberOf");
            NotifyPropertyChanged("Credentials");
            NotifyPropertyChanged("GlobalIdentifier");
            NotifyPropertyChanged("UserName");
            NotifyPropertyChanged("UserExternalIdentifier");
            NotifyPropertyChanged("UserInformationReference");
        }
    }
}
