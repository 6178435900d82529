/*
 * Runs batch backup and restore of BACnet devices behind a WPF list view: it defines the grid
 * columns, exposes bindable progress and caption properties, and runs each operation on a worker
 * thread. A backup writes one Device_<instance number> folder per backed-up device under a temp
 * working folder derived from the chosen archive name, then zips that folder. A restore unpacks an
 * archive to a temp folder and feeds each matching Device_ folder to its selected device. Progress
 * arrives through each device instance's BackupRestoreProgress event, attached only while that
 * device runs. BackupSessionActive keeps the archive name and working folder across repeated
 * backups; clearing it deletes them and resets the rows.
 */
using SyveTor.Model;
using SyveTor.StringTables;
using SyveTor.Tools;
using SyveTor.Factory.Controller.BACnet;
using SolreZo.BACnet.BACnetObjectLibrary;
using Microsoft.Win32;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using SyveTor.Properties;

namespace SyveTor.Factory.Controller
{
    /// <summary>
    /// Control for device list view
    /// </summary>
    public class BackupRestoreController : ListViewController
    {
        /// <summary>
        /// ColumnNameIsSelectedForBackup
        /// </summary>
        private const string ColumnNameIsSelectedForBackup = "IsSelectedForBackup";
        /// <summary>
        /// ColumnNameInstNumber
        /// </summary>
        private const string ColumnNameInstNumber = "InstNumber";
        /// <summary>
        /// ColumnNameDeviceName
        /// </summary>
        private const string ColumnNameDeviceName = "DeviceName";
        /// <summary>
        /// ColumnNameDescription
        /// </summary>
        private const string ColumnNameDescription = "Description";
        /// <summary>
        /// ColumnNameBackupStatus
        /// </summary>
        private const string ColumnNameBackupStatus = "BackupStatus";
        /// <summary>
        /// ColumnNameBackupPassword
        /// </summary>
        private const string ColumnNameBackupPassword = "BackupPassword";


        /// <summary>
        /// Device list
        /// </summary>
        private BACnet.DeviceList _devices;

        /// <summary>
        /// The backup window is in restore mode
        /// </summary>
        private bool _backupWindowIsInRestoreMode;

        /// <summary>
        /// The backup session active
        /// </summary>
        private bool _backupSessionActive;

        /// <summary>
        /// The backup zip name
        /// </summary>
        private string _backupZipName;

        /// <summary>
        /// The backup directory
        /// </summary>
        private string _backupDirectory;

        /// <summary>
        /// Flag -> the progress bar properties will be shown
        /// </summary>
        private bool _showProgressBars;
        /// <summary>
        /// Progress bar properties
        /// </summary>
        private double _backupProgressAllDevices;
        /// <summary>
        /// Progress text
        /// </summary>
        private string _backupDeviceProgressText;
        /// <summary>
        /// Backup result text
        /// </summary>
        private string _backupResult;

        /// <summary>
        /// Backup status bar percent
        /// </summary>
        private double _statusProgBarPercent;
        /// <summary>
        /// Backup status bar visibility flag
        /// </summary>
        private bool _statusProgBarVisible;
        /// <summary>
        /// Backup device name
        /// </summary>
        private string _backupDeviceName;
        /// <summary>
        /// Backup device index / total number of devices
        /// </summary>
        private string _backupDeviceNumberAndTotalForDisplay;
        /// <summary>
        /// Backup step
        /// </summary>
        private eBackupRestoreSteps _backupStep;
        /// <summary>
        /// Progress of current backup step
        /// </summary>
        private uint _backupStepProgress;
        /// <summary>
        /// Overall progress of backup operation
        /// </summary>
        private uint _backupOverallProgress;

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupRestoreController" /> class.
        /// </summary>
        public BackupRestoreController()
        {
            // Column definitions exist from construction; the device rows arrive later through the
            // Devices setter.
            this.InitColumnDefinitions();
        }

        #region Initialization

        /// <summary>
        /// Initializes the column definitions.
        /// </summary>
        private void InitColumnDefinitions()
        {
            // Running display index: the first five columns take 0 through 4 by post-increment,
            // and the password column takes the remaining value 5 without incrementing.
            int i = 0;

            // Selection column for the IsSelectedForBackup flag that the backup, restore and
            // button-enable logic read. It sets no BindingPath, is editable, and takes part in
            // filtering as a checkbox filter but is not a search key.
            DataGridColumnDefinition columnIsSelected = new DataGridColumnDefinition
            {
                ColumnName = BackupRestoreController.ColumnNameIsSelectedForBackup,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
                Header = Resources.BACnetBackupRestoreView_BACnetBackupRestoreView_Select,
                Width = 75,
                CanUserResize = false,
                DisplayIndex = i++,
                CanUserReorder = false,
                IsReadOnly = false,
                CanUserSort = false,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.CheckBox,
            };
            // Definitions are keyed by ColumnName, and SearchListViewItem and FilterListViewItem
            // switch on these same constants, so a renamed constant must be changed in both
            // places.
            this.ColumnDefinitions.Add(columnIsSelected.ColumnName, columnIsSelected);

            // Instance number column: read-only text, sortable, filterable and a search key;
            // SearchListViewItem matches it through its invariant-culture string.
            DataGridColumnDefinition columnInstNumber = new DataGridColumnDefinition
            {
                ColumnName = BackupRestoreController.ColumnNameInstNumber,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.BACnet_ID,
                Width = 75,
                CanUserResize = true,
                DisplayIndex = i++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = BackupRestoreController.ColumnNameInstNumber,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true,
            };
            this.ColumnDefinitions.Add(columnInstNumber.ColumnName, columnInstNumber);

            // Device name column, set up like the instance number column but 150 wide.
            DataGridColumnDefinition columnDeviceName = new DataGridColumnDefinition
            {
                ColumnName = BackupRestoreController.ColumnNameDeviceName,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.DeviceName,
                Width = 150,
                CanUserResize = true,
                DisplayIndex = i++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = BackupRestoreController.ColumnNameDeviceName,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true,
            };
            this.ColumnDefinitions.Add(columnDeviceName.ColumnName, columnDeviceName);

            // Description column, 650 wide, a search key and a text filter like the two columns
            // before it.
            DataGridColumnDefinition columnDescription = new DataGridColumnDefinition
            {
                ColumnName = BackupRestoreController.ColumnNameDescription,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.Description1,
                Width = 650,
                CanUserResize = true,
                DisplayIndex = i++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = BackupRestoreController.ColumnNameDescription,
                IsActiveFilter = true,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                IsSearchKey = true,
            };
            this.ColumnDefinitions.Add(columnDescription.ColumnName, columnDescription);

            // Status column bound to each row's BackupStatus, which DoBackupDevice and
            // DoRestoreDevice rewrite per device and the BackupSessionActive setter clears. It
            // sets neither IsActiveFilter nor IsSearchKey, and neither the search nor the filter
            // switch has a case for it.
            DataGridColumnDefinition columnStatus = new DataGridColumnDefinition
            {
                ColumnName = BackupRestoreController.ColumnNameBackupStatus,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
                Header = Resources.BACnetBackupRestoreView_BACnetBackupRestoreView_Status,
                Width = 300,
                CanUserResize = true,
                DisplayIndex = i++,
                CanUserReorder = false,
                IsReadOnly = true,
                CanUserSort = true,
                BindingPath = BackupRestoreController.ColumnNameBackupStatus,
            };
            this.ColumnDefinitions.Add(columnStatus.ColumnName, columnStatus);

            // Password column: a writable template column bound to BackupPassword, the per-row
            // value handed to the device's Backup or Restore call. The search and filter switches
            // have no case for it.
            DataGridColumnDefinition columnPassword = new DataGridColumnDefinition
            {
                ColumnName = BackupRestoreController.ColumnNameBackupPassword,
                ColumnType = DataGridColumnDefinition.eDataGridColumnType.Template,
                Header = Resources.BACnetBackupRestoreView_BACnetBackupRestoreView_Password,
                Width = 140,
                CanUserResize = true,
                DisplayIndex = i,
                CanUserReorder = false,
                CanUserSort = true,
                BindingPath = BackupRestoreController.ColumnNameBackupPassword,
                FilterColumnType = DataGridColumnDefinition.eDataGridColumnType.Text,
            };
            this.ColumnDefinitions.Add(columnPassword.ColumnName, columnPassword); //ueber diese Liste wird dann tatsächlich der Gridview erstellt
        }

