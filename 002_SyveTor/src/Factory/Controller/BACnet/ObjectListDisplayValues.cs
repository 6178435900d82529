using System;
using System.ComponentModel;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
    #region ObjectListDisplayValues
    /// <summary>
    /// object class for object list (on the left) 
    /// </summary>
    public class ObjectListDisplayValues : INotifyPropertyChanged
    {
        private string _objectName;
        private string _description;
        private string _presentValue;
        private BACnetObject _bacnetObject;
        private string _state;
        private bool _statusInAlarm;
        private bool _statusFault;
        private bool _isOutOfService;
        private bool _isOverridden;

        /// <summary>
        /// object name
        /// </summary>
        public string ObjectName
        {
            get { return _objectName; }
            set
            {
                _objectName = value;
                NotifyPropertyChanged("ObjectName");
                // Bindings on ObjectList and ObjectListNavigation also show the name, and
                // IsObjectLoaded is computed from it, so each must be told when it changes.
                NotifyPropertyChanged("ObjectList");
                NotifyPropertyChanged("ObjectListNavigation");
                NotifyPropertyChanged("IsObjectLoaded");
            }
        }


        /// <summary>
        /// object type
        /// </summary>
        public BACnetObjectType ObjectType { get; set; }

        /// <summary>
        /// Gets the name of the object type.
        /// </summary>
        /// <value>The name of the object type.</value>
        public string ObjectTypeName
        {
            get
            {
                // Proprietary types all share one localized label. Other types show the enum
                // member name.
                if(ObjectType.IsProprietary)
                    return DialogsText.ObjectListDisplayValues_ObjectTypeName_Proprietary_Object;
                return ObjectType.EnumValue.ToString();
            }
        }

        /// <summary>
        /// Gets the name of the object type.
        /// </summary>
        /// <value>The name of the object type.</value>
        public string ObjectTypeNameShort
        {
            get
            {
                string result;
                // Proprietary types use their raw numeric value, for example 512 gives
                // "proprietary-512".
                if (ObjectType.IsProprietary)
                    result = string.Format("proprietary-{0}",ObjectType.Value);
                else
                {
                    // A new ResourceManager is built on every get. The key is
                    // "eBACnetObjectTypeShort_" followed by the enum member name. GetString
                    // returns null when no such key exists.
                    var resx = new System.Resources.ResourceManager(typeof(SyveTor.StringTables.PropertyLabel));
                    string name = "eBACnetObjectTypeShort_" + ObjectType.EnumValue.ToString();
                    string value = resx.GetString(name);
                    result = value;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets or sets object identifier
        /// </summary>
        /// <value>Object identifier.</value>
        public uint ObjectId { get; set; }

        /// <summary>
        /// Gets string with simplified display name - used in artificial object lists
        /// </summary>
        public string SimplifiedDisplayString
        {get {return ObjectId + " / " + ObjectName+"("+ObjectType+")";}}

        /// <summary>
        /// object description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
                NotifyPropertyChanged("ObjectList");
                NotifyPropertyChanged("ObjectListNavigation");
            }
        }

        /// <summary>
        /// present value (only
        /// object that have commandFlag set will have that value
        /// </summary>
        public string PresentValue
        {
            get { return _presentValue; }
            set
            {
                // Setters do not compare old and new values, so every assignment raises a
                // notification, even when the value is unchanged.
                _presentValue = value; 
                NotifyPropertyChanged("PresentValue");
            }
        }

        /// <summary>
        /// BACnet low level object value
        /// </summary>
        public BACnetObjectBase BaseObject { get; set; }

        /// <summary>
        /// Gets or sets the high level object.
        /// </summary>
        /// <value>The high level object.</value>
        public BACnetObject BACnetObject
        {
            get { return _bacnetObject; }
            set
            {
                _bacnetObject = value;
                if (_bacnetObject != null)
                {
                    // Only a non-null object gets the handler. The handler reads from the
                    // BACnetObject property, not from sender, so it always mirrors whichever
                    // object is assigned at that moment.
                    _bacnetObject.PropertyChanged += _bacnetObject_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// on property changed handler
        /// </summary>
        /// <param name="sender">Sender object - not used. Required to meet event prototype :-)</param>
        /// <param name="e">Change arguemnts - drive action</param>
        void _bacnetObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Dispatch is by exact property-name string and must match the names BACnetObject
            // raises. Names that are not listed are ignored. Each branch assigns through this
            // class's setter, so the change is raised again under this class's own name, for
            // example StatusOutOfService becomes IsOutOfService.
            if (e.PropertyName == "Description")
            {
                Description = BACnetObject.Description.Value;
                return;
            }

            if (e.PropertyName == "ObjectName")
            {
                ObjectName = BACnetObject.ObjectName.Value;
                return;
            }

            if (e.PropertyName == "PresentValue")
            {
                // The present value is formatted from the object's Obj rather than read from a
                // property, so the shown string is always rebuilt from the current data.
                PresentValue = BACnetObject.GetPresentValueFromProp(BACnetObject.Obj);
                return;
            }

            if (e.PropertyName == "StatusFault")
            {
                StatusFault = BACnetObject.StatusFault;
                return;
            }

            if (e.PropertyName == "StatusInAlarm")
            {
                StatusInAlarm = BACnetObject.StatusInAlarm;
                return;
            }

            if (e.PropertyName == "StatusOutOfService")
            {
                IsOutOfService = BACnetObject.StatusOutOfService;
                return;
            }

            if (e.PropertyName == "StatusOverridden")
            {
                IsOverridden = BACnetObject.StatusOverridden;
                return;
            }

            if (e.PropertyName == "CovSubscriptionActive")
            {
                // CovSubscriptionActive has no backing field and its getter reads straight
                // through, so forwarding the notification is all that is needed.
                NotifyPropertyChanged("CovSubscriptionActive");
                return;
            }


        }



        /// <summary>
        /// Gets a value indicating whether [cov subscription active].
        /// </summary>
        /// <value><c>true</c> if [cov subscription active]; otherwise, <c>false</c>.</value>
        public bool CovSubscriptionActive
        {
            // With no object assigned this is false.
            get { return _bacnetObject != null && _bacnetObject.CovSubscriptionActive; }
        }
        /// <summary>
        /// state string
        /// </summary>
        public string State
        {
            get { return _state; }
            set
            {
                _state = value;
                NotifyPropertyChanged("State");
            }
        }


        /// <summary>
        /// Value indicating if object is laoded (ie. name is available or not)
        /// </summary>
        public bool IsObjectLoaded
        {
            get
            {
                // A null or empty name counts as not loaded, so clearing ObjectName also clears
                // this.
                return !string.IsNullOrEmpty(ObjectName);
            }
        }
        #region StatusFlags
        /// <summary>
        /// Gets or sets a value indicating whether [status in alarm].
        /// </summary>
        /// <value><c>true</c> if [status in alarm]; otherwise, <c>false</c>.</value>
        public bool StatusInAlarm
        {
            get { return _statusInAlarm; }
            set
            {
                _statusInAlarm = value;
                NotifyPropertyChanged("StatusInAlarm");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [status fault].
        /// </summary>
        /// <value><c>true</c> if [status fault]; otherwise, <c>false</c>.</value>
        public bool StatusFault
        {
            get { return _statusFault; }
            set
            {
                _statusFault = value;
                NotifyPropertyChanged("StatusFault");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is out of service.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is out of service; otherwise, <c>false</c>.
        /// </value>
        public bool IsOutOfService
        {
            get { return _isOutOfService; }
            set
            {
                _isOutOfService = value;
                NotifyPropertyChanged("IsOutOfService");
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is overridden.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is overridden; otherwise, <c>false</c>.
        /// </value>
        public bool IsOverridden
        {
            get { return _isOverridden; }
            set
            {
                _isOverridden = value;
                NotifyPropertyChanged("IsOverridden");
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string name)
        {
            // The current handler delegate is passed by value, so the subscribers at the time of
            // the call receive the event.
            UIHelper.DispatchPropertyChangedEvent(this, this.PropertyChanged, name, true);
        }

    }
    #endregion


    /// <summary>
    /// As a struct, GridFilter is copied on assignment. Its default has IsActive false and
    /// FilterValue null.
    /// </summary>
    public struct GridFilter
    {
        public bool IsActive
        {
            get;set;
        }
        public Object FilterValue
        {
            get;
            set;        
        }
    }
}
