/*
 * Extends the binary-object detail controller with the device type and polarity fields of a binary
 * input. Both fields use the same pattern as the base: a getter returns a pending edit first and
 * otherwise the value on the typed instance, and a setter records an edit only for a property that
 * exists, has an id and is writable. NotifyAll raises notifications for every bound name after the
 * base does, and RefreshData stamps the load time before delegating.
 */
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{ 
	public class DetailViewControllerBACnetBinaryInput : DetailViewControllerBACnetBinaryObject
	{
		public DetailViewControllerBACnetBinaryInput(BACnetObjectBinaryInput bacObj, BACnetDeviceInstance deviceInstance) : base(bacObj, deviceInstance)
		{}

		/// <summary>
		/// The `as` cast yields null when Instance is null or is not a binary input, so the
		/// Property* getters below depend on the constructor having been given a binary input.
		/// </summary>
		private BACnetObjectBinaryInput TypedInstance
		{
			get { return Instance as BACnetObjectBinaryInput; }
		}

		public string DeviceType
		{
			// A pending edit wins over the stored value; with no property or no stored string, the
			// result is an empty string rather than null.
			get
			{
				string changed;
				if(TryGetChangedValueString(PropertyDeviceType, out changed))
					return changed;
				return PropertyDeviceType != null && PropertyDeviceType.Value != null? PropertyDeviceType.Value : string.Empty;
			}
			set
			{
				// Edits on a missing, id-less or read-only property are dropped without a
				// notification, so a bound control keeps showing the old value.
				if(Instance != null && PropertyDeviceType != null)
				{
					if(PropertyDeviceType.PropertyId != null && PropertyDeviceType.IsReadOnly == false)
					{
						AddChangedValue(PropertyDeviceType, value);
						NotifyPropertyChanged("DeviceType");
					}
				}
			}
		}

		public BACnetPropertyObjectString PropertyDeviceType
		{
			get { return TypedInstance.DeviceType; }
		}

		public uint Polarity
		{
			get
			{
				uint changed;
				if(TryGetChangedValueUInt(PropertyPolarity, out changed))
					return changed;
				// Falls back to 0 when the property wrapper is absent.
				return PropertyPolarity != null ? PropertyPolarity.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyPolarity != null)
				{
					if(PropertyPolarity.PropertyId != null && PropertyPolarity.IsReadOnly == false)
					{
						AddChangedValue(PropertyPolarity, value);
						NotifyPropertyChanged("Polarity");
					}
				}
			}
		}

		public BACnetPropertyObjectUInt PropertyPolarity
		{
			get { return TypedInstance.Polarity; }
		}

		private void RefreshEvent()
		{
			 RefreshData();
		}

		/// <summary>
		/// Runs the base notifications first, then repeats a long list of names so every binding on
		/// the input view re-reads after a bulk reload.
		/// </summary>
		public override void NotifyAll()
		{
			base.NotifyAll();
			NotifyPropertyChanged("AckedTransitionsToFault");
			NotifyPropertyChanged("AckedTransitionsToNormal");
			NotifyPropertyChanged("AckedTransitionsToOffNormal");
			NotifyPropertyChanged("AlarmValue");
			NotifyPropertyChanged("ChangeOfStateCount");
			NotifyPropertyChanged("ChangeOfStateTime");
			NotifyPropertyChanged("DataLoadedTimeStamp");
			NotifyPropertyChanged("Description");
			NotifyPropertyChanged("DeviceType");
			NotifyPropertyChanged("ElapsedActiveTime");
			NotifyPropertyChanged("EventEnableToFault");
			NotifyPropertyChanged("EventEnableToNormal");
			NotifyPropertyChanged("EventEnableToOffNormal");
			NotifyPropertyChanged("EventMessageTextToFault");
			NotifyPropertyChanged("EventMessageTextToNormal");
			NotifyPropertyChanged("EventMessageTextToOffNormal");
			NotifyPropertyChanged("EventState");
			NotifyPropertyChanged("EventTimeStamps");
			NotifyPropertyChanged("HidePVTextBox");
			NotifyPropertyChanged("InstanceNumber");
			NotifyPropertyChanged("Name");
			NotifyPropertyChanged("NotificationClass");
			NotifyPropertyChanged("NotifyType");
			NotifyPropertyChanged("ObjectType");
			NotifyPropertyChanged("OutOfService");
			NotifyPropertyChanged("Polarity");
			NotifyPropertyChanged("PresentValue");
			NotifyPropertyChanged("ProfileName");
			NotifyPropertyChanged("Reliability");
			NotifyPropertyChanged("StatusFault");
			NotifyPropertyChanged("StatusFlags");
			NotifyPropertyChanged("StatusInAlarm");
			NotifyPropertyChanged("StatusOutOfService");
			NotifyPropertyChanged("StatusOverridden");
			NotifyPropertyChanged("TimeDelay");
			NotifyPropertyChanged("TimeOfActiveTimeReset");
			NotifyPropertyChanged("TimeOfStateCountReset");
			NotifyPropertyChanged("ActiveText");
			NotifyPropertyChanged("InactiveText");
		}
		/// <summary>
		/// The timestamp is set here before the base refresh runs, which sets it again and resets
		/// the write priority.
		/// </summary>
		public override void RefreshData()
		{
			DataLoadedTimeStamp = System.DateTime.Now; 
			base.RefreshData();
		}
	}
}
