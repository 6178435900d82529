/*
 * Drives a data grid of BACnet event notifications. The constructor builds fourteen column
 * definitions keyed by column name, and search, filtering, settings persistence and XML export all
 * walk that same dictionary. Notifications reach OnReceivedEventNotification through the static
 * BACnetObjectFactory.ReceivedEventNotification event once SubscribeToEventNotifications has run.
 * The handler adds each one and then trims the lists to the limit returned by the callback from
 * SetEventNotificationMaxEntriesCallback, so that callback must be set before subscribing.
 * SaveProjectSetting writes the column layout, filters and search text, and LoadProjectSettings
 * reads the same element and attribute names back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SyveTor.Tools.ObservableCollectionMt;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
	public class ListViewControllerBACnetEventNotification : ListViewController
	{
		/// <summary>
		/// These names are the keys of ColumnDefinitions, the element names in saved project
		/// settings and the case labels in search, filtering and TryParseFilter, so renaming one
		/// also orphans settings already written under the old name.
		/// </summary>
		private const string ColumnNameIsSelected = "IsSelected";
		private const string ColumnNameReceivedAt = "ReceivedAt";
		private const string ColumnNameTimestamp = "Timestamp";
		private const string ColumnNameDeviceId = "DeviceId";
		private const string ColumnNameObjectType = "ObjectType";
		private const string ColumnNameObjectInstNo = "ObjectInstNo";
		private const string ColumnNameNotificationClass = "NotificationClass";
		private const string ColumnNameNotifyType = "NotifyType";
		private const string ColumnNameEventType = "EventType";
		private const string ColumnNameFromState = "FromState";
		private const string ColumnNameToState = "ToState";
		private const string ColumnNamePriority = "Priority";
		private const string ColumnNameAckRequired = "AckRequired";
		private const string ColumnNameMessage = "Message";
		
		/// <summary>
		/// Shared by the ReceivedAt display converter, its search and filter text, and the export
		/// Date attribute, so all four render a time identically: two-digit day, month, four-digit
		/// year, then 24-hour time with seconds.
		/// </summary>
		public const string DateTimeFormat = "dd.MM.yyyy HH:mm:ss";
		
		/// <summary>
		/// Serializes concurrent runs of OnReceivedEventNotification against each other; it is a
		/// different object from the base class's LockRefresh taken by
		/// RemoveSelectedEventNotifications.
		/// </summary>
		private readonly object receiveNotificationLock = new object();
		private IDictionary<object, string> _objectTypes;
		private IDictionary<object, string> _notifyTypes;
		private IDictionary<object, string> _eventTypes;
		private IDictionary<object, string> _eventStates;
		private bool _doRefresh;
		/// <summary>
		/// Invoked on every received notification rather than cached, so a changed limit takes
		/// effect at the next arrival.
		/// </summary>
		private Func<int> _getEventNotificationMaxEntries;

		/// <summary>
		/// Columns must exist before DoRefresh is set, because setting it to true immediately runs
		/// RefreshColumnFiltering over them.
		/// </summary>
		public ListViewControllerBACnetEventNotification()
		{
			InitColumnDefinitions();
			DoRefresh = true;
		}

		/// <summary>
		/// Defines the default layout with DisplayIndex 0 to 13; LoadProjectSettings may later
		/// overwrite DisplayIndex, Width, IsActiveFilter, IsSearchKey and Filter on these same
		/// objects. Columns given a SortMemberPath sort by the name text rather than the bound enum
		/// value.
		/// </summary>
		private void InitColumnDefinitions()
		{
			// The selection column is pinned first: fixed width, not reorderable and not a search
			// key, but still a checkbox filter.
			var isSelected = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameIsSelected,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
				Width = 20,
				CanUserResize = false,
				DisplayIndex = 0,
				CanUserReorder = false,
				IsReadOnly = false,
				CanUserSort = false,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox,
			};
			ColumnDefinitions.Add(isSelected.ColumnName, isSelected);

			// The bound DateTime is shown through DateToStringConverter; without IsSearchKey this
			// column is skipped by text search unless saved settings enable it.
			var receivedAt = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameReceivedAt,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationReceivedAt,
				Width = 120,
				CanUserResize = true,
				DisplayIndex = 1,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameReceivedAt,
				Converter = new DateToStringConverter(DateTimeFormat),
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
			};
			ColumnDefinitions.Add(receivedAt.ColumnName, receivedAt);

			var timestamp = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameTimestamp,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationTimestamp,
				Width = 220,
				CanUserResize = true,
				DisplayIndex = 2,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameTimestamp,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true,
			};
			ColumnDefinitions.Add(timestamp.ColumnName, timestamp);

			var deviceId = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameDeviceId,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationDeviceId,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = 3,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameDeviceId,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(deviceId.ColumnName, deviceId);

			// Displays ObjectTypeShortName but FilterListViewItem tests the ObjectType value,
			// which is why the filter list is the ObjectTypes dictionary. Reading ObjectTypes here
			// is what first builds that dictionary.
			var objectType = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameObjectType,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationObjectType,
				Width = 60,
				CanUserResize = true,
				DisplayIndex = 4,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = "ObjectTypeShortName",
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.ComboBox,
				ItemsSource = ObjectTypes,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(objectType.ColumnName, objectType);

			var objectInstNo = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameObjectInstNo,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationObjectInstNo,
				Width = 50,
				CanUserResize = true,
				DisplayIndex = 5,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameObjectInstNo,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(objectInstNo.ColumnName, objectInstNo);

			var notificationClass = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameNotificationClass,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationNotificationClass,
				Width = 50,
				CanUserResize = true,
				DisplayIndex = 6,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameNotificationClass,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(notificationClass.ColumnName, notificationClass);

			// Bound to the enum but sorted by NotifyTypeName, so the sort follows the displayed
			// text.
			var notifyType = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameNotifyType,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationNotifyType,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = 7,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameNotifyType,
				SortMemberPath = "NotifyTypeName",
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.ComboBox,
				ItemsSource = NotifyTypes,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(notifyType.ColumnName, notifyType);

			var eventType = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameEventType,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationEventType,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = 8,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameEventType,
				SortMemberPath = "EventTypeName",
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.ComboBox,
				ItemsSource = EventTypes,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(eventType.ColumnName, eventType);

			// FromState and ToState share the single EventStates dictionary as their combo box
			// source.
			var fromState = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameFromState,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationFromState,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = 9,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameFromState,
				SortMemberPath = "FromStateName",
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.ComboBox,
				ItemsSource = EventStates,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(fromState.ColumnName, fromState);

			var toState = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameToState,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationToState,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = 10,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameToState,
				SortMemberPath = "ToStateName",
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.ComboBox,
				ItemsSource = EventStates,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(toState.ColumnName, toState);
			
			var priority = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNamePriority,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationPriority,
				Width = 50,
				CanUserResize = true,
				DisplayIndex = 11,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNamePriority,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(priority.ColumnName, priority);

			// A read-only checkbox column, not a search key, so text search never looks at it by
			// default.
			var ackRequired = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameAckRequired,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox,
				Header = Resources.EventNotificationAckRequiredShort,
				Width = 40,
				CanUserResize = false,
				DisplayIndex = 12,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameAckRequired,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox,
			};
			ColumnDefinitions.Add(ackRequired.ColumnName, ackRequired);

			var message = new DataGridColumnDefinition()
			{
				ColumnName = ColumnNameMessage,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.EventNotificationMessage,
				Width = 300,
				CanUserResize = true,
				DisplayIndex = 13,
				CanUserReorder = true,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameMessage,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(message.ColumnName, message);
		}

		/// <summary>
		/// Only raises the flag; nothing in this class clears SaveProjectSettings.
		/// </summary>
		public override void OnSettingsChanged()
		{
			SaveProjectSettings = true;
		}

		/// <summary>
		/// Built once on first read. Its first entry maps BACnetObjectType.Undefined to an empty
		/// string for a blank choice. Only enum values whose numeric value is below 51 are added,
		/// each keyed by a new BACnetObjectType wrapper and labelled with its ToString text.
		/// </summary>
		public IDictionary<object, string> ObjectTypes
		{
			get
			{
				if (_objectTypes == null)
				{
					_objectTypes = new ObservableDictionaryMt<object, string>();
					_objectTypes.Add(SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectType.Undefined, "");
					foreach (eBACnetObjectType ot in System.Enum.GetValues(typeof(eBACnetObjectType)))
					{
						if ((int) ot < 51)
						{
							var typeValue = new SolreZo.BACnet.BACnetBaseLibrary.BACnetObjectType {EnumValue = ot};
							_objectTypes.Add(typeValue, typeValue.ToString());
						}
					}
				}

				return _objectTypes;
			}
		}

		/// <summary>
		/// Built once on first read. The blank entry uses a boxed int -1 key, while real entries
		/// use boxed enum keys; the two key types never compare equal, so the blank entry cannot
		/// collide with an enum member.
		/// </summary>
		public IDictionary<object, string> NotifyTypes
		{
			get
			{
				if (_notifyTypes == null)
				{
					_notifyTypes = new Dictionary<object, string>();
					{
						_notifyTypes.Add(-1, "");
						foreach (SolreZo.BACnet.BACnetBaseLibrary.eBacnetNotifyType nt in System.Enum.GetValues(typeof(SolreZo.BACnet.BACnetBaseLibrary.eBacnetNotifyType)))
						{
							_notifyTypes.Add(nt, nt.ToString());
						}
					}
				}
				return _notifyTypes;
			}
		}

		/// <summary>
		/// Same lazy pattern as NotifyTypes: a boxed int -1 maps to an empty label, then one entry
		/// per event type enum value.
		/// </summary>
		public IDictionary<object, string> EventTypes
		{
			get
			{
				if (_eventTypes == null)
				{
					_eventTypes = new Dictionary<object, string>();
					{
						_eventTypes.Add(-1, "");
						foreach (SolreZo.BACnet.BACnetBaseLibrary.eBACnetEventType et in System.Enum.GetValues(typeof(SolreZo.BACnet.BACnetBaseLibrary.eBACnetEventType)))
						{
							_eventTypes.Add(et, et.ToString());
						}
					}
				}
				return _eventTypes;
			}
		}

		/// <summary>
		/// One dictionary feeds both state columns: a boxed int -1 maps to an empty label, then one
		/// entry per event state enum value.
		/// </summary>
		public IDictionary<object, string> EventStates
		{
			get
			{
				if (_eventStates == null)
				{
					_eventStates = new Dictionary<object, string>();
					{
						_eventStates.Add(-1, "");
						foreach (SolreZo.BACnet.BACnetBaseLibrary.eBacnetEventState es in System.Enum.GetValues(typeof(SolreZo.BACnet.BACnetBaseLibrary.eBacnetEventState)))
						{
							_eventStates.Add(es, es.ToString());
						}
					}
				}
				return _eventStates;
			}
		}

		/// <summary>
		/// Also passed to AddListViewItem for each arrival and gates RefreshSearchResult after
		/// trimming. Switching it back to true re-runs column filtering once to catch up on items
		/// added while it was off.
		/// </summary>
		public bool DoRefresh
		{
			get { return _doRefresh; }
			set
			{
				_doRefresh = value;
				if (_doRefresh)
				{
					RefreshColumnFiltering();
				}
				NotifyPropertyChanged("DoRefresh", false);
			}
		}

		/// <summary>
		/// Joins the headers of the columns currently marked IsSearchKey. With the default layout,
		/// that is eleven headers, from Timestamp through Message, skipping IsSelected, ReceivedAt
		/// and AckRequired.
		/// </summary>
		public string SearchControlToolTip
		{
			get
			{
				List<string> names = ColumnDefinitions.Values.Where(def => def.IsSearchKey).Select(def => def.Header.ToString()).ToList();
				return Resources.EventNotificationsSearchToolTip + string.Join(", ", names);
			}
		}

		public bool SaveProjectSettings { get; set; }

		/// <summary>
		/// Only detaches from the static event. A subscribed controller stays referenced by
		/// BACnetObjectFactory until this runs.
		/// </summary>
		public void CleanUp()
		{
			UnsubscribeToEventNotifications();
		}

		/// <summary>
		/// The event is static, and each call adds another handler, so subscribing twice makes
		/// every notification be added twice.
		/// </summary>
		public void SubscribeToEventNotifications()
		{
			BACnetObjectFactory.ReceivedEventNotification += OnReceivedEventNotification;
		}

		public void UnsubscribeToEventNotifications()
		{
			BACnetObjectFactory.ReceivedEventNotification -= OnReceivedEventNotification;
		}

		/// <summary>
		/// Considers only visible items, so selected items hidden by search or filter are kept. The
		/// list is copied with ToList first, so RemoveListViewItem never alters the sequence being
		/// walked; the walk runs from the end.
		/// </summary>
		public void RemoveSelectedEventNotifications()
		{
			lock (LockRefresh)
			{
				List<BACnetEventNotification> items = VisibleListViewItems.Cast<BACnetEventNotification>().ToList();
				for (int i = items.Count -1; i >= 0; i--)
				{
					BACnetEventNotification notification = items[i];
					if (notification.IsSelected)
					{
						RemoveListViewItem(notification);
					}
				}
			}
		}

		/// <summary>
		/// The root records the executing assembly version and the local time. With visibleOnly, it
		/// also records the search text when search is on and, when filtering is on, every active
		/// column filter that has a value, keyed by column name. The exported items are then the
		/// visible ones; otherwise all items are exported.
		/// </summary>
		public XDocument ExportEventNotificationsToXml(bool visibleOnly)
		{
			var root = new XElement("BACeyeListViewItemsExport",
				new XAttribute("Version", Assembly.GetExecutingAssembly().GetName().Version.ToString()),
				new XAttribute("Date", DateTime.Now.ToString(DateTimeFormat)));
			var xDoc = new XDocument(new XDeclaration("1.0", "UTF-8", "yes"), root);

			if (visibleOnly)
			{
				if (UseSearch)
				{
					var search = new XElement("SearchText", SearchText);
					root.Add(search);
				}
				if (UseFilter)
				{
					var xFilter = new XElement("Filters");
					foreach (KeyValuePair<string, DataGridColumnDefinition> def in ColumnDefinitions.Where(kvp => kvp.Value.IsActiveFilter && kvp.Value.Filter != null))
					{
						var xF = new XElement("Filter") { Value = def.Value.Filter.ToString() };
						var xAtt = new XAttribute("Name", def.Key);
						xF.Add(xAtt);
						xFilter.Add(xF);
					}
					root.Add(xFilter);
				}
			}
		
			// Write the evt items themself
			List<INotifyPropertyChanged> visibleNotifications = visibleOnly ? VisibleListViewItems.ToList() : ListViewItems.ToList();
			var xNotificationsVis = new XElement("ListViewItems", visibleNotifications.Cast<BACnetEventNotification>().Select(n => n.ExportToXml()));
			root.Add(xNotificationsVis);

			return xDoc;
		}

		/// <summary>
		/// Must be called before notifications arrive, because OnReceivedEventNotification invokes
		/// this callback without a null check.
		/// </summary>
		public void SetEventNotificationMaxEntriesCallback(Func<int> getEventNotificationMaxEntries)
		{
			_getEventNotificationMaxEntries = getEventNotificationMaxEntries;
		}

		/// <summary>
		/// Reads the element produced by SaveProjectSetting. Search text is restored even when
		/// there is no Columns element. Any attribute that is missing or fails to parse leaves the
		/// current value in place. Numbers are parsed with the invariant culture to match how they
		/// were written.
		/// </summary>
		public void LoadProjectSettings(XElement xEventNotificationList)
		{
			var xSearchText = xEventNotificationList.Element("SearchText");

			if (xSearchText != null)
			{
				SearchText = xSearchText.Value;
			}

			var xColumns = xEventNotificationList.Element("Columns");
			if (xColumns == null)
				return;

			bool useFilter;
			var xUseFilter = xColumns.Attribute("UseFilter");
			if (xUseFilter != null &&
				bool.TryParse(xUseFilter.Value, out useFilter))
			{
				UseFilter = useFilter;
			}
			
			// Iterates the code's own columns rather than the XML. Saved elements for unknown
			// columns are ignored, and columns absent from the XML keep their defaults.
			foreach (var kvp in ColumnDefinitions)
			{
				var columnName = kvp.Key;
				var columnDefinition = kvp.Value;
				var xDef = xColumns.Element(columnName);
				if (xDef == null)
					continue;

				int index;
				var displayIndex = xDef.Attribute("Index");
				if (displayIndex != null &&
					int.TryParse(displayIndex.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
				{
					columnDefinition.DisplayIndex = index;
				}

				double width;
				var xWidth = xDef.Attribute("Width");
				if (xWidth != null &&
					double.TryParse(xWidth.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out width))
				{
					columnDefinition.Width = width;
				}

				var xFilter = xDef.Element("Filter");
				if (xFilter != null)
				{
					bool isActiveFilter;
					var xFilterIsActive = xFilter.Attribute("IsActive");
					if (xFilterIsActive != null &&
						bool.TryParse(xFilterIsActive.Value, out isActiveFilter))
					{
						columnDefinition.IsActiveFilter = isActiveFilter;
					}

					bool isSearchKey;
					var xIsSearchKey = xFilter.Attribute("IsSearchKey");
					if (xIsSearchKey != null &&
						bool.TryParse(xIsSearchKey.Value, out isSearchKey))
					{
						columnDefinition.IsSearchKey = isSearchKey;
					}

					// SaveProjectSetting writes no text when a column has no filter, so empty text
					// means "no filter" and the current Filter is left untouched.
					if (!string.IsNullOrEmpty(xFilter.Value))
					{
						TryParseFilter(xFilter.Value, columnDefinition);
					}
				}
			}
		}
		
		/// <summary>
		/// Converts saved filter text back into the typed value each filter kind holds and reports
		/// whether that worked; LoadProjectSettings ignores the result. For example, "True" on a
		/// CheckBox column becomes the bool true, while "yes" fails bool.TryParse and leaves Filter
		/// unchanged.
		/// </summary>
		private bool TryParseFilter(string value, DataGridColumnDefinition columnDefinition)
		{
			bool parsed = false;
			switch (columnDefinition.FilterColumnType)
			{
				case DataGridColumnDefinition.eDataGridColumnType.Text:
					columnDefinition.Filter = value;
					parsed = true;
					break;

				case DataGridColumnDefinition.eDataGridColumnType.CheckBox:
					bool b;
					if (parsed = bool.TryParse(value, out b))
					{
						columnDefinition.Filter = b;
					}
					break;

				// ComboBox columns are dispatched by column name to the matching enum.
				// Enum.TryParse reads the name that the enum's ToString wrote when saving.
				// ObjectType is a ComboBox column with no case here, so its saved filter is not
				// restored and false is returned.
				case DataGridColumnDefinition.eDataGridColumnType.ComboBox:
					switch (columnDefinition.ColumnName)
					{
						case ColumnNameNotifyType:
							SolreZo.BACnet.BACnetBaseLibrary.eBacnetNotifyType nt;
							if (parsed = System.Enum.TryParse(value, out nt))
								columnDefinition.Filter = nt;
							break;
						case ColumnNameEventType:
							SolreZo.BACnet.BACnetBaseLibrary.eBACnetEventType et;
							if (parsed = System.Enum.TryParse(value, out et))
								columnDefinition.Filter = et;
							break;
						case ColumnNameFromState:
						case ColumnNameToState:
							SolreZo.BACnet.BACnetBaseLibrary.eBacnetEventState es;
							if (parsed = System.Enum.TryParse(value, out es))
								columnDefinition.Filter = es;
							break;
					}
					break;
			}
			return parsed;
		}

		/// <summary>
		/// Writes every column with its Index, Width, IsActive and IsSearchKey values, formatted
		/// with the invariant culture. A width of 120.5 is stored as "120.5" even under a
		/// comma-decimal locale. The search text is written only while UseSearch is on.
		/// </summary>
		public XElement SaveProjectSetting()
		{
			var xControl = new XElement("EventNotificationList");
			if (UseSearch)
			{
				var search = new XElement("SearchText", SearchText);
				xControl.Add(search);
			}

			var xColumns = new XElement("Columns", new XAttribute("UseFilter", UseFilter.ToString(CultureInfo.InvariantCulture)));
			xControl.Add(xColumns);
			foreach (var kvp in ColumnDefinitions)
			{
				var columnName = kvp.Key;
				var columnDefinition = kvp.Value;
				var xDef = new XElement(columnName, new XAttribute("Index", columnDefinition.DisplayIndex.ToString(CultureInfo.InvariantCulture))
														, new XAttribute("Width", columnDefinition.Width.ToString(CultureInfo.InvariantCulture)));
				var xFilter = new XElement("Filter", new XAttribute("IsActive", columnDefinition.IsActiveFilter.ToString(CultureInfo.InvariantCulture))
														, new XAttribute("IsSearchKey", columnDefinition.IsSearchKey.ToString(CultureInfo.InvariantCulture)));
				if (columnDefinition.Filter != null)
				{
					xFilter.Value = columnDefinition.Filter.ToString();
				}
				xDef.Add(xFilter);
				xColumns.Add(xDef);
			}

			return xControl;
		}

		/// <summary>
		/// Affects only currently visible items; hidden items keep their selection.
		/// </summary>
		public void SetSelectionOfAllVisibleEventNotifications(bool isSelected)
		{
			foreach (BACnetEventNotification notification in VisibleListViewItems)
			{
				notification.IsSelected = isSelected;
			}
		}
		
		/// <summary>
		/// The notification object is built before the lock is taken. Inside the lock, the item is
		/// added and then both lists are trimmed to the callback's limit.
		/// </summary>
		void OnReceivedEventNotification(object sender, BACnetReceivedEventNotificationEventArgs eventArgs)
		{
			var notification = new BACnetEventNotification(eventArgs);
			lock (receiveNotificationLock)
			{
				AddListViewItem(notification, DoRefresh);

				// clean up of old entries, should only delete one element
				bool modified = false;
				// Each list is trimmed on its own, oldest ReceivedAt first, and the sort is redone
				// for every removal. With a limit of 1000, the 1001st arrival removes exactly one
				// item. Lowering the limit to 800 makes the next arrival remove 201 items. The
				// filtered list drops its own oldest entry, which need not be the one dropped from
				// the full list.
				foreach (var list in new[] { ListViewItems, FilteredListViewItems })
				{
					while (list.Count > _getEventNotificationMaxEntries())
					{
						var orderedList = list.List.Cast<BACnetEventNotification>().OrderBy(x => x.ReceivedAt);
						var notificationToRemove = orderedList.First();
						if (notificationToRemove != null)
						{
							list.Remove(notificationToRemove);
							modified = true;
						}
					}
				}

				// The search result is refreshed only when something was removed and refreshing is
				// enabled; otherwise AddListViewItem's own DoRefresh handling applies.
				if (modified && DoRefresh)
				{
					RefreshSearchResult();
				}
			}
		}

		/// <summary>
		/// With no search words, every event notification matches. Each IsSearchKey column is
		/// rendered as text and passed to CheckSearchText with the same check array. The loop stops
		/// at the first column whose call returns true, so the result comes from the last column
		/// evaluated. If no column is a search key, the result stays true.
		/// </summary>
		protected override bool SearchListViewItem(INotifyPropertyChanged _listViewItem)
		{
			BACnetEventNotification listViewItem = _listViewItem as BACnetEventNotification;
			if (listViewItem == null)
				return false;

			var words = SearchTextArray;
			if (words == null)
				return true;

			var check = new bool[words.Length];
			bool retVal = true;

			foreach (var kvp in ColumnDefinitions)
			{
				var columnName = kvp.Key;
				var columnDefinition = kvp.Value;
				if (!columnDefinition.IsSearchKey)
					continue;

				switch (columnName)
				{
					case ColumnNameIsSelected:
						retVal = CheckSearchText(words, listViewItem.IsSelected.ToString(CultureInfo.InvariantCulture), check);
						break;
					case ColumnNameReceivedAt:
						retVal = CheckSearchText(words, listViewItem.ReceivedAt.ToString(DateTimeFormat, CultureInfo.InvariantCulture), check);
						break;
					case ColumnNameTimestamp:
						// Unlike the other columns, Timestamp is turned into text with its own
						// parameterless ToString.
						retVal = CheckSearchText(words, listViewItem.Timestamp.ToString(), check);
						break;
					case ColumnNameDeviceId:
						retVal = CheckSearchText(words, listViewItem.DeviceId.ToString(CultureInfo.InvariantCulture), check);
						break;
					case ColumnNameObjectType:
						retVal = CheckSearchText(words, listViewItem.ObjectTypeShortName, check);
						break;
					case ColumnNameObjectInstNo:
						retVal = CheckSearchText(words, listViewItem.ObjectInstNo.ToString(CultureInfo.InvariantCulture), check);
						break;
					case ColumnNameNotificationClass:
						retVal = CheckSearchText(words, listViewItem.NotificationClass.ToString(CultureInfo.InvariantCulture), check);
						break;
					case ColumnNameNotifyType:
						retVal = CheckSearchText(words, listViewItem.NotifyTypeName, check);
						break;
					case ColumnNameEventType:
						retVal = CheckSearchText(words, listViewItem.EventTypeName, check);
						break;
					case ColumnNameFromState:
						retVal = CheckSearchText(words, listViewItem.FromStateName, check);
						break;
					case ColumnNameToState:
						retVal = CheckSearchText(words, listViewItem.ToStateName, check);
						break;
					case ColumnNamePriority:
						retVal = CheckSearchText(words, listViewItem.Priority.ToString(CultureInfo.InvariantCulture), check);
						break;
					case ColumnNameAckRequired:
						retVal = CheckSearchText(words, listViewItem.AckRequired.ToString(CultureInfo.InvariantCulture), check);
						break;
					case ColumnNameMessage:
						retVal = CheckSearchText(words, listViewItem.Message, check);
						break;
				}

				if (retVal) break;
			}
			return retVal;
		}

		/// <summary>
		/// All active column filters must pass. The loop stops at the first failing column, and an
		/// item that is not a BACnetEventNotification is always rejected. ReceivedAt is compared as
		/// text in DateTimeFormat, while every other column passes its raw value to
		/// CheckFilterValue.
		/// </summary>
		protected override bool FilterListViewItem(INotifyPropertyChanged _listViewItem)
		{
			var listViewItem = _listViewItem as BACnetEventNotification;
			if (listViewItem == null)
				return false;

			bool retVal = true;
			foreach (KeyValuePair<string, DataGridColumnDefinition> kvp in ColumnDefinitions)
			{
				var columnName = kvp.Key;
				var columnDefinition = kvp.Value;
				if (!columnDefinition.IsActiveFilter)
					continue;

				switch (columnName)
				{
					case ColumnNameIsSelected:
						retVal = CheckFilterValue(columnDefinition, listViewItem.IsSelected);
						break;
					case ColumnNameReceivedAt:
						retVal = CheckFilterValue(columnDefinition, listViewItem.ReceivedAt.ToString(DateTimeFormat, CultureInfo.InvariantCulture));
						break;
					case ColumnNameTimestamp:
						retVal = CheckFilterValue(columnDefinition, listViewItem.Timestamp);
						break;
					case ColumnNameDeviceId:
						retVal = CheckFilterValue(columnDefinition, listViewItem.DeviceId);
						break;
					case ColumnNameObjectType:
						// Filters on the ObjectType value, matching the ObjectTypes combo keys,
						// not on the short name the column displays.
						retVal = CheckFilterValue(columnDefinition, listViewItem.ObjectType);
						break;
					case ColumnNameObjectInstNo:
						retVal = CheckFilterValue(columnDefinition, listViewItem.ObjectInstNo);
						break;
					case ColumnNameNotificationClass:
						retVal = CheckFilterValue(columnDefinition, listViewItem.NotificationClass);
						break;
					case ColumnNameNotifyType:
						retVal = CheckFilterValue(columnDefinition, listViewItem.NotifyType);
						break;
					case ColumnNameEventType:
						retVal = CheckFilterValue(columnDefinition, listViewItem.EventType);
						break;
					case ColumnNameFromState:
						retVal = CheckFilterValue(columnDefinition, listViewItem.FromState);
						break;
					case ColumnNameToState:
						retVal = CheckFilterValue(columnDefinition, listViewItem.ToState);
						break;
					case ColumnNamePriority:
						retVal = CheckFilterValue(columnDefinition, listViewItem.Priority);
						break;
					case ColumnNameAckRequired:
						retVal = CheckFilterValue(columnDefinition, listViewItem.AckRequired);
						break;
					case ColumnNameMessage:
						retVal = CheckFilterValue(columnDefinition, listViewItem.Message);
						break;
				}

				if (!retVal) break;
			}
			return retVal;
		}
	}
}
