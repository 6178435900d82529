/*
 * Backs a detail view of a BACnet binary object. Each editable field reads a pending edit first
 * and falls back to the value on the typed instance. A write records the edit through
 * AddChangedValue and raises a notification, but only for a property that exists, has an id and is
 * writable. Reading the present-value or alarm-value wrapper copies the active and inactive texts
 * into its item list, so editing either text re-notifies those wrappers. The three event-enable
 * flags and the three acked-transition flags are each packed into a three-bit array. RefreshData
 * resets the write priority inside an IsRefreshing guard, so the reset doesn't queue a
 * present-value write.
 */
using System.Collections;
using System.Windows;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using Visibility = System.Windows.Visibility;

namespace SyveTor.Factory.Controller.BACnet
{
	public class DetailViewControllerBACnetBinaryObject : DetailViewControllerBACnet
	{
		/// <summary>
		/// Taken once from the object at construction and not updated afterwards.
		/// </summary>
		private readonly bool _deviceSupportsReadPropMultiple;
		/// <summary>
		/// -1 marks "not loaded yet"; the getter replaces it with the project's write priority on
		/// first read.
		/// </summary>
		private int _selectedPrio = -1;

		public DetailViewControllerBACnetBinaryObject(BACnetObjectBinaryObject bacObj, BACnetDeviceInstance deviceInstance) : base(bacObj, deviceInstance)
		{
			_deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
		}

		public int SelectedPrio
		{
			get
			{
				// Lazy load: with a project priority of 8, the first read stores and returns 8,
				// and later reads return the stored value until the setter or RefreshData replaces
				// it.
				if(_selectedPrio == -1)
				{
					_selectedPrio = (int)CurrentProject.WritePropertyPriority;
				}
				return _selectedPrio;
			}
			set
			{
				_selectedPrio = value;
				// While RefreshData is resetting the priority, this block is skipped, so a reload
				// doesn't turn into a pending write.
				if(IsRefreshing == false)
				{
					// If a present-value edit is already pending, only its priority is updated;
					// the loop matches just the present-value key, so it amounts to setting that
					// property's Priority.
					if(ChangedValues.ContainsKey(PropertyPresentValue))
					{
						foreach(var prop in ChangedValues.Keys)
						{
							if(prop == PropertyPresentValue)
							{
								PropertyPresentValue.Priority = value;
							}
						}
					}
					else
					{
						// The self-assignment goes through the PresentValue setter, which stamps
						// the new priority and records the current value as a pending change;
						// changing only the priority therefore still queues a write at that
						// priority.
						PresentValue = PresentValue;
					}
				}
				NotifyPropertyChanged("SelectedPrio");
			}
		}

		/// <summary>
		/// Starts hidden and changes only through its setter.
		/// </summary>
		private Visibility _visHigherPrio = Visibility.Hidden;
		public Visibility VisHigherPrio
		{
			get { return _visHigherPrio; }
			set
			{
				_visHigherPrio = value;
				NotifyPropertyChanged("VisHigherPrio");
			}
		}

		/// <summary>
		/// Set only around the priority reset in RefreshData; it tells the SelectedPrio setter to
		/// leave the pending changes alone.
		/// </summary>
		internal bool IsRefreshing
		{
			get;
			set;
		}

		public int PresentValue
		{
			get
			{
				int changed;
				if(TryGetChangedValueInt(PropertyPresentValue, out changed))
					return changed;
				// Falls back to 0 when the wrapper is absent.
				return PropertyPresentValue != null ? PropertyPresentValue.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyPresentValue != null)
				{
					if(PropertyPresentValue.PropertyId != null && PropertyPresentValue.IsReadOnly == false)
					{
						// The priority is stamped before the change is recorded, so the pending
						// write carries the priority currently selected.
						PropertyPresentValue.Priority = SelectedPrio;
						AddChangedValue(PropertyPresentValue, value);
						NotifyPropertyChanged("PresentValue");
					}
				}
			}
		}

