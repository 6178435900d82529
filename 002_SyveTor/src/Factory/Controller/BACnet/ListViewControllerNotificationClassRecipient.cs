/*
 * Builds a data grid of BACnet notification-class objects, one row per device and object instance
 * pair, and adds or removes this program's own destination in each object's recipient list.
 * LoadNotificationClassObjects runs on a BackgroundWorker and fills rows through
 * AddNotificationClassObjects. FindBACeyeDestination marks the rows whose recipient list already
 * holds the destination built by GetBacEyeDestination. AddToRecipients and RemoveFromRecipients
 * also run on a worker; each edits a copy of the list and writes the whole list back through
 * SendPropertyRecipientlist, which logs failed writes into SendErrors. When a destination is
 * passed in, the constructor also fills the fields of a device-or-address editor, which
 * GetBacEyeDestination uses when UseBacEyeData is false.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.Tools.ObservableCollectionMt;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using SyveTor.StringTables;

namespace SyveTor.Factory.Controller.BACnet {
    /// <summary>
    /// Grid controller whose ListViewItems are expected to hold only NotificationClassListEntry
    /// rows; every Cast over them below fails on any other item type.
    /// </summary>
    public class ListViewControllerNotificationClassRecipient:ListViewController {
        private const string ColumnNameIsSelected = "IsSelected";
        private const string ColumnNameSendSucceeded = "SendSucceeded";
        private const string ColumnNameHasRecipient = "HasRecipient";
        private const string ColumnNameObjectInstNo = "ObjectInstNo";
        private const string ColumnNameObjectName = "ObjectName";
        private const string ColumnNameObjectDescription = "ObjectDescription";
        private const string ColumnNameDeviceInstNo = "DeviceInstNo";
        private const string ColumnNameDeviceName = "DeviceName";
        private const string ColumnNameDeviceDescription = "DeviceDescription";

        /// <summary>
        /// Selected entry of ItemsSourceRecType; its Key is an eBACnetRecipientType value cast to
        /// int and decides which editor panel is visible.
        /// </summary>
        private KeyValueObject _recType;
        /// <summary>
        /// Device instance number, network number and hex address text of the edited destination;
        /// the constructor fills them from the passed destination and the matching public
        /// properties edit them.
        /// </summary>
        private uint _instNo = 0;
        private ushort _netNo = 0;
        private string _address;
        
        /// <summary>
        /// Backing values for the two progress bars: one counts devices, the other counts objects
        /// loaded for the current device.
        /// </summary>
        private int _progressDeviceValue;
        private int _progressDeviceMaximum;
        private int _progressObjectValue;
        private int _progressObjectMaximum;
        /// <summary>
        /// Created lazily by SendErrors; maps each notification-class object whose write or
        /// read-back failed to the error it reported.
        /// </summary>
        private DictionaryMt<BACnetObject, BACnetErrorReply> _sendErrors;

        /// <summary>
        /// Shared by the loading thread, OnItemsStoreLoadingStatus and CancelLoading: the worker
        /// that owns the current load and the device whose objects are loading.
        /// </summary>
        private BackgroundWorker _bwLoading;
        private BACnetDevice _bwLoadingDevice;

        /// <summary>
        /// One grid row. It keeps its device and object instance numbers after the notification
        /// class is unloaded, so a row whose recipient was found can stay visible while disabled.
        /// </summary>
        public class NotificationClassListEntry:INotifyPropertyChanged {
            private BACnetObjectNotificationClass _notificationClass;
            private BACnetDestination _recipient;
            private bool _isSelected;
            private bool? _sendSucceeded;
            private string _sendInfo;
            private bool _isEnabled;
            private bool _hasRecipient;
            private string _deviceName;
            private string _deviceDescription;
            private string _objectName;
            private string _objectDescription;
            private int _rowBackgroundColor;

            /// <summary>
            /// Device name and description are copied from DevicePool only here; if the device is
            /// not in the pool they stay null, and later changes to the device are not reflected.
            /// </summary>
            public NotificationClassListEntry(uint deviceInstNo, uint objectInstNo, BACnetObjectNotificationClass notificationClass = null) {
                DeviceInstNo = deviceInstNo;
                ObjectInstNo = objectInstNo;
                BACnetDevice bacnetDevice;
                if (ItemsStore.DevicePool.TryGetValue(deviceInstNo, out bacnetDevice)) {
                    DeviceName = bacnetDevice.DeviceName.Value;
                    DeviceDescription = bacnetDevice.Description.Value;
                }
                NotificationClass = notificationClass;
            }

            public BACnetObjectNotificationClass NotificationClass {
                get { return _notificationClass; }
                // Assigning null keeps the last object name and description, so an unloaded row
                // still shows its text; only IsEnabled drops to false.
                set
                {
                    _notificationClass = value;
                    if (_notificationClass != null) {
                        ObjectName = _notificationClass.ObjectName.Value;
                        ObjectDescription = _notificationClass.Description.Value;
                    }
                    IsEnabled = _notificationClass == null ? false : true;
                }
            }

            public BACnetDestination Recipient {
                get { return _recipient; }
                // Compares by reference, so assigning an equal but distinct destination still
                // replaces the stored one; HasRecipient changes, and raises its event, only when
                // the value turns null or non-null.
                set {
                    if (!ReferenceEquals(_recipient, value)) {
                        _recipient = value;
                        HasRecipient = _recipient == null ? false : true;
                    }
                }
            }

            /// <summary>
            /// Each setter below returns early when the value is unchanged, so change events are
            /// raised only on real changes.
            /// </summary>
            public bool IsSelected {
                get { return _isSelected; }
                set {
                    if (_isSelected!=value) {
                        _isSelected = value;
                        NotifyPropertyChanged(ColumnNameIsSelected);
                    }
                }
            }

            /// <summary>
            /// Null means no send was tried since the last reset; true or false is the outcome of
            /// the last add or remove for this row.
            /// </summary>
            public bool? SendSucceeded {
                get { return _sendSucceeded; }
                set {
                    if (_sendSucceeded == value) return;
                    _sendSucceeded = value;
                    NotifyPropertyChanged(ColumnNameSendSucceeded);
                }
            }
            public string SendInfo {
                get { return _sendInfo; }
                set {
                    if (_sendInfo == value)return;
                    _sendInfo = value;
                    NotifyPropertyChanged("SendInfo");
                }
            }

            /// <summary>
            /// False while no notification class is attached; SetSelectionOfAllVisibleListEntries
            /// skips such rows.
            /// </summary>
            public bool IsEnabled {
                get { return _isEnabled; }
                set {
                    if (_isEnabled == value) return;
                    _isEnabled =value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }

            public bool HasRecipient {
                get { return _hasRecipient; }
                set {
                    if (_hasRecipient == value) return;
                    _hasRecipient = value;
                    NotifyPropertyChanged(ColumnNameHasRecipient);
                }
            }

            public uint ObjectInstNo { get; private set; }

            public uint DeviceInstNo { get; private set; }

            public string DeviceName
            {
                get { return _deviceName; } 
                set {
                    if (_deviceName == value) return;
                    _deviceName = value;
                    NotifyPropertyChanged(ColumnNameDeviceName);
                }
            }

            public string DeviceDescription {
                get { return _deviceDescription; }
                set
                {
                    if (_deviceDescription == value) return;
                    _deviceDescription = value;
                    NotifyPropertyChanged(ColumnNameDeviceDescription);
                }
            }

            public string ObjectName {
                get { return _objectName; }
                set {
                    if (_objectName == value) return;
                    _objectName = value;
                    NotifyPropertyChanged(ColumnNameObjectName);
                }
            }

            public string ObjectDescription {
                get { return _objectDescription; }
                set
                {
                    if (_objectDescription == value) return;
                    _objectDescription = value;
                    NotifyPropertyChanged(ColumnNameObjectDescription);
                }
            }

            /// <summary>
            /// Set to 0 or 2 by AddNotificationClassObjects and to 0, 1 or 2 by
            /// SetIndexedItemsBackgroundColor.
            /// </summary>
            public int RowBackgroundColor
            {
                get { return _rowBackgroundColor; }
                set
                {
                    if (_rowBackgroundColor == value) return;
                    _rowBackgroundColor = value;
                    NotifyPropertyChanged("RowBackgroundColor");
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Every change event of the row goes through UIHelper.DispatchPropertyChangedEvent;
            /// async defaults to false.
            /// </summary>
            protected void NotifyPropertyChanged(string name, bool async = false) {
                UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, async);
            }
        }

        /// <summary>
        /// The column definitions are built whether or not a destination is given; the
        /// recipient-type list and the editor fields are set up only for a non-null destination.
        /// </summary>
        public ListViewControllerNotificationClassRecipient(Project currentProject, BACnetDestination destination) {
            CurrentProject = currentProject;
            InitColumnDefinitions();
            if (destination != null) {
                // init device/address dialog
                ItemsSourceRecType = new List<KeyValueObject> {
                    new KeyValueObject {Key = (int)eBACnetRecipientType.RecipientDevice, Value = eBACnetRecipientType.RecipientDevice.ToString()},
                    new KeyValueObject {Key = (int)eBACnetRecipientType.RecipientAddress, Value = eBACnetRecipientType.RecipientAddress.ToString()}
                };
                // If the destination's type is not one of the two listed, the editor falls back to
                // the first entry, RecipientDevice.
                _recType = ItemsSourceRecType.FirstOrDefault(p => p.Key == (int)destination.RecipientType) ?? ItemsSourceRecType[0];

                // Only the part that matches the recipient type is read; with an unexpected
                // payload type the defaults stay (instance and network 0, address null).
                if (destination.RecipientType == eBACnetRecipientType.RecipientDevice && destination.RecipientData is BACnetObjectId) {
                    BACnetObjectId recipientData = (BACnetObjectId)destination.RecipientData;
                    _instNo = recipientData.instNumber;
                }
                // The address is kept as plain hex text without separators so that
                // StringToByteArray can turn it back into bytes in GetBacEyeDestination.
                if (destination.RecipientType == eBACnetRecipientType.RecipientAddress && destination.RecipientData is BACnetAddress) {
                    BACnetAddress recipientData = (BACnetAddress)destination.RecipientData;
                    _netNo = recipientData.net;
                    string s = BitConverter.ToString(recipientData.adr, 0, recipientData.len); // z.B 0A-09-08-07
                    s = s.Replace("-", ""); // z.B 0A0908070F0E0D0C10E8B776 (10=16: port 47808 -> E8B7)
                    _address = s;
                }
            }
        }

        /// <summary>
        /// Reads hex text two characters per byte: "0A09" gives indices 0 and 2 and bytes 0x0A and
        /// 0x09. Null gives an empty array. Odd length ("ABC") makes Substring at index 2 throw,
        /// and non-hex characters make Convert.ToByte throw; both end in an empty array.
        /// </summary>
        private static byte[] StringToByteArray(string hex) {
            try {
                return hex == null ? new byte[0] : Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
            }catch(Exception){
                return new byte[0];
            }
        }

        public List<KeyValueObject> ItemsSourceRecType { get; set; }

        /// <summary>
        /// Set by the editor setters below but never reset in this class.
        /// </summary>
        public bool HasChanged { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsEnabled { get { return !IsReadOnly; } }

        /// <summary>
        /// These editor setters neither compare with the old value nor raise change events; they
        /// only mark the editor as changed.
        /// </summary>
        public string Address {
            get { return _address; }
            set {
                _address = value;
                HasChanged = true;
            }
        }
        public ushort NetNo {
            get { return _netNo; }
            set {
                _netNo = value;
                HasChanged = true;
            }
        }
        public uint InstanceNo {
            get { return _instNo; }
            set {
                _instNo = value;
                HasChanged = true;
            }
        }
        /// <summary>
        /// The two visibilities read RecType.Key, so they need a recipient type to be set; the
        /// RecType setter raises their change events.
        /// </summary>
        public Visibility DeviceVisibility {
            get { return RecType.Key == (int) eBACnetRecipientType.RecipientDevice ? Visibility.Visible : Visibility.Collapsed; }
        }
        public Visibility AddressVisibility {
            get { return RecType.Key == (int) eBACnetRecipientType.RecipientAddress ? Visibility.Visible : Visibility.Collapsed; }
        }

        public object RecipientData { get; set; }
        public eBACnetRecipientType RecipientType { get; set; }

        /// <summary>
        /// Raises three events so that bindings re-read both panel visibilities along with the
        /// selection.
        /// </summary>
        public KeyValueObject RecType {
            get { return _recType; }
            set {
                _recType = value;
                HasChanged = true;
                NotifyPropertyChanged("RecType");
                NotifyPropertyChanged("DeviceVisibility");
                NotifyPropertyChanged("AddressVisibility");
            }
        }

        public string RecTypeValue {
            get { return _recType.Value; }
        }

        public bool UseBacEyeData { get; set; }

        /// <summary>
        /// Adds nine columns in display order 0 to 8: IsSelected, SendSucceeded, DeviceInstNo,
        /// ObjectInstNo, ObjectName, HasRecipient, ObjectDescription, DeviceName,
        /// DeviceDescription. The column names are the keys used by the search and filter switches
        /// below. SetIndexedItemsBackgroundColor finds DeviceInstNo by display index, which is 2
        /// here. All nine start as active filters. Only the six text columns are search keys.
        /// </summary>
        private void InitColumnDefinitions() {
            int iColDef = 0;
            // Template column with no binding path and no header text; its content comes from the
            // column's template.
            DataGridColumnDefinition dataGridColumnDefinitionIsSelected = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameIsSelected,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
                Width = 20,
                CanUserResize = false,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = false,
                CanUserSort = false,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionIsSelected.ColumnName, dataGridColumnDefinitionIsSelected);
            DataGridColumnDefinition dataGridColumnDefinitionSendSucceeded = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameSendSucceeded,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
                Header = Resources.NotificationClassSendSucceeded,
                Width = 25,
                CanUserResize = false,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = false,
                CanUserSort = false,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionSendSucceeded.ColumnName, dataGridColumnDefinitionSendSucceeded);

            // The text columns bind to the row property of the same name, which lets sorting,
            // filtering and search reach those values.
            DataGridColumnDefinition dataGridColumnDefinitionDeviceInstNo = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameDeviceInstNo,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.NotificationClassDeviceInstNo,
                Width = 75,
                CanUserResize = true,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameDeviceInstNo,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionDeviceInstNo.ColumnName, dataGridColumnDefinitionDeviceInstNo);
            DataGridColumnDefinition dataGridColumnDefinitionObjectInstNo = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameObjectInstNo,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.NotificationClassObjectInstNo,
                Width = 75,
                CanUserResize = true,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameObjectInstNo,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionObjectInstNo.ColumnName, dataGridColumnDefinitionObjectInstNo);
            DataGridColumnDefinition dataGridColumnDefinitionObjectName = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameObjectName,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.NotificationClassObjectName,
                Width = 100,
                CanUserResize = true,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameObjectName,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionObjectName.ColumnName, dataGridColumnDefinitionObjectName);
            // Read-only check box; HasRecipient changes only through Recipient, not by user edit.
            DataGridColumnDefinition dataGridColumnDefinitionHasRecipient = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameHasRecipient,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox,
                Header = Resources.NotificationClassHasRecipient,
                Width = 30,
                CanUserResize = false,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameHasRecipient,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionHasRecipient.ColumnName, dataGridColumnDefinitionHasRecipient);
            DataGridColumnDefinition dataGridColumnDefinitionObjectDescription = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameObjectDescription,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.NotificationClassObjectDescription,
                Width = 150,
                CanUserResize = true,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameObjectDescription,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionObjectDescription.ColumnName, dataGridColumnDefinitionObjectDescription);

            DataGridColumnDefinition dataGridColumnDefinitionDeviceName = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameDeviceName,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.NotificationClassDeviceName,
                Width = 100,
                CanUserResize = true,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameDeviceName,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionDeviceName.ColumnName, dataGridColumnDefinitionDeviceName);
            DataGridColumnDefinition dataGridColumnDefinitionDeviceDescription = new DataGridColumnDefinition()
            {
                ColumnName = ColumnNameDeviceDescription,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.NotificationClassDeviceDescription,
                Width = 150,
                CanUserResize = true,
                DisplayIndex = iColDef++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = ColumnNameDeviceDescription,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true
            };
            ColumnDefinitions.Add(dataGridColumnDefinitionDeviceDescription.ColumnName, dataGridColumnDefinitionDeviceDescription);
        }

        public Project CurrentProject { get; set; }

        /// <summary>
        /// Returns an empty string, so the search control shows no extra hint text.
        /// </summary>
        public string SearchControlToolTip {
            get {
                return string.Empty;
            }
        }

        /// <summary>
        /// The four progress setters raise change events only when the value really changes; they
        /// are set from the loading worker thread.
        /// </summary>
        public int ProgressDeviceValue {
            get { return _progressDeviceValue; }
            set {
                if (_progressDeviceValue != value) {
                    _progressDeviceValue = value;
                    NotifyPropertyChanged("ProgressDeviceValue");
                }
            }
        }

        public int ProgressDeviceMaximum {
            get { return _progressDeviceMaximum; }
            set {
                if (_progressDeviceMaximum != value) {
                    _progressDeviceMaximum = value;
                    NotifyPropertyChanged("ProgressDeviceMaximum");
                }
            }
        }

        public int ProgressObjectValue {
            get { return _progressObjectValue; }
            set {
                if (_progressObjectValue != value) {
                    _progressObjectValue = value;
                    NotifyPropertyChanged("ProgressObjectValue");
                }
            }
        }

        public int ProgressObjectMaximum {
            get { return _progressObjectMaximum; }
            set {
                if (_progressObjectMaximum != value) {
                    _progressObjectMaximum = value;
                    NotifyPropertyChanged("ProgressObjectMaximum");
                }
            }
        }

        /// <summary>
        /// Uses the same condition that AddToRecipients uses to pick rows (selected and without
        /// recipient), so the command is enabled exactly when that method has work to do.
        /// </summary>
        public bool CanAddToRecipients
        {
            get
            {
                return ListViewItems.Cast<NotificationClassListEntry>().Any(item => item.IsSelected && !item.HasRecipient);
            }
        }

        /// <summary>
        /// Mirrors the row choice of RemoveFromRecipients: selected rows that already have a
        /// recipient.
        /// </summary>
        public bool CanRemoveFromRecipients
        {
            get
            {
                return ListViewItems.Cast<NotificationClassListEntry>().Any(item => item.IsSelected && item.HasRecipient);
            }
        }

        public DictionaryMt<BACnetObject, BACnetErrorReply> SendErrors {
            get { return _sendErrors ?? (_sendErrors = new DictionaryMt<BACnetObject, BACnetErrorReply>()); }
        }

        public bool HasErrorsLogged { get { return SendErrors.Count > 0; } }

        /// <summary>
        /// Builds one text block per logged error with the device line, the object line, the error
        /// text and a separator. It falls back to the bare instance number when the device is not
        /// in DevicePool, and uses an empty object description when that property is null.
        /// </summary>
        public string ErrorLog
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<BACnetObject, BACnetErrorReply> le in SendErrors)
                {
                    BACnetObject bacNetObject = le.Key;
                    SolreZo.BACnet.BACnetObjectLibrary.BACnetObject bacnetObj = bacNetObject.Obj;
                    BACnetErrorReply bacnetErr = le.Value;
                    BACnetDevice bacnetDevice;
                    if (ItemsStore.DevicePool.TryGetValue(bacnetObj.Device.InstNumber, out bacnetDevice)) {
                        sb.AppendFormat("Device: Inst.-No. {0}, Name '{1}', Descr. '{2}'\n",
                                        bacnetObj.Device.InstNumber, bacnetDevice.DeviceName.Value, bacnetDevice.Description.Value
                        );
                    } else {
                        sb.AppendFormat("Device: Inst.-No. {0}\n", bacnetObj.Device.InstNumber);
                    }
                    sb.AppendFormat("Object: Inst.-No. {0}, Name '{1}', Descr. '{2}'\n",
                                    bacnetObj.InstanceNumber, le.Key.ObjectName.Value, (le.Key.Description != null ? le.Key.Description.Value : string.Empty)
                    );
                    sb.AppendFormat("Error:  '{0}'\n", bacnetErr);
                    sb.AppendLine("-------------------------");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Pairs the object with its Obj.LastError at this moment, then raises events so that bound
        /// views re-read HasErrorsLogged and ErrorLog.
        /// </summary>
        private void LogSendError(BACnetObject bacNetObject) {
            SendErrors.Add(bacNetObject, bacNetObject.Obj.LastError);
            NotifyPropertyChanged("HasErrorsLogged");
            NotifyPropertyChanged("ErrorLog");
        }

        public void ClearSendErrors() {
            SendErrors.Clear();
            NotifyPropertyChanged("HasErrorsLogged");
            NotifyPropertyChanged("ErrorLog");
        }

        /// <summary>
        /// A match in the base search wins at once; with no search texts every row matches. Only
        /// columns marked IsSearchKey are tested, each through CheckSearchText with its text and
        /// the shared searchResults array, and the loop ends at the first column for which
        /// CheckSearchText returns true. The result is that column's answer, or the last column's
        /// answer, or true if no column is a search key.
        /// </summary>
        protected override bool SearchListViewItem(INotifyPropertyChanged listViewItem) {
            if (base.SearchListViewItem(listViewItem)) return true;
            NotificationClassListEntry item = listViewItem as NotificationClassListEntry;
            if (item == null) return false;
            string[] searchTexts = SearchTextArray;
            if (searchTexts == null) return true;
            bool[] searchResults = new bool[searchTexts.Length];
            bool bSearched = true;
            foreach (KeyValuePair<string, DataGridColumnDefinition> kvp in ColumnDefinitions) {
                if (kvp.Value.IsSearchKey) {
                    switch (kvp.Key) {
                        case ColumnNameIsSelected: bSearched = CheckSearchText(searchTexts, item.IsSelected.ToString(CultureInfo.InvariantCulture), searchResults); break;
                        case ColumnNameHasRecipient: bSearched = CheckSearchText(searchTexts, item.HasRecipient.ToString(CultureInfo.InvariantCulture), searchResults); break;
                        case ColumnNameObjectInstNo: bSearched = CheckSearchText(searchTexts, item.ObjectInstNo.ToString(CultureInfo.InvariantCulture), searchResults); break;
                        case ColumnNameObjectName: bSearched = CheckSearchText(searchTexts, item.ObjectName, searchResults); break;
                        case ColumnNameObjectDescription: bSearched = CheckSearchText(searchTexts, item.ObjectDescription, searchResults); break;
                        case ColumnNameDeviceInstNo: bSearched = CheckSearchText(searchTexts, item.DeviceInstNo.ToString(CultureInfo.InvariantCulture), searchResults); break;
                        case ColumnNameDeviceName: bSearched = CheckSearchText(searchTexts, item.DeviceName, searchResults); break;
                        case ColumnNameDeviceDescription: bSearched = CheckSearchText(searchTexts, item.DeviceDescription, searchResults); break;
                    }
                    if (bSearched) break;
                }
            }
            return bSearched;
        }

        /// <summary>
        /// A row must first pass the base filter. Then each active-filter column's value goes to
        /// CheckFilterValue; the first failure stops the loop and rejects the row, and if no column
        /// is active the row passes.
        /// </summary>
        protected override bool FilterListViewItem(INotifyPropertyChanged listViewItem) {
            if (!base.FilterListViewItem(listViewItem)) return false;
            NotificationClassListEntry item = listViewItem as NotificationClassListEntry;
            if (item == null) return false;
            bool bFilterValueFound = true;
            foreach (KeyValuePair<string, DataGridColumnDefinition> kvp in ColumnDefinitions) {
                DataGridColumnDefinition dataGridColumnDefinition = kvp.Value;
                if (dataGridColumnDefinition.IsActiveFilter) {
                    switch (kvp.Key) {
                        case ColumnNameIsSelected: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.IsSelected); break;
                        case ColumnNameSendSucceeded: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.SendSucceeded); break;
                        case ColumnNameHasRecipient: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.HasRecipient); break;
                        case ColumnNameObjectInstNo: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.ObjectInstNo); break;
                        case ColumnNameObjectName: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.ObjectName); break;
                        case ColumnNameObjectDescription: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.ObjectDescription); break;
                        case ColumnNameDeviceInstNo: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.DeviceInstNo); break;
                        case ColumnNameDeviceName: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.DeviceName); break;
                        case ColumnNameDeviceDescription: bFilterValueFound = CheckFilterValue(dataGridColumnDefinition, item.DeviceDescription); break;

                    }
                    if (!bFilterValueFound) break;
                }
            }
            return bFilterValueFound;
        }

        /// <summary>
        /// Rows without a loaded notification class (IsEnabled false) keep their selection, so bulk
        /// select never picks rows that have no object to write to.
        /// </summary>
        public void SetSelectionOfAllVisibleListEntries(bool isSelected) {
            foreach (INotifyPropertyChanged item in VisibleListViewItems) {
                NotificationClassListEntry bacNetEntry = (NotificationClassListEntry)item;
                if (!bacNetEntry.IsEnabled) continue;
                bacNetEntry.IsSelected = isSelected;
            }
        }

        /// <summary>
        /// Meant to run on the given worker's thread. Other loading in the shared ItemsStore is
        /// paused under a fresh id, and the filter list that the pause returns is passed on to each
        /// device load. The same id resumes the loading in the finally block, which also removes
        /// the progress handler, even on cancel or exception.
        /// </summary>
        public void LoadNotificationClassObjects(BackgroundWorker bwLoading) {
            _bwLoading = bwLoading;
            Guid breakId = Guid.NewGuid();
            IList<BACnetObject> bacNetObjectsFilter = ItemsStore.SharedInstance.BreakLoading(breakId);
            ItemsStore.SharedInstance.LoadingStatus += OnItemsStoreLoadingStatus;
            try {
                List<BACnetDevice> bacnetDevices = ItemsStore.DevicePool.Values.ToList();
                ProgressDeviceValue = 0;
                // The device maximum counts every device, but the value also steps for devices
                // skipped for an invalid vendor, so a full run ends with value equal to maximum; a
                // cancel break leaves it short.
                ProgressDeviceMaximum = bacnetDevices.Count;
                // Toggles only when a device reports new rows. With devices A (3 rows), B (0 rows)
                // and C (2 rows), A gets color 0, B leaves the flag as it was, and C gets color 2,
                // so neighbouring device groups differ.
                bool isRowBackgroundColored = false;
                foreach (BACnetDevice bacnetDevice in bacnetDevices) {
                    if (bacnetDevice.IsVendorValid) {
                        _bwLoadingDevice = bacnetDevice; // used in ItemsStoreLoadingStatus
                        ItemsStore.SharedInstance.LoadObjectsForDevice(bacNetObjectsFilter, bacnetDevice, eBACnetObjectType.NotificationClass);
                        // Cancellation is checked after the slow object load and again after
                        // collecting the objects; a break skips adding rows for the current
                        // device.
                        if (bwLoading.CancellationPending) break;
                        List<BACnetObjectNotificationClass> notificationClasses = new List<BACnetObjectNotificationClass>();
                        List<BACnetObjectBase> deviceObjects = bacnetDevice.Objects.Where(o => o.ObjectType == eBACnetObjectType.NotificationClass).ToList();

                        foreach (BACnetObjectBase obj in deviceObjects) {
                            BACnetObject bacNetObjectNc;
                            // The device's object list only gives ids; the full notification-class
                            // model comes from ItemsStore by device instance and object id.
                            if (ItemsStore.TryGetBACnetObject(bacnetDevice.Instance.InstNumber, obj.ObjectId, out bacNetObjectNc)) {
                                notificationClasses.Add(bacNetObjectNc as BACnetObjectNotificationClass);
                            }
                        }
                        if (bwLoading.CancellationPending) break;

                        int noOfEntriesDevice = AddNotificationClassObjects((uint)bacnetDevice.InstNumber, notificationClasses, isRowBackgroundColored);
                        if (noOfEntriesDevice > 0)
                            isRowBackgroundColored = !isRowBackgroundColored;
                    }

                    ProgressDeviceValue++;
                }
            } finally {
                ItemsStore.SharedInstance.LoadingStatus -= OnItemsStoreLoadingStatus;
                // A newer load that started meanwhile keeps its own worker and device.
                if (_bwLoading == bwLoading) {
                    _bwLoading = null;
                    _bwLoadingDevice = null;
                }
                ItemsStore.SharedInstance.ResumeLoading(breakId);
            }
        }

        /// <summary>
        /// Matches rows by the device and object instance pair against a snapshot of the current
        /// rows. A match, such as a row kept by UnloadNotificationClassObjects, gets the new object
        /// back, which enables it again. Unmatched objects become new rows added in one batch.
        /// Every handled row gets its recipient recomputed and its color set to 2 or 0. The return
        /// value is AddListViewItems' result for the new batch only.
        /// </summary>
        public int AddNotificationClassObjects(uint deviceInstNo, List<BACnetObjectNotificationClass> toAdd, bool isRowBackgroundColored) {
            List<INotifyPropertyChanged> addList = new List<INotifyPropertyChanged>();
            List<NotificationClassListEntry> existingItems = ListViewItems.Cast<NotificationClassListEntry>().ToList();
            foreach (BACnetObjectNotificationClass notificationClass in toAdd) {
                NotificationClassListEntry existingItem = existingItems.FirstOrDefault(item => item.DeviceInstNo == deviceInstNo && item.ObjectInstNo == notificationClass.Obj.InstanceNumber);
                NotificationClassListEntry newItem;
                if (existingItem != null) {
                    newItem = existingItem;
                    newItem.NotificationClass = notificationClass;
                } else {
                    newItem = new NotificationClassListEntry(deviceInstNo, notificationClass.Obj.InstanceNumber, notificationClass);
                    addList.Add(newItem);
                }
                // Recomputed on every load, so a recipient removed on the device since the last
                // load clears HasRecipient here.
                newItem.Recipient = FindBACeyeDestination(notificationClass);
                newItem.RowBackgroundColor = isRowBackgroundColored ? 2 : 0;
            }
            return AddListViewItems(addList, true);
        }

        /// <summary>
        /// Works on a snapshot so that removing rows does not disturb the loop. Rows with a
        /// recipient stay as disabled placeholders with selection and send status cleared; all
        /// other rows are removed.
        /// </summary>
        public void UnloadNotificationClassObjects() {
            List<NotificationClassListEntry> items = ListViewItems.Cast<NotificationClassListEntry>().ToList();
            foreach(NotificationClassListEntry item in items)
            {
                if (item.HasRecipient)
                {
                    item.NotificationClass = null;
                    item.IsSelected = false;
                    item.SendSucceeded = null;
                    item.SendInfo = null;
                }
                else {
                    RemoveListViewItem(item);
                }
            }
        }

        /// <summary>
        /// Progress events from every device arrive here; only those whose sender is the device now
        /// loading update the object bar, and nothing updates when no load is running.
        /// </summary>
        private void OnItemsStoreLoadingStatus(object sender, BACeyeLoadingObjectsEventArgs e) {
            BACnetDeviceInstanceBase instance = sender as BACnetDeviceInstanceBase;
            BACnetDevice bacnetDevice = _bwLoadingDevice;
            if (bacnetDevice == null || instance == null || instance.InstNumber != bacnetDevice.InstNumber) return;
            ProgressObjectValue = e.Count;
            ProgressObjectMaximum = e.TotalCount;
        }

        #region Recipients
        // Add or Remove Recipients 

        /// <summary>
        /// CancelLoading : Cancel loading of notification class objects in worker thread
        /// </summary>
        /// <param name="bwLoading"></param>
        /// <returns>success</returns>
        public bool CancelLoading(BackgroundWorker bwLoading) {
            // Only the worker that owns the current load can cancel it, and only while it is busy;
            // it asks the worker to stop and halts the shared ItemsStore loading as well.
            if (bwLoading == null || bwLoading != _bwLoading || !bwLoading.IsBusy) return false;
            bwLoading.CancelAsync();
            ItemsStore.SharedInstance.StopLoading(false);
            return true;
        }

        /// <summary>
        /// Chooses between the device-id form and the address form from the project setting.
        /// </summary>
        public BACnetDestination GetBacEyeDestination() {
            return GetBacEyeDestination(CurrentProject.UseDeviceIdForRecipientList);
        }
        /// <summary>
        /// With UseBacEyeData, the destination names this program: its device object instance, or
        /// its protocol address, with the network number replaced unless networkNumber is -1.
        /// Otherwise it is built from the editor fields. Every result has the same fixed schedule
        /// and flags. FindBACeyeDestination and AddDestinationToRecipients build their comparison
        /// values through here, so changing the fixed fields also changes what they match.
        /// </summary>
        public BACnetDestination GetBacEyeDestination(bool useDeviceIdBacEye, int networkNumber = -1) {
            object recipientData;
            eBACnetRecipientType recipientType;
            if (UseBacEyeData) {
            if (useDeviceIdBacEye) {
                BACnetObjectId deviceData = new BACnetObjectId(eBACnetObjectType.Device, (uint)CurrentProject.DeviceObjectInstance);
                recipientData = deviceData;
                recipientType = eBACnetRecipientType.RecipientDevice;
            } else {
                BACnetProtocol protocol = CurrentProject.CurrentDeviceTreeController.Protocol;
                BACnetAddress addressData = protocol.BACnetAddress;
                if (networkNumber != -1) {
                    // BACnetAddress is a struct, so this sets the net field of a copy; the
                    // protocol's own address keeps its network number.
                    addressData.net = (ushort) networkNumber;
                }
                recipientData = addressData;
                recipientType = eBACnetRecipientType.RecipientAddress;
            }
            } else {
                // "RecipientDevice" equals eBACnetRecipientType.RecipientDevice.ToString(), the
                // Value set for that entry by the constructor; any other selection is treated as
                // an address.
                if (RecType.Value == "RecipientDevice") {
                    BACnetObjectId deviceData = new BACnetObjectId { instNumber = InstanceNo, type = eBACnetObjectType.Device };
                    recipientData = deviceData;
                    recipientType = eBACnetRecipientType.RecipientDevice;
                }
                else {
                    // Invalid hex in Address yields an empty byte array, and so an address of
                    // length 0.
                    BACnetAddress addressData = new BACnetAddress { net = NetNo, adr = StringToByteArray(Address) };
                    addressData.len = (byte)addressData.adr.Length;
                    recipientData = addressData;
                    recipientType = eBACnetRecipientType.RecipientAddress;
                }
            }
            // Valid all day (00:00:00.00 to 23:59:59.99), on all seven days and for all three
            // transitions, with confirmed notifications and process id 1.
            BACnetDestination destination = new BACnetDestination
            {
                FromTime = new BACnetTime { Hour = 0, Minute = 0, Second = 0, Hundredths = 0 },
                ToTime = new BACnetTime { Hour = 23, Minute = 59, Second = 59, Hundredths = 99 },
                ValidDaysRaw = new BitArray(new[] { true, true, true, true, true, true, true }),
                Transitions = new BitArray(new[] { true, true, true }),
                RecipientType = recipientType,
                IssueConfNotification = true,
                RecipientData = recipientData,
                ProcessId = 1
            };
            return destination;
        }

        /// <summary>
        /// Picks the form this program would have written: the device id if the project uses it,
        /// otherwise its address, with network 0 when the object's device sits on network 0.
        /// Returns that destination only if an equal entry is already in the object's recipient
        /// list, else null.
        /// </summary>
        private BACnetDestination FindBACeyeDestination(BACnetObjectNotificationClass ncObject) {
            // test for bacEye destination
            BACnetDestination destination =
                (CurrentProject.UseDeviceIdForRecipientList)
                    ? GetBacEyeDestination(true)
                    : (ncObject.Obj.Device.Addr.net == 0)
                          ? GetBacEyeDestination(false, 0)
                          : GetBacEyeDestination(false);
            if (ncObject.RecipientList.Value == null) return null;
            if (!ncObject.RecipientList.Value.Any(d => d.Equals(destination))) return null;
            return destination;
        }

        /// <summary>
        /// Runs on the worker. Progress starts at 0 and then reports the percentage done after each
        /// row, with the row's success as user state: 3 rows give 33, 66 and 100. A cancel returns
        /// at once and leaves the remaining rows untouched.
        /// </summary>
        public void AddToRecipients(BACnetDestination destination, BackgroundWorker bwAdding) {
            if (destination == null) return;
            BACnetDestination bacNetDestinationNetIsZero = null;
            List<NotificationClassListEntry> items = ListViewItems.Cast<NotificationClassListEntry>().Where(item => item.IsSelected && !item.HasRecipient).ToList();
            int count = 0;
            bwAdding.ReportProgress(count);
            foreach (NotificationClassListEntry item in items) {
                if (bwAdding.CancellationPending) return;
                BACnetObjectNotificationClass notificationClass = item.NotificationClass;
                BACnetAddress address = notificationClass.Obj.Device.Addr; // used to check if device is reachable through gateway
                BACnetDestination bacNetDestination = destination;
                // A device on network 0 gets an address destination with network 0 in place of one
                // carrying a nonzero network. That replacement is built at most once per call and
                // reused for later rows.
                if (address.net == 0 && destination.RecipientType == eBACnetRecipientType.RecipientAddress) {
                    if (destination.RecipientData is BACnetAddress addr && addr.net != 0) {
                        bacNetDestination = bacNetDestinationNetIsZero ?? (bacNetDestinationNetIsZero = GetBacEyeDestination(false, 0));
                    }
                }
                bool success = AddDestinationToRecipients(notificationClass, bacNetDestination);
                if (success) {
                    // The row stores the destination really written, which may be the network-0
                    // replacement, so a later remove looks for that exact entry.
                    item.Recipient = bacNetDestination;
                    item.SendInfo = Resources.NotificationClassSendSucceeded;
                }
                else {
                    item.SendInfo = notificationClass.Obj.LastError != null ? notificationClass.Obj.LastError.ToString() : "Unknown error";
                }
                item.SendSucceeded = success;
                bwAdding.ReportProgress((++count * 100) / items.Count, success);
            }
        }

        /// <summary>
        /// Writes nothing and reports success when an equal entry already exists. Otherwise it
        /// drops the other form of this program's destination (the device-id form when adding an
        /// address, the address form when adding a device id), appends the new one and writes the
        /// whole list.
        /// </summary>
        private bool AddDestinationToRecipients(BACnetObjectNotificationClass ncObject, BACnetDestination destination) {
            if (ncObject.RecipientList.Value != null && ncObject.RecipientList.Value.Any(d => d.Equals(destination))) return true; // exists, nothing to do
            BACnetDestination removeRecipient = (destination.RecipientType == eBACnetRecipientType.RecipientAddress)
                                                           ? GetBacEyeDestination(true)
                                                           : (ncObject.Obj.Device.Addr.net == 0)
                                                                 ? GetBacEyeDestination(false, 0)
                                                                 : GetBacEyeDestination(false);
            List<BACnetDestination> newValue = ncObject.RecipientList.Value != null
                                                   ? ncObject.RecipientList.Value.Where(rec => !rec.Equals(removeRecipient)).ToList()
                                                   : new List<BACnetDestination>();
            newValue.Add(destination);
            return SendPropertyRecipientlist(ncObject, newValue);
        }

        /// <summary>
        /// Returns false only when cancelled partway; failed writes still give true, and their
        /// outcome shows in each row's SendSucceeded and SendInfo. Progress is reported as in
        /// AddToRecipients.
        /// </summary>
        public bool RemoveFromRecipients(BackgroundWorker bwRemoving) {
            List<NotificationClassListEntry> items = ListViewItems.Cast<NotificationClassListEntry>().Where(item => item.IsSelected && item.HasRecipient).ToList();
            int count = 0;
            bwRemoving.ReportProgress(count);
            foreach (NotificationClassListEntry item in items) {
                if (bwRemoving.CancellationPending) return false;
                BACnetObjectNotificationClass notificationClass = item.NotificationClass;
                bool success = RemoveDestinationFromRecipients(notificationClass, item.Recipient);
                if (success) {
                    item.Recipient = null;
                    item.SendInfo = Resources.NotificationClassSendSucceeded;
                }
                else {
                    item.SendInfo = notificationClass.Obj.LastError != null ? notificationClass.Obj.LastError.ToString() : "Unknown error";
                }
                item.SendSucceeded = success;
                bwRemoving.ReportProgress((++count * 100) / items.Count, success);
            }
            return true;
        }

        /// <summary>
        /// Works on a copy and removes only the first equal entry. If none is found it reports
        /// success without writing, so the row still loses its recipient mark.
        /// </summary>
        private bool RemoveDestinationFromRecipients(BACnetObjectNotificationClass ncObject, BACnetDestination destination) {
            List<BACnetDestination> newValue = ncObject.RecipientList.Value != null ? ncObject.RecipientList.Value.ToList() : new List<BACnetDestination>();
            BACnetDestination recipientToRemove = newValue.FirstOrDefault(d => d.Equals(destination));
            if (recipientToRemove == null) return true; // does not exist, nothing to do
            newValue.Remove(recipientToRemove);
            return SendPropertyRecipientlist(ncObject, newValue);
        }

        /// <summary>
        /// A commandable list is written at the object's own priority, or at the project's write
        /// priority when the object's is -1; otherwise the priority is Undefined. After a good
        /// write the property is read back; a failed read-back is logged, but the call still counts
        /// as a success. A failed write is logged and returns false.
        /// </summary>
        private bool SendPropertyRecipientlist(BACnetObjectNotificationClass ncObject, List<BACnetDestination> newValue) {
            eBACnetPriorityLevel priority = ncObject.RecipientList.IsCommandable
                                                ? ncObject.RecipientList.Priority != -1
                                                      ? (eBACnetPriorityLevel)ncObject.RecipientList.Priority
                                                      : (eBACnetPriorityLevel)CurrentProject.WritePropertyPriority
                                                : eBACnetPriorityLevel.Undefined;
            BACnetPropertyId propertyId = ncObject.RecipientList.PropertyId ?? eBACnetPropertyId.RecipientList;
            bool bSuccess = ncObject.Obj.WriteProperty(priority, propertyId, newValue, -1, null, newValue.Count, CurrentProject.ApduWaitTurns);
            if (bSuccess) {
                if (!ncObject.Obj.ReadProperty((int)propertyId.Value, CurrentProject.ApduWaitTurns)) {
                    LogSendError(ncObject);
                }
            }
            else {
                LogSendError(ncObject);
            }
            return bSuccess;
        }

        /// <summary>
        /// Resets the status columns of all rows, not only the visible ones, so the next send
        /// starts with blank outcomes.
        /// </summary>
        public void ClearSendSuccess() {
            ListViewItems.Cast<NotificationClassListEntry>().ToList().ForEach(i => {
                i.SendSucceeded = null;
                i.SendInfo = null;
            });
        }

        public void ClearSelection() {
            ListViewItems.Cast<NotificationClassListEntry>().ToList().ForEach(i => {
                i.IsSelected = false;
            });
        }

        /// <summary>
        /// Keys are display positions and are colored in ascending order. With displayIndex -1 or
        /// the DeviceInstNo column, each new device toggles between 0 and 2, starting at 0 (devices
        /// 5, 5, 7, 9 give 0, 0, 2, 0). With any other column each row gets Key % 2 (keys 0, 1, 2
        /// give 0, 1, 0), which is -1 for negative keys.
        /// </summary>
        public void SetIndexedItemsBackgroundColor(Dictionary<int, NotificationClassListEntry> indexedItems, int displayIndex = -1) {
            DataGridColumnDefinition columnDefinition = ColumnDefinitions.Values.FirstOrDefault(col => col.DisplayIndex == displayIndex);
            bool groupByDevice = displayIndex == -1 || (columnDefinition != null && columnDefinition.ColumnName == ColumnNameDeviceInstNo);
            // uint.MaxValue stands for "no device yet", so the first row starts a new group unless
            // its device instance is uint.MaxValue itself.
            uint prevDeviceInstNo = uint.MaxValue;
            int color = 2;
            foreach (KeyValuePair<int, NotificationClassListEntry> kvp in indexedItems.OrderBy(i => i.Key).ToList()) {
                if (groupByDevice) {
                    if (kvp.Value.DeviceInstNo != prevDeviceInstNo) {
                        color = color == 0 ? 2 : 0;
                        prevDeviceInstNo = kvp.Value.DeviceInstNo;
                    }
                } else {
                    color = kvp.Key%2;
                }
                kvp.Value.RowBackgroundColor = color;
            }
        }
        #endregion Recipients
    }
}
