/*
 * Drives a detail window for one BACnet object: it exposes the object's name, description, profile
 * name, reliability and four status flags for display and editing, and runs a countdown that
 * periodically asks the object to reread its data. Getters first take any value the
 * TryGetChangedValue* helpers yield and fall back to the value read from the device; setters
 * record an edit only for an existing, writable property. A 100 ms DispatcherTimer decrements a
 * counter kept in tenths of a second, and at zero raises EventRefreshEvent, which reaches
 * RefreshData only after ListenToRefreshEvent has subscribed. Error reports and read-completion
 * callbacks from the model come back as property-change notifications, and Cleanup must run to
 * unhook the handlers the constructor added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    /// <summary>
    /// Derived controllers build on this class; the protected parameterless constructor leaves
    /// Instance unset, so a subclass that uses it has no model object behind the inherited
    /// accessors.
    /// </summary>
    public class DetailViewControllerBACnet : DetailViewController
    {
        #region Constructor

        /// <param name="bacnetObject">The device the window should show</param>
        /// <param name="deviceInstance">The BACnet device</param>
        public DetailViewControllerBACnet(Model.BACnet.BACnetObject bacnetObject, BACnetDeviceInstance deviceInstance)
            : this()
        {
            // ! Important to do this first
            CurrentProject = bacnetObject.CurrentProject;

            DeviceInstance = deviceInstance;
            _instance = bacnetObject;
            // Subscribed before ReadProperties is started at the end of the constructor, so the
            // completion callback that leads to NotifyAll is not missed.
            _instance.DidFinishedReadingPropertiesAction += OnInstanceDidFinishedLoadingProperties;

            // Error handling
            BACnetObjectFactory.ErrorReport += OnBacNetErrorReport;

            // --- Handle proprietary properties ---
            // Add existing properties
            foreach (var prop in _instance.ProprietaryProperties)
            {
                // Entries present now are copied here; entries added later arrive through the
                // CollectionChanged handler subscribed next.
                AddOrReplaceProprietaryProperty(prop.Key, prop.Value);
            }
            // Listen to the collection changed event
            _instance.ProprietaryProperties.CollectionChanged += OnInstanceProprietaryPropertiesCollectionChanged;

            // Go!
            bacnetObject.ReadProperties(true, false);
        }

        /// <param name="bacnetObject">The object the window should show; the device is the one it belongs to</param>
        public DetailViewControllerBACnet(Model.BACnet.BACnetObject bacnetObject)
            : this(bacnetObject, bacnetObject.Obj.Device as BACnetDeviceInstance)
        {
        }

        /// <summary>
        /// Sets the default interval of 300 tenths (30 seconds); going through the
        /// TimerIntervalSeconds setter also primes the countdown to 300.
        /// </summary>
        protected DetailViewControllerBACnet()
        {
            TimerIntervalSeconds = 300;
        }

        #endregion Constructor

        #region Properties

        public Dictionary<int, string> PrioComboItems
        {
            get
            {
                // A new dictionary is built on every read, mapping priority numbers to display
                // strings; 6 is not among the keys, so it never appears in the combo box.
                var prios = new Dictionary<int, String>
                {
                    {1, Resources.Prio1},
                    {2, Resources.Prio2},
                    {3, Resources.Prio3},
                    {4, Resources.Prio4},
                    {5, Resources.Prio5},
                    {7, Resources.Prio7},
                    {8, Resources.Prio8},
                    {9, Resources.Prio9},
                    {10, Resources.Prio10},
                    {11, Resources.Prio11},
                    {12, Resources.Prio12},
                    {13, Resources.Prio13},
                    {14, Resources.Prio14},
                    {15, Resources.Prio15},
                    {16, Resources.Prio16}
                };
                return prios;
            }
        }

        public string SearchControlToolTip
        {
            get
            {
                return Resources.DetailViewControllerBACnet_SearchControlToolTip_Suche_nach_Eigenschaften_oder_Werten__in_denen_der_Suchbegriff_vorkommt;
            }
        }

        #region RefreshTimer

        /// <summary>
        /// Returns the refresh interval in seconds. (1 int = 100ms / 0.1 secs)
        /// </summary>
        public int TimerIntervalSecondsForUserDisplay
        {
            get
            {
                // Integer division truncates, so an internal 305 shows as 30.
                return _timerIntervalSeconds / 10;
            }
            set
            {

                // Display seconds become tenths, e.g. 5 becomes 50, and then pass through the
                // range check of TimerIntervalSeconds.
                TimerIntervalSeconds = value * 10;
            }
        }

        public int TimerIntervalSeconds
        {
            get
            {
                return _timerIntervalSeconds;
            }
            set
            {
                // Accepts only values above 20 tenths, so the smallest display value that gets
                // through is 3 (stored as 30); 2 gives 20 and is rejected. An accepted value also
                // restarts the countdown at the new length.
                if (value > 20)
                {
                    _timerIntervalSeconds = value;
                    SecondsUntilRefresh = value;
                }
                else
                {
                    // On rejection the stored interval is kept unchanged and the user gets a
                    // message box.
                    Model.BACnet.BACnetObject.ReportUserError(Resources.DetailViewControllerBACnet_TimerIntervalSeconds_Der_Wert_darf_nicht_kleiner_als_3_sein__Zur_detaillierteren_Überwachung_verwenden_Sie_bitte_das_Überwachungsfenster_,
                                                 Resources.DetailViewControllerBACnet_TimerIntervalSeconds_Ungültige_Eingabe_,
                                                 MessageBoxImage.Hand);
                }
                // Raised in both branches so a binding that holds a rejected entry is refreshed
                // back to the stored value.
                NotifyPropertyChanged("TimerIntervalSeconds");
                NotifyPropertyChanged("TimerIntervalSecondsForUserDisplay");
            }
        }

        /// <summary>
        /// Value for the current progress of the progress bars in %.
        /// (0 is empty, 100 is full)
        /// </summary>
        public int RefreshProgressBarProcessPercent
        {
            get
            {
                // Fraction of the interval already elapsed: with 300 and 75 left, (300 - 75) / 300
                // = 0.75, giving 75. While the timer is disabled SecondsUntilRefresh reads 0, so
                // this yields 100.
                var fl = ((double)TimerIntervalSeconds - SecondsUntilRefresh) / TimerIntervalSeconds;
                return Convert.ToInt32(fl * 100);
            }
        }

        /// <summary>
        /// Returns or sets the amount of seconds until the next refresh.
        /// </summary>
        public int SecondsUntilRefresh
        {
            get
            {
                // The stored countdown is reported only while the timer is enabled; otherwise this
                // reads 0.
                if (RefreshTimerEnabled)
                {
                    return _secondsUntilRefresh;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // The progress percentage is derived from this countdown, so both are announced.
                _secondsUntilRefresh = value;
                NotifyPropertyChanged("SecondsUntilRefresh");
                NotifyPropertyChanged("RefreshProgressBarProcessPercent");
            }
        }

        /// <summary>
        /// If this is true the view will automatically refresh all data every x seconds
        /// </summary>
        public bool RefreshTimerEnabled
        {
            get { return _refreshTimerEnabled; }
            set
            {
                // Stored first so that the SecondsUntilRefresh getter, used inside
                // RefreshTimerTick below, sees the timer as enabled and returns the stored
                // countdown instead of 0.
                _refreshTimerEnabled = value;
                if (value)
                {
                    // An immediate manual tick counts down one step and fires the refresh at once
                    // if the countdown has already reached zero; the countdown is then reset to
                    // the full interval before the 100 ms timer starts.
                    RefreshTimerTick(null, null);
                    SecondsUntilRefresh = TimerIntervalSeconds;
                    StartRefreshTimer();
                }
                else
                {
                    StopRefreshTimer();
                    // The countdown field takes the display-unit value, e.g. 30 for an interval of
                    // 300, while the getter keeps reporting 0 as long as the timer is disabled.
                    SecondsUntilRefresh = TimerIntervalSecondsForUserDisplay;
                }
                NotifyPropertyChanged("RefreshTimerEnabled");
            }
        }

        /// <summary>
        /// Created lazily by StartRefreshTimer and set to null by StopRefreshTimer, so each enable
        /// cycle gets a fresh timer with a single Tick handler.
        /// </summary>
        private DispatcherTimer RefreshTimer { get; set; }
        #endregion RefreshTimer

        /// <summary>
        /// Der Event, der ausgelöst wird, wenn der Timer
        /// oder ein anderes Ereignis
        /// ablaüft, das die Anzeige aktualisieren müsste.
        /// </summary>
        public event EventDelegate EventRefreshEvent;

        /// <summary>
        /// Wenn der Event ausgelöst wird,
        /// muss die Funktion "FireRefreshEvent" aufgerufen werden.
        /// </summary>
        public void FireRefreshEvent()
        {
            // Does nothing while no handler is subscribed, which is the case until
            // ListenToRefreshEvent has run.
            if (EventRefreshEvent != null)
                EventRefreshEvent();
        }

        /// <summary>
        /// Called every 100 ms by the timer, so each call removes one tenth of a second from the
        /// countdown; with an interval of 300 the refresh fires on the 300th tick, about 30 seconds
        /// after the start.
        /// </summary>
        public void RefreshTimerTick(object sender, EventArgs e)
        {
            SecondsUntilRefresh--;
            if (SecondsUntilRefresh <= 0)
            {
                // The timer is stopped while the refresh handlers run and started again
                // afterwards, so the next 100 ms period begins only after they return.
                RefreshTimer.Stop();
                FireRefreshEvent();
                SecondsUntilRefresh = TimerIntervalSeconds;
                RefreshTimer.Start();
            }
            // Announced on every tick so the progress bar moves and the bound load timestamp is
            // reread, since RefreshData sets that timestamp on the model without a notification of
            // its own.
            NotifyPropertyChanged("RefreshProgressBarProcessPercent");
            NotifyPropertyChanged("DataLoadedTimeStamp");
        }

        public BACnetDeviceInstance DeviceInstance { get; set; }

        public override DateTime DataLoadedTimeStamp
        {
            // The timestamp lives on the model object, not in this controller.
            get { return Instance.DataLoadedTimeStamp; }
            set
            {
                Instance.DataLoadedTimeStamp = value;
                NotifyPropertyChanged("DataLoadedTimeStamp");
            }
        }

        public Project CurrentProject { get; set; }

        public BACnetPropertyObject InstanceNumber
        {
            get
            {
                if (Instance == null) return null;
                return Instance.InstanceNumber;
            }
        }

        /// <summary>
        /// Waits if the required properties could not be read instantly
        /// </summary>
        private void WaitForBaseProps()
        {
            // Calls WaitTurn at most five times and stops early once BasePropertiesLoaded is true;
            // if the properties are still missing after that it returns anyway, and callers get
            // whatever the model holds at that point.
            for (int i = 5; i > 0 && !Instance.BasePropertiesLoaded; i--)
            {
                // Give the reading thread some extra threading time
                BACnetObjectFactory.WaitTurn();
            }
        }

        public String Description
        {
            get
            {
                string value;
                // A value yielded by TryGetChangedValueString wins over the value read from the
                // device; with neither, an empty string is returned so bindings never see null.
                if (TryGetChangedValueString(PropertyDescription, out value))
                {
                    return value;
                }
                if (PropertyDescription == null || PropertyDescription.Value == null)
                    return string.Empty;
                else return PropertyDescription.Value;
            }

            set
            {
                // Edits are recorded only for an existing, identified, writable property;
                // otherwise the assignment is dropped without notice and without a change
                // notification.
                if (Instance != null &&
                    PropertyDescription != null &&
                    PropertyDescription.PropertyId != null &&
                    !PropertyDescription.IsReadOnly)
                {
                    AddChangedValue(PropertyDescription, value);
                }
            }
        }

        public BACnetPropertyObjectString PropertyDescription
        {
            get
            {
                // Waits briefly for the base properties before handing out the model's property;
                // the same wait precedes ProfileName, Reliability and StatusFlags, but not
                // ObjectName.
                WaitForBaseProps();
                return Instance.Description;
            }
        }

        public String Name
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyName, out value))
                {
                    return value;
                }
                if (PropertyName == null || PropertyName.Value == null)
                    return string.Empty;
                else return PropertyName.Value;
            }

            set
            {
                if (Instance != null &&
                    PropertyName != null &&
                    PropertyName.PropertyId != null &&
                    !PropertyName.IsReadOnly)
                {
                    AddChangedValue(PropertyName, value);
                }
            }
        }

        public BACnetPropertyObjectString PropertyName
        {
            get
            {
                if (Instance == null) return null;
                return Instance.ObjectName;
            }
        }

        public override IBacNetWritable WritableObject
        {
            get
            {
                // Exposes the model object itself as the target for writes through
                // IBacNetWritable.
                return Instance;
            }
        }

        public virtual Model.BACnet.BACnetObject Instance
        {
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public BACnetPropertyObject ObjectType
        {
            get
            {
                if (Instance == null) return null;
                return Instance.ObjectType;
            }
        }

        public BACnetObjectId Id
        {
            get
            {
                if (Instance == null) return default(BACnetObjectId);
                return Instance.ObjectIdentifier;
            }
        }

        public String ProfileName
        {
            get
            {
                string value;
                if (TryGetChangedValueString(PropertyProfileName, out value))
                {
                    return value;
                }
                if (PropertyProfileName == null || PropertyProfileName.Value == null)
                    return string.Empty;
                else return PropertyProfileName.Value;
            }

            set
            {
                if (Instance != null
                    && PropertyProfileName != null
                    && PropertyProfileName.PropertyId != null
                    && !PropertyProfileName.IsReadOnly)
                {
                    AddChangedValue(PropertyProfileName, value);
                }
            }
        }

        public BACnetPropertyObjectString PropertyProfileName
        {
            get
            {
                WaitForBaseProps();
                return Instance.ProfileName;
            }
        }

        public uint Reliability
        {
            get
            {
                uint value;

                // Falls back to 0 when the reliability property is missing.
                if (TryGetChangedValueUInt(PropertyReliability, out value))
                {
                    return value;
                }
                else if (PropertyReliability != null)
                    return PropertyReliability.Value;
                else
                    return 0u;
            }

            set
            {
                if (Instance != null &&
                    PropertyReliability != null &&
                    PropertyReliability.PropertyId != null &&
                    !PropertyReliability.IsReadOnly)
                {
                    AddChangedValue(PropertyReliability, value);
                }
            }
        }

        public BACnetPropertyObjectUInt PropertyReliability
        {
            get
            {
                WaitForBaseProps();
                return Instance.Reliability;
            }
        }

        public BACnetPropertyObjectBitArray PropertyStatusFlags
        {
            get
            {
                // Four-bit status array; the four bool properties below map bits 0 to 3 to
                // in-alarm, fault, overridden and out-of-service.
                WaitForBaseProps();
                return Instance.StatusFlags;
            }
        }
        public bool StatusInAlarm
        {
            get
            {
                System.Collections.BitArray value;
                if (TryGetChangedValueBitArray(PropertyStatusFlags, out value))
                {
                    return value[0];
                }
                bool bValue = false;
                // A value read from the device is used only when it has exactly four bits; any
                // other length reads as false.
                if (PropertyStatusFlags != null && PropertyStatusFlags.Value != null && PropertyStatusFlags.Value.Count == 4)
                {
                    bValue = PropertyStatusFlags.Value[0];
                }
                return bValue;
            }

            set
            {
                if (Instance != null &&
                    PropertyStatusFlags != null &&
                    PropertyStatusFlags.PropertyId != null &&
                    !PropertyStatusFlags.IsReadOnly)
                {
                    // The whole four-bit array is rebuilt from the current getters with only this
                    // bit replaced, so edits to the other flags are kept: with flags [false, true,
                    // false, false], setting this to true records [true, true, false, false].
                    AddChangedValue(PropertyStatusFlags, new System.Collections.BitArray(new bool[] { value, StatusFault, StatusOverridden, StatusOutOfService }));
                }
            }
        }

        public bool StatusFault
        {
            get
            {
                System.Collections.BitArray value;
                if (TryGetChangedValueBitArray(PropertyStatusFlags, out value))
                {
                    return value[1];
                }
                bool bValue = false;
                if (PropertyStatusFlags != null && PropertyStatusFlags.Value != null && PropertyStatusFlags.Value.Count == 4)
                {
                    bValue = PropertyStatusFlags.Value[1];
                }
                return bValue;
            }

            set
            {

                if (Instance != null &&
                    PropertyStatusFlags != null &&
                    PropertyStatusFlags.PropertyId != null &&
                    !PropertyStatusFlags.IsReadOnly)
                {
                    AddChangedValue(PropertyStatusFlags, new System.Collections.BitArray(new bool[] { StatusInAlarm, value, StatusOverridden, StatusOutOfService }));
                }
            }
        }

        public bool StatusOverridden
        {
            get
            {
                System.Collections.BitArray value;
                if (TryGetChangedValueBitArray(PropertyStatusFlags, out value))
                {
                    return value[2];
                }
                bool bValue = false;
                if (PropertyStatusFlags != null && PropertyStatusFlags.Value != null && PropertyStatusFlags.Value.Count == 4)
                {
                    bValue = PropertyStatusFlags.Value[2];
                }
                return bValue;
            }

            set
            {
                if (Instance != null &&
                    PropertyStatusFlags != null &&
                    PropertyStatusFlags.PropertyId != null &&
                    !PropertyStatusFlags.IsReadOnly)
                {
                    AddChangedValue(PropertyStatusFlags, new System.Collections.BitArray(new bool[] { StatusInAlarm, StatusFault, value, StatusOutOfService }));
                }
            }
        }

        public bool StatusOutOfService
        {
            get
            {
                System.Collections.BitArray value;
                if (TryGetChangedValueBitArray(PropertyStatusFlags, out value))
                {
                    return value[3];
                }
                bool bValue = false;
                if (PropertyStatusFlags != null && PropertyStatusFlags.Value != null && PropertyStatusFlags.Value.Count == 4)
                {
                    bValue = PropertyStatusFlags.Value[3];
                }
                return bValue;
            }

            set
            {
                if (Instance != null &&
                    PropertyStatusFlags != null &&
                    PropertyStatusFlags.PropertyId != null &&
                    !PropertyStatusFlags.IsReadOnly)
                {
                    AddChangedValue(PropertyStatusFlags, new System.Collections.BitArray(new bool[] { StatusInAlarm, StatusFault, StatusOverridden, value }));
                }
            }
        }
        #endregion Properties

        #region Eventhandler
        private void OnBacNetErrorReport(object sender, BACnetErrorReportEventArgs e)
        {
            // The factory's ErrorReport is shared by all objects, so reports from a different
            // object are ignored; a sender that is null or not a BACnetObjectBase is still
            // handled.
            var sendingObject = sender as BACnetObjectBase;

            // Wickelt sicher falls Follow-Error von anderem Gerät stammt
            if (sendingObject != null && sendingObject.ObjectId != Instance.ObjectId)
                return; // Do nothing

            if (RefreshTimerEnabled)
            {
                // Vordefinierter Fehler "RejectOther" beinhaltet "Unknown Prop".
                var BacnetError = e.BACnetError as BACnetError;
                // A RejectOther error while the timer is enabled switches the timer off, so
                // automatic refreshing stops after such a rejection.
                if (BacnetError != null && BacnetError.ErrorCode == eBACnetErrorCode.RejectOther)
                {
                    RefreshTimerEnabled = false; // Stop Timer!!!
                }
            }
            // Every report that passes the sender check is handed to the base class, whether or
            // not the timer was stopped.
            NotifyBacNetError(e);
        }

        #endregion Eventhandler

        #region Methods

        public delegate void EventDelegate();

        /// <summary>
        /// Handler bound by ListenToRefreshEvent; each countdown expiry leads here and on to
        /// RefreshData.
        /// </summary>
        private void RefreshEvent()
        {
            RefreshData();
        }
        /// <summary>
        /// Each call adds another subscription, so calling it twice makes every expiry refresh
        /// twice until StopListeningToRefreshEvent has been called as often.
        /// </summary>
        public void ListenToRefreshEvent()
        {
            EventRefreshEvent += RefreshEvent;
        }

        public void StopListeningToRefreshEvent()
        {
            EventRefreshEvent -= RefreshEvent;
        }

        /// <summary>
        /// Undoes the constructor's subscriptions; the factory's ErrorReport is reached through the
        /// type, so without removing the handler the shared event would keep calling this
        /// controller after it is discarded. Disabling the timer first stops the DispatcherTimer so
        /// no tick arrives during teardown.
        /// </summary>
        public override void Cleanup()
        {
            // Disable the refresh timer
            RefreshTimerEnabled = false;

            StopListeningToRefreshEvent();
            BACnetObjectFactory.ErrorReport -= OnBacNetErrorReport;
            Instance.DidFinishedReadingPropertiesAction -= OnInstanceDidFinishedLoadingProperties;
            Instance.ProprietaryProperties.CollectionChanged -= OnInstanceProprietaryPropertiesCollectionChanged;
            base.Cleanup();
        }
        /// <summary>
        /// Called by the model when a property read finishes, including the one started in the
        /// constructor; re-announces every bound property and then the data refresh.
        /// </summary>
        private void OnInstanceDidFinishedLoadingProperties()
        {
            NotifyAll();
            NotifyDataRefreshed();
        }
        /// <summary>
        /// Subclasses extend this list with their own property names, calling this version first as
        /// the group controller does.
        /// </summary>
        public virtual void NotifyAll()
        {
            NotifyPropertyChanged("ObjectType");
            NotifyPropertyChanged("InstanceNumber");
            NotifyPropertyChanged("Name");
            NotifyPropertyChanged("DataLoadedTimeStamp");
            NotifyPropertyChanged("SecondsUntilRefresh");
            NotifyPropertyChanged("TimerIntervalSeconds");
            NotifyPropertyChanged("TimerIntervalSecondsForUserDisplay");
            NotifyPropertyChanged("RefreshProgressBarProcessPercent");
            NotifyPropertyChanged("ProfileName");
            NotifyPropertyChanged("Reliability");
            NotifyPropertyChanged("Description");
            NotifyPropertyChanged("PresentValue");
            NotifyPropertyChanged("StatusFlags");
            NotifyPropertyChanged("StatusInAlarm");
            NotifyPropertyChanged("StatusFault");
            NotifyPropertyChanged("StatusOverridden");
            NotifyPropertyChanged("StatusOutOfService");
        }

        /// <summary>
        /// Base refresh first, then the model reread and a fresh load timestamp; the countdown is
        /// then reset to the full interval, so a manual refresh restarts the wait for the next
        /// automatic one.
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            if (Instance != null)
            {
                Instance.RefreshData();
                Instance.DataLoadedTimeStamp = DateTime.Now;
            }
            SecondsUntilRefresh = _timerIntervalSeconds;
        }

        public void StartRefreshTimer()
        {
            // Only a newly built timer gets the Tick handler attached; a Start on an existing
            // timer reuses it without adding another handler.
            if (RefreshTimer == null)
            {
                // Set the timer to fire in 100 ms (=10 re-tries per second)
                RefreshTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 100) };
                RefreshTimer.Tick += RefreshTimerTick;
            }
            RefreshTimer.Start();
        }

        public void StopRefreshTimer()
        {
            if (RefreshTimer != null)
            {
                RefreshTimer.Stop();
                // Dropping the reference makes the next StartRefreshTimer build a new timer, so
                // Tick handlers never pile up on one instance.
                RefreshTimer = null;
            }
        }
        #endregion Methods

        #region Members
        /// <summary>
        /// Contains the timer time in seconds. (1 int = 100ms / 0.1 secs)
        /// </summary>
        private int _timerIntervalSeconds;

        /// <summary>
        /// Countdown in tenths of a second, decremented once per 100 ms tick.
        /// </summary>
        private int _secondsUntilRefresh;

        private bool _refreshTimerEnabled;
        #endregion Members

        /// <summary>
        /// Passes the ids and the worker straight to the model object, which performs the read.
        /// </summary>
        public override void ReadProprietaryProperties(List<int> propertyIds, BackgroundWorker bw)
        {
            Instance.ReadProprietaryProperties(propertyIds, bw);
        }

        /// <summary>
        /// Model object shown by this controller; its events are hooked in the constructor and
        /// released in Cleanup.
        /// </summary>
        private Model.BACnet.BACnetObject _instance;
    }
}