		public BACnetPropertyObjectInt PropertyPresentValue
		{
			// Every read relabels the items with key 0 and key 1 with the current inactive and
			// active texts, which may be pending edits. Other keys are left as they are, and a
			// null wrapper or item list is returned unchanged.
			get
			{
				if(TypedInstance.PresentValue != null)
				{
					if(TypedInstance.PresentValue.ItemsSource != null)
					{
						foreach(KeyValueObject t in TypedInstance.PresentValue.ItemsSource)
						{
							if(t.Key == 0)
							{
								t.Value = InactiveText;
							}
							else if(t.Key == 1)
							{
								t.Value = ActiveText;
							}
						}
					}
				}
				return TypedInstance.PresentValue;
			}
		}

		public string ActiveText
		{
			get
			{
				string changed;
				if(TryGetChangedValueString(PropertyActiveText, out changed))
					return changed;
				return PropertyActiveText != null && PropertyActiveText.Value != null ? PropertyActiveText.Value : string.Empty;
			}
			// Besides its own name, this setter notifies the present-value, alarm-value and
			// relinquish-default names, so bindings re-read the wrappers whose getters reapply the
			// new label.
			set
			{
				if(Instance != null && PropertyActiveText != null)
				{
					if(PropertyActiveText.PropertyId != null && PropertyActiveText.IsReadOnly == false)
					{
						AddChangedValue(PropertyActiveText, value);
						NotifyPropertyChanged("ActiveText");
						NotifyPropertyChanged("PropertyPresentValue");
						NotifyPropertyChanged("PresentValue");
						NotifyPropertyChanged("PropertyAlarmValue");
						NotifyPropertyChanged("AlarmValue");
						NotifyPropertyChanged("PropertyRelinquishDefault");
						NotifyPropertyChanged("RelinquishDefault");
					}
				}
			}
		}

		public BACnetPropertyObjectString PropertyActiveText
		{
			get { return TypedInstance.ActiveText; }
		}

		public string InactiveText
		{
			get
			{
				string changed;
				if(TryGetChangedValueString(PropertyInactiveText, out changed))
					return changed;
				return PropertyInactiveText != null && PropertyInactiveText.Value != null ? PropertyInactiveText.Value : string.Empty;
			}
			// Mirrors the ActiveText setter for key 0, with the same set of dependent
			// notifications.
			set
			{
				if(Instance != null && PropertyInactiveText != null)
				{
					if(PropertyInactiveText.PropertyId != null && PropertyInactiveText.IsReadOnly == false)
					{
						AddChangedValue(PropertyInactiveText, value);
						NotifyPropertyChanged("InactiveText");
						NotifyPropertyChanged("PropertyPresentValue");
						NotifyPropertyChanged("PresentValue");
						NotifyPropertyChanged("PropertyAlarmValue");
						NotifyPropertyChanged("AlarmValue");
						NotifyPropertyChanged("PropertyRelinquishDefault");
						NotifyPropertyChanged("RelinquishDefault");
					}
				}
			}
		}

		public BACnetPropertyObjectString PropertyInactiveText
		{
			get { return TypedInstance.InactiveText; }
		}

		/// <summary>
		/// Null when Instance is null or is not a binary object; every Property* getter here
		/// dereferences it.
		/// </summary>
		private BACnetObjectBinaryObject TypedInstance
		{
			get { return Instance as BACnetObjectBinaryObject; }
		}

