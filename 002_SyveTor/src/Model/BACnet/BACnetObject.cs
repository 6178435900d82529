using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SyveTor.StringTables;
using SyveTor.Tools;
using SyveTor.Tools.ObservableCollectionMt;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SolreZo.BACnet.CliBACnetWrapper;
using LibBACnetObject = SolreZo.BACnet.BACnetObjectLibrary.BACnetObject;

namespace SyveTor.Model.BACnet
{
    /// <summary>
    /// Base of the object models: wraps one library object (Obj), reads its properties and hands
    /// each answer to HandlePropCall, which the model of each object type extends. It also holds
    /// the properties every object type has, the datapoint (COV or polling) registrations and the
    /// shared helpers of the models.
    /// </summary>
    public class BACnetObject : INotifyPropertyChanged, IBacNetWritable
    {
        private readonly BACnetPropertyObjectString _objectName = new BACnetPropertyObjectString(PropertyLabel.Object_Name);
        private readonly BACnetPropertyObjectString _description = new BACnetPropertyObjectString(PropertyLabel.Description);
        private readonly BACnetPropertyObjectString _profileName = new BACnetPropertyObjectString(PropertyLabel.Profile_Name);
        private readonly BACnetPropertyObjectUInt _reliability = new BACnetPropertyObjectUInt(PropertyLabel.Reliability);
        private readonly BACnetPropertyObjectBitArray _statusFlags = new BACnetPropertyObjectBitArray(PropertyLabel.Status_Flags);
        private readonly ObservableDictionaryMt<uint, BACnetPropertyObject> _proprietaryProperties = new ObservableDictionaryMt<uint, BACnetPropertyObject>();
        private readonly Dictionary<eBACnetPropertyId, BACnetErrorReply> _covErrors = new Dictionary<eBACnetPropertyId, BACnetErrorReply>();
        private readonly object _readLock = new object();
        private DateTime _dataLoadedTimeStamp;

