using System;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.StringTables;

namespace SyveTor.Factory.Controller.BACnet
{
    #region File Object

    /// <summary>
    /// Class representing the detail view controller for an BACnet file object
    /// </summary>
    public class DetailViewControllerBACnetFile : DetailViewControllerBACnet
    {
        /// <summary>
        /// Device supports read property multiple
        /// </summary>
        private readonly bool _deviceSupportsReadPropMultiple;

        /// <summary>
        /// Initializes a new instance of the DetailViewControllerBACnetFile class
        /// </summary>
        /// <param name="bacObj">BACnet object</param>
        /// <param name="deviceInstance">Device identifier</param>
        public DetailViewControllerBACnetFile(BACnetObjectFile bacObj, BACnetDeviceInstance deviceInstance) : base(bacObj, deviceInstance)
        {
            // The flag is copied once when the controller is created. Later changes on the object
            // are not picked up.
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
        }

        /// <summary>
        /// Sets or gets Typed Instance
        /// </summary>
        private BACnetObjectFile TypedInstance => Instance as BACnetObjectFile;

        /// <summary>
        /// Sets or gets BACnet RecordCount value
        /// </summary>
        public uint RecordCount
        {
            get
            {
                // A pending user edit takes precedence over the value last read from the device.
                if (TryGetChangedValueUInt(PropertyRecordCount, out var val))
                {
                    return val;
                }

                // Without a property object the value shows as 0.
                return PropertyRecordCount != null ? PropertyRecordCount.Value : 0;
            }
            set
            {
                // The edit is recorded only when an instance exists, the property has an id and it
                // is not read-only. Otherwise the assignment is dropped silently and no change
                // notification is sent.
                if (Instance != null)
                {
                    if (PropertyRecordCount != null)
                    {
                        if (PropertyRecordCount.PropertyId.HasValue)
                        {
                            // Check "Value is read only" property
                            if (!PropertyRecordCount.IsReadOnly)
                            {
                                // The change is only queued as a pending value. The property
                                // object itself stays unchanged until the change is applied
                                // elsewhere.
                                AddChangedValue(PropertyRecordCount, value);
                                NotifyPropertyChanged("RecordCount");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets BACnet RecordCount property object
        /// </summary>
        public BACnetPropertyObjectUInt PropertyRecordCount => TypedInstance.RecordCount;

        /// <summary>
        /// Sets or gets BACnet FileSize value
        /// </summary>
        public uint FileSize
        {
            get
            {
                // A pending edit is shown in place of the device's file size.
                if (TryGetChangedValueUInt(PropertyFileSize, out var val))
                {
                    return val;
                }

                // A missing property object gives a file size of 0.
                return PropertyFileSize != null ? PropertyFileSize.Value : 0;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyFileSize != null)
                    {
                        if (PropertyFileSize.PropertyId.HasValue)
                        {
                            // Check "Value is read only" property
                            if (!PropertyFileSize.IsReadOnly)
                            {
                                // Only the pending change is recorded. Which edits are accepted
                                // follows the same rule as for RecordCount.
                                AddChangedValue(PropertyFileSize, value);
                                NotifyPropertyChanged("FileSize");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets BACnet FileSize property object
        /// </summary>
        public BACnetPropertyObjectUInt PropertyFileSize => TypedInstance.FileSize;

        /// <summary>
        /// Sets or gets BACnet IsReadOnly value
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                // A pending edit wins. Otherwise a missing property object reads as false.
                if (TryGetChangedValueBool(PropertyIsReadOnly, out var val))
                {
                    return val;
                }

                return PropertyIsReadOnly != null && PropertyIsReadOnly.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyIsReadOnly != null)
                    {
                        if (PropertyIsReadOnly.PropertyId.HasValue)
                        {
                            // Check "Value is read only" property
                            if (!PropertyIsReadOnly.IsReadOnly)
                            {
                                // This queues a change of the file's Read_Only flag, guarded by
                                // the entry's own read-only state.
                                AddChangedValue(PropertyIsReadOnly, value);
                                NotifyPropertyChanged("IsReadOnly");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets BACnet IsReadOnly property object
        /// </summary>
        public BACnetPropertyObjectBool PropertyIsReadOnly => TypedInstance.IsReadOnly;

        /// <summary>
        /// Sets or gets BACnet Archive value
        /// </summary>
        public bool Archive
        {
            get
            {
                // A pending edit wins. Otherwise a missing property object reads as false.
                if (TryGetChangedValueBool(PropertyArchive, out var val))
                {
                    return val;
                }

                return PropertyArchive != null && PropertyArchive.Value;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyArchive != null)
                    {
                        if (PropertyArchive.PropertyId.HasValue)
                        {
                            // Check "Value is read only" property
                            if (!PropertyArchive.IsReadOnly)
                            {
                                AddChangedValue(PropertyArchive, value);
                                NotifyPropertyChanged("Archive");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets BACnet Archive property object
        /// </summary>
        public BACnetPropertyObjectBool PropertyArchive => TypedInstance.Archive;

        /// <summary>
        /// Sets or gets BACnet FileAccessMethod value
        /// </summary>
        public int FileAccessMethod
        {
            get
            {
                // A pending edit wins. Otherwise the value falls back to 0 when there is no
                // property object.
                if (TryGetChangedValueInt(PropertyFileAccessMethod, out var val))
                {
                    return val;
                }

                return PropertyFileAccessMethod != null ? PropertyFileAccessMethod.Value : 0;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyFileAccessMethod != null)
                    {
                        if (PropertyFileAccessMethod.PropertyId.HasValue)
                        {
                            // Check "Value is read only" property
                            if (!PropertyFileAccessMethod.IsReadOnly)
                            {
                                // The integer chosen in the drop-down is queued as the pending
                                // access method.
                                AddChangedValue(PropertyFileAccessMethod, value);
                                NotifyPropertyChanged("FileAccessMethod");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets BACnet FileAccessMethod property object
        /// </summary>
        public BACnetPropertyObjectInt PropertyFileAccessMethod => TypedInstance.FileAccessMethod;

        /// <summary>
        /// Sets or gets BACnet ModificationDate value
        /// </summary>
        public BACnetDateTime ModificationDate
        {
            get
            {
                // This property has no setter, so the date is display-only. It returns null when
                // there is neither a pending value nor a device value.
                BACnetDateTime val = null;
                if (!TryGetChangedValueBACnetDateTime(PropertyModificationDate, out val))
                {
                    if (PropertyModificationDate != null)
                    {
                        if (PropertyModificationDate.Value != null)
                        {
                            val = PropertyModificationDate.Value;
                        }
                    }
                }
                return val;
            }
        }

        /// <summary>
        /// Sets or gets BACnet ModificationDate property object
        /// </summary>
        public BACnetPropertyObjectBACnetDateTime PropertyModificationDate => TypedInstance.ModificationDate;

        /// <summary>
        /// Sets or gets BACnet FileType value
        /// </summary>
        public string FileType
        {
            get
            {
                // A pending edit wins. A missing property object or a null value gives an empty
                // string rather than null.
                if (TryGetChangedValueString(PropertyFileType, out var val))
                {
                    return val;
                }

                if (PropertyFileType != null)
                {
                    if (PropertyFileType.Value != null)
                    {
                        return PropertyFileType.Value;
                    }
                }
                return string.Empty;
            }
            set
            {
                if (Instance != null)
                {
                    if (PropertyFileType != null)
                    {
                        if (PropertyFileType.PropertyId.HasValue)
                        {
                            // Check "Value is read only" property
                            if (!PropertyFileType.IsReadOnly)
                            {
                                // The new file type text is queued unchanged. An empty string is
                                // queued like any other value.
                                AddChangedValue(PropertyFileType, value);
                                NotifyPropertyChanged("FileType");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets or gets BACnet FileType property object
        /// </summary>
        public BACnetPropertyObjectString PropertyFileType => TypedInstance.FileType;

        /// <summary>
        /// Signals that all properties should be updated
        /// </summary>
        public override void NotifyAll()
        {
            // The base notifications go first, followed by one for each file property of this
            // controller.
            base.NotifyAll();
            NotifyPropertyChanged("FileSize");
            NotifyPropertyChanged("RecordCount");
            NotifyPropertyChanged("IsReadOnly");
            NotifyPropertyChanged("Archive");
            NotifyPropertyChanged("FileAccessMethod");
            NotifyPropertyChanged("ModificationDate");
            NotifyPropertyChanged("FileType");
        }
    }

    #endregion
}