		public int EventState
		{
			// Returns a pending edit if one exists, otherwise the stored value, or 0 when the
			// wrapper is absent.
			get
			{
				int changed;
				if(TryGetChangedValueInt(PropertyEventState, out changed))
					return changed;
				return PropertyEventState != null ? PropertyEventState.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyEventState != null)
				{
					if(PropertyEventState.PropertyId != null && PropertyEventState.IsReadOnly == false)
					{
						AddChangedValue(PropertyEventState, value);
						NotifyPropertyChanged("EventState");
					}
				}
			}
		}

		public BACnetPropertyObjectInt PropertyEventState
		{
			get { return TypedInstance.EventState; }
		}

		/// <summary>
		/// Read-only view; it returns null when neither a pending edit nor a stored value exists.
		/// </summary>
		public BACnetDateTime ChangeOfStateTime
		{
			get
			{
				BACnetDateTime changed;
				if(TryGetChangedValueBACnetDateTime(PropertyChangeOfStateTime, out changed))
					return changed;
				return PropertyChangeOfStateTime != null && PropertyChangeOfStateTime.Value != null ? PropertyChangeOfStateTime.Value : null;
			}
		}

		public BACnetPropertyObjectBACnetDateTime PropertyChangeOfStateTime
		{
			get { return TypedInstance.ChangeOfStateTime; }
		}

		public BACnetDateTime TimeOfActiveTimeReset
		{
			get
			{
				BACnetDateTime changed;
				if(TryGetChangedValueBACnetDateTime(PropertyTimeOfActiveTimeReset, out changed))
					return changed;
				return PropertyTimeOfActiveTimeReset != null && PropertyTimeOfActiveTimeReset.Value != null ? PropertyTimeOfActiveTimeReset.Value : null;
			}
		}

		public BACnetPropertyObjectBACnetDateTime PropertyTimeOfActiveTimeReset
		{
			get { return TypedInstance.TimeOfActiveTimeReset; }
		}

		public BACnetDateTime TimeOfStateCountReset
		{
			get
			{
				BACnetDateTime changed;
				if(TryGetChangedValueBACnetDateTime(PropertyTimeOfStateCountReset, out changed))
					return changed;
				return PropertyTimeOfStateCountReset != null && PropertyTimeOfStateCountReset.Value != null ? PropertyTimeOfStateCountReset.Value : null;
			}
		}

		public BACnetPropertyObjectBACnetDateTime PropertyTimeOfStateCountReset
		{
			get { return TypedInstance.TimeOfStateCountReset; }
		}

		public bool OutOfService
		{
			get
			{
				bool changed;
				// Without a wrapper, the flag reads as false.
				if(TryGetChangedValueBool(PropertyOutOfService, out changed))
					return changed;
				return PropertyOutOfService != null && PropertyOutOfService.Value;
			}
			set
			{
				// Toggling out-of-service also notifies the present-value names, so bound controls
				// re-read that field when the flag flips.
				if(Instance != null && PropertyOutOfService != null)
				{
					if(PropertyOutOfService.PropertyId != null && PropertyOutOfService.IsReadOnly == false)
					{
						AddChangedValue(PropertyOutOfService, value);
						NotifyPropertyChanged("OutOfService");
						NotifyPropertyChanged("PropertyPresentValue");
						NotifyPropertyChanged("PresentValue");
					}
				}
			}
		}

		public BACnetPropertyObjectBool PropertyOutOfService
		{
			get { return TypedInstance.OutOfService; }
		}

		public uint ChangeOfStateCount
		{
			get
			{
				uint changed;
				if(TryGetChangedValueUInt(PropertyChangeOfStateCount, out changed))
					return changed;
				return PropertyChangeOfStateCount != null ? PropertyChangeOfStateCount.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyChangeOfStateCount != null)
				{
					if(PropertyChangeOfStateCount.PropertyId != null && PropertyChangeOfStateCount.IsReadOnly == false)
					{
						AddChangedValue(PropertyChangeOfStateCount, value);
						NotifyPropertyChanged("ChangeOfStateCount");
					}
				}
			}
		}

		public BACnetPropertyObjectUInt PropertyChangeOfStateCount
		{
			get { return TypedInstance.ChangeOfStateCount; }
		}

		public uint TimeDelay
		{
			get
			{
				uint changed;
				if(TryGetChangedValueUInt(PropertyTimeDelay, out changed))
					return changed;
				return PropertyTimeDelay != null ? PropertyTimeDelay.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyTimeDelay != null)
				{
					if(PropertyTimeDelay.PropertyId != null && PropertyTimeDelay.IsReadOnly == false)
					{
						AddChangedValue(PropertyTimeDelay, value);
						NotifyPropertyChanged("TimeDelay");
					}
				}
			}
		}

		public BACnetPropertyObjectUInt PropertyTimeDelay
		{
			get { return TypedInstance.TimeDelay; }
		}

		/// <summary>
		/// The alarm value uses the same key 0 and key 1 labelling as the present value, applied in
		/// PropertyAlarmValue below.
		/// </summary>
		public int AlarmValue
		{
			get
			{
				int changed;
				if(TryGetChangedValueInt(PropertyAlarmValue, out changed))
					return changed;
				return PropertyAlarmValue != null ? PropertyAlarmValue.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyAlarmValue != null)
				{
					if(PropertyAlarmValue.PropertyId != null && PropertyAlarmValue.IsReadOnly == false)
					{
						AddChangedValue(PropertyAlarmValue, value);
						NotifyPropertyChanged("AlarmValue");
					}
				}
			}
		}

		public BACnetPropertyObjectInt PropertyAlarmValue
		{
			// Reading this wrapper relabels its items with the current texts, in the same way as
			// PropertyPresentValue.
			get
			{
				if(TypedInstance.AlarmValue != null)
				{
					if(TypedInstance.AlarmValue.ItemsSource != null)
					{
						foreach(KeyValueObject t in TypedInstance.AlarmValue.ItemsSource)
						{
							if(t.Key == 0)
							{
								t.Value = InactiveText;
							}
							else if(t.Key == 1)
							{
								t.Value = ActiveText;
							}
						}
					}
				}
				return TypedInstance.AlarmValue;
			}
		}

		public BACnetPropertyObjectBitArray PropertyEventEnable
		{
			get { return TypedInstance.EventEnable; }
		}

		/// <summary>
		/// In this code, bit 0 of the event-enable array is to-offnormal, bit 1 is to-fault and bit
		/// 2 is to-normal.
		/// </summary>
		public bool EventEnableToFault
		{
			get
			{
				BitArray changed;
				// The pending array is indexed directly, while the stored array is read only when
				// it has exactly three bits; any other length reads as false.
				if(TryGetChangedValueBitArray(PropertyEventEnable, out changed))
					return changed[1];
				bool retVal = false;
				if(PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
					retVal = PropertyEventEnable.Value[1];
				return retVal;
			}
			set
			{

				if(Instance != null && PropertyEventEnable != null)
				{
					if(PropertyEventEnable.PropertyId != null && PropertyEventEnable.IsReadOnly == false)
					{
						// The setter rebuilds all three bits from the current readings of the
						// other two flags, which themselves prefer pending edits. For example,
						// with [true,false,false] pending, setting to-fault true records
						// [true,true,false].
						var b = new bool[3];
						b[0] = EventEnableToOffNormal;
						b[1] = value;
						b[2] = EventEnableToNormal;
						AddChangedValue(PropertyEventEnable, new BitArray(b));
						NotifyPropertyChanged("EventEnableToFault");
					}
				}
			}
		}

		public bool EventEnableToNormal
		{
			get
			{
				BitArray changed;
				if(TryGetChangedValueBitArray(PropertyEventEnable, out changed))
					return changed[2];
				bool retVal = false;
				if(PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
					retVal = PropertyEventEnable.Value[2];
				return retVal;
			}
			set
			{
				if(Instance != null && PropertyEventEnable != null)
				{
					if(PropertyEventEnable.PropertyId != null && PropertyEventEnable.IsReadOnly == false)
					{
						// The same rebuild as the to-fault setter, with the new value placed in
						// bit 2.
						var b = new bool[3];
						b[0] = EventEnableToOffNormal;
						b[1] = EventEnableToFault;
						b[2] = value;
						AddChangedValue(PropertyEventEnable, new BitArray(b));
						NotifyPropertyChanged("EventEnableToNormal");
					}
				}
			}
		}

		public bool EventEnableToOffNormal
		{
			get
			{
				BitArray changed;
				if(TryGetChangedValueBitArray(PropertyEventEnable, out changed))
					return changed[0];
				bool retVal = false;
				if(PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
					retVal = PropertyEventEnable.Value[0];
				return retVal;
			}
			set
			{

				if(Instance != null && PropertyEventEnable != null)
				{
					if(PropertyEventEnable.PropertyId != null && PropertyEventEnable.IsReadOnly == false)
					{
						// The same rebuild, with the new value placed in bit 0.
						var b = new bool[3];
						b[0] = value;
						b[1] = EventEnableToFault;
						b[2] = EventEnableToNormal;
						AddChangedValue(PropertyEventEnable, new BitArray(b));
						NotifyPropertyChanged("EventEnableToOffNormal");
					}
				}
			}
		}

		public uint NotificationClass
		{
			get
			{
				uint changed;
				// Returns a pending edit if one exists, otherwise the stored class number, or 0
				// when the wrapper is absent.
				if(TryGetChangedValueUInt(PropertyNotificationClass, out changed))
					return changed;
				return PropertyNotificationClass != null ? PropertyNotificationClass.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyNotificationClass != null)
				{
					if(PropertyNotificationClass.PropertyId != null && PropertyNotificationClass.IsReadOnly == false)
					{
						AddChangedValue(PropertyNotificationClass, value);
						NotifyPropertyChanged("NotificationClass");
					}
				}
			}
		}

		public BACnetPropertyObjectUInt PropertyNotificationClass
		{
			get { return TypedInstance.NotificationClass; }
		}

		/// <summary>
		/// Acked transitions use the same three-bit layout and exact-length check as the
		/// event-enable flags.
		/// </summary>
		public bool AckedTransitionsToOffNormal
		{
			get
			{
				BitArray changed;
				if(TryGetChangedValueBitArray(PropertyAckedTransitions, out changed))
					return changed[0];
				bool retVal = false;
				if(PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
					retVal = PropertyAckedTransitions.Value[0];
				return retVal;
			}
			set
			{
				if(Instance != null && PropertyAckedTransitions != null)
				{
					if(PropertyAckedTransitions.PropertyId != null && PropertyAckedTransitions.IsReadOnly == false)
					{
						// The other two bits are read through their getters, so earlier pending
						// acked-transition edits are kept when this one is recorded.
						var b = new bool[3];
						b[0] = value;
						b[1] = AckedTransitionsToFault;
						b[2] = AckedTransitionsToNormal;
						AddChangedValue(PropertyAckedTransitions, new BitArray(b));
						NotifyPropertyChanged("AckedTransitionsToOffNormal");
					}
				}
			}
		}

		public bool AckedTransitionsToFault
		{
			get
			{
				BitArray changed;
				if(TryGetChangedValueBitArray(PropertyAckedTransitions, out changed))
					return changed[1];
				bool retVal = false;
				if(PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
					retVal = PropertyAckedTransitions.Value[1];
				return retVal;
			}
			set
			{
				if(Instance != null && PropertyAckedTransitions != null)
				{
					if(PropertyAckedTransitions.PropertyId != null && PropertyAckedTransitions.IsReadOnly == false)
					{
						var b = new bool[3];
						b[0] = AckedTransitionsToOffNormal;
						b[1] = value;
						b[2] = AckedTransitionsToNormal;
						AddChangedValue(PropertyAckedTransitions, new BitArray(b));
						NotifyPropertyChanged("AckedTransitionsToFault");
					}
				}
			}
		}

		public bool AckedTransitionsToNormal
		{
			get
			{
				BitArray changed;
				if(TryGetChangedValueBitArray(PropertyAckedTransitions, out changed))
					return changed[2];
				bool retVal = false;
				if(PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
					retVal = PropertyAckedTransitions.Value[2];
				return retVal;
			}
			set
			{
				if(Instance != null && PropertyAckedTransitions != null)
				{
					if(PropertyAckedTransitions.PropertyId != null && PropertyAckedTransitions.IsReadOnly == false)
					{
						var b = new bool[3];
						b[0] = AckedTransitionsToOffNormal;
						b[1] = AckedTransitionsToFault;
						b[2] = value;
						AddChangedValue(PropertyAckedTransitions, new BitArray(b));
						NotifyPropertyChanged("AckedTransitionsToNormal");
					}
				}
			}
		}

		public BACnetPropertyObjectBitArray PropertyAckedTransitions
		{
			get { return TypedInstance.AckedTransitions; }
		}

		public uint ElapsedActiveTime
		{
			get
			{
				uint changed;
				// Returns a pending edit if one exists, otherwise the stored value, or 0 when the
				// wrapper is absent.
				if(TryGetChangedValueUInt(PropertyElapsedActiveTime, out changed))
					return changed;
				return PropertyElapsedActiveTime != null ? PropertyElapsedActiveTime.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyElapsedActiveTime != null)
				{
					if(PropertyElapsedActiveTime.PropertyId != null && PropertyElapsedActiveTime.IsReadOnly == false)
					{
						AddChangedValue(PropertyElapsedActiveTime, value);
						NotifyPropertyChanged("ElapsedActiveTime");
					}
				}
			}
		}

		public BACnetPropertyObjectUInt PropertyElapsedActiveTime
		{
			get { return TypedInstance.ElapsedActiveTime; }
		}

		public int NotifyType
		{
			get
			{
				int changed;
				if(TryGetChangedValueInt(PropertyNotifyType, out changed))
					return changed;
				return PropertyNotifyType != null ? PropertyNotifyType.Value : 0;
			}
			set
			{
				if(Instance != null && PropertyNotifyType != null)
				{
					if(PropertyNotifyType.PropertyId != null && PropertyNotifyType.IsReadOnly == false)
					{
						AddChangedValue(PropertyNotifyType, value);
						NotifyPropertyChanged("NotifyType");
					}
				}
			}
		}

		public BACnetPropertyObjectInt PropertyNotifyType
		{
			get { return TypedInstance.NotifyType; }
		}

		/// <summary>
		/// The event message text and timestamp strings are passed straight from the instance, with
		/// no pending-change lookup and no setter.
		/// </summary>
		public string EventMessageTextToOffNormalTimeStamp
		{
			get { return TypedInstance.EventMessageTextToOffNormalTimeStamp; }
		}

		public string EventMessageTextToFaultTimeStamp
		{
			get { return TypedInstance.EventMessageTextToFaultTimeStamp; }
		}

		public string EventMessageTextToNormalTimeStamp
		{
			get { return TypedInstance.EventMessageTextToNormalTimeStamp; }
		}

		public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
		{
			get { return TypedInstance.EventTimeStamps; }
		}

		public BACnetPropertyObjectListString PropertyEventMessageText
		{
			get { return TypedInstance.EventMessageText; }
		}

		public string EventMessageTextToOffNormal
		{
			get { return TypedInstance.EventMessageTextToOffNormal; }
		}

		public string EventMessageTextToFault
		{
			get { return TypedInstance.EventMessageTextToFault; }
		}

		public string EventMessageTextToNormal
		{
			get { return TypedInstance.EventMessageTextToNormal; }
		}

		public BACnetTimeStamp[] EventTimeStamps
		{
			// Returns the wrapper's raw array with no pending-change lookup.
			get { return TypedInstance.EventTimeStamps.Value; }
		}

		private void RefreshEvent()
		{
			RefreshData();
		}

		/// <summary>
		/// The order matters here. The timestamp is set first. IsRefreshing is raised before the
		/// priority is reset, so the SelectedPrio setter neither edits pending changes nor queues a
		/// present-value write. The flag is cleared before the base refresh runs.
		/// </summary>
		public override void RefreshData()
		{ 
			DataLoadedTimeStamp = System.DateTime.Now;
			IsRefreshing = true;
			SelectedPrio = (int)CurrentProject.WritePropertyPriority;
			IsRefreshing = false;
			base.RefreshData();
		}
	}
}