        /// <summary>
        /// Constructor: hooks the answers of the library object and fills ExistingProperties.
        /// </summary>
        /// <param name="baseObject">SolreZo.BACnet.BACnetObjectLibrary.BACnetObject</param>
        /// <param name="currentProject">Current project (wait turns, write priority)</param>
        /// <param name="deviceSupportsReadPropMultiple">true if the device answers ReadPropertyMultiple</param>
        public BACnetObject(LibBACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
        {
            Obj = baseObject;
            CurrentProject = currentProject;
            DeviceSupportsPropReadMultiple = deviceSupportsReadPropMultiple;
            Obj.ReceivedReadPropertyAnswer += OnReceivedReadPropertyAnswer;
            Obj.ReceivedDatapointValueCallback += OnReceivedDatapointValue;
            InitExistingPropertiesDictionary();
        }

        /// <summary>
        /// Properties the object list shows; ReadProperties(.., true) reads only these.
        /// </summary>
        private static IEnumerable<eBACnetPropertyId> ListPropertyIds => new List<eBACnetPropertyId>
            {
                eBACnetPropertyId.ObjectName,
                eBACnetPropertyId.Description,
                eBACnetPropertyId.PresentValue,
                eBACnetPropertyId.StatusFlags
            };

        /// <summary>
        /// Properties every object type has; the models add their own ids after these.
        /// </summary>
        private IEnumerable<eBACnetPropertyId> PropertyIds => new List<eBACnetPropertyId>
            {
                eBACnetPropertyId.ObjectName,
                eBACnetPropertyId.Description,
                eBACnetPropertyId.StatusFlags,
                eBACnetPropertyId.Reliability,
                eBACnetPropertyId.ProfileName
            };

        #region Properties

        public LibBACnetObject Obj { get; private set; }

        public Project CurrentProject { get; set; }

        public bool DeviceSupportsPropReadMultiple { get; private set; }

        /// <summary>
        /// Property ids of this object type; an id is set to false once the device answers that it
        /// does not know it, and is then no longer read.
        /// </summary>
        public Dictionary<eBACnetPropertyId, bool> ExistingProperties { get; private set; }

        /// <summary>
        /// Set once a read of the properties has ended.
        /// </summary>
        public bool BasePropertiesLoaded { get; set; }

        public DateTime DataLoadedTimeStamp
        {
            get { return _dataLoadedTimeStamp; }
            set
            {
                _dataLoadedTimeStamp = value;
                NotifyPropertyChanged("DataLoadedTimeStamp");
            }
        }

        public BACnetObjectId ObjectId => Obj.ObjectId;

        public BACnetObjectId ObjectIdentifier => Obj.ObjectId;

        /// <summary>
        /// A new object is built on each access from the library object's id.
        /// </summary>
        public BACnetPropertyObjectUInt InstanceNumber =>
            new BACnetPropertyObjectUInt(PropertyLabel.Instance_Number) { Exists = true, Value = Obj.InstanceNumber };

        /// <summary>
        /// A new object is built on each access from the library object's type.
        /// </summary>
        public BACnetPropertyObjectBACnetObjectType ObjectType =>
            new BACnetPropertyObjectBACnetObjectType(PropertyLabel.Object_Type) { Exists = true, Value = Obj.ObjectType };

        public BACnetPropertyObjectString ObjectName => _objectName;

        public BACnetPropertyObjectString Description => _description;

        public BACnetPropertyObjectString ProfileName => _profileName;

        public BACnetPropertyObjectUInt Reliability => _reliability;

        public BACnetPropertyObjectBitArray StatusFlags => _statusFlags;

        /// <summary>
        /// Status flag bits in BACnet order: in-alarm, fault, overridden, out-of-service. A flag
        /// reads false until the status flags have been read.
        /// </summary>
        public bool StatusInAlarm => GetStatusFlag(0);

        public bool StatusFault => GetStatusFlag(1);

        public bool StatusOverridden => GetStatusFlag(2);

        public bool StatusOutOfService => GetStatusFlag(3);

        /// <summary>
        /// Vendor-specific properties, keyed by property id.
        /// </summary>
        public ObservableDictionaryMt<uint, BACnetPropertyObject> ProprietaryProperties => _proprietaryProperties;

        public bool CovSubscriptionActive
        {
            get
            {
                lock (Obj.RegisteredDatapoints)
                {
                    return Obj.RegisteredDatapoints.Count > 0;
                }
            }
        }

        /// <summary>
        /// The last error of each registered datapoint whose update failed, as a copy.
        /// </summary>
        public List<KeyValuePair<eBACnetPropertyId, BACnetErrorReply>> CovErrors
        {
            get
            {
                lock (_covErrors)
                {
                    return _covErrors.ToList();
                }
            }
        }

        public BACnetErrorReply LastError => Obj.LastError;

        #endregion Properties

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after each read of the properties.
        /// </summary>
        public event Action DidFinishedReadingPropertiesAction;

        public event EventHandler<BACnetWritePropertyAnswerEventArgs> ReceivedWritePropertyAnswer
        {
            add { Obj.ReceivedWritePropertyAnswer += value; }
            remove { Obj.ReceivedWritePropertyAnswer -= value; }
        }

        protected void NotifyPropertyChanged(string name)
        {
            UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, true);
        }

        #endregion Events

        #region Overridables

        /// <summary>
        /// Adds the properties every object type has; overrides add their own ids after calling this.
        /// </summary>
        public virtual void InitExistingPropertiesDictionary()
        {
            ExistingProperties = new Dictionary<eBACnetPropertyId, bool>();
            foreach (var propertyId in PropertyIds)
            {
                ExistingProperties.Add(propertyId, true);
            }
        }

