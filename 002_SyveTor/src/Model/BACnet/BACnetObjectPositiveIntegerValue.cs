/*
 * Models a BACnet positive-integer-value object as one property wrapper per supported property,
 * each filled in place when the device reports a value. InitExistingPropertiesDictionary marks the
 * property ids in PropertyIds as present once the base class has done its own setup.
 * HandlePropCall routes each incoming property by id: it configures the matching wrapper, stores
 * the decoded data and raises change notifications by name so bound views re-read. Some string
 * getters read fixed slots of the event message text list and the time stamp array. The only write
 * path is the EventEnable setter, which sends the value to the device through Obj.WriteProperty.
 */
using System.Collections.Generic;
using System.Linq;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet {
	public class BACnetObjectPositiveIntegerValue : BACnetObject {
		/// <summary>
		/// The wrappers are readonly and created once with their labels, so bindings to the getters
		/// keep pointing at the same instance while HandlePropCall updates its contents.
		/// </summary>
		private readonly BACnetPropertyObjectInt _highLimit = new BACnetPropertyObjectInt(PropertyLabel.High_Limit);
		private readonly BACnetPropertyObjectInt _lowLimit = new BACnetPropertyObjectInt(PropertyLabel.Low_Limit);
		private readonly BACnetPropertyObjectUInt _deadband = new BACnetPropertyObjectUInt(PropertyLabel.Deadband);
		private readonly BACnetPropertyObjectUInt _covIncrement = new BACnetPropertyObjectUInt(PropertyLabel.COV_Increment);
		private readonly BACnetPropertyObjectInt _unit = new BACnetPropertyObjectInt(PropertyLabel.Units);
		private readonly BACnetPropertyObjectBitArray _ackedTransitions = new BACnetPropertyObjectBitArray(PropertyLabel.Acked_Transitions);
		private readonly BACnetPropertyObjectBitArray _eventEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Event_Enable);
		private readonly BACnetPropertyObjectListString _eventMessageText = new BACnetPropertyObjectListString(PropertyLabel.Event_Message_Texts);
		private readonly BACnetPropertyObjectBACnetTimeStampArray _eventTimeStamps = new BACnetPropertyObjectBACnetTimeStampArray(PropertyLabel.Event_Time_Stamps);
		private readonly BACnetPropertyObjectUInt _eventState = new BACnetPropertyObjectUInt(PropertyLabel.Event_State);
		private readonly BACnetPropertyObjectBitArray _limitEnable = new BACnetPropertyObjectBitArray(PropertyLabel.Limit_Enable);
		private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
		private readonly BACnetPropertyObjectInt _notifyType = new BACnetPropertyObjectInt(PropertyLabel.Notify_Type);
		private readonly BACnetPropertyObjectBool _outOfService = new BACnetPropertyObjectBool(PropertyLabel.Out_Of_Service);
		private readonly BACnetPropertyObjectListObjectPriorityArray _priorityArray = new BACnetPropertyObjectListObjectPriorityArray(PropertyLabel.Priority_Array);
		private readonly BACnetPropertyObjectUInt _relinquishDefault = new BACnetPropertyObjectUInt(PropertyLabel.Relinquish_Default);
		/// <summary>
		/// Present value, relinquish default, deadband, COV increment, time delay and notification
		/// class are decoded as unsigned integers, while the limits, units and notify type are
		/// decoded as signed integers.
		/// </summary>
		private readonly BACnetPropertyObjectUInt _presentValue = new BACnetPropertyObjectUInt(PropertyLabel.Present_Value);
		private readonly BACnetPropertyObjectUInt _timeDelay = new BACnetPropertyObjectUInt(PropertyLabel.Time_Delay);

		public BACnetObjectPositiveIntegerValue(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple)
			: base(baseObject, currentProject, deviceSupportsReadPropMultiple) {
		}

		/// <summary>
		/// Lists 18 ids, one for each wrapper field, and each has a matching case in
		/// HandlePropCall; a new list is built every time the property is read.
		/// </summary>
		private IEnumerable<eBACnetPropertyId> PropertyIds {
			get {
				return new List<eBACnetPropertyId>
				       	{
				       		eBACnetPropertyId.AckedTransitions,
				       		eBACnetPropertyId.EventEnable,
				       		eBACnetPropertyId.EventTimeStamps,
				       		eBACnetPropertyId.EventMessageText,
				       		eBACnetPropertyId.EventState,
				       		eBACnetPropertyId.LimitEnable,
				       		eBACnetPropertyId.NotificationClass,
				       		eBACnetPropertyId.NotifyType,
				       		eBACnetPropertyId.OutOfService,
				       		eBACnetPropertyId.PriorityArray,
				       		eBACnetPropertyId.TimeDelay,
				       		eBACnetPropertyId.RelinquishDefault,
				       		eBACnetPropertyId.PresentValue,
				       		eBACnetPropertyId.Units,
				       		eBACnetPropertyId.HighLimit,
				       		eBACnetPropertyId.LowLimit,
				       		eBACnetPropertyId.Deadband,
				       		eBACnetPropertyId.CovIncrement
				       	};
			}
		}

		public BACnetPropertyObjectInt HighLimit {
			get { return _highLimit; }
		}

		public BACnetPropertyObjectInt LowLimit {
			get { return _lowLimit; }
		}

		public BACnetPropertyObjectUInt Deadband {
			get { return _deadband; }
		}

		public BACnetPropertyObjectUInt CovIncrement {
			get { return _covIncrement; }
		}

		public BACnetPropertyObjectInt Unit {
			get { return _unit; }
		}

		public BACnetPropertyObjectBitArray AckedTransitions {
			get { return _ackedTransitions; }
		}

		public BACnetPropertyObjectBitArray EventEnable {
			get { return _eventEnable; }
			// Writes with the project's write priority and APDU wait turns. A failed write is
			// reported to the user, but the change notification is raised either way. The field is
			// not replaced here, so the getter shows the new bits only after HandlePropCall
			// processes a later read of EventEnable.
			set {
				if (!Obj.WriteProperty(CurrentProject.WritePropertyPriority, (BACnetPropertyId)eBACnetPropertyId.EventEnable, value, CurrentProject.ApduWaitTurns)) {
					ReportWritePropertyValueUserError("EventEnable");
				}
				NotifyPropertyChanged("EventEnable");
			}
		}

		public BACnetPropertyObjectListString EventMessageText {
			get { return _eventMessageText; }
		}
		/// <summary>
		/// The time stamp getters need exactly three entries. A null array or one with any other
		/// count, for example two, yields an empty string rather than a partial result.
		/// </summary>
		public string EventMessageTextToOffNormalTimeStamp {
			get {
				string result = string.Empty;
				if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3) {
					result = EventTimeStamps.OffNormal;
				}
				return result;
			}
		}
		public string EventMessageTextToFaultTimeStamp {
			get {
				string result = string.Empty;
				if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3) {
					result = EventTimeStamps.Fault;
				}
				return result;
			}
		}
		public string EventMessageTextToNormalTimeStamp {
			get {
				string result = string.Empty;
				if (EventTimeStamps.Value != null && EventTimeStamps.Value.Count() == 3) {
					result = EventTimeStamps.Normal;
				}
				return result;
			}
		}
		/// <summary>
		/// The message text list is read by position: index 0 is to-offnormal, 1 is to-fault and 2
		/// is to-normal. With two texts, ToOffNormal and ToFault return them and ToNormal returns
		/// an empty string.
		/// </summary>
		public string EventMessageTextToOffNormal {
			get { return EventMessageText.Value == null || !EventMessageText.Value.Any() ? string.Empty : EventMessageText.Value.ToArray()[0]; }
		}
		public string EventMessageTextToFault {
			get { return EventMessageText.Value == null || EventMessageText.Value.Count < 2 ? string.Empty : EventMessageText.Value.ToArray()[1]; }
		}
		public string EventMessageTextToNormal {
			get { return EventMessageText.Value == null || EventMessageText.Value.Count < 3 ? string.Empty : EventMessageText.Value.ToArray()[2]; }
		}
		public BACnetPropertyObjectBACnetTimeStampArray EventTimeStamps {
			get { return _eventTimeStamps; }
		}

		public BACnetPropertyObjectUInt EventState {
			get { return _eventState; }
		}

		/// <summary>
		/// Bit 0 of LimitEnable is the low-limit flag and bit 1 is the high-limit flag. Both return
		/// false while no LimitEnable value has been received.
		/// </summary>
		public bool LowLimitEnable {
			get { return LimitEnable.Value != null && LimitEnable.Value[0]; }
		}
		public bool HighLimitEnable {
			get { return LimitEnable.Value != null && LimitEnable.Value[1]; }
		}
		public BACnetPropertyObjectBitArray LimitEnable {
			get { return _limitEnable; }
		}

		public BACnetPropertyObjectUInt NotificationClass {
			get { return _notificationClass; }
		}

		public BACnetPropertyObjectInt NotifyType {
			get { return _notifyType; }
		}

		public BACnetPropertyObjectBool OutOfService {
			get { return _outOfService; }
		}

		public BACnetPropertyObjectListObjectPriorityArray PriorityArray {
			get { return _priorityArray; }
		}

		public BACnetPropertyObjectUInt RelinquishDefault {
			get { return _relinquishDefault; }
		}

		public BACnetPropertyObjectUInt PresentValue {
			get { return _presentValue; }
		}

		public BACnetPropertyObjectUInt TimeDelay {
			get { return _timeDelay; }
		}

		/// <summary>
		/// The base entries are added first, then this class's ids, each flagged true. The single
		/// notification at the end lets views refresh once after the whole set is in place.
		/// </summary>
		public override void InitExistingPropertiesDictionary() {
			base.InitExistingPropertiesDictionary();
			foreach (eBACnetPropertyId propertyId in PropertyIds) {
				ExistingProperties.Add(propertyId, true);
			}
			NotifyPropertyChanged("ExistingProperties");
		}

		/// <summary>
		/// Base handling runs before the type-specific switch. Ids without a case here are left to
		/// the base class only.
		/// </summary>
		public override void HandlePropCall(BACnetProperty prop) {
			base.HandlePropCall(prop);
			switch (prop.PropertyId.EnumValue) {
				case eBACnetPropertyId.AckedTransitions:
					HandleAckedTransitionsProperty(prop, AckedTransitions, Obj);
					break;
				case eBACnetPropertyId.EventEnable:
					// Each case follows the same order: SetProperties attaches the label and Obj
					// to the wrapper, Value takes the decoded data, and notifications go out last
					// so listeners see the finished state.
					EventEnable.SetProperties(prop, PropertyLabel.Event_Enable, Obj);
					EventEnable.Value = prop.DataToBitArray;
					NotifyPropertyChanged("EventEnable");
					// Three more per-transition names are raised alongside the wrapper's name, so
					// anything bound to them re-reads when the bit array changes.
					NotifyPropertyChanged("EventEnableToOffNormal");
					NotifyPropertyChanged("EventEnableToNormal");
					NotifyPropertyChanged("EventEnableToFault");
					break;
				case eBACnetPropertyId.EventTimeStamps:
					HandleEventTimeStampProperty(prop, EventTimeStamps, Obj);
					break;
				case eBACnetPropertyId.EventMessageText:
					HandleEventMessageTextProperty(prop, EventMessageText, Obj);
					break;
				case eBACnetPropertyId.EventState:
					HandleEventStateUIntProperty(prop, EventState, Obj);
					break;
				case eBACnetPropertyId.LimitEnable:
					LimitEnable.SetProperties(prop, PropertyLabel.Limit_Enable, Obj);
					LimitEnable.Value = prop.DataToBitArray;
					NotifyPropertyChanged("LimitEnable");
					// HighLimitEnable and LowLimitEnable are computed from LimitEnable, so they
					// must be notified here or bound views would keep stale flags.
					NotifyPropertyChanged("HighLimitEnable");
					NotifyPropertyChanged("LowLimitEnable");
					break;
				case eBACnetPropertyId.NotificationClass:
					NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj);
					NotificationClass.Value = prop.DataToUint;
					NotifyPropertyChanged("NotificationClass");
					break;
				case eBACnetPropertyId.NotifyType:
					// The two read-only columns show the key and description of each entry from
					// GetAllNotifyTypes, which fills the drop-down box set up on the next call.
					NotifyType.ItemsSourceColumns = new List<DataGridColumInfo> {
						new DataGridColumInfo {PropertyName = "Key", Header = Resources.ID, IsReadOnly = true},
						new DataGridColumInfo {PropertyName = "Value", Header = Resources.Description1, IsReadOnly = true}
					};
					NotifyType.SetProperties(prop, PropertyLabel.Notify_Type, Obj, eListType.DropDownBox, GetAllNotifyTypes());
					NotifyType.Value = prop.DataToInt;
					NotifyPropertyChanged("NotifyType");
					break;
				case eBACnetPropertyId.OutOfService:
					OutOfService.SetProperties(prop, PropertyLabel.Out_Of_Service, Obj);
					OutOfService.Value = prop.DataToBoolean;
					NotifyPropertyChanged("OutOfService");
					break;
				case eBACnetPropertyId.PriorityArray:
					// Receiving a priority array is taken as evidence that the present value is
					// commandable, so that flag is set before the array itself is processed.
					PresentValue.IsCommandable = true;

					List<object> priorityArray = prop.DataToPriorityArray;
					var itemsSource = new List<KeyValueObject>();
					// Fills itemsSource in place from the decoded array; that list becomes the
					// editable list's items, while Value keeps the raw decoded list.
					GetItemsSourcePriorityArray(itemsSource, priorityArray);
					PriorityArray.SetProperties(prop, PropertyLabel.Priority_Array, Obj, eListType.EditableList, itemsSource);
					PriorityArray.Value = priorityArray;
					// Links the present-value wrapper to the priority array wrapper, so the
					// array's list can work with the same PresentValue instance the view shows.
					PriorityArray.PresentValue = PresentValue;
					PriorityArray.ItemsSourceColumns = new List<DataGridColumInfo> {
						new DataGridColumInfo {PropertyName = "Key", Header = Resources.Prio, IsReadOnly = true},
						new DataGridColumInfo {PropertyName = "Value", Header = Resources.Wert, IsReadOnly = true}
					};
					NotifyPropertyChanged("PriorityArray");
					break;
				case eBACnetPropertyId.RelinquishDefault:
					RelinquishDefault.SetProperties(prop, PropertyLabel.Relinquish_Default, Obj);
					RelinquishDefault.Value = prop.DataToUint;
					NotifyPropertyChanged("RelinquishDefault");
					break;
				// Unlike the PriorityArray case, this case does not change IsCommandable; that
				// flag is only ever set when a priority array arrives.
				case eBACnetPropertyId.PresentValue:
					PresentValue.SetProperties(prop, PropertyLabel.Present_Value, Obj);
					PresentValue.Value = prop.DataToUint;
					NotifyPropertyChanged("PresentValue");
					break;
				// The high and low limits use DataToInt even though the present value uses
				// DataToUint, so the limits and the value can differ in sign handling.
				case eBACnetPropertyId.HighLimit:
					HighLimit.SetProperties(prop, PropertyLabel.High_Limit, Obj);
					HighLimit.Value = prop.DataToInt;
					NotifyPropertyChanged("HighLimit");
					break;
				case eBACnetPropertyId.LowLimit:
					LowLimit.SetProperties(prop, PropertyLabel.Low_Limit, Obj);
					LowLimit.Value = prop.DataToInt;
					NotifyPropertyChanged("LowLimit");
					break;
				case eBACnetPropertyId.Deadband:
					Deadband.SetProperties(prop, PropertyLabel.Deadband, Obj);
					Deadband.Value = prop.DataToUint;
					NotifyPropertyChanged("Deadband");
					break;
				case eBACnetPropertyId.CovIncrement:
					CovIncrement.SetProperties(prop, PropertyLabel.COV_Increment, Obj);
					CovIncrement.Value = prop.DataToUint;
					NotifyPropertyChanged("CovIncrement");
					break;
				// Units arrive as a signed integer and are exposed and notified under the name
				// Unit, not Units, so bindings must use that name.
				case eBACnetPropertyId.Units:
					Unit.SetProperties(prop, PropertyLabel.Units, Obj);
					Unit.Value = prop.DataToInt;
					NotifyPropertyChanged("Unit");
					break;
				// Time delay follows the same unsigned pattern as the cases above. Nothing in this
				// class interprets the number; it is only stored and announced.
				case eBACnetPropertyId.TimeDelay:
					TimeDelay.SetProperties(prop, PropertyLabel.Time_Delay, Obj);
					TimeDelay.Value = prop.DataToUint;
					NotifyPropertyChanged("TimeDelay");
					break;
			}
		}
	}
}
