/*
 * Wraps a BACnet notification-class object for display and editing. It registers its extra
 * property ids as existing. As each property read arrives through HandlePropCall, it fills the
 * matching wrapper field with label, grid columns and value, then raises change notifications so
 * bound views refresh. Priority rows get transition labels from GetPriorityArrayTexts. The four
 * wrapper fields are created once, and only their contents change afterwards.
 */
using System;
using System.Collections.Generic;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model.BACnet
{
	public class BACnetObjectNotificationClass : BACnetObject
	{
		private readonly BACnetPropertyObjectUInt _notificationClass = new BACnetPropertyObjectUInt(PropertyLabel.Notification_Class);
		private readonly BACnetPropertyObjectListUIntPriority _priority = new BACnetPropertyObjectListUIntPriority(PropertyLabel.Priority);
		private readonly BACnetPropertyObjectBitArray _ackRequired = new BACnetPropertyObjectBitArray(PropertyLabel.Ack_Required);
		private readonly BACnetPropertyObjectListBACnetDestination _recipientList = new BACnetPropertyObjectListBACnetDestination(PropertyLabel.Recipient_List);

		public BACnetObjectNotificationClass(SolreZo.BACnet.BACnetObjectLibrary.BACnetObject baseObject, Project currentProject, bool deviceSupportsReadPropMultiple) : base(baseObject, currentProject, deviceSupportsReadPropMultiple) { }

		/// <summary>
		/// Ids this object type adds to the base set; a fresh list is built on each read.
		/// </summary>
		private IEnumerable<eBACnetPropertyId> PropertyIds
		{
			get
			{
				return new List<eBACnetPropertyId>
				{
					eBACnetPropertyId.NotificationClass,
					eBACnetPropertyId.PriorityArray,
					eBACnetPropertyId.AckRequired,
					eBACnetPropertyId.RecipientList,
					eBACnetPropertyId.Priority,
				};
			}
		}

		public BACnetPropertyObjectUInt NotificationClass
		{
			get { return _notificationClass; }
		}

		public BACnetPropertyObjectListUIntPriority Priority
		{
			get { return _priority; }
		}

		public BACnetPropertyObjectBitArray AckRequired
		{
			get { return _ackRequired; }
		}

		public BACnetPropertyObjectListBACnetDestination RecipientList
		{
			get { return _recipientList; }
		}

		#region Overrides

		/// <summary>
		/// Runs the base setup first, then marks each id in PropertyIds as present and raises a
		/// single notification for the whole dictionary.
		/// </summary>
		public override void InitExistingPropertiesDictionary()
		{
			base.InitExistingPropertiesDictionary();

			foreach (var t in PropertyIds)
			{
				ExistingProperties.Add(t, true);
			}

			NotifyPropertyChanged("ExistingProperties");
		}

		/// <summary>
		/// Base handling runs first; any id other than the four cased here is left to the base
		/// alone.
		/// </summary>
		public override void HandlePropCall(BACnetProperty prop)
		{
			base.HandlePropCall(prop);

			switch (prop.PropertyId.EnumValue)
			{
				case eBACnetPropertyId.NotificationClass:
					NotificationClass.SetProperties(prop, PropertyLabel.Notification_Class, Obj);
					NotificationClass.Value = prop.DataToUint;
					NotifyPropertyChanged("NotificationClass");
					break;
				case eBACnetPropertyId.Priority:
					var itemsSourcePrio = new List<KeyValueObjectUIntPriority>();
					var valuePrio = prop.DataToUintList;
					// Builds one row per priority entry, labelled by its position, before the rows
					// are handed to SetProperties.
					GetPriorityArrayTexts(itemsSourcePrio, valuePrio);

					// Only the Key column, holding the priority number, is editable; the
					// transition label stays read-only.
					Priority.ItemsSourceColumns = new List<DataGridColumInfo>
					{
						new DataGridColumInfo {PropertyName = "Value", Header = Resources.Transition, IsReadOnly = true},
						new DataGridColumInfo {PropertyName = "Key", Header = Resources.Prio, IsReadOnly = false}
					};

					Priority.SetProperties(prop, PropertyLabel.Priority, Obj, eListType.EditableList, itemsSourcePrio);
					// Edited priorities are bounded to 0..255, the range of one unsigned byte.
					Priority.MinValue = 0u;
					Priority.MaxValue = 255u;
					Priority.Value = valuePrio;

					NotifyPropertyChanged("Priority");
					break;
				case eBACnetPropertyId.AckRequired:
					AckRequired.SetProperties(prop, PropertyLabel.Ack_Required, Obj);
					AckRequired.Value = prop.DataToBitArray;
					NotifyPropertyChanged("AckRequired");
					// The three AckRequiredEnable names are raised too, so bindings under those
					// names refresh along with the bit array.
					NotifyPropertyChanged("AckRequiredEnableToNormal");
					NotifyPropertyChanged("AckRequiredEnableToFault");
					NotifyPropertyChanged("AckRequiredEnableToOffNormal");
					break;
				case eBACnetPropertyId.RecipientList:
					var recipientList = prop.DataToDestinationList;
					// All eight recipient columns are read-only.
					RecipientList.ItemsSourceColumns = new List<DataGridColumInfo>
					{
						new DataGridColumInfo { PropertyName = "RecType", Header = Resources.Type, IsReadOnly = true },
						new DataGridColumInfo { PropertyName = "Recipient", Header = Resources.Recipient, IsReadOnly = true },
						new DataGridColumInfo { PropertyName = "ValidDays", Header = Resources.ValidDays, IsReadOnly = true },
						new DataGridColumInfo { PropertyName = "FromTime", Header = Resources.From, IsReadOnly = true },
						new DataGridColumInfo { PropertyName = "ToTime", Header = Resources.To, IsReadOnly = true },
						new DataGridColumInfo { PropertyName = "ProcessId", Header = Resources.ProcessId, IsReadOnly = true },
						new DataGridColumInfo {PropertyName = "IssueConfNotification", Header = Resources.IssueConfirmedNotification, IsReadOnly = true},
						new DataGridColumInfo{ PropertyName = "Transitions", Header = Resources.Transition, IsReadOnly = true}
					};

					// Each raw destination is wrapped in a display row in the order of
					// recipientList, while the raw list itself becomes Value.
					var feil = new List<BACnetDestinationDisplay>();

					foreach (var obj in recipientList)
					{
						feil.Add(new BACnetDestinationDisplay(obj));
					}

					RecipientList.SetProperties(prop, PropertyLabel.Recipient_List, Obj, eListType.EditableList, feil);
					RecipientList.Value = recipientList;
					NotifyPropertyChanged("RecipientList");
					break;
			}
		}

		#endregion

		/// <summary>
		/// Appends one row per entry of value, with Key as the priority and Index as its position.
		/// Position 0 is labelled OffNormal, 1 Fault, 2 Normal, and later positions get an empty
		/// label. For value [3, 5, 7] the rows are (3, OffNormal, 0), (5, Fault, 1), (7, Normal,
		/// 2). A null value adds nothing, and rows already in itemsSource are kept.
		/// </summary>
		public static void GetPriorityArrayTexts(List<KeyValueObjectUIntPriority> itemsSource, List<UInt32> value)
		{
			if (value != null)
			{
				var i = 0;

				foreach (var obj in value)
				{
					var st = string.Empty;

					switch (i)
					{
						case 0:
							st = Resources.OffNormal;
							break;
						case 1:
							st = Resources.Fault;
							break;
						case 2:
							st = Resources.Normal;
							break;
					}

					itemsSource.Add(new KeyValueObjectUIntPriority { Key = obj, Value = st, Index = i });
					i++;
				}
			}
		}
	}
}
