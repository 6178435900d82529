using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using SyveTor.Model;
using SyveTor.StringTables;
using SyveTor.Tools;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Factory.Controller
{
    /// <summary>
    /// Controller of the EDE export: lists the project's devices (rows are EDEDevice) and writes
    /// the objects of the selected ones as an EDE file (engineering data exchange, one CSV row per
    /// object).
    /// </summary>
    public class EDEExportController : ListViewController
    {
        private const string ColumnNameIsSelectedForExport = "IsSelectedForExport";
        private const string ColumnNameInstNumber = "InstNumber";
        private const string ColumnNameDeviceName = "DeviceName";
        private const string ColumnNameDeviceDescription = "DeviceDescription";
        private const string ColumnNameLocation = "Location";
        private const string ColumnNameModelName = "ModelName";

        /// <summary>
        /// The properties an EDE row is made of; they are read again before the export.
        /// </summary>
        private static readonly eBACnetPropertyId[] EdePropertyIds =
        {
            eBACnetPropertyId.ObjectName, eBACnetPropertyId.Description, eBACnetPropertyId.PresentValue,
            eBACnetPropertyId.MinPresValue, eBACnetPropertyId.MaxPresValue, eBACnetPropertyId.PriorityArray,
            eBACnetPropertyId.HighLimit, eBACnetPropertyId.LowLimit, eBACnetPropertyId.Units
        };

        public EDEExportController(Project currentProject)
        {
            CurrentProject = currentProject;
            Delimiter = ";";
            Encoding = Encoding.UTF8;
            InitColumnDefinitions();
        }

        #region Properties

        public Project CurrentProject { get; private set; }

        /// <summary>
        /// Separator of the columns in the file.
        /// </summary>
        public string Delimiter { get; set; }

        public Encoding Encoding { get; set; }

        /// <summary>
        /// Set to stop a running export.
        /// </summary>
        public bool CancelationFlag { get; set; }

        #endregion Properties

        #region Initialization

        /// <summary>
        /// DisplayIndex follows the order in which the columns are added.
        /// </summary>
        private void InitColumnDefinitions()
        {
            int i = 0;
            var columnIsSelected = new DataGridColumnDefinition
            {
                ColumnName = ColumnNameIsSelectedForExport,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
                Header = Resources.BACnetBackupRestoreView_BACnetBackupRestoreView_Select,
                Width = 75,
                DisplayIndex = i++,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox,
            };
            ColumnDefinitions.Add(columnIsSelected.ColumnName, columnIsSelected);
            AddTextColumn(ColumnNameInstNumber, Resources.BACnet_ID, 75, i++);
            AddTextColumn(ColumnNameDeviceName, Resources.DeviceName, 150, i++);
            AddTextColumn(ColumnNameDeviceDescription, Resources.Description1, 250, i++);
            AddTextColumn(ColumnNameLocation, PropertyLabel.Location, 150, i++);
            AddTextColumn(ColumnNameModelName, PropertyLabel.Model_Name, 150, i);
        }

        private void AddTextColumn(string columnName, string header, double width, int displayIndex)
        {
            ColumnDefinitions.Add(columnName, new DataGridColumnDefinition
            {
                ColumnName = columnName,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = header,
                Width = width,
                CanUserResize = true,
                DisplayIndex = displayIndex,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = columnName,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true,
            });
        }

        #endregion Initialization

        #region Export

        /// <summary>
        /// Fills the list with one row per device of the device tree.
        /// </summary>
        public void LoadData()
        {
            RemoveAllListViewItems();
            var deviceTree = CurrentProject.CurrentDeviceTreeController;
            if (deviceTree == null || deviceTree.Devices == null)
            {
                return;
            }
            AddListViewItems(deviceTree.Devices.Select(d => (INotifyPropertyChanged)new EDEDevice { Device = d.Device }).ToList());
        }

        public System.Windows.Forms.SaveFileDialog GetSaveFileDialog()
        {
            return new System.Windows.Forms.SaveFileDialog
            {
                Filter = DialogsText.EDEExport_StartImport_EDE_Dateien____CSV____CSV,
                DefaultExt = "csv",
                FileName = CurrentProject.ProjectName,
                OverwritePrompt = true
            };
        }

        /// <summary>
        /// Exports the selected devices to the file, their object lists loaded first, and tells the
        /// user the outcome. noReset is set when nothing was written, so that the selection stays
        /// for another try.
        /// </summary>
        public void WriteEdeFileToDisk(string fileName, ref bool noReset)
        {
            var devices = ListViewItems.OfType<EDEDevice>().Where(d => d.IsSelectedForExport).Select(d => d.Device).ToList();
            int rows;
            try
            {
                LoadObjectLists(devices);
                rows = WriteEdeFile(fileName, devices.Select(d => d.Instance));
            }
            catch (IOException)
            {
                noReset = true;
                ShowMessage(string.Format(DialogsText.EDEExport_WriteEdeFileToDisk_Die_folgenden_Dateien_sind_in_Benutzung_und_können_nicht_überschrieben_werden___0__, fileName));
                return;
            }
            if (CancelationFlag)
            {
                noReset = true;
            }
            else if (rows == 0)
            {
                noReset = true;
                ShowMessage(DialogsText.EDEExport_WriteEdeFile_Es_sind_keine_BACnet_Datenpunkte_in_den_ausgewählten_Geräten_vorhanden_);
            }
            else
            {
                ShowMessage(DialogsText.EDEExport_WriteEdeFile_Die_Erstellung_der_EDE_Datei_wurde_erfolgreich_abgeschlossen_);
            }
        }

        /// <summary>
        /// Loads the objects of each device whose object list has not been read (it holds its
        /// device object at most) through ItemsStore, as the object list does; the loading of the
        /// object list pauses meanwhile, and the view's Cancel stops it.
        /// </summary>
        private void LoadObjectLists(IEnumerable<Model.BACnet.BACnetDevice> devices)
        {
            var breakId = Guid.NewGuid();
            var loadingQueue = ItemsStore.SharedInstance.BreakLoading(breakId);
            try
            {
                foreach (var device in devices.Where(d => d.Instance.Objects.Count < 2))
                {
                    if (CancelationFlag)
                    {
                        return;
                    }
                    ItemsStore.SharedInstance.LoadObjectsForDevice(loadingQueue, device, ItemsStore.SharedInstance.GetListOfBacNetObjectIdsFromDevice(device), false);
                }
            }
            finally
            {
                ItemsStore.SharedInstance.ResumeLoading(breakId);
            }
        }

        /// <summary>
        /// Writes the EDE file for the objects the devices hold (their object lists as loaded),
        /// sorted by type and instance, after reading the EDE properties again while connected.
        /// No file is written when there is no object or the export was cancelled.
        /// </summary>
        /// <returns>The number of object rows written.</returns>
        public int WriteEdeFile(string fileName, IEnumerable<BACnetDeviceInstance> devices)
        {
            var entries = new List<EintragEDE>();
            foreach (var device in devices)
            {
                foreach (var obj in device.Objects.Values.OfType<BACnetObject>().OrderBy(o => o.ObjectType.Value).ThenBy(o => o.InstanceNumber))
                {
                    if (CancelationFlag)
                    {
                        return 0;
                    }
                    if (BACnetObjectFactory.IsConnected)
                    {
                        ReadEdeProperties(obj);
                    }
                    entries.Add(CreateEntry(device.InstNumber, obj));
                }
            }
            if (entries.Count == 0)
            {
                return 0;
            }

            using (var writer = new StreamWriter(fileName, false, Encoding))
            {
                var d = Delimiter;
                var project = CurrentProject != null ? GetProjectNameAndAuthor() : new[] { string.Empty, string.Empty };
                writer.WriteLine("# Proposal_Engineering-Data-Exchange - B.I.G.-EU");
                writer.WriteLine("PROJECT_NAME" + d + project[0]);
                writer.WriteLine("VERSION_OF_REFERENCEFILE" + d + "1");
                writer.WriteLine("TIMESTAMP_OF_LAST_CHANGE" + d + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                writer.WriteLine("AUTHOR_OF_LAST_CHANGE" + d + project[1]);
                writer.WriteLine("VERSION_OF_LAYOUT" + d + "2.2");
                writer.WriteLine("#mandatory" + string.Concat(Enumerable.Repeat(d + "mandatory", 4)) + string.Concat(Enumerable.Repeat(d + "optional", 11)));
                writer.WriteLine(string.Join(d, "# keyname", "device obj.-instance", "object-name", "object-type", "object-instance", "description",
                                             "present-value-default", "min-present-value", "max-present-value", "settable", "supports COV",
                                             "hi-limit", "low-limit", "state-text-reference", "unit-code", "vendor-specific-address"));
                foreach (var e in entries)
                {
                    writer.WriteLine(string.Join(d, e.Keyname, e.DevObjInst, e.ObjName, e.ObjType, e.ObjInstance, e.Descr, e.PresValue, e.MinValue,
                                                 e.MaxValue, e.Commandable, e.SuppCOV, e.HiLimit, e.LowLimit, e.StateTextRef, e.UnitCode, e.VendSpecAdd));
                }
            }
            return entries.Count;
        }

        /// <summary>
        /// Kept apart so that the project's class is loaded only when there is a project.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string[] GetProjectNameAndAuthor()
        {
            return new[] { CurrentProject.ProjectName, CurrentProject.EditingPerson };
        }

        /// <summary>
        /// One request for all EDE properties; a device that refuses it gets one request each.
        /// Properties the object lacks just stay empty.
        /// </summary>
        private void ReadEdeProperties(BACnetObject obj)
        {
            int waitTurns = CurrentProject.ApduWaitTurns;
            var calls = EdePropertyIds.Select(id => new ReadPropertyCall(obj, (BACnetPropertyId)id)).ToList();
            if (!obj.ReadPropertyMultiple(calls, waitTurns))
            {
                foreach (var id in EdePropertyIds)
                {
                    obj.ReadProperty((int)id, waitTurns);
                }
            }
        }

        /// <summary>
        /// The key is device instance, object type and instance, unique in the file. An object with
        /// a priority array is settable (W), any other read-only (R).
        /// </summary>
        private static EintragEDE CreateEntry(uint deviceInstance, BACnetObject obj)
        {
            var type = (int)obj.ObjectType.Value;
            var name = GetProperty(obj, eBACnetPropertyId.ObjectName);
            return new EintragEDE
            {
                Keyname = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", deviceInstance, type, obj.InstanceNumber),
                DevObjInst = deviceInstance.ToString(CultureInfo.InvariantCulture),
                ObjName = name != null ? name.DataToString : obj.ObjectName ?? string.Empty,
                ObjType = type.ToString(CultureInfo.InvariantCulture),
                ObjInstance = obj.InstanceNumber.ToString(CultureInfo.InvariantCulture),
                Descr = GetText(obj, eBACnetPropertyId.Description),
                PresValue = GetText(obj, eBACnetPropertyId.PresentValue),
                MinValue = GetText(obj, eBACnetPropertyId.MinPresValue),
                MaxValue = GetText(obj, eBACnetPropertyId.MaxPresValue),
                Commandable = GetProperty(obj, eBACnetPropertyId.PriorityArray) != null ? "W" : "R",
                HiLimit = GetText(obj, eBACnetPropertyId.HighLimit),
                LowLimit = GetText(obj, eBACnetPropertyId.LowLimit),
                UnitCode = GetText(obj, eBACnetPropertyId.Units)
            };
        }

        private static BACnetProperty GetProperty(BACnetObject obj, eBACnetPropertyId id)
        {
            return obj[(BACnetPropertyId)id] as BACnetProperty;
        }

        /// <summary>
        /// The value in the form of its data type, numbers culture-invariant; empty for a missing
        /// property or a type without a plain text form.
        /// </summary>
        private static string GetText(BACnetObject obj, eBACnetPropertyId id)
        {
            var prop = GetProperty(obj, id);
            if (prop == null)
            {
                return string.Empty;
            }
            switch (prop.DataType.EnumValue)
            {
                case eBACnetDataType.Real:
                    return prop.DataToFloat.ToString(CultureInfo.InvariantCulture);
                case eBACnetDataType.Double:
                    return prop.DataToDouble.ToString(CultureInfo.InvariantCulture);
                case eBACnetDataType.Boolean:
                    return prop.DataToBoolean ? "1" : "0";
                case eBACnetDataType.Unsigned:
                    return prop.DataToUint.ToString(CultureInfo.InvariantCulture);
                case eBACnetDataType.Signed:
                    return prop.DataToInt.ToString(CultureInfo.InvariantCulture);
                case eBACnetDataType.Enumerated:
                    return prop.DataToEnumerated.ToString(CultureInfo.InvariantCulture);
                case eBACnetDataType.CharString:
                    return prop.DataToString;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Messages go to the user of the export window only.
        /// </summary>
        private void ShowMessage(string message)
        {
            if (Window != null)
            {
                ShowMessageBox(message);
            }
        }

        private static void ShowMessageBox(string message)
        {
            System.Windows.MessageBox.Show(message, DialogsText.EDEExport_WriteEdeFileToDisk_EDE_Datei_erstellen_);
        }

        #endregion Export

        #region Search/Filter

        private static object GetColumnValue(EDEDevice device, string columnName)
        {
            switch (columnName)
            {
                case ColumnNameIsSelectedForExport:
                    return device.IsSelectedForExport;
                case ColumnNameInstNumber:
                    return device.InstNumber;
                case ColumnNameDeviceName:
                    return device.DeviceName;
                case ColumnNameDeviceDescription:
                    return device.DeviceDescription;
                case ColumnNameLocation:
                    return device.Location;
                default:
                    return device.ModelName;
            }
        }

        /// <summary>
        /// The words of the search may be found over several search columns.
        /// </summary>
        protected override bool SearchListViewItem(INotifyPropertyChanged listViewItem)
        {
            var device = listViewItem as EDEDevice;
            if (base.SearchListViewItem(listViewItem) || device == null)
            {
                return device != null;
            }
            var searchResults = new bool[SearchTextArray.Length];
            return ColumnDefinitions.Where(c => c.Value.IsSearchKey)
                                    .Any(c => CheckSearchText(SearchTextArray, Convert.ToString(GetColumnValue(device, c.Key), CultureInfo.InvariantCulture), searchResults));
        }

        /// <summary>
        /// A row passes when it matches every active column filter.
        /// </summary>
        protected override bool FilterListViewItem(INotifyPropertyChanged listViewItem)
        {
            var device = listViewItem as EDEDevice;
            return device != null
                   && ColumnDefinitions.Where(c => c.Value.IsActiveFilter).All(c => CheckFilterValue(c.Value, GetColumnValue(device, c.Key)));
        }

        #endregion Search/Filter
    }
}