        #endregion //Initialization

        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        public BACnet.DeviceList Devices
        {
            get
            {
                return this._devices;
            }

            set
            {
                // Assigning null stores null and leaves ListViewItems as it was;
                // BackupRestoreButtonEnabled, the cancel methods and the backup and restore runs
                // enumerate Devices without a null check.
                this._devices = value;
                if (this._devices != null)
                {
                    // Rows are appended to ListViewItems without clearing it first, so assigning a
                    // second list adds its rows after the existing ones.
                    foreach (BACnet.DeviceViewControllerBACnet device in this._devices)
                    {
                        this.ListViewItems.Add(device);
                    }

                    // Re-applies the current search text and column filters to the newly added
                    // rows.
                    this.RefreshSearchResult();
                }
            }
        }

        /// <summary>
        /// Project
        /// </summary>
        public Project Project { get; set; }

        /// <summary>
        /// Selected devices for backup and restore
        /// </summary>
        public List<BACnet.DeviceViewControllerBACnet> SelectedBackupRestoreDevices { get; set; }
        /// <summary>
        /// The backup window is in restore mode
        /// </summary>
        public bool BackupWindowIsInRestoreMode
        {
            get { return this._backupWindowIsInRestoreMode; }
            set
            {
                this._backupWindowIsInRestoreMode = value;
                // Only this name is notified; DialogTitel, BackupWindowCaption,
                // BackupWindowInstructionsLine2 and both button-visibility properties are computed
                // from this flag on each read.
                this.NotifyPropertyChanged("BackupWindowIsInRestoreMode", false);
            }
        }