        /// <summary>
        /// Takes one property read from the device into the matching property holder. Vendor ids
        /// go to ProprietaryProperties; others without a case here are left to the overrides.
        /// </summary>
        /// <param name="prop">BACnet-Property</param>
        public virtual void HandlePropCall(BACnetProperty prop)
        {
            switch (prop.PropertyId.EnumValue)
            {
                case eBACnetPropertyId.ObjectName:
                    ObjectName.SetProperties(prop, PropertyLabel.Object_Name, Obj, eListType.None);
                    ObjectName.Value = prop.DataToString;
                    NotifyPropertyChanged("ObjectName");
                    break;
                case eBACnetPropertyId.Description:
                    Description.SetProperties(prop, PropertyLabel.Description, Obj, eListType.None);
                    Description.Value = prop.DataToString;
                    NotifyPropertyChanged("Description");
                    break;
                case eBACnetPropertyId.ProfileName:
                    ProfileName.SetProperties(prop, PropertyLabel.Profile_Name, Obj, eListType.None);
                    ProfileName.Value = prop.DataToString;
                    NotifyPropertyChanged("ProfileName");
                    break;
                case eBACnetPropertyId.Reliability:
                    Reliability.SetProperties(prop, PropertyLabel.Reliability, Obj, eListType.None);
                    Reliability.Value = prop.DataToUint;
                    NotifyPropertyChanged("Reliability");
                    break;
                case eBACnetPropertyId.StatusFlags:
                    StatusFlags.SetProperties(prop, PropertyLabel.Status_Flags, Obj, eListType.None);
                    StatusFlags.Value = prop.DataToBitArray;
                    NotifyPropertyChanged("StatusFlags");
                    NotifyPropertyChanged("StatusInAlarm");
                    NotifyPropertyChanged("StatusFault");
                    NotifyPropertyChanged("StatusOverridden");
                    NotifyPropertyChanged("StatusOutOfService");
                    break;
                default:
                    if (prop.PropertyId.IsProprietary)
                    {
                        var proprietary = new BACnetPropertyObjectProprietary("");
                        proprietary.SetProperties(prop, string.Format("proprietary-{0}", prop.PropertyId.Value), Obj, eListType.None);
                        ProprietaryProperties[prop.PropertyId.Value] = proprietary;
                    }
                    break;
            }
        }

        /// <summary>
        /// Takes one element of an array property that was read element by element: index 0 carries
        /// the size of the array, the others one element each.
        /// </summary>
        public virtual void HandlePropArrayCall(BACnetProperty prop, int arrayIndex, int sizeOfArray)
        {
        }

        #endregion Overridables

        #region Reading

        public bool IsExistingProperty(eBACnetPropertyId propertyId)
        {
            return ExistingProperties.TryGetValue(propertyId, out var exists) && exists;
        }

        /// <summary>
        /// Reads the properties still marked as existing, with one ReadPropertyMultiple where the
        /// device supports it and else (or if that fails) one by one.
        /// </summary>
        /// <param name="inBackground">true: read on a worker thread and return at once</param>
        /// <param name="onlyListProperties">true: only name, description, present value and status flags</param>
        public void ReadProperties(bool inBackground, bool onlyListProperties)
        {
            if (inBackground)
            {
                Task.Factory.StartNew(() => ReadProperties(false, onlyListProperties));
                return;
            }
            lock (_readLock)
            {
                var propertyIds = ExistingProperties.Where(p => p.Value && (!onlyListProperties || ListPropertyIds.Contains(p.Key)))
                                                    .Select(p => p.Key).ToList();
                if (!(DeviceSupportsPropReadMultiple && ReadPropertiesMultiple(propertyIds)))
                {
                    ReadPropertiesSingle(propertyIds);
                }
                BasePropertiesLoaded = true;
                DataLoadedTimeStamp = DateTime.Now;
            }
            DidFinishedReadingPropertiesAction?.Invoke();
        }

        public void RefreshData()
        {
            ReadProperties(true, false);
        }

        /// <summary>
        /// Detaches the model from the answers of its library object and drops the proprietary
        /// properties; for when the device's objects are discarded.
        /// </summary>
        public void Clear()
        {
            Obj.ReceivedReadPropertyAnswer -= OnReceivedReadPropertyAnswer;
            Obj.ReceivedDatapointValueCallback -= OnReceivedDatapointValue;
            ProprietaryProperties.Clear();
        }

        /// <summary>
        /// Reads the given vendor-specific properties one by one; the progress state tells whether
        /// each read succeeded.
        /// </summary>
        public void ReadProprietaryProperties(List<int> propertyIds, BackgroundWorker bw)
        {
            var count = 0;
            foreach (var propertyId in propertyIds)
            {
                if (bw != null && bw.CancellationPending)
                {
                    return;
                }
                var success = ReadProperty((eBACnetPropertyId)propertyId);
                count++;
                bw?.ReportProgress(100 * count / propertyIds.Count, success);
            }
            DidFinishedReadingPropertiesAction?.Invoke();
        }

