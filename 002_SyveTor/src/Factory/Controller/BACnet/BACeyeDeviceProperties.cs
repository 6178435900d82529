/*
 * Holds an editable copy of the current project's BACnet device-object settings and writes them
 * back only when ApplyChanges is called. These settings cover the instance, names, APDU timing and
 * retries, segmentation and window size. The first constructor loads the values from the
 * controller's current project, and the second clones another instance. Each setter raises
 * PropertyChanged only when the value really changes, and NotifyPropertyChanged then sets IsDirty,
 * which ApplyChanges clears after copying everything into the project. Segmentation is kept both
 * as a raw uint and, once requested, as a drop-down property object that the uint setter keeps in
 * step.
 */
using System;
using System.ComponentModel;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet {
    public class BACeyeDeviceProperties : INotifyPropertyChanged {
        private int _instNumber;
        private string _description;
        private string _objectName;
        private string _profileName;
        private string _location;
        private uint _apduSegmentTimeout;
        private uint _apduTimeout;
        private uint _numberOfApduRetries;
        private uint _maxApduLengthAccepted;
        private uint _segmentationSupported;
        /// <summary>
        /// Created lazily by PropertySegmentationSupported and stays null until that property is
        /// first read; copies reset it to null.
        /// </summary>
        private BACnetPropertyObjectUInt _propertySegmentationSupported;
        private uint _maxSegmentsAccepted;
        private uint _windowSize;
        /// <summary>
        /// Set by NotifyPropertyChanged after any other property changes and cleared by
        /// ApplyChanges; starts false.
        /// </summary>
        private bool _isDirty;

        public BACeyeDeviceProperties (ProtocolSettingsAndOptionsControllerBACnet controller) {
            this.Controller = controller;

            // With no current project, every field keeps its default (0 for numbers, null for
            // strings).
            var project = this.Controller.CurrentProject;
            if (project != null) {
                this._instNumber = project.DeviceObjectInstance;
                this._objectName = project.DeviceObjectName;
                this._description = project.DeviceObjectDescription;
                this._location = project.DeviceObjectLocation;
                this._profileName = project.DeviceObjectProfileName;
                this._apduSegmentTimeout = project.ApduSegmentTimeout;
                this._apduTimeout = project.ApduTimeout;
                this._numberOfApduRetries = project.NumberOfApduRetries;
                this._maxApduLengthAccepted = project.MaxApduLengthAccepted;
                // The project holds segmentation as eBACnetSegmentation; it is stored here as its
                // uint value and cast back in ApplyChanges.
                this._segmentationSupported = (uint) project.SegmentationSupported;
                this._maxSegmentsAccepted = project.MaxSegmentsAccepted;
                this._windowSize = project.WindowSize;
            }
        }

        /// <summary>
        /// Controller is shared, not duplicated; the copy builds its own segmentation drop-down
        /// object on first read. IsDirty is not
        /// copied, so the copy starts clean.
        /// </summary>
        public BACeyeDeviceProperties (BACeyeDeviceProperties props) {
            this.Controller = props.Controller;
            // Fields are assigned directly rather than through the setters, so building the copy
            // raises no PropertyChanged events.
            this._instNumber = props.InstNumber;
            this._objectName = props.ObjectName;
            this._description = props.Description;
            this._location = props.Location;
            this._profileName = props.ProfileName;
            this._apduSegmentTimeout = props.ApduSegmentTimeout;
            this._apduTimeout = props.ApduTimeout;
            this._numberOfApduRetries = props.NumberOfApduRetries;
            this._maxApduLengthAccepted = props.MaxApduLengthAccepted;
            this._segmentationSupported = props.SegmentationSupported;
            this._maxSegmentsAccepted = props.MaxSegmentsAccepted;
            this._windowSize = props.WindowSize;
            // Not shared; the copy creates its own drop-down object from its own value on first
            // read.
            this._propertySegmentationSupported = null;
        }

        /// <summary>
        /// Shared with any copies. CurrentProject is read again in ApplyChanges, so values go to
        /// whichever project is current at that moment, which need not be the one loaded in the
        /// constructor.
        /// </summary>
        ProtocolSettingsAndOptionsControllerBACnet Controller { get; set; }

        public int InstNumber {
            get { return _instNumber; }
            set {
                // Equality guard, used the same way by the other setters: assigning 7 when the
                // value is already 7 raises no event and leaves IsDirty untouched.
                if (_instNumber != value) {
                    this._instNumber = value;
                    NotifyPropertyChanged("InstNumber");
                }
            }
        }

        public string Description {
            get { return _description; }
            set {
                if (_description != value) {
                    this._description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        public string ObjectName {
            get { return _objectName; }
            set {
                if (_objectName != value) {
                    this._objectName = value;
                    NotifyPropertyChanged("ObjectName");
                }
            }
        }

        /// <summary>
        /// Fixed to Device, with no backing field or setter, so it is neither loaded from nor
        /// applied to the project.
        /// </summary>
        public eBACnetObjectType ObjectType {
            get { return eBACnetObjectType.Device; }
        }

        public string ProfileName {
            get { return _profileName; }
            set {
                if (_profileName != value) {
                    this._profileName = value;
                    NotifyPropertyChanged("ProfileName");
                }
            }
        }

        public string Location {
            get { return _location; }
            set {
                if (_location != value) {
                    this._location = value;
                    NotifyPropertyChanged("Location");
                }
            }
        }

        public uint ApduSegmentTimeout {
            get { return _apduSegmentTimeout; }
            set {
                if (_apduSegmentTimeout != value) {
                    this._apduSegmentTimeout = value;
                    NotifyPropertyChanged("ApduSegmentTimeout");
                }
            }
        }

        public uint ApduTimeout {
            get { return _apduTimeout; }
            set {
                if (_apduTimeout != value) {
                    this._apduTimeout = value;
                    NotifyPropertyChanged("ApduTimeout");
                }
            }
        }

        public uint NumberOfApduRetries {
            get { return _numberOfApduRetries; }
            set {
                if (_numberOfApduRetries != value) {
                    this._numberOfApduRetries = value;
                    NotifyPropertyChanged("NumberOfApduRetries");
                }
            }
        }

        public uint MaxApduLengthAccepted {
            get { return _maxApduLengthAccepted; }
            set {
                if (_maxApduLengthAccepted != value) {
                    this._maxApduLengthAccepted = value;
                    NotifyPropertyChanged("MaxApduLengthAccepted");
                }
            }
        }

        /// <summary>
        /// Segmentation.
        /// Must be a value of eBACnetSegmentation.
        /// </summary>
        public uint SegmentationSupported {
            get { return _segmentationSupported; }
            set {
                if (_segmentationSupported != value) {
                    this._segmentationSupported = value;

                    // Keeps the drop-down object showing the same value if it was already built;
                    // if it was not built yet, it picks up the current value on first read.
                    if (_propertySegmentationSupported != null) {
                        this._propertySegmentationSupported.Value = _segmentationSupported;
                    }

                    NotifyPropertyChanged("SegmentationSupported");
                }
            }
        }

        public BACnetPropertyObjectUInt PropertySegmentationSupported {
            get {
                if (_propertySegmentationSupported == null) {

                    // Both columns are read-only, the choices come from
                    // BACnetDevice.GetAllSegmentations(), and the initial Value is the current
                    // SegmentationSupported.
                    _propertySegmentationSupported = new BACnetPropertyObjectUInt(PropertyLabel.Segmentation_Supported) {
                        PropertyId = eBACnetPropertyId.SegmentationSupported,
                        Value = SegmentationSupported,
                        ItemsSourceColumns = new System.Collections.Generic.List<DataGridColumInfo>() {
                            new DataGridColumInfo() {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
                            new DataGridColumInfo() {PropertyName = "Value", Header=Resources.Description1, IsReadOnly=true}
                        },
                        ListType = eListType.DropDownBox,
                        ItemsSource = BACnetDevice.GetAllSegmentations(),
                        Exists = true
                    };
                }

                return _propertySegmentationSupported;
            }
        }

        public uint MaxSegmentsAccepted {
            get { return _maxSegmentsAccepted; }
            set {
                if (_maxSegmentsAccepted != value) {
                    this._maxSegmentsAccepted = value;
                    NotifyPropertyChanged("MaxSegmentsAccepted");
                }
            }
        }

        public uint WindowSize {
            get { return _windowSize; }
            set {
                if (_windowSize != value) {
                    this._windowSize = value;
                    NotifyPropertyChanged("WindowSize");
                }
            }
        }

        public bool IsDirty {
            get { return _isDirty; }
            set {
                // No equality check here: every assignment raises PropertyChanged("IsDirty"), even
                // when the value is unchanged.
                this._isDirty = value;
                NotifyPropertyChanged("IsDirty");
            }
        }

        #region Property change methods

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged (String propertyName) {
            // With no subscriber nothing happens at all, so IsDirty is set only by changes made
            // while something is listening.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

                // Excluding IsDirty stops the IsDirty setter from re-entering this branch.
                // Example: changing InstNumber raises "InstNumber", then IsDirty = true raises
                // "IsDirty", and that nested call skips this branch.
                if (propertyName != "IsDirty") {
                    IsDirty = true;
                }
            }
        }
        #endregion

        public void ApplyChanges () {
            // If the project is null, nothing is written and IsDirty keeps its value.
            var project = this.Controller.CurrentProject;

            if (project != null) {
                project.DeviceObjectInstance = InstNumber;
                project.DeviceObjectName = ObjectName;
                project.DeviceObjectDescription = Description;
                project.DeviceObjectLocation = Location;
                project.DeviceObjectProfileName = _profileName;
                project.ApduSegmentTimeout = _apduSegmentTimeout;
                project.ApduTimeout = _apduTimeout;
                project.NumberOfApduRetries = _numberOfApduRetries;
                project.MaxApduLengthAccepted = _maxApduLengthAccepted;
                // Reverses the uint conversion from the constructor; the value written is this
                // field, not the Value of the drop-down object.
                project.SegmentationSupported = (eBACnetSegmentation) _segmentationSupported;
                project.MaxSegmentsAccepted = _maxSegmentsAccepted;
                project.WindowSize = _windowSize;

                // Cleared only after every field is written; this raises
                // PropertyChanged("IsDirty") but does not mark the object dirty again.
                IsDirty = false;
            }
        }
    }
}