        /// <summary>
        /// The backup session is active and the current backup archive can be reused
        /// </summary>
        public bool BackupSessionActive
        {
            get { return this._backupSessionActive; }
            set
            {
                // Setting true only records the flag; SaveBackupFiledialog then skips the file
                // dialog and reuses BackupZipName and the device folders already written.
                this._backupSessionActive = value;
                // Ending the session removes the temp folder tied to BackupZipName and resets
                // every row, even when the value was already false.
                if (!value)
                {
                    //Cleanup at end of session -> delete any temp dir, deselect all devices
                    if (!string.IsNullOrEmpty(this.BackupZipName))
                    {
                        string archiveDir = this.BackupZipName;
                        // A .bak suffix, checked case-insensitively, is dropped to get the same
                        // folder name DoBackup uses; for example ...\Site.bak becomes ...\Site.
                        if (archiveDir.ToUpperInvariant().EndsWith(@".BAK"))
                        {
                            archiveDir = archiveDir.Substring(0, archiveDir.Length - 4);
                        }

                        // Keeps only the last path segment with its leading backslash and appends
                        // it to the local application data Temp folder, so ...\Site becomes
                        // <LocalApplicationData>\Temp\Site, the folder DoBackup zips from.
                        string progTempDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Temp" + archiveDir.Substring(archiveDir.LastIndexOf("\\", StringComparison.Ordinal));
                        try
                        {
                            // The plain name is the backup working folder; the .bak-suffixed name
                            // matches the folder DoRestore and SelectedArchivFileForRestore unpack
                            // into, because they keep the full file name with its extension. At
                            // most one of the two is deleted per call.
                            if (Directory.Exists(progTempDir))
                            {
                                Directory.Delete(progTempDir, true);
                            }
                            else if (Directory.Exists(progTempDir + @".bak"))
                            {
                                Directory.Delete(progTempDir + @".bak", true);
                            }
                        }
                        catch (Exception)
                        {
                            //Ignore errors -> user will be informed if err condition still exists during backup or restore
                        }
                    }

                    // Every row is deselected and its status cleared so the next session starts
                    // with no selection; this runs whether or not a temp folder existed.
                    foreach (BACnet.DeviceViewControllerBACnet device in this.Devices)
                    {
                        device.IsSelectedForBackup = false;
                        device.BackupStatus = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Signal that Backup or Restore is currently active
        /// </summary>
        public bool BackupOrRestoreInProgress { get; set; }

        /// <summary>
        /// The backup zip name
        /// </summary>
        public string BackupZipName
        {
            get { return this._backupZipName; }
            set
            {
                // Holds the full archive path, set from the save dialog for backup and from the
                // open dialog for restore; DoBackup, DoRestore and the session cleanup all derive
                // their temp folders from it.
                this._backupZipName = value;
                this.NotifyPropertyChanged("BackupZipName", false);
            }
        }

        /// <summary>
        /// The backup directory
        /// </summary>
        public string BackupDirectory
        {
            get { return this._backupDirectory; }
            set
            {
                this._backupDirectory = value;
                this.NotifyPropertyChanged("BackupDirectory", false);
            }
        }

        /// <summary>
        /// Indicates that the user has selected the cancel button
        /// </summary>
        private bool CancelBackupRequested { get; set; }
        /// <summary>
        /// Indicates that the user has selected the cancel button
        /// </summary>
        private bool CancelRestoreRequested { get; set; }

        /// <summary>
        /// Indictes that the progress bar properties will or shall be shown
        /// </summary>
        public bool ShowProgressBars
        {
            get { return this._showProgressBars; }
            set
            {
                // Turned on in DoBackupDevice and DoRestoreDevice just before the device call, and
                // off when a whole batch ends or is cancelled.
                this._showProgressBars = value;
                this.NotifyPropertyChanged("ShowProgressBars", false);
            }
        }


        //--------------------Backup & Restore Window

        /// <summary>
        /// Backup progress for all devices
        /// </summary>
        public double BackupProgressAllDevices
        {
            get { return this._backupProgressAllDevices; }
            set
            {
                // Grows by one device's share after each processed device; DoBackup resets it to 0
                // before its loop.
                this._backupProgressAllDevices = value;
                this.NotifyPropertyChanged("BackupProgressAllDevices", false);
            }
        }

        /// <summary>
        /// Text to indicate backup progress
        /// </summary>
        public string BackupDeviceProgressText
        {
            get { return this._backupDeviceProgressText; }
            set
            {
                // A device n of m text written once per device inside the backup and restore loops
                // and cleared when a backup starts.
                this._backupDeviceProgressText = value;
                this.NotifyPropertyChanged("BackupDeviceProgressText", false);
            }
        }

        public string BackupResult
        {
            get { return this._backupResult; }
            set
            {
                // Batch summary: each run starts it empty, failing devices append a line ending in
                // CR LF, and the archive or completion text is appended last; a cancel replaces
                // the whole text with the cancel message.
                this._backupResult = value;
                this.NotifyPropertyChanged("BackupResult", false);
            }
        }

        /// <summary>
        /// Backup progress bar percent value
        /// </summary>
        public double StatusProgBarPercent
        {
            get { return this._statusProgBarPercent; }
            set
            {
                // Both runs reset this to 0 before their loops; no other member here assigns it.
                this._statusProgBarPercent = value;
                this.NotifyPropertyChanged("StatusProgBarPercent", false);
            }
        }

        /// <summary>
        /// Backup progress bar visible flag
        /// </summary>
        public bool StatusProgBarVisible
        {
            get { return this._statusProgBarVisible; }
            set
            {
                this._statusProgBarVisible = value;
                this.NotifyPropertyChanged("StatusProgBarVisible", false);
            }
        }

        /// <summary>
        /// Backup device name
        /// </summary>
        public string BackupDeviceName
        {
            get { return this._backupDeviceName; }
            set
            {
                // Names the device being processed; DoRestoreDevice and DoBackupDevice put this
                // text into their error lines, so the loops set it before calling them, and it is
                // cleared when a run ends.
                this._backupDeviceName = value;
                this.NotifyPropertyChanged("BackupDeviceName", false);
            }
        }

        public string BackupDeviceNumberAndTotalForDisplay
        {
            get { return this._backupDeviceNumberAndTotalForDisplay; }
            set
            {
                // Built from a prefix resource, the 1-based device index, a separator and the
                // selected count; the third of five devices shows 3 and 5 around the separator.
                this._backupDeviceNumberAndTotalForDisplay = value;
                this.NotifyPropertyChanged("BackupDeviceNumberAndTotalForDisplay", false);
            }
        }

        public eBackupRestoreSteps BackupStep
        {
            get { return this._backupStep; }
            set
            {
                // BackupStepName is derived from this value, so both names are notified together.
                // The progress handler sets it while a device runs, and the per-device methods
                // read it after a failed call to tell a cancel from an error.
                this._backupStep = value;
                this.NotifyPropertyChanged("BackupStep", false);
                this.NotifyPropertyChanged("BackupStepName", false);
            }
        }


        /// <summary>
        /// Gets a (localized) backup or restore step name
        /// </summary>
        public string BackupStepName
        {
            get
            {
                // A step with no case below yields this empty string.
                string eStepName = string.Empty;
                switch (this.BackupStep)
                {
                    case eBackupRestoreSteps.eUndefined:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Undefined;
                        break;
                    case eBackupRestoreSteps.eBackupInit:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Initializing_backup;
                        break;
                    // Both file-list steps share one label.
                    case eBackupRestoreSteps.eBackupReadFileList:
                    case eBackupRestoreSteps.eRequestingFilesList:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Reading_file_list;
                        break;
                    case eBackupRestoreSteps.eBackupReadFile:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Reading_File;
                        break;
                    case eBackupRestoreSteps.eBackupDeinit:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Deinitializing_backup;
                        break;
                    // Backup completion and the general success step share the Done label.
                    case eBackupRestoreSteps.eBackupCompleted:
                    case eBackupRestoreSteps.eSuccessfull:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Done;
                        break;
                    // Backup and restore cancellation share one label; eRestoreCancelling has its
                    // own label further down.
                    case eBackupRestoreSteps.eBackupCancelled:
                    case eBackupRestoreSteps.eRestoreCancelled:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Cancelled;
                        break;
                    case eBackupRestoreSteps.eBackupFailed:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Backup_failed;
                        break;
                    case eBackupRestoreSteps.eRestoreInit:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Initializing_restore;
                        break;
                    case eBackupRestoreSteps.eRestoreWriteFile:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Uploading_file;
                        break;
                    // eRestoreComplete is shown as waiting for completion, not as finished.
                    case eBackupRestoreSteps.eRestoreComplete:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Waiting_for_completion;
                        break;
                    case eBackupRestoreSteps.eRestoreDeinit:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Finishing_Restore;
                        break;
                    case eBackupRestoreSteps.eRestoreCancelling:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Cancelling_Restore;
                        break;
                    case eBackupRestoreSteps.eRestoreFailed:
                        eStepName = Resources.DeviceTreeControllerBACnet_BackupStepName_Restore_failed;
                        break;
                }

                return eStepName;
            }
        }

        /// <summary>
        /// Property for current backup step progress 
        /// </summary>
        public uint BackupStepProgress
        {
            get { return this._backupStepProgress; }
            set
            {
                this._backupStepProgress = value;
                this.NotifyPropertyChanged("BackupStepProgress", false);
            }
        }

        /// <summary>
        /// Property for overall progress of backup or restore
        /// </summary>
        public uint BackupOverallProgress
        {
            get { return this._backupOverallProgress; }
            set
            {
                // Step and overall progress are copied straight from the device's event arguments,
                // on whatever scale the device instance reports them.
                this._backupOverallProgress = value;
                this.NotifyPropertyChanged("BackupOverallProgress", false);
            }
        }

        /// <summary>
        /// Gets the dialog titel.
        /// </summary>
        public string DialogTitel
        {
            get
            {
                // Title, caption and instructions each choose between a backup and a restore
                // resource from the same mode flag.
                if (!this.BackupWindowIsInRestoreMode)
                {
                    return Resources.BACKUPRESTORE_DLG_TITLE_BACKUP;
                }
                else
                {
                    return Resources.BACKUPRESTORE_DLG_TITLE_RESTORE;
                }
            }
        }

        /// <summary>
        /// Gets the backup window caption.
        /// </summary>
        public string BackupWindowCaption
        {
            get
            {
                if (!this.BackupWindowIsInRestoreMode)
                {
                    return Resources.DeviceTreeControllerBACnet_BackupWindowCaption_Batch_Backup;
                }
                else
                {
                    return Resources.DeviceTreeControllerBACnet_BackupWindowCaption_Batch_Restore;
                }
            }
        }

        /// <summary>
        /// Gets the backup window instructions line2
        /// </summary>
        public string BackupWindowInstructionsLine2
        {
            get
            {
                if (!this.BackupWindowIsInRestoreMode)
                {
                    return Resources.InstructionsBatchBackupWindowLine2;
                }
                else
                {
                    return Resources.InstructionsBatchRestoreWindowLine2;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [backup restore button enabled]
        /// </summary>
        public bool BackupRestoreButtonEnabled
        {
            // True only when at least one row is selected and no run is active; it has no backing
            // field, so callers must raise its change notification when selection or run state
            // changes.
            get { return this.Devices.Any(d => d.IsSelectedForBackup) && !this.BackupOrRestoreInProgress; }
        }

        /// <summary>
        /// Gets a value indicating whether is show restore button
        /// </summary>
        public bool BackupWindowRestoreButtonVisible
        {
            // The restore and backup button flags are exact opposites, so one of the two is
            // visible in either mode.
            get { return this.BackupWindowIsInRestoreMode; }
        }

        /// <summary>
        /// Gets a value indicating whether is show backup button
        /// </summary>
        public bool BackupWindowBackupButtonVisible
        {
            get { return !this.BackupWindowIsInRestoreMode; }
        }

        /// <summary>
        /// Updates backup or restore progress in UI.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="BACnetBackupRestoreProgressEventArgs" /> instance containing the event data.</param>
        private void InstanceBackupRestoreProgress(object sender, BACnetBackupRestoreProgressEventArgs e)
        {
            // Handler attached to a device instance only while its backup or restore runs; it
            // copies the step and both progress values into bindable properties, which also
            // refreshes BackupStepName.
            this.BackupStep = e.Step;
            this.BackupStepProgress = e.StepProgress;
            this.BackupOverallProgress = e.OverallProgress;
        }

        /// <summary>
        /// Cancels the restore.
        /// </summary>
        public void CancelRestore()
        {
            // Does nothing when no run is active. Otherwise it sets the flag the restore loop
            // checks between devices and tells every busy device instance to cancel, passing false
            // on this restore path.
            if (this.BackupOrRestoreInProgress)
            {
                // DoRestore reads this before each archive folder and after its loop, then clears
                // it; the cancel text a row shows depends on BackupStep having become
                // eRestoreCancelled.
                this.CancelRestoreRequested = true;

                //Foreach device that has backup restore in progress, cancel
                foreach (BACnet.DeviceViewControllerBACnet device in this.Devices.Where(device => device.Instance != null && device.Instance.BackupRestoreInProgress))
                {
                    device.Instance.CancelBackupRestore(false);
                }
            }
        }

        /// <summary>
        /// Cancels the backup.
        /// </summary>
        public void CancelBackup()
        {
            // Same pattern as CancelRestore but passes true to each device and also clears
            // BackupOrRestoreInProgress at once, before DoBackup has left its loop; DoBackup later
            // sets it false again and clears the request flag itself.
            if (this.BackupOrRestoreInProgress)
            {
                this.CancelBackupRequested = true;

                //Foreach device that has backup restore in progress, cancel
                foreach (BACnet.DeviceViewControllerBACnet device in this.Devices.Where(device => device.Instance != null && device.Instance.BackupRestoreInProgress))
                {
                    device.Instance.CancelBackupRestore(true);
                }

                this.BackupOrRestoreInProgress = false;
            }
        }

        /// <summary>
        /// Refreshes the button enabler.
        /// </summary>
        public void RefreshButtonEnabler()
        {
            // BackupRestoreButtonEnabled is computed, so a change of row selection reaches the
            // view only through a notification like this one.
            this.NotifyPropertyChanged("BackupRestoreButtonEnabled", false);
        }

        /// <summary>
        /// Does a restore
        /// </summary>
        private void DoRestore()
        {
            // Runs on the thread started by StartRestore; the in-progress flag is raised first so
            // the action button stays disabled for the whole run.
            this.BackupOrRestoreInProgress = true;
            this.NotifyPropertyChanged("BackupOrRestoreInProgress");
            this.NotifyPropertyChanged("BackupRestoreButtonEnabled");

            //Unzip the archive into temp location
            string tempDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Temp\" + System.IO.Path.GetFileName(this.BackupZipName);
            // The temp folder keeps the archive's full file name with extension, so Site.bak
            // unpacks to <LocalApplicationData>\Temp\Site.bak, the same folder
            // SelectedArchivFileForRestore used and the .bak branch of the session cleanup
            // removes.
            HelpFunctions.CreateDirectoryIfNotExist(tempDir);

            // Tries an unzip without password first, then with a fixed archive password; if both
            // return false the run reports an invalid archive and restores nothing.
            if (SolreZo.BACnet.BACnetObjectLibrary.Tools.UnzipFolder(this.BackupZipName, tempDir, string.Empty) || SolreZo.BACnet.BACnetObjectLibrary.Tools.UnzipFolder(this.BackupZipName, tempDir, @"ARCHIVE_PASSWORD"))
            {
                this.BackupResult = string.Empty;

                int deviceIndex = 0;

                // Only selected rows are counted; with 4 selected each restored device adds 25 to
                // BackupProgressAllDevices. With none selected the float division gives infinity
                // instead of throwing, and no folder matches anyway.
                int deviceCount = this.Devices.Count(d => d.IsSelectedForBackup);
                float oneDevPercent = (float)100 / deviceCount;
                this.StatusProgBarPercent = 0;

                //Get list of directories in backup dir
                foreach (string dir in Directory.GetDirectories(tempDir))
                {
                    int dirDevNo;
                    // Checked before each folder, so a device already restoring is stopped only
                    // through CancelRestore's call to its instance, not by this loop.
                    if (this.CancelRestoreRequested)
                    {
                        break;
                    }

                    // Takes everything after the last Device_ marker, so ...\Device_1234 gives
                    // 1234. Without the marker LastIndexOf returns -1 and the text from index 6 is
                    // parsed; text that is not a number is skipped by TryParse.
                    string strDirDevNo = dir.Substring(dir.LastIndexOf("Device_", StringComparison.Ordinal) + 7);

                    if (Int32.TryParse(strDirDevNo, out dirDevNo))
                    {
                        // Folders are matched to rows by instance number; folders for unknown or
                        // unselected devices are ignored, and deviceIndex counts only matched
                        // folders in directory enumeration order.
                        BACnet.DeviceViewControllerBACnet dev = this.Devices.FirstOrDefault(p => p.InstNumber == dirDevNo);
                        if (dev != null && dev.IsSelectedForBackup)
                        {
                            deviceIndex++;
                            this.BackupDeviceNumberAndTotalForDisplay = Resources.DeviceTreeControllerBACnet_DoRestore_Device_ + deviceIndex + Resources.Slash + deviceCount;
                            this.BackupDeviceName = Resources.DeviceTreeControllerBACnet_DoRestore_Device_ + dev.DeviceName + Resources.Slash + Resources.DeviceTreeControllerBACnet_DoRestore_Instance_number__ + dev.InstNumber + @" ";
                            this.BackupDeviceProgressText = Resources.DeviceTreeControllerBACnet_DoRestore_Restore_in_progress__Device_ + deviceIndex + Resources.DeviceTreeControllerBACnet_DoBackup__ + deviceCount + Resources.DeviceTreeControllerBACnet_DoBackup__;
                            // Runs synchronously on this thread, so the overall bar moves only
                            // after the device's restore returns; a successful restore deselects
                            // the row, which excludes it from a repeated restore.
                            this.DoRestoreDevice(dir, dev);
                            this.BackupProgressAllDevices += oneDevPercent;
                        }
                    }
                }

                // The cancel path resets view state and clears the request flag, then returns
                // before the completion text and the temp-folder deletion below.
                if (this.CancelRestoreRequested)
                {
                    this.BackupResult = Resources.DeviceTreeControllerBACnet_DoRestore_Restore_cancelled_on_user_request__Device_reinitialized_;
                    this.BackupDeviceName = string.Empty;
                    this.ShowProgressBars = false;
                    this.NotifyPropertyChanged(BackupRestoreController.ColumnNameBackupStatus, false);
                    this.NotifyPropertyChanged("Devices");
                    this.NotifyPropertyChanged("DevicesNavigation");
                    this.NotifyPropertyChanged("DevicesDetailView");
                    this.BackupOrRestoreInProgress = false;
                    this.NotifyPropertyChanged("BackupOrRestoreInProgress");
                    this.NotifyPropertyChanged("BackupRestoreButtonEnabled");
                    this.CancelRestoreRequested = false;
                    return;
                }
            }
            else
            {
                // The restore-complete resource is still appended after this message below.
                this.BackupResult = Resources.DeviceTreeControllerBACnet_DoRestore_Invalid_archive_file__The_selected_file_could_not_be_unpacked_;
            }

            this.BackupDeviceName = string.Empty;
            this.BackupResult += Resources.STR_RESTORE_COMPLETE;
            this.ShowProgressBars = false;

            this.NotifyPropertyChanged(BackupRestoreController.ColumnNameBackupStatus, false);
            this.NotifyPropertyChanged("Devices");
            this.NotifyPropertyChanged("DevicesNavigation");
            this.NotifyPropertyChanged("DevicesDetailView");
            this.BackupOrRestoreInProgress = false;
            this.NotifyPropertyChanged("BackupOrRestoreInProgress");
            this.NotifyPropertyChanged("BackupRestoreButtonEnabled");
            this.CancelRestoreRequested = false;

            // The unpacked copy is removed after a finished run; the next restore recreates and
            // unpacks it again.
            HelpFunctions.DeleteDirectoryIfExist(tempDir, true);
        }

        /// <summary>
        /// Do restore for single device from backup archive
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="dev">The device.</param>
        private void DoRestoreDevice(string directory, BACnet.DeviceViewControllerBACnet dev)
        {
            try
            {
                // This status stays until the success, cancel, error or exception text below
                // replaces it.
                dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoRestore_performing_restore___;
                // Attaching per device keeps the shared step and progress properties fed only by
                // the device being restored; the finally block detaches it.
                dev.Device.Instance.BackupRestoreProgress += this.InstanceBackupRestoreProgress;

                string pwd = dev.BackupPassword; ;
                this.ShowProgressBars = true;
                // Restore receives this device's archive folder and the password entered in that
                // row's password column.
                if (dev.Instance.Restore(directory, pwd))
                {
                    dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoRestore_Successfully_restored_;
                    // On success the row is deselected, so a second restore in the same window
                    // skips it; failed devices stay selected.
                    dev.IsSelectedForBackup = false;
                }
                else
                {
                    // BackupStep holds the last step the progress event reported, so a cancel is
                    // recognised only if the device reported eRestoreCancelled before returning
                    // false.
                    if (this.BackupStep == eBackupRestoreSteps.eRestoreCancelled)
                    {
                        dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoRestore_Restore_cancelled_on_user_request__Device_reinitialized_;
                    }
                    else
                    {
                        string errString = Resources.DeviceTreeControllerBACnet_DoBackup_unbekannter_Fehler;
                        if ((dev.Device != null) &&
                            (dev.Device.Instance != null) &&
                            (dev.Device.Instance.LastError != null))
                        {
                            // An empty Failure text falls back to the generic unknown-error
                            // resource; otherwise the whole LastError text is used, not only its
                            // Failure part.
                            errString = string.IsNullOrEmpty(dev.Device.Instance.LastError.Failure.ToString()) ? Resources.DeviceTreeControllerBACnet_DoBackup_unbekannter_Fehler : dev.Device.Instance.LastError.ToString();
                        }

                        // The error goes both to the batch summary, prefixed with the current
                        // BackupDeviceName, and to the row's status.
                        this.BackupResult += Resources.DeviceTreeControllerBACnet_DoRestore_Error_while_trying_to_restore_device_ + this.BackupDeviceName + @": " + errString + "\r\n";
                        dev.BackupStatus = errString;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions appear in the row status only and add nothing to BackupResult.
                dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoBackup_Exception_ + @": " + ex.Message;
            }
            finally //Ensure restore progress handler is disconnected before leaving thread
            {
                // Checks dev.Device.Instance for null first. The restore path in
                // DoRestore does not filter out devices that lack them.
                if (dev.Device != null && dev.Device.Instance != null)
                {
                    dev.Device.Instance.BackupRestoreProgress -= this.InstanceBackupRestoreProgress;
                }
            }
        }

        /// <summary>
        /// Do backup in thread
        /// </summary>
        private void DoBackup()
        {
            // Runs on the thread started by SaveBackupFiledialog; progress fields are reset here,
            // so a repeated backup in the same session starts its bars from zero.
            this.BackupOrRestoreInProgress = true;
            this.NotifyPropertyChanged("BackupOrRestoreInProgress");
            this.NotifyPropertyChanged("BackupRestoreButtonEnabled");

            //Reset Progress bar
            this.BackupDeviceName = string.Empty;
            this.BackupDeviceProgressText = string.Empty;
            this.BackupProgressAllDevices = 0.0;
            this.BackupOverallProgress = 0;
            this.BackupStepProgress = 0;
            this.BackupDeviceNumberAndTotalForDisplay = string.Empty;

            // Base temp folder under local application data; the archive-specific subfolder is
            // appended below once a selection is confirmed.
            string tempDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Temp";
            HelpFunctions.CreateDirectoryIfNotExist(tempDir);

            // Becomes true when at least one device folder exists in the working folder, whether
            // written now or left from an earlier run in this session; only then is an archive
            // written.
            bool backupsListed = false;
            if (this.Devices.Any(dev => dev.IsSelectedForBackup))
            {
                this.BackupResult = string.Empty;

                int deviceIndex = 0;

                int deviceCount = this.Devices.Count(d => d.IsSelectedForBackup);
                // Each device's share of the overall bar, about 33.33 for three selected devices.
                // Rows without a Device or Instance still count in deviceCount and deviceIndex but
                // are skipped below and add nothing.
                float oneDevPercent = (float)100 / deviceCount;
                this.StatusProgBarPercent = 0;

                //Get base backupName and enuire directory exists
                string archiveDir = this.BackupZipName;
                // Same .bak stripping and last-segment rule as the session cleanup, so both reach
                // the same working folder; an archive named ...\Site.mbs keeps its extension and
                // uses <LocalApplicationData>\Temp\Site.mbs.
                if (archiveDir.ToUpperInvariant().EndsWith(@".BAK"))
                {
                    archiveDir = archiveDir.Substring(0, archiveDir.Length - 4);
                }

                tempDir += archiveDir.Substring(archiveDir.LastIndexOf("\\", StringComparison.Ordinal));
                // From here archiveDir names the working folder, not the archive; BackupZipName
                // stays the archive path.
                archiveDir = tempDir;

                // The selection is copied to a list first because successful backups clear
                // IsSelectedForBackup during the loop; the copy fixes the set of devices for this
                // run.
                List<BACnet.DeviceViewControllerBACnet> devices = this.Devices.Where(dev => dev.IsSelectedForBackup).ToList();
                foreach (BACnet.DeviceViewControllerBACnet dev in devices)
                {
                    // Checked before each device; a device already running is stopped through
                    // CancelBackup's call to its instance.
                    if (this.CancelBackupRequested)
                    {
                        break;
                    }

                    deviceIndex++;
                    this.BackupDeviceNumberAndTotalForDisplay = Resources.DeviceTreeControllerBACnet_DoRestore_Device_ + deviceIndex + " / " + deviceCount;
                    this.BackupDeviceName = Resources.DeviceTreeControllerBACnet_DoRestore_Device_ + dev.DeviceName + Resources.Slash + Resources.DeviceTreeControllerBACnet_DoRestore_Instance_number__ + dev.InstNumber + @" ";
                    this.BackupDeviceProgressText = Resources.DeviceTreeControllerBACnet_DoBackup_Backup_in_progress__Device_ + deviceIndex + Resources.DeviceTreeControllerBACnet_DoBackup__ + deviceCount + Resources.DeviceTreeControllerBACnet_DoBackup__;

                    // DoBackupDevice attaches and detaches the progress handler on
                    // dev.Device.Instance without its own null check, so this test must stay in
                    // front of the call.
                    if (dev.Device != null && dev.Device.Instance != null)
                    {
                        // True when the device's folder exists afterwards, either reused from this
                        // session or freshly written.
                        if (this.DoBackupDevice(dev, archiveDir))
                        {
                            backupsListed = true;
                        }

                        this.BackupProgressAllDevices += oneDevPercent;
                    }
                }

                // Cancel writes no archive and leaves finished device folders in the working
                // folder; they are reused if the session continues and removed when
                // BackupSessionActive is set to false.
                if (this.CancelBackupRequested)
                {
                    this.BackupResult = Resources.DeviceTreeControllerBACnet_DoBackup_Cancelled_on_user_request_;
                    this.BackupDeviceName = string.Empty;
                    this.ShowProgressBars = false;
                    this.NotifyPropertyChanged(BackupRestoreController.ColumnNameBackupStatus, false);
                    this.NotifyPropertyChanged("Devices");
                    this.NotifyPropertyChanged("DevicesNavigation");
                    this.NotifyPropertyChanged("DevicesDetailView");
                    this.BackupOrRestoreInProgress = false;
                    this.NotifyPropertyChanged("BackupOrRestoreInProgress");
                    this.NotifyPropertyChanged("BackupRestoreButtonEnabled");
                    this.CancelBackupRequested = false;
                    return;
                }

                if (backupsListed)
                {
                    // The whole working folder, including device folders kept from earlier runs in
                    // this session, is zipped into BackupZipName.
                    if (!SolreZo.BACnet.BACnetObjectLibrary.Tools.ZipFolder(archiveDir, this.BackupZipName, false, string.Empty))
                    {
                        this.BackupResult += Resources.DeviceTreeControllerBACnet_DoBackup_ErrorCreatingArchive;
                    }
                    else
                    {
                        this.BackupResult += string.Format("{0} {1} {2}", Resources.DeviceTreeControllerBACnet_DoBackup_, Resources.DeviceTreeControllerBACnet_DoBackup_Written_Backup_Archive__, this.BackupZipName);
                    }
                }
                else
                {
                    // No device produced a folder, so the working folder is removed instead of
                    // being archived.
                    HelpFunctions.DeleteDirectoryIfExist(archiveDir, true);
                }

                this.BackupDeviceName = string.Empty;
                this.ShowProgressBars = false;
            }
            else
            {
                // Reached only if no row is selected by the time this thread runs, since
                // SaveBackupFiledialog checks the selection before starting it.
                this.BackupResult = Resources.DeviceTreeControllerBACnet_DoBackup_No_devices_selected__Please_select_devices_before_choosing_an_action___;
            }

            // Final notifications cover both the normal and the no-selection path; after a written
            // archive the working folder is not deleted here, so later backups in the session can
            // reuse it.
            this.NotifyPropertyChanged(BackupRestoreController.ColumnNameBackupStatus, false);
            this.NotifyPropertyChanged("Devices");
            this.NotifyPropertyChanged("DevicesNavigation");
            this.NotifyPropertyChanged("DevicesDetailView");
            
            this.BackupOrRestoreInProgress = false;
            this.NotifyPropertyChanged("BackupOrRestoreInProgress");
            this.NotifyPropertyChanged("BackupRestoreButtonEnabled");
            this.CancelBackupRequested = false;
        }

        /// <summary>
        /// Do backup of single device
        /// </summary>
        /// <param name="dev">The device.</param>
        /// <param name="dirName">Name of the directory.</param>
        /// <returns>true if backup has been created</returns>
        private bool DoBackupDevice(BACnet.DeviceViewControllerBACnet dev, string dirName)
        {
            // Returns true when the device's folder exists at the end, which tells DoBackup there
            // is something to archive.
            bool bRetval = false;
            dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoBackup_performing_backup___;
            // One folder per device named by instance number, such as Device_1234, which DoRestore
            // and SelectedArchivFileForRestore parse back to find the row.
            string devDirName = dirName + @"\Device_" + dev.InstNumber;
            // An existing folder means this device was already backed up earlier in the session,
            // so it is reported as successful without contacting the device.
            if (Directory.Exists(devDirName))
            {
                dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoBackup_Backup_successfully_performed_;
                bRetval = true;
            }
            else
            {
                // Attached before the try so that the detach in the finally block always pairs
                // with it.
                dev.Device.Instance.BackupRestoreProgress += this.InstanceBackupRestoreProgress;
                try
                {
                    // Created before the call so the device has a target folder for its files.
                    Directory.CreateDirectory(devDirName);

                    string pwd = dev.BackupPassword;
                    this.ShowProgressBars = true;
                    // The device writes into its folder using the password entered in that row.
                    if (dev.Device.Instance.Backup(devDirName, pwd))
                    {
                        dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoBackup_Backup_successfully_performed_;
                        bRetval = true;
                        // Clearing the selection means the next backup in the session skips this
                        // device; if the user selects it again, its existing folder is reused
                        // rather than backed up anew.
                        dev.IsSelectedForBackup = false;
                    }
                    else
                    {
                        if (this.BackupStep == eBackupRestoreSteps.eBackupCancelled)
                        {
                            dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoBackup_Cancelled_on_user_request_;

                        }
                        else
                        {
                            // Same fallback rule as the restore path: generic text when any link
                            // is null or Failure renders empty, otherwise the full LastError text.
                            string errString = (dev.Device == null || dev.Device.Instance == null || dev.Device.Instance.LastError == null || string.IsNullOrEmpty(dev.Device.Instance.LastError.Failure.ToString())) ? Resources.DeviceTreeControllerBACnet_DoBackup_unbekannter_Fehler : dev.Device.Instance.LastError.ToString();
                            this.BackupResult += Resources.DeviceTreeControllerBACnet_DoBackup_Error_while_trying_to_backup_device_ + this.BackupDeviceName + @": " + errString + "\r\n";
                            dev.BackupStatus = errString;
                        }
                        // Removing the folder after a failed or cancelled call keeps the existence
                        // check above from treating this device as already backed up on the next
                        // run.
                        HelpFunctions.DeleteDirectoryIfExist(devDirName, true);
                    }
                }
                catch (Exception ex)
                {
                    // An exception is reported in the row status only, not in BackupResult.
                    dev.BackupStatus = Resources.DeviceTreeControllerBACnet_DoBackup_Exception_ + @": " + ex.Message;
                }
                finally //Ensure restore progress handler is disconnected before leaving thread
                {
                    dev.Device.Instance.BackupRestoreProgress -= this.InstanceBackupRestoreProgress;
                }
            }

            return bRetval;
        }

        /// <summary>
        /// Starts the restore.
        /// </summary>
        public void StartRestore()
        {
            // Step and progress fields are reset on the caller's thread before the worker starts.
            // The new thread is a default foreground thread, so a running restore keeps the
            // process alive until it ends.
            this.BackupStep = eBackupRestoreSteps.eUndefined;
            this.BackupStepProgress = 0;
            this.BackupOverallProgress = 0;
            Thread restoreThread = new Thread(this.DoRestore) { Name = @"RestoreThread;" };
            restoreThread.Start();
        }

        /// <summary>
        /// Starts the backup.
        /// </summary>
        public void StartBackup()
        {
            //If the launched session is not active, then we will want to display the fileselection dialog for new archive name to 
            this.SaveBackupFiledialog();
        }

        #region Backups

        /// <summary>
        /// Saves the backup archive file.
        /// </summary>
        public void SaveBackupFiledialog()
        {
            //Sanity check -> there always has to be at lease one selected device when reaching here
            if (!this.Devices.Any(d => d.IsSelectedForBackup))
            {
                // This guard runs before any dialog or thread, so DoBackup's own no-selection
                // branch is reached only if the selection changes in between.
                MessageBox.Show(@"Please select one or more devices for backup", @"No devices selected", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //Normal backup -> display save file dialog
            if (!this.BackupSessionActive)
            {
                // Null means the dialog was cancelled; then no session starts and no thread runs.
                this.BackupZipName = this.GetArchivFileForBackup();
                if (this.BackupZipName != null)
                {
                    // Remembers the chosen folder so both file dialogs open there next time.
                    Properties.Settings.Default.BackupDir = System.IO.Path.GetDirectoryName(this.BackupZipName);
                    Properties.Settings.Default.Save();

                    this.BackupStep = eBackupRestoreSteps.eUndefined;
                    this.BackupStepProgress = 0;
                    this.BackupOverallProgress = 0;
                    // Marks the session active so later backups reuse this archive name and its
                    // working folder without asking again.
                    this.BackupSessionActive = true;
                    Thread restoreThread = new Thread(this.DoBackup) { Name = @"BackupThread" };
                    restoreThread.Start();

                }
            }
                //Session is active -> no need to bother user with file dialog
            else
            {
                // Active session: the same archive name is reused, so DoBackup rewrites that
                // archive from the working folder, including device folders from earlier runs.
                this.BackupStep = eBackupRestoreSteps.eUndefined;
                this.BackupStepProgress = 0;
                this.BackupOverallProgress = 0;
                Thread restoreThread = new Thread(this.DoBackup) { Name = @"BackupThread" };
                restoreThread.Start();
            }
        }

        /// <summary>
        /// Opens the file dialog for save backups.
        /// </summary>
        private string GetArchivFileForBackup()
        {
            string zipName = null;
            // Default folder is a per-project folder under the user's Personal folder, created if
            // missing; a saved BackupDir replaces it below.
            string initialDir = string.Format(@"{0}\BACeye\{1}\", Environment.GetFolderPath(Environment.SpecialFolder.Personal), this.Project.ProjectName);
            HelpFunctions.CreateDirectoryIfNotExist(initialDir); ;

            // The suggested name is a fixed prefix plus the current local time in yyyy_MM_dd_HH-mm
            // form; with AddExtension and DefaultExt set, a name typed without extension gets .mbs
            // added.
            SaveFileDialog dlg = new SaveFileDialog
            {
                AddExtension = true,
                DefaultExt = @"mbs",
                //Filename parameter in construct not working proper
                FileName = @"BACeye_Backup_" + DateTime.Now.ToString("yyyy_MM_dd_HH-mm"),
                InitialDirectory = initialDir,
                OverwritePrompt = true,
                Title = Resources.DeviceTreeControllerBACnet_SaveBackupFiledialog_Enter_Backup_Archive_Name,
                ValidateNames = true,
                Filter = Resources.FileDialogFilterZIPFiles
            };

            // A saved last-used backup folder wins over the project folder.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.BackupDir))
            {
                dlg.InitialDirectory = Properties.Settings.Default.BackupDir;
            }

            // ShowDialog returns null or false when cancelled; only true yields a file name.
            bool? bResult = dlg.ShowDialog();
            if (bResult.HasValue && bResult.Value)
            {
                zipName = dlg.FileName;
            }

            return zipName;
        }

        #endregion

        /// <summary>
        /// Selecteds the archiv file for restore.
        /// </summary>
        /// <returns>True if user has cancelled the operation</returns>
        public bool SelectedArchivFileForRestore()
        {
            // Returns true when no file was chosen and false once an archive was chosen, whether
            // or not it could be unpacked.
            bool retval = true;
            string archivName = this.GetArchivFileForRestore();
            if (archivName != null)
            {
                retval = false;
                this.BackupZipName = archivName;
                this.NotifyPropertyChanged("BackupZipName");

                //Get the backup zipname
                this.NotifyPropertyChanged("CaptionTextBlockSelectedArchiveFile");

                Properties.Settings.Default.BackupDir = System.IO.Path.GetDirectoryName(this.BackupZipName);
                Properties.Settings.Default.Save();

                // Progress state is reset when the archive is chosen; StartRestore resets it again
                // before its worker runs.
                this.BackupStep = eBackupRestoreSteps.eUndefined;
                this.BackupStepProgress = 0;
                this.BackupOverallProgress = 0;

                //Unzip the archive into temp location
                string tempDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Temp\" + System.IO.Path.GetFileName(this.BackupZipName);
                // Unpacks into the same folder DoRestore will use, so the archive contents can be
                // inspected to mark which rows have backup data.
                HelpFunctions.CreateDirectoryIfNotExist(tempDir);
                // Same two-attempt unzip as DoRestore; if both fail, every row keeps its previous
                // HasBackupFilesInCurrentlySelectedArchiveFile value.
                if (SolreZo.BACnet.BACnetObjectLibrary.Tools.UnzipFolder(this.BackupZipName, tempDir, string.Empty) || SolreZo.BACnet.BACnetObjectLibrary.Tools.UnzipFolder(this.BackupZipName, tempDir, @"ARCHIVE_PASSWORD"))
                {
                    //Foreach device in list, initialize device data from backup file.
                    foreach (BACnet.DeviceViewControllerBACnet dc in this.Devices)
                    {
                        // All flags are cleared first so rows marked for a previously chosen
                        // archive do not stay marked.
                        dc.HasBackupFilesInCurrentlySelectedArchiveFile = false;
                    }

                    //Get list of directories in backup dir
                    foreach (string dir in Directory.GetDirectories(tempDir))
                    {
                        int dirDevNo;
                        string[] fileList = Directory.GetFiles(dir);
                        // Same Device_ suffix parsing as DoRestore; a row is marked only when its
                        // number matches and the folder holds files directly inside it, since
                        // GetFiles does not look into subfolders.
                        string strDirDevNo = dir.Substring(dir.LastIndexOf("Device_", StringComparison.Ordinal) + 7);
                        if (Int32.TryParse(strDirDevNo, out dirDevNo))
                        {
                            BACnet.DeviceViewControllerBACnet d = this.Devices.FirstOrDefault(p => p.InstNumber == dirDevNo);
                            if ((d != null) && (fileList.Any()))
                            {
                                d.HasBackupFilesInCurrentlySelectedArchiveFile = true;
                            }
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Opens the file dialog for restore backups.
        /// </summary>
        private string GetArchivFileForRestore()
        {
            string zipName = null;
            // Same default folder and saved-folder override as the save dialog, so backup and
            // restore open in the same place.
            string initialDir = string.Format(@"{0}\BACeye\{1}\", Environment.GetFolderPath(Environment.SpecialFolder.Personal), this.Project.ProjectName);
            HelpFunctions.CreateDirectoryIfNotExist(initialDir); ;

            OpenFileDialog dlg = new OpenFileDialog
            {
                AddExtension = true,
                DefaultExt = @"mbs",
                InitialDirectory = initialDir,
                Title = Resources.DeviceTreeControllerBACnet_OpenRestoreFiledialog_Select_backup_file,
                Filter = Resources.FileDialogFilterZIPFiles
            };

            if (!string.IsNullOrEmpty(Properties.Settings.Default.BackupDir))
            {
                dlg.InitialDirectory = Properties.Settings.Default.BackupDir;
            }

            bool? bResult = dlg.ShowDialog();
            if (bResult.HasValue && bResult.Value)
            {
                zipName = dlg.FileName;
            }

            return zipName;
        }

        #region Search/Filter

        /// <summary>
        /// Search all properties of a device
        /// </summary>
        /// <param name="listViewItem">DeviceViewControllerBACnet</param>
        /// <returns>Result</returns>
        protected override bool SearchListViewItem(INotifyPropertyChanged listViewItem)
        {
            // A hit in the base class's own search ends the check as a match.
            if (base.SearchListViewItem(listViewItem))
            {
                return true;
            }

            DeviceViewControllerBACnet device = listViewItem as DeviceViewControllerBACnet;

            if (device == null)
            {
                return false;
            }

            string[] searchArray = this.SearchTextArray;

            // No search terms means every device matches.
            if (searchArray == null)
            {
                return true;
            }

            // One slot per search term; the same array goes to every column check, so any entries
            // CheckSearchText sets carry across columns.
            bool[] isSearchResult = new bool[searchArray.Length];

            // Each search-key column's result overwrites isFound and the loop stops at the first
            // match, so a device matches when its instance number, name or description matches;
            // otherwise the last checked column's false is returned.
            bool isFound = true;
            foreach (KeyValuePair<string, DataGridColumnDefinition> kvPair in this.ColumnDefinitions)
            {
                if (kvPair.Value.IsSearchKey)
                {
                    switch (kvPair.Key)
                    {
                        case BackupRestoreController.ColumnNameIsSelectedForBackup:
                            isFound = this.CheckSearchText(searchArray, device.IsSelectedForExport.ToString(CultureInfo.InvariantCulture), isSearchResult);
                            break;
                        case BackupRestoreController.ColumnNameInstNumber:
                            // The instance number is compared as its invariant-culture text, so
                            // 1234 is searched as the string 1234.
                            isFound = this.CheckSearchText(searchArray, device.InstNumber.ToString(CultureInfo.InvariantCulture), isSearchResult);
                            break;
                        case BackupRestoreController.ColumnNameDeviceName:
                            isFound = this.CheckSearchText(searchArray, device.DeviceName.ToString(CultureInfo.InvariantCulture), isSearchResult);
                            break;
                        case BackupRestoreController.ColumnNameDescription:
                            isFound = this.CheckSearchText(searchArray, device.Description, isSearchResult);
                            break;
                    }

                    if (isFound)
                    {
                        break;
                    }
                }
            }

            return isFound;
        }

        /// <summary>
        /// Filter all properties of a device
        /// </summary>
        /// <param name="listViewItem">DeviceViewControllerBACnet</param>
        /// <returns>Result</returns>
        protected override bool FilterListViewItem(INotifyPropertyChanged listViewItem)
        {
            // A device must pass the base filter first; a rejection there is final.
            if (!base.FilterListViewItem(listViewItem))
            {
                return false;
            }

            DeviceViewControllerBACnet device = listViewItem as DeviceViewControllerBACnet;

            if (device == null)
            {
                return false;
            }

            // Every active filter column must accept the device: the first CheckFilterValue that
            // fails ends the loop with false.
            bool isFilterMatch = true;
            foreach (KeyValuePair<string, DataGridColumnDefinition> kvPair in this.ColumnDefinitions)
            {
                DataGridColumnDefinition column = kvPair.Value;

                if (column.IsActiveFilter)
                {
                    switch (kvPair.Key)
                    {
                        case BackupRestoreController.ColumnNameIsSelectedForBackup:
                            // The selection column is filtered on the bool flag itself, matching
                            // its CheckBox filter type.
                            isFilterMatch = this.CheckFilterValue(column, device.IsSelectedForBackup);
                            break;
                        case BackupRestoreController.ColumnNameInstNumber:
                            // Values are passed with their own types; how each is compared is left
                            // to CheckFilterValue and the column's filter settings.
                            isFilterMatch = this.CheckFilterValue(column, device.InstNumber);
                            break;
                        case BackupRestoreController.ColumnNameDeviceName:
                            isFilterMatch = this.CheckFilterValue(column, device.DeviceName);
                            break;
                        case BackupRestoreController.ColumnNameDescription:
                            isFilterMatch = this.CheckFilterValue(column, device.Description);
                            break;
                    }

                    if (!isFilterMatch)
                    {
                        break;
                    }
                }
            }

            return isFilterMatch;
        }

        #endregion       
    }
}