        private bool ReadPropertiesMultiple(List<eBACnetPropertyId> propertyIds)
        {
            var calls = propertyIds.Select(id => new ReadPropertyCall(Obj, (BACnetPropertyId)id)).ToList();
            Obj.ReceivedReadPropertyMultipleComplete += OnReadPropertyMultipleComplete;
            try
            {
                return Obj.ReadPropertyMultiple(calls, CurrentProject.ApduWaitTurns);
            }
            finally
            {
                Obj.ReceivedReadPropertyMultipleComplete -= OnReadPropertyMultipleComplete;
            }
        }

        /// <summary>
        /// Stops at the first fatal error (e.g. the device does not answer).
        /// </summary>
        private void ReadPropertiesSingle(List<eBACnetPropertyId> propertyIds)
        {
            foreach (var propertyId in propertyIds)
            {
                if (!ReadProperty(propertyId) && Obj.LastError != null && Obj.LastError.IsFatalError)
                {
                    return;
                }
            }
        }

        private bool ReadProperty(eBACnetPropertyId propertyId)
        {
            // The answer, whole or element by element, reaches OnReceivedReadPropertyAnswer before
            // the read returns.
            if (Obj.ReadProperty((int)propertyId, CurrentProject.ApduWaitTurns))
            {
                return true;
            }
            MarkIfUnknownProperty(propertyId, Obj.LastError);
            return false;
        }

        private void OnReadPropertyMultipleComplete(object sender, BACnetReadPropertyMultipleCompleteEventArgs e)
        {
            if (e.Error != null || e.Results == null)
            {
                return;
            }
            foreach (var result in e.Results)
            {
                if (result.Result != null)
                {
                    HandlePropCall(new BACnetProperty(result.Result));
                }
                else
                {
                    MarkIfUnknownProperty((eBACnetPropertyId)result.PropertyId, result.Error);
                }
            }
        }

        private void OnReceivedReadPropertyAnswer(object sender, BACnetReceiveReadPropertyAnswerEventArgs e)
        {
            if (e.Error == null && e.PropertyReceived != null)
            {
                // A whole property (ArrayIndex -1) also comes from reads made through Obj itself,
                // such as a list's read-back after a write.
                if (e.ArrayIndex < 0)
                    HandlePropCall(new BACnetProperty(e.PropertyReceived));
                else
                    HandlePropArrayCall(new BACnetProperty(e.PropertyReceived), e.ArrayIndex, e.ArraySize);
            }
        }

        /// <summary>
        /// An unknown-property answer marks the id as not existing, so later reads skip it.
        /// </summary>
        private void MarkIfUnknownProperty(eBACnetPropertyId propertyId, BACnetErrorReply error)
        {
            var bacnetError = error as BACnetError;
            if (bacnetError != null && bacnetError.ErrorCode == eBACnetErrorCode.UnknownProperty
                && ExistingProperties.ContainsKey(propertyId))
            {
                ExistingProperties[propertyId] = false;
                NotifyPropertyChanged("ExistingProperties");
            }
        }

        private bool GetStatusFlag(int index)
        {
            var flags = StatusFlags.Value;
            return flags != null && flags.Count > index && flags[index];
        }

        #endregion Reading

        #region Datapoints

        /// <summary>
        /// Registers a property for updates: by COV, or by polling every pollInterval ms. Present
        /// value and status flags come with the object's COV, other properties with the
        /// property's COV.
        /// </summary>
        public bool RegisterDatapoint(eBACnetPropertyId propertyId, bool poll, uint pollInterval, uint resubscribeInterval)
        {
            var subscribeMode = propertyId == eBACnetPropertyId.PresentValue || propertyId == eBACnetPropertyId.StatusFlags
                ? eBACnetClientSubscribeMode.SubscribeCov
                : eBACnetClientSubscribeMode.SubscribeCovProperty;
            var success = Obj.RegisterDatapoint((BACnetPropertyId)propertyId, BACnetConstants.ArrayVoidIndex, !poll,
                                                resubscribeInterval, poll, pollInterval, 0, subscribeMode);
            NotifyPropertyChanged("CovSubscriptionActive");
            return success;
        }

        /// <summary>
        /// Registers every id; false if any registration failed.
        /// </summary>
        public bool RegisterDatapoints(List<eBACnetPropertyId> propertyIds, bool poll, uint pollInterval, uint resubscribeInterval)
        {
            var success = true;
            foreach (var propertyId in propertyIds)
            {
                success &= RegisterDatapoint(propertyId, poll, pollInterval, resubscribeInterval);
            }
            return success;
        }

