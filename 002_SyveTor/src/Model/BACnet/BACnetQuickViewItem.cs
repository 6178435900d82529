/*
 * Represents one row of a quick-view list that pairs a BACnet device with one of its objects, and
 * mirrors the object's status flags, present value and names as change-notifying properties.
 * Assigning BacNetObject or BacNetDevice copies their current values into the row.
 * StartSubscription hooks the object's PropertyChanged event and registers its PresentValue and
 * StatusFlags datapoints using the project's COV setting and intervals; StopSubscription undoes
 * both. Later changes arrive through OnBacObjPropertyChanged, which updates the mirrored values,
 * derives CovStatus and CovInfo from the object's CovErrors, and stamps TimeOfLastChange. Every
 * notification is routed through UIHelper.DispatchPropertyChangedEvent.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;

using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Tools;

namespace SyveTor.Model.BACnet
{
	public class BACnetQuickViewItem : INotifyPropertyChanged
	{
		/// <summary>
		/// Device name, description, location and model come from the arguments, because
		/// BacNetDevice is not assigned here and stays null until set later.
		/// </summary>
		public BACnetQuickViewItem(uint deviceInstanceNumber, string deviceName, string deviceDescription, string deviceLocation, string modelName, eBACnetObjectType objectType, uint objectInstanceNumber, BACnetObject bacNetObject = null)
		{
			_deviceId = new BACnetObjectId(eBACnetObjectType.Device, deviceInstanceNumber);
			_objectId = new BACnetObjectId(objectType, objectInstanceNumber);
			DeviceName = deviceName;
			DeviceDescription = deviceDescription;
			DeviceLocation = deviceLocation;
			ModelName = modelName;
			// Assigning through the property runs its setter, which also fills ObjectName and
			// ObjectDescription; a null object leaves every status false and PresentValue null.
			BacNetObject = bacNetObject;

			if (BacNetObject != null)
			{
				StatusInAlarm = BacNetObject.StatusInAlarm;
				StatusFault = BacNetObject.StatusFault;
				StatusOverridden = BacNetObject.StatusOverridden;
				StatusOutOfService = BacNetObject.StatusOutOfService;
				PresentValue = BACnetObject.GetPresentValueFromProp(BacNetObject.Obj);
				TimeOfLastChange = DateTime.Now.ToString("HH:mm:ss");
			}
		}

		/// <summary>
		/// ObjectType, InstanceNumber and DeviceNumber are read-only and fixed by the ids built in
		/// the constructor.
		/// </summary>
		public eBACnetObjectType ObjectType { get { return _objectId.type.EnumValue; } }
		public uint InstanceNumber { get { return _objectId.instNumber; } }
		public uint DeviceNumber { get { return _deviceId.instNumber; } }
		public string PresentValue
		{
			get { return _presentValue; }
			// The status and value setters are private and raise PropertyChanged only when the
			// value really changes, while IsSelected and the name setters notify on every
			// assignment.
			private set { if (_presentValue != value) 
			{ _presentValue = value; NotifyPropertyChanged("PresentValue"); } }
		}
		public bool IsSelected { get { return _isSelected; } set { _isSelected = value; NotifyPropertyChanged("IsSelected"); } }
		public bool StatusInAlarm { get { return _statusInAlarm; } private set { if (_statusInAlarm != value) { _statusInAlarm = value; NotifyPropertyChanged("StatusInAlarm"); } } }
		public bool StatusFault { get { return _statusFault; } private set { if (_statusFault != value) { _statusFault = value; NotifyPropertyChanged("StatusFault"); } } }
		public bool StatusOverridden { get { return _statusOverridden; } private set { if (StatusOverridden != value) { _statusOverridden = value; NotifyPropertyChanged("StatusOverridden"); } } }
		public bool StatusOutOfService { get { return _statusOutOfService; } private set { if (_statusOutOfService != value) { _statusOutOfService = value; NotifyPropertyChanged("StatusOutOfService"); } } }
		public string TimeOfLastChange { get { return _timeOfLastChange; } set { _timeOfLastChange = value; NotifyPropertyChanged("TimeOfLastChange"); } }
		public string ObjectName { get { return _objectName; } set { _objectName = value; NotifyPropertyChanged("ObjectName"); } }
		public string ObjectDescription { get { return _objectDescription; } set { _objectDescription = value; NotifyPropertyChanged("ObjectDescription"); } }
		public string DeviceName { get { return _deviceName; } set { _deviceName = value; NotifyPropertyChanged("DeviceName"); } }
		public string DeviceDescription { get { return _deviceDescription; } set { _deviceDescription = value; NotifyPropertyChanged("DeviceDescription"); } }
		public string DeviceLocation { get { return _deviceLocation; } set { _deviceLocation = value; NotifyPropertyChanged("DeviceLocation"); } }
		public string ModelName { get { return _modelName; } set { _modelName = value; NotifyPropertyChanged("ModelName"); } }
		/// <summary>
		/// Setting a non-null object pulls all of its current state into the row and stamps the
		/// time; setting null clears the status flags, value and time.
		/// </summary>
		public BACnetObject BacNetObject
		{
			get { return _bacNetObject; }
			set { 
				_bacNetObject = value;
				if (_bacNetObject != null)
				{
					StatusInAlarm = _bacNetObject.StatusInAlarm;
					StatusFault = _bacNetObject.StatusFault;
					StatusOverridden = _bacNetObject.StatusOverridden;
					StatusOutOfService = _bacNetObject.StatusOutOfService;
					PresentValue = BACnetObject.GetPresentValueFromProp(_bacNetObject.Obj);
					ObjectName = _bacNetObject.ObjectName.Value;
					ObjectDescription = _bacNetObject.Description.Value;
					TimeOfLastChange = DateTime.Now.ToString("HH:mm:ss");
				}
				else
				{
					StatusInAlarm = StatusFault = StatusOverridden = StatusOutOfService = false;
					// ObjectName and ObjectDescription are not cleared here, so they keep the
					// previous object's text.
					PresentValue = TimeOfLastChange = null;
				}
			}
		}
		/// <summary>
		/// There is no else branch, so assigning null keeps the device strings from before.
		/// </summary>
		public BACnetDevice BacNetDevice {
			get { return _bacNetDevice; }
			set {
				_bacNetDevice = value;
				if (_bacNetDevice != null)
				{
					DeviceName = _bacNetDevice.DeviceName.Value;
					DeviceDescription = _bacNetDevice.Description.Value;
					DeviceLocation = _bacNetDevice.Location.Value;
					ModelName = _bacNetDevice.ModelName.Value;
				}
			}
		}
		public string CovInfo { get { return _covInfo; } set { if (_covInfo != value) { _covInfo = value; NotifyPropertyChanged("CovInfo"); } } }
		/// <summary>
		/// SubscribeFailed is set when registration fails, CovWithFailure when CovErrors has
		/// entries, and Subscribed on an empty CovErrors report or the first value or status event.
		/// </summary>
		public enum eCovStatus { Unsubscribed, Subscribed, CovWithFailure, SubscribeFailed };
		public eCovStatus CovStatus { get { return _covStatus; } set { if (_covStatus != value) { _covStatus = value; NotifyPropertyChanged("CovStatus"); } } }

		public event PropertyChangedEventHandler PropertyChanged;
		protected void NotifyPropertyChanged(string name)
		{
			UIHelper.DispatchPropertyChangedEvent(this, PropertyChanged, name, true);
		}

		/// <summary>
		/// Both ids are assigned only in the constructor.
		/// </summary>
		private BACnetObjectId _objectId;
		private BACnetObjectId _deviceId;
		private string _presentValue;
		private bool _isSelected;
		private bool _statusInAlarm;
		private bool _statusFault;
		private bool _statusOverridden;
		private bool _statusOutOfService;
		private string _timeOfLastChange;
		private string _objectName;
		private string _objectDescription;
		private string _deviceName;
		private string _deviceDescription;
		private string _deviceLocation;
		private string _modelName;
		private BACnetObject _bacNetObject;
		private BACnetDevice _bacNetDevice;
		private string _covInfo;
		private eCovStatus _covStatus;

		public bool StartSubscription(Project project)
		{
			if (BacNetObject == null)
				return false;

			// Only properties the object reports as existing are requested, so the list may hold
			// one, two or no ids.
			var propertyIds = new eBACnetPropertyId[] { eBACnetPropertyId.PresentValue, eBACnetPropertyId.StatusFlags }.Where(
					id => BacNetObject.IsExistingProperty(id)).ToList();

			// The handler is attached before registering and removed again if registration fails,
			// so a failed item keeps no handler on the object.
			BacNetObject.PropertyChanged += OnBacObjPropertyChanged;
			// The int intervals are cast to uint; in an unchecked context a negative value would
			// wrap to a very large number.
			var success = BacNetObject.RegisterDatapoints(propertyIds, !project.UseCov, (uint)project.PollingInterval, (uint)project.ResubscribeInterval);
			if (!success)
			{
				CovStatus = eCovStatus.SubscribeFailed;
				BacNetObject.PropertyChanged -= OnBacObjPropertyChanged;
			}
			return success;
		}

		public void StopSubscription()
		{
			if (BacNetObject == null)
				return;

			// The handler is removed first, so events raised while unregistering no longer update
			// this row.
			BacNetObject.PropertyChanged -= OnBacObjPropertyChanged;

			// This is the same filtered list that StartSubscription builds, so only the ids
			// registered there are unregistered.
			var propertyIds = new eBACnetPropertyId[] { eBACnetPropertyId.PresentValue, eBACnetPropertyId.StatusFlags }.Where(
					id => BacNetObject.IsExistingProperty(id)).ToList();

			BacNetObject.UnregisterDatapoints(propertyIds);

			CovStatus = eCovStatus.Unsubscribed;
			CovInfo = null;
		}

		private void OnBacObjPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The object is read once into a local, so the whole handler works on one instance
			// even if BacNetObject is reassigned meanwhile.
			var bacObj = BacNetObject;
			if (bacObj == null)
				return;

			var notifyListUpdate = false;
			var isOurEvent = false;

			// Any other property name matches no case, leaves both flags false and changes
			// nothing.
			switch (e.PropertyName)
			{
			case "StatusInAlarm":
				{
					var val = bacObj.StatusInAlarm;
					if (StatusInAlarm != val)
					{
						notifyListUpdate = true;
						StatusInAlarm = val;
					}
					isOurEvent = true;
				}
				break;
			case "StatusFault":
				{
					var val = bacObj.StatusFault;
					if (StatusFault != val)
					{
						notifyListUpdate = true;
						StatusFault = val;
					}
					isOurEvent = true;
				}
				break;
			case "StatusOverridden":
				{
					var val = bacObj.StatusOverridden;
					if (StatusOverridden != val)
					{
						notifyListUpdate = true;
						StatusOverridden = val;
					}
					isOurEvent = true;
				}
				break;
			case "StatusOutOfService":
				{
					var val = bacObj.StatusOutOfService;
					if (StatusOutOfService != val)
					{
						notifyListUpdate = true;
						StatusOutOfService = val;
					}
					isOurEvent = true;
				}
				break;
			case "PresentValue":
				{
					// The value is compared as a string; for example, if it reads "21.5" and the
					// row already shows "21.5", nothing is stamped, but the event still counts as
					// ours.
					var val = BACnetObject.GetPresentValueFromProp(bacObj.Obj);
					if (PresentValue != val)
					{
						notifyListUpdate = true;
						PresentValue = val;
					}
				}
				isOurEvent = true;
				break;
			// Each error becomes a "key, value" line; two entries give two lines and
			// CovWithFailure, while no entries give Subscribed with an empty CovInfo. This case
			// does not set isOurEvent.
			case "CovErrors":
				{
					var errorSB = new StringBuilder();
					var covStatus = eCovStatus.Subscribed;
					foreach (var item in bacObj.CovErrors)
					{
						if (errorSB.Length > 0)
							errorSB.AppendLine();
						errorSB.AppendFormat("{0}, {1}", item.Key, item.Value);
						covStatus = eCovStatus.CovWithFailure;
					}
					CovStatus = covStatus;
					CovInfo = errorSB.ToString();
				}
				break;
			}

			if (isOurEvent)
			{
				// Only Unsubscribed is promoted, so SubscribeFailed and CovWithFailure stay until
				// a CovErrors report or a new subscription changes them.
				if (CovStatus == eCovStatus.Unsubscribed)
					CovStatus = eCovStatus.Subscribed;
			}

			// Only a real change stamps the time and raises a notification named "ObjectList",
			// which is not a property of this class.
			if (notifyListUpdate)
			{
				TimeOfLastChange = DateTime.Now.ToString("HH:mm:ss");
				NotifyPropertyChanged("ObjectList");
			}
		}
	}
}
