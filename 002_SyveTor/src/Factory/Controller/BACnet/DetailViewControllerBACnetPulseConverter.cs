/*
 * Presents a BACnet pulse-converter object to a detail view as bindable values, showing pending
 * edits in place of the values the object holds. Each editable value pairs a getter and setter
 * with a Property accessor that returns the underlying property object from TypedInstance. Getters
 * first ask the base TryGetChangedValue helpers for a staged value and otherwise fall back to that
 * object's Value or a default. Setters stage edits through AddChangedValue, and NotifyAll
 * re-announces the names so bindings read them again.
 */
using System.Windows.Controls;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
	public class DetailViewControllerBACnetPulseConverter : DetailViewControllerBACnet
	{
		/// <summary>
		/// Copied once from the object at construction; being readonly, it keeps that value for the
		/// controller's lifetime.
		/// </summary>
		private readonly bool _deviceSupportsReadPropMultiple;

		public DetailViewControllerBACnetPulseConverter(BACnetObjectPulseConverter bacObj, BACnetDeviceInstance deviceInstance)
			: base(bacObj, deviceInstance)
		{
            _deviceSupportsReadPropMultiple = bacObj.DeviceSupportsPropReadMultiple;
		}
		/// <summary>
		/// The as-cast yields null when Instance holds another type, and every Property accessor
		/// below dereferences the result directly, so they all rely on Instance being a
		/// BACnetObjectPulseConverter.
		/// </summary>
		private BACnetObjectPulseConverter TypedInstance { get { return Instance as BACnetObjectPulseConverter; } }

		/// <summary>
		/// The six event-message strings have no setter and no staged-value lookup, so they show
		/// the object's current text rather than anything pending.
		/// </summary>
		public string EventMessageTextToOffNormal
		{
			get
			{	
				return TypedInstance.EventMessageTextToOffNormal;
			}	
		}
		
		public string EventMessageTextToFault
		{
			get
			{	
				return TypedInstance.EventMessageTextToFault;
			}	
		}
		
		public string EventMessageTextToNormal
		{
			get
			{	
				return TypedInstance.EventMessageTextToNormal;
			}	
		}

		public string EventMessageTextToFaultTimeStamp
		{
			get
			{	
				return TypedInstance.EventMessageTextToFaultTimeStamp;
			}	
		}
		
		public string EventMessageTextToNormalTimeStamp
		{
			get
			{	
				return TypedInstance.EventMessageTextToNormalTimeStamp;
			}	
		}

		public string EventMessageTextToOffNormalTimeStamp
		{
			get
			{	
				return TypedInstance.EventMessageTextToOffNormalTimeStamp;
			}	
		}

		public BACnetPropertyObjectBACnetTimeStampArray PropertyEventTimeStamps
		{
			get
			{	
				return TypedInstance.EventTimeStamps;
			}	
		}
		
		public BACnetPropertyObjectListString PropertyEventMessageText 
		{ 
            get
			{
				return TypedInstance.EventMessageText;
			}	
		} 
					
      	
		/// <summary>
		/// The acked-transitions property holds three flags in one bit array: index 0 is
		/// to-offnormal, 1 is to-fault and 2 is to-normal.
		/// </summary>
		public bool AckedTransitionsToOffNormal
		{
			get
			{
				System.Collections.BitArray value;
				// A staged bit array takes precedence over the object's value, so an edit already
				// made through any of the three setters is shown here.
				if (TryGetChangedValueBitArray(PropertyAckedTransitions, out value)) return value[0];
				bool retValue = false;
				// The object's array is indexed only when it has exactly three bits; a missing
				// array, or one of any other length, reads as false rather than raising an index
				// error.
				if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
				{
					retValue = PropertyAckedTransitions.Value[0];
				}
				return retValue;
			}
			set
			{
				// Edits are staged only when the property object exists, carries a property id and
				// is writable; otherwise the assignment is dropped silently and no notification is
				// raised.
				if (Instance != null && PropertyAckedTransitions != null && PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
				{
					// The whole three-bit array is rebuilt on each write, taking the other two
					// bits from their getters, which prefer staged values. For example, with
					// staged [false,true,true], setting this flag to true stages [true,true,true],
					// so earlier unsaved edits to sibling flags survive.
					bool[] aBitArray = new bool[3];
					aBitArray[0] = value;
					aBitArray[1] = AckedTransitionsToFault;
					aBitArray[2] = AckedTransitionsToNormal;
					AddChangedValue(PropertyAckedTransitions, new System.Collections.BitArray(aBitArray));
					NotifyPropertyChanged("AckedTransitionsToOffNormal");
				}
			}
		}

		/// <summary>
		/// Bit 1 of the acked-transitions array, read and written in the same way as the
		/// to-offnormal flag.
		/// </summary>
		public bool AckedTransitionsToFault
		{
			get
			{
				System.Collections.BitArray value;
				if (TryGetChangedValueBitArray(PropertyAckedTransitions, out value)) return value[1];
				bool retValue = false;
				if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
				{
					retValue = PropertyAckedTransitions.Value[1];
				}
				return retValue;
			}
			set
			{
				if (Instance != null && PropertyAckedTransitions != null && PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
				{
					// Index 0 and index 2 are read from their getters before AddChangedValue runs,
					// so the new array reflects their current staged or stored state.
					bool[] aBitArray = new bool[3];
					aBitArray[0] = AckedTransitionsToOffNormal;
					aBitArray[1] = value;
					aBitArray[2] = AckedTransitionsToNormal;
					AddChangedValue(PropertyAckedTransitions, new System.Collections.BitArray(aBitArray));
					NotifyPropertyChanged("AckedTransitionsToFault");
				}
			}
		}

		/// <summary>
		/// Bit 2 of the acked-transitions array, using the same staged-first read and full-array
		/// rebuild.
		/// </summary>
		public bool AckedTransitionsToNormal
		{
			get
			{
				System.Collections.BitArray value;
				if (TryGetChangedValueBitArray(PropertyAckedTransitions, out value)) return value[2];
				bool retValue = false;
				if (PropertyAckedTransitions != null && PropertyAckedTransitions.Value != null && PropertyAckedTransitions.Value.Count == 3)
				{
					retValue = PropertyAckedTransitions.Value[2];
				}
				return retValue;
			}
			set
			{
				if (Instance != null && PropertyAckedTransitions != null && PropertyAckedTransitions.PropertyId.HasValue && !PropertyAckedTransitions.IsReadOnly)
				{
					bool[] aBitArray = new bool[3];
					aBitArray[0] = AckedTransitionsToOffNormal;
					aBitArray[1] = AckedTransitionsToFault;
					aBitArray[2] = value;
					AddChangedValue(PropertyAckedTransitions, new System.Collections.BitArray(aBitArray));
					NotifyPropertyChanged("AckedTransitionsToNormal");
				}
			}
		}
		public BACnetPropertyObjectBitArray PropertyAckedTransitions 
		{ 
            get
			{
				return TypedInstance.AckedTransitions;
			}	
		} 
					
      	
		/// <summary>
		/// A missing property object and a stored zero both read as 0, so the getter alone cannot
		/// tell them apart.
		/// </summary>
		public uint NotificationClass
		{
			get
			{
				uint value;
				if (TryGetChangedValueUInt(PropertyNotificationClass, out value)) return value;
				if (PropertyNotificationClass != null) return PropertyNotificationClass.Value;
				return 0;
			}
			set
			{
				if (Instance != null && PropertyNotificationClass != null && PropertyNotificationClass.PropertyId.HasValue && !PropertyNotificationClass.IsReadOnly)
				{
					// The staged value is visible at once through the getter above, because the
					// getter checks staged values before the object's value.
					AddChangedValue(PropertyNotificationClass, value);
					NotifyPropertyChanged("NotificationClass");
				}
			}
		}
		public BACnetPropertyObjectUInt PropertyNotificationClass 
		{ 
            get
			{
				return TypedInstance.NotificationClass;
			}	
		} 
					
      	
		/// <summary>
		/// Same staged-first pattern as NotificationClass, with 0 returned when the property object
		/// is absent.
		/// </summary>
		public uint TimeDelay
		{
			get
			{
				uint value;
				if (TryGetChangedValueUInt(PropertyTimeDelay, out value)) return value;
				if (PropertyTimeDelay != null) return PropertyTimeDelay.Value;
				return 0;
			}
			set
			{
				if (Instance != null && PropertyTimeDelay != null && PropertyTimeDelay.PropertyId.HasValue && !PropertyTimeDelay.IsReadOnly)
				{
					AddChangedValue(PropertyTimeDelay, value);
					NotifyPropertyChanged("TimeDelay");
				}
			}
		}
		public BACnetPropertyObjectUInt PropertyTimeDelay 
		{ 
            get
			{
				return TypedInstance.TimeDelay;
			}	
		} 
					
      	
		/// <summary>
		/// Read-only here: a staged value is preferred, then the object's non-null value. With
		/// neither, the result is whatever the out parameter was left holding, so callers must
		/// expect null.
		/// </summary>
		public SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime UpdateTime
		{
			get
			{
				SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime value = null;
				if (!TryGetChangedValueBACnetDateTime(PropertyUpdateTime, out value) && PropertyUpdateTime != null)
				{
					if(PropertyUpdateTime.Value != null)
					{
						value = PropertyUpdateTime.Value;
					}
				}

				return value;
			}
		}
		public BACnetPropertyObjectBACnetDateTime PropertyUpdateTime 
		{ 
            get
			{
				return TypedInstance.UpdateTime;
			}	
		} 
					
      	
		/// <summary>
		/// Follows the same lookup order as UpdateTime; a null object value is not copied over, so
		/// the result may be null.
		/// </summary>
		public SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime CountChangeTime
		{
			get
			{
				SolreZo.BACnet.BACnetBaseLibrary.BACnetDateTime value = null;
				if (!TryGetChangedValueBACnetDateTime(PropertyCountChangeTime, out value) && PropertyCountChangeTime != null)
				{
					if(PropertyCountChangeTime.Value != null)
					{
						value = PropertyCountChangeTime.Value;
					}
				}

				return value;
			}
		}
		public BACnetPropertyObjectBACnetDateTime PropertyCountChangeTime 
		{ 
            get
			{
				return TypedInstance.CountChangeTime;
			}	
		} 
					
      	
		/// <summary>
		/// A missing property object reads as false, so an absent property and an in-service object
		/// look the same to the view.
		/// </summary>
		public bool OutOfService
		{
			get
			{
				bool value;
				if (TryGetChangedValueBool(PropertyOutOfService, out value)) return value;
				return (PropertyOutOfService != null && PropertyOutOfService.Value);
			}
			set
			{
				if (Instance != null && PropertyOutOfService != null && PropertyOutOfService.PropertyId.HasValue && !PropertyOutOfService.IsReadOnly)
				{
					AddChangedValue(PropertyOutOfService, value);
					NotifyPropertyChanged("OutOfService");
				}
			}
		}
		public BACnetPropertyObjectBool PropertyOutOfService 
		{ 
            get
			{
				return TypedInstance.OutOfService;
			}	
		} 
					
      	
		/// <summary>
		/// The event-enable property uses the same three-bit layout as acked transitions; this flag
		/// is index 1, and the setter below rebuilds all three bits.
		/// </summary>
		public bool EventEnableToFault
		{
			get
			{
				System.Collections.BitArray value;
				if (TryGetChangedValueBitArray(PropertyEventEnable, out value)) return value[1];
				bool retValue = false;
				if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
				{
					retValue = PropertyEventEnable.Value[1];
				}
				return retValue;
			}
			set
			{
				// Writes only when the property exists, has an id and is writable; otherwise
				// nothing is staged and no notification fires.
				if (Instance != null && PropertyEventEnable != null && PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
				{
					bool[] aBitArray = new bool[3];
					// The sibling bits are read through their getters, so a pending edit to
					// to-offnormal or to-normal is carried into this new array.
					aBitArray[0] = EventEnableToOffNormal;
					aBitArray[1] = value;
					aBitArray[2] = EventEnableToNormal;
					AddChangedValue(PropertyEventEnable, new System.Collections.BitArray(aBitArray));
					NotifyPropertyChanged("EventEnableToFault");
				}
			}
		}

		/// <summary>
		/// Bit 2 of the event-enable array; like the other flags, it reads false unless the stored
		/// array has exactly three bits.
		/// </summary>
		public bool EventEnableToNormal
		{
			get
			{
				System.Collections.BitArray value;
				if (TryGetChangedValueBitArray(PropertyEventEnable, out value)) return value[2];
				bool retValue = false;
				if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
				{
					retValue = PropertyEventEnable.Value[2];
				}
				return retValue;
			}
			set
			{
				if (Instance != null && PropertyEventEnable != null && PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
				{
					bool[] aBitArray = new bool[3];
					aBitArray[0] = EventEnableToOffNormal;
					aBitArray[1] = EventEnableToFault;
					aBitArray[2] = value;
					AddChangedValue(PropertyEventEnable, new System.Collections.BitArray(aBitArray));
					NotifyPropertyChanged("EventEnableToNormal");
				}
			}
		}

		/// <summary>
		/// Bit 0 of the event-enable array. Because each setter rebuilds the full array, changing
		/// any one flag stages all three.
		/// </summary>
		public bool EventEnableToOffNormal
		{
			get
			{
				System.Collections.BitArray value;
				if (TryGetChangedValueBitArray(PropertyEventEnable, out value)) return value[0];
				bool retValue = false;
				if (PropertyEventEnable != null && PropertyEventEnable.Value != null && PropertyEventEnable.Value.Count == 3)
				{
					retValue = PropertyEventEnable.Value[0];
				}
				return retValue;
			}
			set
			{
				if (Instance != null && PropertyEventEnable != null && PropertyEventEnable.PropertyId.HasValue && !PropertyEventEnable.IsReadOnly)
				{
					bool[] aBitArray = new bool[3];
					aBitArray[0] = value;
					aBitArray[1] = EventEnableToFault;
					aBitArray[2] = EventEnableToNormal;
					AddChangedValue(PropertyEventEnable, new System.Collections.BitArray(aBitArray));
					NotifyPropertyChanged("EventEnableToOffNormal");
				}
			}
		}
		
		/// <summary>
		/// An absent property object, or one with a null Value, reads as an empty string, so
		/// bindings never receive null from this getter.
		/// </summary>
		public string InputReference
		{
			get
			{
				string value;
				if (TryGetChangedValueString(PropertyInputReference, out value)) return value;
				if (PropertyInputReference != null && PropertyInputReference.Value != null) return PropertyInputReference.Value;
				return string.Empty;
			}
			set
			{
				if (Instance != null && PropertyInputReference != null && PropertyInputReference.PropertyId.HasValue && !PropertyInputReference.IsReadOnly)
				{
					AddChangedValue(PropertyInputReference, value);
					NotifyPropertyChanged("InputReference");
				}
			}
		}
		public BACnetPropertyObjectString PropertyInputReference
		{
			get
			{
				return TypedInstance.InputReference;
			}
		}					
      	
		/// <summary>
		/// Same staged-first pattern as the other unsigned values, with 0 returned when the
		/// property object is absent.
		/// </summary>
		public uint CovPeriod
		{
			get
			{
				uint value;
				if (TryGetChangedValueUInt(PropertyCovPeriod, out value)) return value;
				if (PropertyCovPeriod != null) return PropertyCovPeriod.Value;
				return 0;
			}
			set
			{
				if (Instance != null && PropertyCovPeriod != null && PropertyCovPeriod.PropertyId.HasValue && !PropertyCovPeriod.IsReadOnly)
				{
					AddChangedValue(PropertyCovPeriod, value);
					NotifyPropertyChanged("CovPeriod");
				}
			}
		}
		public BACnetPropertyObjectUInt PropertyCovPeriod
		{
			get
			{
				return TypedInstance.CovPeriod;
			}
		}					
      			

		/// <summary>
		/// The current count follows the same lookup order: staged value, then the object's value,
		/// then 0.
		/// </summary>
		public uint Count
		{
			get
			{
				uint value;
				if (TryGetChangedValueUInt(PropertyCount, out value)) return value;
				if (PropertyCount != null) return PropertyCount.Value;
				return 0;
			}
			set
			{
				if (Instance != null && PropertyCount != null && PropertyCount.PropertyId.HasValue && !PropertyCount.IsReadOnly)
				{
					AddChangedValue(PropertyCount, value);
					NotifyPropertyChanged("Count");
				}
			}
		}

		public BACnetPropertyObjectUInt PropertyCount { get { return TypedInstance.Count; } }

		/// <summary>
		/// Float values fall back to 0.0f when the property object is absent; that default cannot
		/// be told apart from a stored zero.
		/// </summary>
		public float AdjustValue
		{
			get
			{
				float value;
				if (TryGetChangedValueFloat(PropertyAdjustValue, out value)) return value;
				if (PropertyAdjustValue != null) return PropertyAdjustValue.Value;
				return 0.0f;
			}
			set
			{
				if (Instance != null && PropertyAdjustValue != null && PropertyAdjustValue.PropertyId.HasValue && !PropertyAdjustValue.IsReadOnly)
				{
					AddChangedValue(PropertyAdjustValue, value);
					NotifyPropertyChanged("AdjustValue");
				}
			}
		}

		public BACnetPropertyObjectReal PropertyAdjustValue { get { return TypedInstance.AdjustValue; } }

		/// <summary>
		/// Read and written like AdjustValue: staged value first, then the object's value, then
		/// 0.0f.
		/// </summary>
		public float ScaleFactor
		{
			get
			{
				float value;
				if (TryGetChangedValueFloat(PropertyScaleFactor, out value)) return value;
				if (PropertyScaleFactor != null) return PropertyScaleFactor.Value;
				return 0.0f;
			}
			set
			{
				if (Instance != null && PropertyScaleFactor != null && PropertyScaleFactor.PropertyId.HasValue && !PropertyScaleFactor.IsReadOnly)
				{
					AddChangedValue(PropertyScaleFactor, value);
					NotifyPropertyChanged("ScaleFactor");
				}
			}
		}
		
		public BACnetPropertyObjectReal PropertyScaleFactor { get { return TypedInstance.ScaleFactor; } }

		/// <summary>
		/// Same staged-first lookup and guarded write as Count.
		/// </summary>
		public uint CountBeforeChange
		{
			get
			{
				uint value;
				if (TryGetChangedValueUInt(PropertyCountBeforeChange, out value)) return value;
				if (PropertyCountBeforeChange != null) return PropertyCountBeforeChange.Value;
				return 0;
			}
			set
			{
				if (Instance != null && PropertyCountBeforeChange != null && PropertyCountBeforeChange.PropertyId.HasValue && !PropertyCountBeforeChange.IsReadOnly)
				{
					AddChangedValue(PropertyCountBeforeChange, value);
					NotifyPropertyChanged("CountBeforeChange");
				}
			}
		}
		
		public BACnetPropertyObjectUInt PropertyCountBeforeChange { get { return TypedInstance.CountBeforeChange; } }
		
		/// <summary>
		/// Read directly from the object's own flag, with no staged-value lookup, unlike the
		/// three-bit event and acked flags above.
		/// </summary>
		public bool HighLimitEnable
		{
			get { return TypedInstance.HighLimitEnable; }
			set { NotifyPropertyChanged("HighLimitEnable"); }
		}

		/// <summary>
		/// Like HighLimitEnable, this reads the object's flag directly.
		/// </summary>
		public bool LowLimitEnable
		{
			get { return TypedInstance.LowLimitEnable; }
			set { NotifyPropertyChanged("LowLimitEnable"); }
		}
		
		public BACnetPropertyObjectBitArray PropertyLimitEnable
		{
			get { return TypedInstance.LimitEnable; }
		}

		public BACnetPropertyObjectBitArray PropertyEventEnable
		{
			get { return TypedInstance.EventEnable; }
		}

		/// <summary>
		/// A signed counterpart of the unsigned getters: the staged value comes first, then the
		/// object's value, then 0.
		/// </summary>
		public int NotifyType
		{
			get
			{
				int value;
				if (TryGetChangedValueInt(PropertyNotifyType, out value)) return value;
				if (PropertyNotifyType != null) return PropertyNotifyType.Value;
				return 0;
			}
			set
			{
				if (Instance != null && PropertyNotifyType != null && PropertyNotifyType.PropertyId.HasValue && !PropertyNotifyType.IsReadOnly)
				{
					AddChangedValue(PropertyNotifyType, value);
					NotifyPropertyChanged("NotifyType");
				}
			}
		}

		public BACnetPropertyObjectInt PropertyNotifyType { get { return TypedInstance.NotifyType; } }

		/// <summary>
		/// Same pattern as the other unsigned values; a missing property object reads as 0.
		/// </summary>
		public uint EventState
		{
			get
			{
				uint value;
				if (TryGetChangedValueUInt(PropertyEventState, out value)) return value;
				if (PropertyEventState != null) return PropertyEventState.Value;
				return 0;
			}
			set
			{
				if (Instance != null && PropertyEventState != null && PropertyEventState.PropertyId.HasValue && !PropertyEventState.IsReadOnly)
				{
					AddChangedValue(PropertyEventState, value);
					NotifyPropertyChanged("EventState");
				}
			}
		}

		public BACnetPropertyObjectUInt PropertyEventState { get { return TypedInstance.EventState; } }

		/// <summary>
		/// The getter returns the staged value in place of the object's value, so the view shows a
		/// pending write before it is sent.
		/// </summary>
		public float PresentValue
		{
			get
			{
				float value;
				if (TryGetChangedValueFloat(PropertyPresentValue, out value)) return value;
				if (PropertyPresentValue != null) return PropertyPresentValue.Value;
				return 0.0f;
			}
			set
			{
				if (Instance != null && PropertyPresentValue != null && PropertyPresentValue.PropertyId.HasValue && !PropertyPresentValue.IsReadOnly)
				{
					AddChangedValue(PropertyPresentValue, value);
					NotifyPropertyChanged("PresentValue");
				}
			}
		}
		
		public BACnetPropertyObjectReal PropertyPresentValue { get { return TypedInstance.PresentValue; } }

		/// <summary>
		/// The two limits and the deadband below share the same float pattern: staged value, then
		/// the object's value, then 0.0f.
		/// </summary>
		public float HighLimit
		{
			get
			{
				float value;
				if (TryGetChangedValueFloat(PropertyHighLimit, out value)) return value;
				if (PropertyHighLimit != null) return PropertyHighLimit.Value;
				return 0.0f;
			}
			set
			{
				if (Instance != null && PropertyHighLimit != null && PropertyHighLimit.PropertyId.HasValue && !PropertyHighLimit.IsReadOnly)
				{
					AddChangedValue(PropertyHighLimit, value);
					NotifyPropertyChanged("HighLimit");
				}
			}
		}

		public BACnetPropertyObjectReal PropertyHighLimit { get { return TypedInstance.HighLimit; } }

		public float LowLimit
		{
			get
			{
				float value;
				if (TryGetChangedValueFloat(PropertyLowLimit, out value)) return value;
				if (PropertyLowLimit != null) return PropertyLowLimit.Value;
				return 0.0f;
			}
			set
			{
				if (Instance != null && PropertyLowLimit != null && PropertyLowLimit.PropertyId.HasValue && !PropertyLowLimit.IsReadOnly)
				{
					AddChangedValue(PropertyLowLimit, value);
					NotifyPropertyChanged("LowLimit");
				}
			}
		}

		public BACnetPropertyObjectReal PropertyLowLimit { get { return TypedInstance.LowLimit; } }

		public float Deadband
		{
			get
			{
				float value;
				if (TryGetChangedValueFloat(PropertyDeadband, out value)) return value;
				if (PropertyDeadband != null) return PropertyDeadband.Value;
				return 0.0f;
			}
			set
			{
				if (Instance != null && PropertyDeadband != null && PropertyDeadband.PropertyId.HasValue && !PropertyDeadband.IsReadOnly)
				{
					AddChangedValue(PropertyDeadband, value);
					NotifyPropertyChanged("Deadband");
				}
			}
		}
		
		public BACnetPropertyObjectReal PropertyDeadband { get { return TypedInstance.Deadband; } }

		/// <summary>
		/// Same staged-first pattern as the other floats, with a guarded write that raises a
		/// notification.
		/// </summary>
		public float CovIncrement
		{
			get
			{
				float value;
				if (TryGetChangedValueFloat(PropertyCovIncrement, out value)) return value;
				if (PropertyCovIncrement != null) return PropertyCovIncrement.Value;
				return 0.0f;
			}
			set
			{
				if (Instance != null && PropertyCovIncrement != null && PropertyCovIncrement.PropertyId.HasValue && !PropertyCovIncrement.IsReadOnly)
				{
					AddChangedValue(PropertyCovIncrement, value);
					NotifyPropertyChanged("CovIncrement");
				}
			}
		}
		
		public BACnetPropertyObjectReal PropertyCovIncrement { get { return TypedInstance.CovIncrement; } }

		public int Unit
		{
			get
			{
				int value;
				if (TryGetChangedValueInt(PropertyUnit, out value)) return value;
				return PropertyUnit.Value;
			}
			set
			{
				// This setter stages the value whenever the property exists with an id; it has no
				// read-only test and raises no notification itself, so a bound view picks up the
				// change only when NotifyAll announces "Unit".
				if (Instance != null && PropertyUnit != null && PropertyUnit.PropertyId.HasValue)
				{
					AddChangedValue(PropertyUnit, value);
				}
			}
		}

		public BACnetPropertyObjectInt PropertyUnit { get { return TypedInstance.Unit; } }



		/// <summary>
		/// The base notifications are raised first. Every name is then re-announced so bindings
		/// read their getters again, picking up staged values as well as the object's values.
		/// </summary>
		public override void NotifyAll()
		{
			base.NotifyAll();
			NotifyPropertyChanged("EventMessageTextToFault");
			NotifyPropertyChanged("EventMessageTextToNormal");
			NotifyPropertyChanged("EventMessageTextToOffNormal");
			NotifyPropertyChanged("EventMessageTextToFaultTimeStamp");
			NotifyPropertyChanged("EventMessageTextToNormalTimeStamp");
			NotifyPropertyChanged("EventMessageTextToOffNormalTimeStamp");
			NotifyPropertyChanged("AckedTransitionsToFault");
			NotifyPropertyChanged("AckedTransitionsToNormal");
			NotifyPropertyChanged("AckedTransitionsToOffNormal");
			NotifyPropertyChanged("NotificationClass");
			NotifyPropertyChanged("OutOfService");
			NotifyPropertyChanged("EventEnableToFault");
			NotifyPropertyChanged("EventEnableToNormal");
			NotifyPropertyChanged("EventEnableToOffNormal");
			NotifyPropertyChanged("NotifyType");
			NotifyPropertyChanged("EventState");
			NotifyPropertyChanged("RelinquishDefault");
			NotifyPropertyChanged("PresentValue");
			NotifyPropertyChanged("HighLimitEnable");
			NotifyPropertyChanged("LowLimitEnable");
			NotifyPropertyChanged("HighLimit");
			NotifyPropertyChanged("LowLimit");
			NotifyPropertyChanged("Unit");
			NotifyPropertyChanged("Units");
			NotifyPropertyChanged("Deadband");
			NotifyPropertyChanged("CovIncrement");
            NotifyPropertyChanged("ShowPVTextBox");
		    NotifyPropertyChanged("HidePVTextBox");
			NotifyPropertyChanged("UpdateTime");
			NotifyPropertyChanged("CountChangeTime");
            NotifyPropertyChanged("InputReference");
            NotifyPropertyChanged("CovPeriod");
            NotifyPropertyChanged("CountBeforeChange");
            NotifyPropertyChanged("Count");
            NotifyPropertyChanged("AdjustValue");
            NotifyPropertyChanged("ScaleFactor");
            NotifyPropertyChanged("TimeDelay");
		}
	}
}