        public bool UnregisterDatapoint(eBACnetPropertyId propertyId)
        {
            var success = Obj.UnregisterDatapoint((BACnetPropertyId)propertyId);
            lock (_covErrors)
            {
                _covErrors.Remove(propertyId);
            }
            NotifyPropertyChanged("CovSubscriptionActive");
            return success;
        }

        public void UnregisterDatapoints(List<eBACnetPropertyId> propertyIds)
        {
            foreach (var propertyId in propertyIds)
            {
                UnregisterDatapoint(propertyId);
            }
        }

        public bool IsDatapointRegistered(eBACnetPropertyId propertyId)
        {
            lock (Obj.RegisteredDatapoints)
            {
                return Obj.RegisteredDatapoints.ContainsKey((BACnetPropertyId)propertyId);
            }
        }

        /// <summary>
        /// A new value goes to HandlePropCall; a failed update is kept in CovErrors until the next
        /// good one.
        /// </summary>
        private void OnReceivedDatapointValue(object sender, BACnetReceivedDatapointValueEventArgs e)
        {
            var propertyId = (eBACnetPropertyId)e.PropertyId;
            bool errorsChanged;
            lock (_covErrors)
            {
                if (e.Error != null)
                {
                    _covErrors[propertyId] = e.Error;
                    errorsChanged = true;
                }
                else
                {
                    errorsChanged = _covErrors.Remove(propertyId);
                }
            }
            if (errorsChanged)
            {
                NotifyPropertyChanged("CovErrors");
            }
            if (e.Error == null && Obj[e.PropertyId] is BACnetProperty prop)
            {
                HandlePropCall(prop);
            }
        }

        #endregion Datapoints

