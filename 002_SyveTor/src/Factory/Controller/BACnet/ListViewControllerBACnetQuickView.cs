/*
 * Keeps a keyed list of BACnet points for a quick-view grid, defines the grid's columns, saves and
 * restores the list and column visibility as XML, and starts or stops a subscription for each
 * entry. Each point is keyed by device number, object type and instance number;
 * AddItemToObjectList drops duplicate keys, and removal stops the entry's subscription. Long add,
 * remove and load runs report through the progress properties and poll a BackgroundWorker, which
 * is kept in CurrentBackgroundWorker so CancelPendingProgress can reach it. AddItems waits until
 * IsLoaded, which only OnQuickViewLoaded sets and OnQuickViewClosing clears.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SolreZo.BACnet.BACnetBaseLibrary;

namespace SyveTor.Factory.Controller.BACnet
{
	/// <summary>
	/// Grid controller whose rows are BACnetQuickViewItem entries; ListViewItems,
	/// ColumnDefinitions, RefreshColumnFiltering and NotifyPropertyChanged come from the base
	/// class.
	/// </summary>
	public class ListViewControllerBACnetQuickView : ListViewController
	{
		#region [ Column Name Constants ]

		// ReSharper disable InconsistentNaming
		private const string ColumnNameIsSelected = "IsSelected";
		/// <summary>
		/// These names are the keys of ColumnDefinitions, and for text columns also the binding
		/// paths. ColumnNameObjectType is also the XML attribute name for saved items, so renaming
		/// a constant changes what LoadQuickViewListEntries can read back.
		/// </summary>
		private const string ColumnNameStatusInAlarm = "StatusInAlarm";
		private const string ColumnNameStatusFault = "StatusFault";
		private const string ColumnNameIsOutOfService = "IsOutOfService";
		private const string ColumnNameOverridden = "Overridden";
		private const string ColumnNameObjectType = "ObjectType";
		private const string ColumnNameObjectName = "ObjectName";
		private const string ColumnNameObjectDescription = "ObjectDescription";
		private const string ColumnNameInstanceNumber = "InstanceNumber";
		private const string ColumnNameDeviceNumber = "DeviceNumber";
		private const string ColumnNameDeviceName = "DeviceName";
		private const string ColumnNameDeviceDescription = "DeviceDescription";
		private const string ColumnNameDeviceLocation = "DeviceLocation";
		private const string ColumnNameModelName = "ModelName";
		private const string ColumnNamePresentValue = "PresentValue";
		private const string ColumnNameTimeOfLastChange = "TimeOfLastChange";
		private const string ColumnNameCovStatus = "CovStatus";

		// ReSharper restore InconsistentNaming
		#endregion

		#region [ Ctor/Init ]

		public ListViewControllerBACnetQuickView(Project currentProject)
		{
			CurrentProject = currentProject;
			// Columns must exist before LoadQuickViewListEntries, which only updates the IsHidden
			// flag of columns already in the dictionary.
			InitColumnDefinitions();

			// A maximum of 1 gives the progress bars a nonzero range before any operation sets the
			// real counts.
			_progressMaximum = 1;
			_progressValue = 0;

			_progressSubMaximum = 1;
			_progressSubValue = 0;
		}

		/// <summary>
		/// Writes a QuickView element with one ColumnDefinitions child and one QuickViewItem per
		/// entry. Only each item's three key values are stored; names, values and the live object
		/// are rebuilt after loading. For example, device 100, AnalogInput 3 becomes QuickViewItem
		/// DeviceInstanceNumber="100" ObjectInstanceNumber="3" ObjectType="AnalogInput".
		/// </summary>
		public XElement SaveQuickViewListEntries()
		{
			var xQuickViewListNode = new XElement("QuickView");
			var xColumnDefsNode = new XElement("ColumnDefinitions");
			xQuickViewListNode.Add(xColumnDefsNode);
			foreach (DataGridColumnDefinition columnDefinition in ColumnDefinitions.Values)
			{
				xColumnDefsNode.Add(new XElement("ColumnDefinition",
					new XAttribute("ColumnName", columnDefinition.ColumnName),
					new XAttribute("IsHidden", columnDefinition.IsHidden)));
			}
			// ToList takes a snapshot, so the loop sees a fixed set of entries.
			foreach (var item in ListViewItems.Cast<BACnetQuickViewItem>().ToList())
			{
				xQuickViewListNode.Add(new XElement("QuickViewItem",
					new XAttribute("DeviceInstanceNumber", item.DeviceNumber),
					new XAttribute("ObjectInstanceNumber", item.InstanceNumber),
					new XAttribute(ColumnNameObjectType, item.ObjectType)));
			}
			return xQuickViewListNode;
		}

		/// <summary>
		/// Restores the items first and the column visibility second, then refreshes the filter and
		/// CanShowQuickView once. The restored items hold only their key values, and their objects
		/// stay null until OnQuickViewLoaded or SubscribeObject fills them.
		/// </summary>
		public void LoadQuickViewListEntries(XElement xQuickViewListNode)
		{
			var xQueryQVItems = xQuickViewListNode.XPathSelectElements("QuickViewItem");
			foreach (var xQVItem in xQueryQVItems)
			{
				XAttribute attrDeviceInstanceNumber = xQVItem.Attribute("DeviceInstanceNumber");
				XAttribute attrObjectInstanceNumber = xQVItem.Attribute("ObjectInstanceNumber");
				XAttribute attrObjectType = xQVItem.Attribute(ColumnNameObjectType);
				uint devInstanceNumber;
				uint objInstanceNumber;
				eBACnetObjectType objectType;
				// The && chain skips an entry if any attribute is missing or fails to parse. For
				// example, ObjectInstanceNumber="-1" fails uint.TryParse, so that entry is
				// silently left out. Enum.TryParse accepts the enum's name, which is how the saved
				// value is written.
				if (attrDeviceInstanceNumber != null && uint.TryParse(attrDeviceInstanceNumber.Value, out devInstanceNumber)
					&& attrObjectInstanceNumber != null && uint.TryParse(attrObjectInstanceNumber.Value, out objInstanceNumber)
					&& attrObjectType != null && Enum.TryParse(attrObjectType.Value, out objectType))
				{
					// Names and descriptions are empty and the object is null; AddItemToObjectList
					// ignores the entry if its key is already in the list.
					var item = new BACnetQuickViewItem(devInstanceNumber, string.Empty, string.Empty, string.Empty, string.Empty, objectType, objInstanceNumber, null);
					AddItemToObjectList(item);
				}
			}
			// Only the first ColumnDefinitions element is read; any later one is ignored.
			var xQueryDefs = xQuickViewListNode.XPathSelectElements("ColumnDefinitions");
			if (xQueryDefs.Any())
			{
				var xDefs = xQueryDefs.First();
				foreach (var xDef in xDefs.XPathSelectElements("ColumnDefinition"))
				{
					XAttribute attrColumnName = xDef.Attribute("ColumnName");
					XAttribute attrIsHidden = xDef.Attribute("IsHidden");
					bool isHidden;
					DataGridColumnDefinition columnDefinition;
					// Saved names with no matching column are skipped, and only IsHidden is
					// restored; width and order come from InitColumnDefinitions.
					if (attrColumnName != null && attrIsHidden != null && bool.TryParse(attrIsHidden.Value, out isHidden)
						&& ColumnDefinitions.TryGetValue(attrColumnName.Value, out columnDefinition))
					{
						columnDefinition.IsHidden = isHidden;
					}
				}
			}
			// Reapplies filtering so the restored hidden flags and new rows take effect.
			// CanShowQuickView is derived from the item count, so its change must be announced by
			// hand.
			RefreshColumnFiltering();
			NotifyPropertyChanged("CanShowQuickView");
		}

		/// <summary>
		/// Builds seventeen columns. Display order follows the order of the blocks below, not the
		/// order of the constants. The five leading template columns have no header or binding, are
		/// 20 wide and fixed, and filter by check box. The text columns bind to the property of the
		/// same name, can be sorted and resized, and are search keys.
		/// </summary>
		private void InitColumnDefinitions()
		{
			// Post-increment gives the first column index 0 and the last (CovStatus) index 16, so
			// moving a block moves its column in the grid.
			int displayIndex = 0;
			var iconColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameIsSelected,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
				Width = 20,
				CanUserResize = false,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = false,
				CanUserSort = false,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
			};
			ColumnDefinitions.Add(iconColumnDef.ColumnName, iconColumnDef);

			var statusInAlarmColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameStatusInAlarm,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
				Width = 20,
				CanUserResize = false,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = false,
				CanUserSort = false,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
			};
			ColumnDefinitions.Add(statusInAlarmColumnDef.ColumnName, statusInAlarmColumnDef);

			var faultColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameStatusFault,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
				Width = 20,
				CanUserResize = false,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = false,
				CanUserSort = false,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
			};
			ColumnDefinitions.Add(faultColumnDef.ColumnName, faultColumnDef);

			var isOutOfServiceColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameIsOutOfService,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
				Width = 20,
				CanUserResize = false,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = false,
				CanUserSort = false,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
			};
			ColumnDefinitions.Add(isOutOfServiceColumnDef.ColumnName, isOutOfServiceColumnDef);

			var overriddenColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameOverridden,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
				Width = 20,
				CanUserResize = false,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = false,
				CanUserSort = false,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
			};
			ColumnDefinitions.Add(overriddenColumnDef.ColumnName, overriddenColumnDef);

			var instanceNumberColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameInstanceNumber,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.BACnet_ID,
				Width = 75,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameInstanceNumber,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(instanceNumberColumnDef.ColumnName, instanceNumberColumnDef);

			var deviceNumberColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameDeviceNumber,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.Device,
				Width = 75,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameDeviceNumber,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(deviceNumberColumnDef.ColumnName, deviceNumberColumnDef);

			var deviceNameColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameDeviceName,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = PropertyLabel.Device_Name,
				Width = 150,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameDeviceName,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(deviceNameColumnDef.ColumnName, deviceNameColumnDef);

			var deviceDescriptionColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameDeviceDescription,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = PropertyLabel.Device_Description,
				Width = 150,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameDeviceDescription,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(deviceDescriptionColumnDef.ColumnName, deviceDescriptionColumnDef);

			var deviceLocationColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameDeviceLocation,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = PropertyLabel.Device_Location,
				Width = 150,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameDeviceLocation,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(deviceLocationColumnDef.ColumnName, deviceLocationColumnDef);

			var modelNameColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameModelName,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = PropertyLabel.Model_Name,
				Width = 150,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameModelName,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(modelNameColumnDef.ColumnName, modelNameColumnDef);
			
			// Object type comes after the device columns even though its constant is declared
			// earlier; only this sequence sets the display index.
			var objectTypeColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameObjectType,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = PropertyLabel.Object_Type,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameObjectType,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(objectTypeColumnDef.ColumnName, objectTypeColumnDef);

			var objectNameColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameObjectName,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = PropertyLabel.Object_Name,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameObjectName,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(objectNameColumnDef.ColumnName, objectNameColumnDef);

			var objectDescriptionColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameObjectDescription,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = PropertyLabel.Object_Description,
				Width = 150,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameObjectDescription,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(objectDescriptionColumnDef.ColumnName, objectDescriptionColumnDef);

			var presentValueColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNamePresentValue,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = PropertyLabel.Present_Value,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNamePresentValue,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(presentValueColumnDef.ColumnName, presentValueColumnDef);

			var timeStampColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameTimeOfLastChange,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				Header = Resources.TimeOfLastChange,
				Width = 100,
				CanUserResize = true,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = true,
				CanUserSort = true,
				BindingPath = ColumnNameTimeOfLastChange,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
				IsSearchKey = true
			};
			ColumnDefinitions.Add(timeStampColumnDef.ColumnName, timeStampColumnDef);

			// Unlike the other template columns, the COV status column has a header and a width of
			// 40.
			var covSubscribedColumnDef = new DataGridColumnDefinition
			{
				ColumnName = ColumnNameCovStatus,
				ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
				Header = Resources.QuickView__CovStatus,
				Width = 40,
				CanUserResize = false,
				DisplayIndex = displayIndex++,
				CanUserReorder = false,
				IsReadOnly = false,
				CanUserSort = false,
				IsActiveFilter = true,
				FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox
			};
			ColumnDefinitions.Add(covSubscribedColumnDef.ColumnName, covSubscribedColumnDef);
		}

		#endregion

		public Project CurrentProject { get; private set; }
		protected bool IsLoaded { get; set; }

		public bool CanShowQuickView
		{
			// Computed from the count, so code that changes ListViewItems has to raise
			// NotifyPropertyChanged("CanShowQuickView") itself.
			get { return ListViewItems.Count > 0; }
		}

		#region [ Progress ]

		/// <summary>
		/// Has no backing field; the IsProgress setter raises change notifications for both names.
		/// </summary>
		public bool IsNotInProgress { get { return !IsProgress; } }

		private bool _isProgress;
		public bool IsProgress
		{
			get
			{
				return _isProgress;
			}
			set
			{
				if (_isProgress != value)
				{
					_isProgress = value;
					NotifyPropertyChanged("IsProgress");
					NotifyPropertyChanged("IsNotInProgress");
					// Resetting the value when a run ends means the next run starts its bar at 0.
					if (!_isProgress)
					{
						ProgressValue = 0;
					}
				}
			}
		}

		private int _progressMaximum;
		public int ProgressMaximum
		{
			get
			{
				return _progressMaximum;
			}
			set
			{
				if (_progressMaximum != value)
				{
					_progressMaximum = value;
					NotifyPropertyChanged("ProgressMaximum");
				}
			}
		}

		private int _progressValue;
		public int ProgressValue
		{
			get
			{
				return _progressValue;
			}
			set
			{
				if (_progressValue != value)
				{
					_progressValue = value;
					NotifyPropertyChanged("ProgressValue");
				}
			}
		}

		private bool _isSubProgress;
		public bool IsSubProgress
		{
			get
			{
				return _isSubProgress;
			}
			set
			{
				if (_isSubProgress != value)
				{
					// Sub-progress also switches IsProgress, so while OnQuickViewLoaded runs
					// IsNotInProgress is false and CancelPendingProgress can cancel it.
					IsProgress = value;
					_isSubProgress = value;
					NotifyPropertyChanged("IsSubProgress");
					if (!_isSubProgress)
					{
						ProgressSubValue = 0;
					}
				}
			}
		}

		private int _progressSubMaximum;
		public int ProgressSubMaximum
		{
			get
			{
				return _progressSubMaximum;
			}
			set
			{
				if (_progressSubMaximum != value)
				{
					_progressSubMaximum = value;
					NotifyPropertyChanged("ProgressSubMaximum");
				}
			}
		}

		private int _progressSubValue;
		public int ProgressSubValue
		{
			get
			{
				return _progressSubValue;
			}
			set
			{
				if (_progressSubValue != value)
				{
					_progressSubValue = value;
					NotifyPropertyChanged("ProgressSubValue");
				}
			}
		}

		#endregion

		/// <summary>
		/// Holds the worker of the running operation. It is set at the start and cleared in
		/// finally, so it is null whenever nothing is running.
		/// </summary>
		private BackgroundWorker CurrentBackgroundWorker { get; set; }

		/// <summary>
		/// Removes the given instances, advancing ProgressValue once per removal. bw may be null,
		/// in which case the run cannot be cancelled. Returns at once if cancellation was already
		/// requested.
		/// </summary>
		public void RemoveItems(List<BACnetQuickViewItem> listToRemove, BackgroundWorker bw)
		{
			// check if the worker has not been canceled
			if (bw != null && bw.CancellationPending)
			{
				return;
			}

			CurrentBackgroundWorker = bw;
			IsProgress = true;
			try
			{
				// The range equals the list size. For example, 4 items run from 0 to 4, or stop
				// short if cancelled.
				ProgressMaximum = listToRemove.Count;
				ProgressValue = 0;
				foreach (BACnetQuickViewItem item in listToRemove)
				{
					RemoveItemFromObjectList(item);
					// Checked after each removal, so the item removed when cancellation is seen
					// stays removed but is not counted.
					if (bw != null && bw.CancellationPending)
					{
						break;
					}
					ProgressValue += 1;
				}
				// Runs even after a cancelled break, so the grid matches whatever was actually
				// removed.
				RefreshColumnFiltering();
				NotifyPropertyChanged("CanShowQuickView");
			}
			finally
			{
				IsProgress = false;
				CurrentBackgroundWorker = null;
			}
		}

		public void RemoveItemsByKey(List<BACnetQuickViewItem> listToRemove, BackgroundWorker bw)
		{
			// Maps each requested item to the entry in the list with the same device number,
			// object type and instance number, and drops those with no match. Callers can
			// therefore pass items built elsewhere; RemoveItems then receives the list's own
			// instances.
			var lstFiltered = listToRemove.Select(item => ListViewItems.Cast<BACnetQuickViewItem>().FirstOrDefault(i => item.DeviceNumber == i.DeviceNumber && item.ObjectType == i.ObjectType && item.InstanceNumber == i.InstanceNumber)).Where(removedItem => removedItem != null).ToList();
			RemoveItems(lstFiltered, bw);
		}

		private void RemoveItemFromObjectList(BACnetQuickViewItem item)
		{
			// The subscription is stopped only when the entry was really in the list.
			if (ListViewItems.Remove(item))
			{
				item.StopSubscription();
			}
		}
		
		#region [ Items ]

		/// <summary>
		/// Polls every 50 ms, sleeping on the calling thread, until OnQuickViewLoaded has finished
		/// with the window open. Only cancellation or IsLoaded ends the wait.
		/// </summary>
		public void AddItems(List<BACnetQuickViewItem> listToAdd, BackgroundWorker bw)
		{
			while (!IsLoaded)
			{
				if (bw != null && bw.CancellationPending)
				{
					return;
				}
				Thread.Sleep(50);
			}
			CurrentBackgroundWorker = bw;
			IsProgress = true;
			try
			{
				ProgressMaximum = listToAdd.Count;
				ProgressValue = 0;
				foreach (BACnetQuickViewItem item in listToAdd)
				{
					AddItemToObjectList(item);
					// As in RemoveItems, an item added just before cancellation is seen stays
					// added and uncounted.
					if (bw != null && bw.CancellationPending)
					{
						break;
					}
					ProgressValue += 1;
				}
				RefreshColumnFiltering();
				NotifyPropertyChanged("CanShowQuickView");
			}
			finally
			{
				IsProgress = false;
				CurrentBackgroundWorker = null;
			}
		}

		/// <summary>
		/// Adds the item if its key is new, then tries to subscribe it; on failure its object is
		/// cleared, so OnQuickViewLoaded will try again. For a duplicate key, the only thing taken
		/// from the new item is its object. For example, an existing (100, AnalogInput, 3) with a
		/// null object takes the new item's object and subscribes, and every other field of the new
		/// item is dropped.
		/// </summary>
		private void AddItemToObjectList(BACnetQuickViewItem item)
		{
			BACnetQuickViewItem existingItem = ListViewItems.Cast<BACnetQuickViewItem>().FirstOrDefault(i => item.DeviceNumber == i.DeviceNumber && item.ObjectType == i.ObjectType && item.InstanceNumber == i.InstanceNumber);
			if (existingItem == null)
			{
				ListViewItems.Add(item);
				if (!item.StartSubscription(CurrentProject))
				{
					item.BacNetObject = null;
				}
			}
			else
			{
				if (existingItem.BacNetObject == null && item.BacNetObject != null)
				{
					existingItem.BacNetObject = item.BacNetObject;
					if (!existingItem.StartSubscription(CurrentProject))
					{
						existingItem.BacNetObject = null;
					}
				}
			}
		}
		#endregion

		#region [ Load / Unload ]

		/// <summary>
		/// Clearing QuickViewWindowIsOpen before cancelling makes a running OnQuickViewLoaded end
		/// with IsLoaded false. It also makes SubscribeObject ignore late callbacks, and sends
		/// AddItems back to waiting.
		/// </summary>
		public void OnQuickViewClosing()
		{
			CurrentProject.QuickViewWindowIsOpen = false;
			CurrentProject.QuickViewWindow = null;
			CancelPendingProgress();
			IsLoaded = false;
		}

		/// <summary>
		/// Resolves every entry without an object, device by device. ProgressValue counts devices
		/// and ProgressSubValue counts objects within the current device. bw is used without a null
		/// check here, so a worker must be passed.
		/// </summary>
		public void OnQuickViewLoaded(BackgroundWorker bw)
		{
			CurrentProject.QuickViewWindowIsOpen = true;
			CurrentBackgroundWorker = bw;
			IsSubProgress = true;
			try
			{
				// ReSharper disable AccessToModifiedClosure
				var lstPresentObjects = ListViewItems.Cast<BACnetQuickViewItem>().ToList();
				// For example, five entries, with three on device 100 and two on device 200, one
				// of which already has its object: four need loading, in two groups, so
				// ProgressMaximum is 2.
				var lstLoadingObjects = lstPresentObjects.Where(i => i.BacNetObject == null).ToList();
				var lstLoadingObjectsByDevice = lstLoadingObjects.GroupBy(obj => obj.DeviceNumber, obj => obj).ToList();
				ProgressMaximum = lstLoadingObjectsByDevice.Count();
				ProgressValue = 0;
				foreach (var grpNumbers in lstLoadingObjectsByDevice)
				{
					BACnetDevice dev;
					// A device missing from DevicePool leaves its entries unresolved, but the
					// device still counts toward ProgressValue.
					if (ItemsStore.DevicePool.TryGetValue(grpNumbers.Key, out dev))
					{
						var lstQuickViewItems = grpNumbers.ToList();
						ProgressSubMaximum = lstQuickViewItems.Count;
						ProgressSubValue = 0;
						// With fewer than two entries in dev.Instance.Objects, the wanted ids are
						// requested through LoadObjectsForDevice; in that branch only
						// SubscribeObject advances the sub-progress. Otherwise the objects are
						// looked up in dev.BACnetObjects.
						if (dev.Instance.Objects.Count < 2)
						{
							List<BACnetObjectId> lstObjectId = lstQuickViewItems.Select(qvi => new BACnetObjectId((BACnetObjectType)qvi.ObjectType, qvi.InstanceNumber)).ToList();
							LoadObjectsForDevice(dev, lstObjectId, bw);
						}
						else
						{
							foreach (BACnetQuickViewItem qvi in lstQuickViewItems)
							{
								BACnetObject obj;
								if (dev.BACnetObjects.TryGetValue(new BACnetObjectId((BACnetObjectType)qvi.ObjectType, qvi.InstanceNumber), out obj))
								{
									qvi.BacNetObject = obj;
									if (!qvi.StartSubscription(CurrentProject))
									{
										qvi.BacNetObject = null;
									}
									// Counts only objects that were found, so the sub bar may stop
									// below its maximum.
									ProgressSubValue += 1;
								}
								if (bw.CancellationPending)
								{
									break;
								}
							}
						}
					}
					// Catches a cancel seen in the inner loop, stopping the device loop before the
					// next group.
					if (bw.CancellationPending)
					{
						break;
					}
					ProgressValue += 1;
				}
				// ReSharper restore AccessToModifiedClosure
			}
			finally
			{
				IsSubProgress = false;
				CurrentBackgroundWorker = null;
				// IsLoaded stays false if the window was closed while loading, so AddItems keeps
				// waiting.
				IsLoaded = CurrentProject.QuickViewWindowIsOpen;
			}
		}

		/// <summary>
		/// Only asks the current worker to cancel and does not wait. The running operation stops at
		/// its next CancellationPending check and clears its state in its finally block.
		/// </summary>
		public void CancelPendingProgress()
		{
			BackgroundWorker bw = CurrentBackgroundWorker;
			// The worker is read before this check; when no operation is running there is nothing
			// to cancel.
			if (IsNotInProgress)
			{
				return;
			}
			if (bw != null && bw.IsBusy)
			{
				if (bw.WorkerSupportsCancellation)
				{
					bw.CancelAsync();
				}
			}
		}

		/// <summary>
		/// Entries stay in the list but lose their objects, so a later OnQuickViewLoaded resolves
		/// and subscribes all of them again.
		/// </summary>
		public void StopAllSubscriptions()
		{
			CancelPendingProgress();
			var lstPresentObjects = ListViewItems.Cast<BACnetQuickViewItem>().ToList();
			foreach (BACnetQuickViewItem obj in lstPresentObjects)
			{
				obj.StopSubscription();
				obj.BacNetObject = null;
			}
		}

		#endregion

		#region [ Load Objects ]

		/// <summary>
		/// Pauses the store's other loading under a new Guid token and loads only the requested ids
		/// for this device. A temporary LoadingStatus handler calls StopLoading once the worker is
		/// cancelled. The finally block removes the handler and resumes loading with the same
		/// token, so every BreakLoading is paired with a ResumeLoading.
		/// </summary>
		private void LoadObjectsForDevice(BACnetDevice bacNetDevice, IEnumerable<BACnetObjectId> objectIds, BackgroundWorker bw)
		{
			Guid guid = Guid.NewGuid();
			IList<BACnetObject> lstAllObjectsInDevice = ItemsStore.SharedInstance.BreakLoading(guid);
			EventHandler<BACeyeLoadingObjectsEventArgs> loadingObjectsHandler = delegate
			{
				if (bw.CancellationPending)
				{
					ItemsStore.SharedInstance.StopLoading();
				}
			};
			ItemsStore.SharedInstance.LoadingStatus += loadingObjectsHandler;
			try
			{
				ItemsStore.SharedInstance.LoadObjectsForDevice(lstAllObjectsInDevice, bacNetDevice, objectIds, false);
			}
			finally
			{
				ItemsStore.SharedInstance.LoadingStatus -= loadingObjectsHandler;
				ItemsStore.SharedInstance.ResumeLoading(guid);
			}
		}
		#endregion

		/// <summary>
		/// Fills in the entry matching the object's device number, type and instance, but only
		/// while the window is open and only if that entry has no object yet. It also attaches the
		/// device from the pool when present, and clears the object again if subscribing fails.
		/// </summary>
		public void SubscribeObject(BACnetObject bacNetObject)
		{
			if (!CurrentProject.QuickViewWindowIsOpen)
			{
				return;
			}
			BACnetQuickViewItem item = ListViewItems.Cast<BACnetQuickViewItem>().FirstOrDefault (obj => obj.DeviceNumber == bacNetObject.Obj.Device.InstNumber
																						 && (BACnetObjectType)obj.ObjectType == bacNetObject.Obj.ObjectType
																						 && obj.InstanceNumber == bacNetObject.Obj.InstanceNumber);
			if (item != null && item.BacNetObject == null)
			{
				item.BacNetObject = bacNetObject;
				BACnetDevice dev;
				if (ItemsStore.DevicePool.TryGetValue(bacNetObject.Obj.Device.InstNumber, out dev))
				{
					item.BacNetDevice = dev;
				}
				if (!item.StartSubscription(CurrentProject))
				{
					item.BacNetObject = null;
				}
				// The cap keeps the sub bar from passing its maximum when more objects arrive than
				// were counted for the current device.
				if (ProgressSubValue < ProgressSubMaximum)
				{
					ProgressSubValue += 1;
				}
			}
		}
	}
}