        #region Writing

        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal, string epicsString)
        {
            return Obj.WriteProperty(priority, id, newVal, epicsString, CurrentProject.ApduWaitTurns);
        }

        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal)
        {
            return Obj.WriteProperty(priority, id, newVal, CurrentProject.ApduWaitTurns);
        }

        public bool WriteProperty(eBACnetPriorityLevel priority, BACnetPropertyId id, object newVal, int arrayIndex, string epicsString,
            int numberOfElements, eBACnetStringType encoding = eBACnetStringType.Utf8, int codepage = 0)
        {
            return Obj.WriteProperty(priority, id, newVal, arrayIndex, epicsString, numberOfElements, CurrentProject.ApduWaitTurns,
                                     encoding, codepage);
        }

        /// <summary>
        /// Tells the user that writing a property failed, with the device's error if there is one.
        /// </summary>
        /// <param name="propertyName">Name of the property shown in the message</param>
        protected void ReportWritePropertyValueUserError(string propertyName)
        {
            var error = Obj.LastError;
            var message = Resources.BACnetObject_ReportWritePropertyValueUserError_ + propertyName
                          + Resources.BACnetObject_ReportWritePropertyValueUserError__
                          + (error != null
                              ? Resources.BACnetObject_ReportWritePropertyValueUserError_BACnet_Error
                                + Resources.BACnetObject_ReportWritePropertyValueUserError____ + error
                              : Resources.BACnetObject_ReportWritePropertyValueUserError_Unbekannter_Fehler);
            ReportUserError(message, Resources.BACnetObject_ReportUserError_Fehler_beim_Schreiben_der_Eigenschaft_, MessageBoxImage.Error);
        }

        public static void ReportUserError(string message, string caption, MessageBoxImage image)
        {
            MessageBox.Show(message, caption, MessageBoxButton.OK, image);
        }

        #endregion Writing

        #region Event properties

        public void HandleEventStateIntProperty(BACnetProperty prop, BACnetPropertyObjectInt eventState, LibBACnetObject obj)
        {
            eventState.ItemsSourceColumns = GetKeyValueColumns();
            eventState.SetProperties(prop, PropertyLabel.Event_State, obj, eListType.DropDownBox, GetEnumItems<eBacnetEventState>());
            eventState.Value = prop.DataToEnumerated;
            NotifyPropertyChanged("EventState");
        }

        public void HandleEventStateUIntProperty(BACnetProperty prop, BACnetPropertyObjectUInt eventState, LibBACnetObject obj)
        {
            eventState.ItemsSourceColumns = GetKeyValueColumns();
            eventState.SetProperties(prop, PropertyLabel.Event_State, obj, eListType.DropDownBox, GetEnumItemsUInt<eBacnetEventState>());
            eventState.Value = prop.DataToUint;
            NotifyPropertyChanged("EventState");
        }

        /// <summary>
        /// The three time stamps (to-offnormal, to-fault, to-normal) are also split into their own
        /// texts.
        /// </summary>
        public void HandleEventTimeStampProperty(BACnetProperty prop, BACnetPropertyObjectBACnetTimeStampArray eventTimeStamps, LibBACnetObject obj)
        {
            eventTimeStamps.SetProperties(prop, PropertyLabel.Event_Time_Stamps, obj, eListType.None);
            eventTimeStamps.Value = prop.DataToTimeStampArray;
            eventTimeStamps.SplitEpicsString();
            NotifyPropertyChanged("EventTimeStamps");
            NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
            NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
            NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
        }

        public void HandleEventMessageTextProperty(BACnetProperty prop, BACnetPropertyObjectListString eventMessageText, LibBACnetObject obj)
        {
            var texts = prop.DataToStringList;
            var items = texts == null ? null : texts.Select((text, index) => new KeyValueObject { Key = index, Value = text }).ToList();
            eventMessageText.ItemsSourceColumns = GetKeyValueColumns();
            eventMessageText.SetProperties(prop, PropertyLabel.Event_Message_Texts, obj, eListType.EditableList, items);
            eventMessageText.Value = texts;
            NotifyPropertyChanged("EventMessageText");
            NotifyPropertyChanged("EventMessageTextToOffNormal");
            NotifyPropertyChanged("EventMessageTextToFault");
            NotifyPropertyChanged("EventMessageTextToNormal");
        }

        public void HandleAckedTransitionsProperty(BACnetProperty prop, BACnetPropertyObjectBitArray ackedTransitions, LibBACnetObject obj)
        {
            ackedTransitions.SetProperties(prop, PropertyLabel.Acked_Transitions, obj, eListType.None);
            ackedTransitions.Value = prop.DataToBitArray;
            NotifyPropertyChanged("AckedTransitions");
        }

        private static List<DataGridColumInfo> GetKeyValueColumns()
        {
            return new List<DataGridColumInfo>
                {
                    new DataGridColumInfo { PropertyName = "Key", Header = Resources.ID, IsReadOnly = true },
                    new DataGridColumInfo { PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true }
                };
        }

        #endregion Event properties

        #region Value lists and texts

        /// <summary>
        /// One row per priority (key 1 to 16) with the value's text; an empty slot has no text.
        /// </summary>
        protected static void GetItemsSourcePriorityArray(List<KeyValueObject> items, List<object> priorityArray)
        {
            if (priorityArray == null)
            {
                return;
            }
            for (var i = 0; i < priorityArray.Count; i++)
            {
                items.Add(new KeyValueObject { Key = i + 1, Value = ValueToString(priorityArray[i]) });
            }
        }

        private static string ValueToString(object value)
        {
            if (value is BACnetDate date)
            {
                return BacnetDateToString(date);
            }
            if (value is BACnetDateTime dateTime)
            {
                return BacnetDateTimeToString(dateTime);
            }
            if (value is BACnetTime time)
            {
                return time.TimeToString();
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The present value as its EPICS text, or null if it has not been read.
        /// </summary>
        public static string GetPresentValueFromProp(LibBACnetObject obj)
        {
            var prop = obj[(BACnetPropertyId)eBACnetPropertyId.PresentValue];
            if (prop == null)
            {
                return null;
            }
            obj.CreateEpicString(obj.ObjectId, prop);
            return prop.EpicsString;
        }

        /// <summary>
        /// E.g. "Monday,24-January-2011"; unspecified fields show as "*".
        /// </summary>
        public static string BacnetDateToString(BACnetDate date)
        {
            return date == null ? string.Empty : date.CreateEPICSWithoutType();
        }

        /// <summary>
        /// E.g. "Monday,24-January-2011 08:05:00.00".
        /// </summary>
        public static string BacnetDateTimeToString(BACnetDateTime dateTime)
        {
            return dateTime == null ? string.Empty : BacnetDateToString(dateTime.Date) + " " + dateTime.Time.TimeToString();
        }

        /// <summary>
        /// Null when a field is unspecified or the fields form no valid date.
        /// </summary>
        public static DateTime? BacnetDateTimeToDateTime(BACnetDateTime dateTime)
        {
            var date = dateTime.Date;
            var time = dateTime.Time;
            if (BACnetDate.IsYearValueUnspecified(date.Year) || BACnetDate.IsDateValueUnspecified(date.Month)
                || BACnetDate.IsDateValueUnspecified(date.DayOfMonth) || BACnetTime.IsTimeValueUnspecified(time.Hour)
                || BACnetTime.IsTimeValueUnspecified(time.Minute) || BACnetTime.IsTimeValueUnspecified(time.Second)
                || BACnetTime.IsTimeValueUnspecified(time.Hundredths))
            {
                return null;
            }
            try
            {
                return new DateTime(date.Year, date.Month, date.DayOfMonth, time.Hour, time.Minute, time.Second, time.Hundredths * 10);
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        public static string BacnetTimeStampToString(BACnetTimeStamp timeStamp)
        {
            if (timeStamp.Tag == eBACnetTimeStampType.DateTime)
            {
                return BacnetDateTimeToString(new BACnetDateTime { Date = timeStamp.Date, Time = timeStamp.Time });
            }
            return timeStamp.ToString();
        }

        public static List<KeyValueObject> GetAllNotifyTypes() => GetEnumItems<eBacnetNotifyType>();

        public static List<KeyValueObject> GetAllUnits() => GetEnumItems<eBACnetEngineeringUnits>();

        public static List<KeyValueObject> GetAllEventTypes() => GetEnumItems<eBACnetEventType>();

        public static List<KeyValueObjectUInt> GetAllActions() => GetEnumItemsUInt<eBACnetAction>();

        public static List<KeyValueObjectUInt> GetAllPolarity() => GetEnumItemsUInt<eBacnetPolarity>();

        public static List<KeyValueObjectUInt> GetAllLoggingTypes() => GetEnumItemsUInt<eBACnetLoggingType>();

        public static List<KeyValueObject> GetAllLifeSafetyStates() => GetEnumItems<eBACnetLifeSafetyState>();

        public static List<KeyValueObject> GetAllLifeSafetyModes() => GetEnumItems<eBACnetLifeSafetyMode>();

        public static List<KeyValueObject> GetAllLifeSafetyOperations() => GetEnumItems<eBACnetLifeSafetyOperation>();

        public static List<KeyValueObject> GetAllSilencedStates() => GetEnumItems<eBACnetSilencedState>();

        public static List<KeyValueObject> GetAllShedStates() => GetEnumItems<eBACnetShedState>();

        public static List<KeyValueObject> GetAllProgramStates() => GetEnumItems<eBACnetProgramState>();

        public static List<KeyValueObject> GetAllProgramRequests() => GetEnumItems<eBACnetProgramRequest>();

        public static List<KeyValueObjectUInt> GetAllNodeTypes() => GetEnumItemsUInt<eBACnetNodeType>();

        public static List<KeyValueObject> GetAllMaintenances() => GetEnumItems<eBACnetMaintenance>();

        public static List<KeyValueObject> GetAllBACnetBinaryPV() => GetEnumItems<BACnetBinaryPV>();

        public static List<KeyValueObject> GetAllFileAccess() => GetEnumItems<eBACnetFileAccessMethod>();

        /// <summary>
        /// One row per enum member, keyed by its value and named by its name; a member of value
        /// int.MaxValue only sizes the enum and is left out.
        /// </summary>
        private static List<KeyValueObject> GetEnumItems<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<object>().Where(v => Convert.ToInt64(v) != int.MaxValue)
                       .Select(v => new KeyValueObject { Key = Convert.ToInt32(v), Value = v.ToString() }).ToList();
        }

        private static List<KeyValueObjectUInt> GetEnumItemsUInt<T>()
        {
            return GetEnumItems<T>().Select(item => new KeyValueObjectUInt { Key = (uint)item.Key, Value = item.Value }).ToList();
        }

        #endregion Value lists and texts
    }
}
