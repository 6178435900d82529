/*
 * Loads an XML project file into a working copy under the local temp folder, exposes its header
 * data, notes and BACnet settings as properties, and writes changes back into that copy. The
 * constructor picks the file, falling back to a default project, copies it to a time-stamped temp
 * file, and reads it through InitProjectFromFile while IsLoadingFile is set, so loaded values do
 * not mark the project dirty. It then creates the BACnet protocol object and its settings
 * controller. Most BACnet setters rewrite one element of the temp copy at once and set IsDirty,
 * and each Save method loads, edits and saves the temp XML on its own. SaveFileDialog,
 * SaveFirstTime and SaveFileSilently run the detail and list saves in a fixed sequence and end by
 * copying the temp file over the real project file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Windows.Documents;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using SyveTor.Views;
using BacEye.DynamicResources;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;


namespace SyveTor.Model
{
  public class Project
  {
    /// <summary>
    /// Set by the constructor when the BACnet settings controller it builds reports no error and
    /// has a selected network adapter; it stays false if the settings controller fails or selects
    /// no adapter.
    /// </summary>
    public bool IsAnyNetworkAdapterSelected = false;
    private ListViewControllerBACnetEventNotification _eventNotificationsController;
    private ListViewControllerStaticDeviceAddressBinding _staticDeviceAddressBindingController;
    private ListViewControllerNotificationClassRecipient _notificationClassRecipientController;
    private EDEExportController _edeExportController;
    /// <summary>
    /// Thread that loads objects, if one was started; CancelLoadObjectsThread aborts it and does
    /// nothing while it is null.
    /// </summary>
    public Thread LoadObjectsThread;
    private eBACnetPriorityLevel _writePropertyPriority;
    private string _projectName;
    private DateTime _creationDate;
    private DateTime _lastEditDate;
    private readonly List<NoteEntry> _notes = new List<NoteEntry>();
    private string _projectVersion;
    private string _bacnetExplorerVersion;
    private string _contactPerson;
    private string _editingPerson;
    private string _customerName;
    private string _customerAddress;
    /// <summary>
    /// Device instance numbers read from the Devices element of the BACnet protocol, without
    /// duplicates; the list is created once in the constructor and cleared and refilled by
    /// InitBacNetProtocolSettings.
    /// </summary>
    private readonly List<int> _savedDeviceListInstanceNumbers;
    /// <summary>
    /// Path of the user's project file, which the save methods overwrite by copying the temp file
    /// onto it; it keeps the path the caller passed even when a default project is loaded from
    /// elsewhere.
    /// </summary>
    public string ProjectFilePath;
    /// <summary>
    /// Time-stamped working copy in the local application data Temp folder; every read and edit
    /// after construction goes to this file, and it stays null when no project file was found.
    /// </summary>
    public string ProjectFileTempPath;
    private bool _startNetworkScanByProgramstart;
    private bool _readPropertyMultipleActivated;
    private string _deviceObjectName;
    private int _deviceObjectInstance;
    private string _deviceObjectDescription;
    private string _deviceObjectLocation;
    private string _deviceObjectProfileName;
    private uint _apduSegmentTimeout;
    private uint _apduTimeout;
    private uint _numberOfApduRetries;
    private uint _maxApduLengthAccepted;
    private eBACnetSegmentation _segmentationSupported;
    private uint _maxSegmentsAccepted;
    private uint _windowSize;
    private bool _useCov;
    private bool _useStaticDeviceAddressBinding;
    private int _pollingInterval;
    private int _pollingIntervalZoom;
    private int _eventNotificationsMaxEntries;
    private bool _useDeviceIdForRecipientList;


    /// <summary>
    /// Builds the project from a file path; isDefaultProject allows a search for a default project
    /// file and makes the first save go to the default saving folder instead of ProjectFilePath.
    /// </summary>
    public Project(string projectFilePath, bool isDefaultProject, App app)
    {
      // Set first so every setter called while the file is read skips marking the project dirty;
      // it is cleared only at the very end, after the protocol controller has been created.
      IsLoadingFile = true;
      // With a null or empty path the constructor returns at once, leaving every collection null
      // and IsLoadingFile true.
      if (string.IsNullOrEmpty(projectFilePath))
        return;

      // precondition settings (before loading of file!)
      _useCov = true;
      // Defaults set before the file is read, so any value found in the BACnet protocol section
      // replaces them and missing elements keep these.
      _pollingInterval = 60;
      _pollingIntervalZoom = 60;
      _eventNotificationsMaxEntries = 20000;
      _deviceObjectProfileName = string.Empty;
      _apduSegmentTimeout = 2000;
      _apduTimeout = 3000;
      _numberOfApduRetries = 5;
      _maxApduLengthAccepted = 1476;
      _segmentationSupported = eBACnetSegmentation.no;
      _maxSegmentsAccepted = 16;
      _windowSize = 8;
      _useStaticDeviceAddressBinding = false;
      // precondition settings

      ProjectFilePath = projectFilePath;
      // test if loading file exists
      if (isDefaultProject && !File.Exists(projectFilePath))
      {
        // load default project from user folder
        projectFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\DefaultProject.xml";

        // if default project not found in user folder
        if (!File.Exists(projectFilePath))
        {
          // get path of application file
          var strExeFileName = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

          // If the entry assembly has no directory, the constructor stops here with
          // ProjectFilePath set but no temp file and no collections created.
          if (string.IsNullOrEmpty(strExeFileName))
            return;

          // load default project from application folder
          projectFilePath = Path.Combine(strExeFileName, "DefaultProject.xml");

          // default project file not in application start folder
          if (!File.Exists(projectFilePath))
          {
            // default project in subfolder "ProjectFiles"?
            projectFilePath = Path.Combine(strExeFileName, "ProjectFiles\\DefaultProject.xml");
            // Search order for a default project: the path given, the user's Personal folder, the
            // application folder, its ProjectFiles subfolder, and last a file chosen by the user;
            // OpenFileDialog returns an empty string on cancel, so no file is loaded then.
            if (!File.Exists(projectFilePath))
            {
              // show open file dialog
              projectFilePath = OpenFileDialog();
            }
          }
        }
      }

      // Both values are set before the file is read; the file's ExpVersion and EditingPerson, when
      // present, replace them during InitProjectFromFile.
      BacnetExplorerVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
      // The current Windows user name is the editing person unless the file names another one.
      EditingPerson = System.Environment.UserName;

      // precondition creation date
      _creationDate = DateTime.Now;
      _lastEditDate = DateTime.Now; // precondition

      // Everything from here to the copy only runs when a file was found; otherwise
      // ProjectFileTempPath stays null.
      if (File.Exists(projectFilePath))
      {
        // create temp project file
        var tempPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Temp";
        if (!Directory.Exists(tempPath))
          Directory.CreateDirectory(tempPath);

        // Temp copies left by earlier runs are deleted before a new one is made, so at most one
        // copy from this pattern remains after start-up.
        var oldTempProjectFiles = Directory.GetFiles(tempPath, "BACeyeProject_*.tmp");
        foreach (var file in oldTempProjectFiles)
          File.Delete(file);

        // The name carries the current tick count, for example a tick value of 638123456789 gives
        // BACeyeProject_638123456789.tmp, so each start gets a fresh file name.
        tempPath = tempPath + "\\BACeyeProject_" + DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture) + ".tmp";

        // update project file (if old schema is used)
        string errorMessage;
        // Update may rewrite the file in place to the current schema before it is copied; on
        // failure errorMessage holds the text that is shown.
        if (!UpdateProjectFile.Update(projectFilePath, BacnetExplorerVersion, out errorMessage))
        {
          // The error is shown, and the default project opens as a new project, so a save does
          // not copy it over the user's file.
          MessageBox.Show(errorMessage, Resources.Project_InitProjectFromFile_Fehler, MessageBoxButton.OK, MessageBoxImage.Hand);
          projectFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "ProjectFiles\\DefaultProject.xml");
          ProjectFilePath = projectFilePath;
          isDefaultProject = true;
        }

        // The copy overwrites any file of the same name; from here on the original file is not
        // touched until a save copies the temp file back.
        File.Copy(projectFilePath, tempPath, true);

        // Stored after the copy, so the Save methods only find a path once the file really exists
        // there.
        ProjectFileTempPath = tempPath;
      }

      // copy default project?
      IsDefaultProject = isDefaultProject;

      // store reference to the application
      MainApp = app;

      // init current project properties
      UsedProtocols = new List<Enums.Protocols>(); // init in NetworkSettingsBase
      // These collections must exist before InitProjectFromFile runs, because
      // InitBacNetProtocolSettings adds to UsedProtocols and ProtocolSettings and replaces
      // DevicesList.
      ProtocolSettings = new Dictionary<Enums.Protocols, Dictionary<string, string>>(); // init in ApplicationFactory
      DevicesList = new Dictionary<Enums.Protocols, Dictionary<int, Dictionary<string, string>>>();
      _savedDeviceListInstanceNumbers = new List<int>();

      // open file
      InitProjectFromFile();

      // set in InitProjectFromFile - ProjectVersion, EditingVersion, CreationDate, LastEditDate

      if (DeviceObjectDescription == null)
      {
        // A file without a DeviceObjectDescription element leaves the property null, so the text
        // from the resource provider is used; the setter also marks the value for saving through
        // SaveDeviceObjectDescription.
        DeviceObjectDescription = ResourceProvider.Resources.DeviceObjectDescription;
      }
      // init supported protocols
      ProtocolObjects = ProtocolSettings.TryGetValue(Enums.Protocols.BACnet, out var protoValue)
        ? new List<Protocol> { new BACnetProtocol(this, protoValue) }
        : new List<Protocol> { new BACnetProtocol(this) };

      // Only the first BACnetProtocol in ProtocolObjects gets a settings controller; the break
      // ends the loop after it, and isError keeps the controller's result.
      var isError = false;
      foreach (var proto in ProtocolObjects)
      {
        if (!(proto is BACnetProtocol protocol)) continue;
        
        // The controller reports failure through isError; on error the adapter flag is not set and
        // the application is shut down below.
        var localController = new ProtocolSettingsAndOptionsControllerBACnet(protocol, this, out isError);
        if (!isError && localController.SelectedNetworkAdapter != null)
          this.IsAnyNetworkAdapterSelected = true;
        break;
      }
      if (isError)
      {
        // After Shutdown the constructor returns with IsLoadingFile still true, so no later setter
        // marks this project dirty.
        Application.Current.Shutdown();
        return;
      }

      // everything done and initialized => work with Project starts...
      IsLoadingFile = false;
    }

    /// <summary>
    /// Is set in DeviceTreeControllerBACnet.cs: PropertyChangedEventHandler and converted in ViewModelViewDevicePropertiesBACnet
    /// </summary>
    public DeviceTreeControllerBACnet CurrentDeviceTreeController { get; set; }

    /// <summary>
    /// Wird von der Baumcontroler-Property-Getter gesetzt...!!!!
    /// Referenz auf den aktuell ausgewhlte(!) Device-Controller
    /// </summary>
    public DeviceViewControllerBACnet SelectedDevice { get; set; }

    /// <summary>
    /// Controller f√ºr Event-Notification-Liste.
    /// </summary>
    public ListViewControllerBACnetEventNotification EventNotificationsController => _eventNotificationsController 
      ?? (_eventNotificationsController = new ListViewControllerBACnetEventNotification());

    /// <summary>
    /// Controller f√ºr Static-Device-Binding-Liste.
    /// </summary>
    public ListViewControllerStaticDeviceAddressBinding StaticDeviceAddressBindingController =>
      _staticDeviceAddressBindingController ??
      (_staticDeviceAddressBindingController = new ListViewControllerStaticDeviceAddressBinding(this));

    /// <summary>
    /// Controller f√ºr Recipient-List. 
    /// </summary>
    public ListViewControllerNotificationClassRecipient NotificationClassRecipientController 
    {
      // Created on first access with a default destination: valid all day from 00:00:00.00 to
      // 23:59:59.99 on every day, for all three transitions, with confirmed notifications.
      get 
      {
        if (_notificationClassRecipientController == null)
        {
          var destination = new BACnetDestination
          {
            FromTime = new BACnetTime { Hour = 0, Minute = 0, Second = 0, Hundredths = 0 },
            ToTime = new BACnetTime { Hour = 23, Minute = 59, Second = 59, Hundredths = 99 },
          };

          // BitArray keeps the bool order, so bit 0 to bit 6 are all set, one per day of the week.
          var validDays = new bool[] { true, true, true, true, true, true, true };
          destination.ValidDaysRaw = new BitArray(validDays);

          // Three bits for the three transitions, all set so every transition is reported.
          var transition = new bool [] { true, true, true };
          destination.Transitions = new BitArray(transition);

          destination.IssueConfNotification = true;

          _notificationClassRecipientController = new ListViewControllerNotificationClassRecipient(this, destination);
        }
        return _notificationClassRecipientController;
      }
    }

    /// <summary>
    /// Controller for EDE-Export
    /// </summary>
    public EDEExportController EdeExportController 
    {
      get 
      {
        if (_edeExportController == null)
          _edeExportController = new EDEExportController(this);
        return _edeExportController;
      }
    }

    /// <summary>
    /// Controller f√ºr Schnellansichts Liste.
    /// </summary>
    public ListViewControllerBACnetQuickView QuickViewController { get; set; }

    /// <summary>
    /// Referenz zum Quickview-Fenster.
    /// </summary>
    public QuickView QuickViewWindow { get; set; }

    /// <summary>
    /// Wenn True ist das Quickview-Fenster ge√∂ffnet.
    /// </summary>
    public bool QuickViewWindowIsOpen { get; set; }

    /// <summary>
    /// Builds one BACnetQuickViewItem per object with the same device data on each item and hands
    /// the whole list to the quick view controller together with the background worker;
    /// QuickViewController must already exist, which InitQuickViewControllerSetting provides.
    /// </summary>
    public void AddObjectsToQuickView(uint deviceInstanceNumber, string deviceName, string deviceDescription, string deviceLocation, 
      string modelName, List<ObjectListDisplayValues> objectsToAdd, System.ComponentModel.BackgroundWorker bw)
    {
      var bacnetQuickViewItems = (from obj in objectsToAdd
                                  select new BACnetQuickViewItem(deviceInstanceNumber,
                                      deviceName,
                                      deviceDescription,
                                      deviceLocation,
                                      modelName,
                                      (eBACnetObjectType)obj.ObjectType,
                                      obj.ObjectId,
                                      obj.BACnetObject)).ToList();
      QuickViewController.AddItems(bacnetQuickViewItems, bw);
    }

    public void RemoveObjectsFromQuickView(uint deviceInstanceNumber, string deviceName, string deviceDescription, string deviceLocation, 
      string modelName, IEnumerable<ObjectListDisplayValues> objectsToRemove, System.ComponentModel.BackgroundWorker bw)
    {
      // The items are built exactly as in AddObjectsToQuickView, so RemoveItemsByKey can match
      // them against the items added earlier for the same device and objects.
      var bacnetQuickViewItems = (from obj in objectsToRemove
                                  select new BACnetQuickViewItem(deviceInstanceNumber,
                                      deviceName,
                                      deviceDescription,
                                      deviceLocation,
                                      modelName,
                                      (eBACnetObjectType)obj.ObjectType,
                                      obj.ObjectId,
                                      obj.BACnetObject)).ToList();
      QuickViewController.RemoveItemsByKey(bacnetQuickViewItems, bw);
    }

    // open the quickview window
    public void ShowQuickView()
    {
      // An open window is restored from minimized and brought to the front instead of creating a
      // second one.
      if (QuickViewWindowIsOpen)
      {
        if (QuickViewWindow.WindowState == WindowState.Minimized)
          QuickViewWindow.WindowState = WindowState.Normal;
        QuickViewWindow.Activate();
        return;
      }

      // The window object is created once and reused on later calls; it is shown with the current
      // QuickViewController.
      QuickViewWindow ??= new QuickView(QuickViewController);
      QuickViewWindow.Show();
    }

    /// <summary>
    /// Schlieﬂt das Fenster der Schnellansicht.
    /// </summary>
    public void CloseTheQuickViewWindow()
    {
      QuickViewWindow?.Close();
    }

    /// <summary>
    /// Wenn True, ist das Project in der Intialisierungsphase.
    /// </summary>
    public bool IsInitializing { get; set; }

    /// <summary>
    /// Pattern shared by the BACnet settings below: the value is stored, written at once into the
    /// temp file unless IsInitializing is set, and marks the project dirty unless a file is being
    /// loaded; unlike the header setters, these do not check whether the value changed.
    /// </summary>
    public eBACnetPriorityLevel WritePropertyPriority
    {
      get => _writePropertyPriority;
      set
      {
        _writePropertyPriority = value;
        if (!IsInitializing)
          SaveWritePriority();

        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    /// <summary>
    /// True during construction and while SaveBacnetIniSettings or SaveProjectDetails run; while it
    /// is set, setters do not mark the project dirty and both of those methods return at once.
    /// </summary>
    private bool IsLoadingFile { get; set; }

    public App MainApp { get; set; }

    /// <summary>
    /// Header setters only act on a real change, so assigning the same text again never sets
    /// IsDirty.
    /// </summary>
    public string ProjectName
    {
      get => _projectName;
      set
      {
        if (_projectName != value)
        {
          _projectName = value;

          if (!IsLoadingFile)
            IsDirty = true;
        }
      }
    }

    // stored as string in XML project file
    public string CreationDate
    {
      get => DateTimeToString(_creationDate);
      set
      {
        // The text is parsed in the day.month.year hours:minutes format with invariant culture;
        // text that does not match parses to DateTime.MinValue, and seconds are lost on the way
        // through this property.
        if (_creationDate != StringToDateTime(value))
        {
          _creationDate = StringToDateTime(value);

          if (!IsLoadingFile)
            IsDirty = true;
        }
      }
    }

    // stored as string in XML project file
    public string LastEditDate
    {
      get => DateTimeToString(_lastEditDate);
      set
      {
        if (_lastEditDate != StringToDateTime(value))
        {
          _lastEditDate = StringToDateTime(value);

          if (!IsLoadingFile)
            IsDirty = true;
        }
      }
    }

    // stored as string in XML project file
    public string ProjectVersion
    {
      get => _projectVersion;
      set
      {
        if (_projectVersion != value)
        {
          _projectVersion = value;

          if (!IsLoadingFile)
            IsDirty = true;
        }
      }
    }

    // version of BACnetExplorer without assembly revision value
    public string BacnetExplorerVersion
    {
      get => _bacnetExplorerVersion;
      set => _bacnetExplorerVersion = value;
    }

    /// <summary>
    /// The list object is created once and never replaced; AddNode and RemoveNode keep its event
    /// subscriptions in step.
    /// </summary>
    internal List<NoteEntry> Notes => _notes;

    public string ContactPerson
    {
      get => _contactPerson;
      set
      {
        if (_contactPerson != value)
        {
          _contactPerson = value;
          if (!IsLoadingFile)
          {
            IsDirty = true;
          }
        }
      }
    }

    public string EditingPerson
    {
      get => _editingPerson;
      set
      {
        if (_editingPerson != value)
        {
          _editingPerson = value;
          if (!IsLoadingFile)
            IsDirty = true;
        }
      }
    }

    public string CustomerName
    {
      get => _customerName;
      set
      {
        if (_customerName != value)
        {
          _customerName = value;
          if (!IsLoadingFile)
            IsDirty = true;
        }
      }
    }

    public string CustomerAddress
    {
      get => _customerAddress;
      set
      {
        if (_customerAddress != value)
        {
          _customerAddress = value;
          if (!IsLoadingFile)
            IsDirty = true;
        }
      }
    }

    /// <summary>
    /// Loescht den Notiz Reiter.
    /// </summary>
    /// <param name="note">Reiter der geloescht werden soll.</param>
    public void RemoveNode(NoteEntry note)
    {
      // Unsubscribing stops a removed note from marking the project dirty when it changes later.
      Notes.Remove(note);
      note.PropertyChanged -= note_PropertyChanged;
      if (!IsLoadingFile)
        IsDirty = true;
    }

    /// <summary>
    /// Fuegt einen Notiz Reiter hinzu.
    /// </summary>
    /// <param name="note">Reiter der hinzugefuegt werden soll.</param>
    public void AddNode(NoteEntry note)
    {
      Notes.Add(note);
      // Subscribing makes any property change of the note mark the project dirty, except while a
      // file is being loaded.
      note.PropertyChanged += note_PropertyChanged;
      if (!IsLoadingFile)
        IsDirty = true;
    }

    private void note_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!IsLoadingFile)
        IsDirty = true;
    }

    /// <summary>
    /// The same list instance for the lifetime of the project; it is filled from the Devices
    /// element when the file is read.
    /// </summary>
    public List<int> SavedDeviceListInstanceNumbers => _savedDeviceListInstanceNumbers;

    public Dictionary<Enums.Protocols, Dictionary<string, string>> ProtocolSettings { get; set; }

    /// <summary>
    /// key..device id, dictionary: showInDevicelist true/false, key-value-pair= device backup-password
    /// </summary>
    public Dictionary<Enums.Protocols, Dictionary<int, Dictionary<string, string>>> DevicesList { get; set; }

    public List<Enums.Protocols> UsedProtocols { get; set; }

    public List<Protocol> ProtocolObjects { get; set; }

    public bool IsDefaultProject { get; set; }

    /// <summary>
    /// one grid per protocol => dictionary
    /// </summary>
    public Dictionary<int, string> ObjectGridColumnOrder { get; set; }

    #region protocol BACnet settings

    /// <summary>
    /// Stored with SaveStartNetworkScanByProgramstart, which only updates existing elements and
    /// never creates one.
    /// </summary>
    public bool StartNetworkScanByProgramstart
    {
      get => _startNetworkScanByProgramstart;
      set
      {
        _startNetworkScanByProgramstart = value;
        if (!IsInitializing)
          SaveStartNetworkScanByProgramstart();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public bool ReadPropertyMultipleActivated
    {
      get => _readPropertyMultipleActivated;
      set
      {
        _readPropertyMultipleActivated = value;
        if (!IsInitializing)
          SaveReadPropertyMultipleActivated();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    /// <summary>
    /// Name of local BACnet device object
    /// </summary>
    public string DeviceObjectName
    {
      get => _deviceObjectName;
      set
      {
        _deviceObjectName = value;
        if (!IsInitializing)
          SaveDeviceObjectName();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public int DeviceObjectInstance
    {
      get => _deviceObjectInstance;
      set
      {
        _deviceObjectInstance = value;
        if (!IsInitializing)
          SaveDeviceObjectInstance();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public string DeviceObjectDescription
    {
      get => _deviceObjectDescription;
      set
      {
        _deviceObjectDescription = value;
        if (!IsInitializing)
          SaveDeviceObjectDescription();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public string DeviceObjectLocation
    {
      get => _deviceObjectLocation;
      set
      {
        _deviceObjectLocation = value;
        if (!IsInitializing)
          SaveDeviceObjectLocation();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public string DeviceObjectProfileName
    {
      get => _deviceObjectProfileName;
      set
      {
        _deviceObjectProfileName = value;
        if (!IsInitializing)
          SaveDeviceObjectProfileName();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public uint ApduSegmentTimeout
    {
      get => _apduSegmentTimeout;
      set
      {
        _apduSegmentTimeout = value;
        if (!IsInitializing)
          SaveApduSegmentTimeout();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }
    
    public uint ApduTimeout
    {
      get => _apduTimeout;
      set
      {
        _apduTimeout = value;
        if (!IsInitializing)
          SaveApduTimeout();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public uint NumberOfApduRetries
    {
      get => _numberOfApduRetries;
      set
      {
        _numberOfApduRetries = value;
        if (!IsInitializing)
          SaveNumberOfApduRetries();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    /// <summary>
    /// Derived from timeout and retries with unsigned arithmetic before the cast, so the division
    /// truncates; with the defaults 3000 and 5 it gives 3000 * (5 + 2) / 100 = 210.
    /// </summary>
    public int ApduWaitTurns => (int)(ApduTimeout * (NumberOfApduRetries + 2) / 100);

    public uint MaxApduLengthAccepted
    {
      get => _maxApduLengthAccepted;
      set
      {
        _maxApduLengthAccepted = value;
        if (!IsInitializing)
          SaveMaxApduLengthAccepted();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public eBACnetSegmentation SegmentationSupported
    {
      get => _segmentationSupported;
      set
      {
        _segmentationSupported = value;
        if (!IsInitializing)
          SaveSegmentationSupported();
        
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public uint MaxSegmentsAccepted
    {
      get => _maxSegmentsAccepted;
      set
      {
        _maxSegmentsAccepted = value;
        if (!IsInitializing)
          SaveMaxSegmentsAccepted();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public uint WindowSize
    {
      get => _windowSize;
      set
      {
        _windowSize = value;
        if (!IsInitializing)
          SaveWindowSize();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public bool UseCov
    {
      get => _useCov;
      set
      {
        _useCov = value;
        if (!IsInitializing)
          SaveUseCov();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public bool UseStaticDeviceAddressBinding
    {
      get => _useStaticDeviceAddressBinding;
      set
      {
        _useStaticDeviceAddressBinding = value;
        if (!IsInitializing)
          SaveUseStaticDeviceAddressBinding();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public int PollingInterval
    {
      get => _pollingInterval;
      set
      {
        _pollingInterval = value;
        if (!IsInitializing)
          SavePollingInterval();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public int PollingIntervalZoom
    {
      get => _pollingIntervalZoom;
      set
      {
        _pollingIntervalZoom = value;
        if (!IsInitializing)
          SavePollingIntervalZoom();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public int EventNotificationsMaxEntries
    {
      get => _eventNotificationsMaxEntries;
      set
      {
        _eventNotificationsMaxEntries = value;
        if (!IsInitializing)
          SaveEventNotificationsMaxEntries();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    /// <summary>
    /// Fixed value returned on every read; it has no backing field and is not stored in the project
    /// file.
    /// </summary>
    public int ResubscribeInterval => 14400; // be aware to not to be too often to write project settings

    public bool UseDeviceIdForRecipientList
    {
      get => _useDeviceIdForRecipientList;
      set
      {
        _useDeviceIdForRecipientList = value;
        if (!IsInitializing) 
          SaveUseDeviceIdForRecipientList();
        if (!IsLoadingFile)
          IsDirty = true;
      }
    }

    public void CancelLoadObjectsThread()
    {
      // Does nothing when no load thread has been assigned.
      LoadObjectsThread?.Abort();
    }
    #endregion

    /// <summary>
    /// code a string with triple des method
    /// </summary>
    /// <param name="plainMessage">text to code</param>
    /// <returns>paramater coded to base64 string</returns>
    public static string Encrypt(string plainMessage)
    {
      // cipher the message so they cannot see it
      var tdesProvider = new TripleDESCryptoServiceProvider { IV = new byte[8] }; // must 8 bytes long!
      // Encrypt and Decrypt build the same TripleDES setup from the same passphrase, empty salt
      // and IV, so Decrypt restores what Encrypt produced.
      var pdb = new PasswordDeriveBytes("ENCRYPTION_PASSPHRASE_PLACEHOLDER", new byte[0]);
      tdesProvider.Key = pdb.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

      // The capacity is only a starting size; the memory stream grows if the encrypted data is
      // longer.
      var encStream = new MemoryStream(plainMessage.Length * 2); // should always be enough space
      var encStreamWriter = new CryptoStream(encStream, tdesProvider.CreateEncryptor(), CryptoStreamMode.Write);

      var plainBuffer = Encoding.UTF8.GetBytes(plainMessage);
      encStreamWriter.Write(plainBuffer, 0, plainBuffer.Length);
      // Flushing the final block adds the padding and pushes the last block into the stream, which
      // is required before its length is read.
      encStreamWriter.FlushFinalBlock();

      // The stream is rewound and read in full, so the result covers every encrypted byte, and the
      // bytes are then returned as a Base64 string.
      var encBuffer = new byte[encStream.Length];
      encStream.Position = 0;
      encStream.Read(encBuffer, 0, (int)encStream.Length);
      encStreamWriter.Close();
      return Convert.ToBase64String(encBuffer);
    }

    /// <summary>
    /// Reverses Encrypt: Base64 text in, UTF-8 text out; input that is not valid Base64 makes
    /// Convert.FromBase64String throw a FormatException.
    /// </summary>
    public static string Decrypt(string encryptedBase64)
    {
      // decipher the message from the same provider.
      var tdesProvider = new TripleDESCryptoServiceProvider { IV = new byte[8] }; // must 8 bytes long!
      var pdb = new PasswordDeriveBytes("ENCRYPTION_PASSPHRASE_PLACEHOLDER", new byte[0]);
      tdesProvider.Key = pdb.CryptDeriveKey("RC2", "MD5", 128, new byte[8]);

      var encStrBytes = Convert.FromBase64String(encryptedBase64);
      var decStream = new MemoryStream(encryptedBase64.Length);
      var decStreamWriter = new CryptoStream( decStream, tdesProvider.CreateDecryptor(), CryptoStreamMode.Write);

      decStreamWriter.Write(encStrBytes, 0, encStrBytes.Length);
      // Flushing the final block decrypts the last block and strips the padding, so the stream
      // then holds exactly the original UTF-8 bytes.
      decStreamWriter.FlushFinalBlock();

      var decbuffer = new byte[decStream.Length];
      decStream.Position = 0;
      decStream.Read(decbuffer, 0, (int)decStream.Length);
      decStreamWriter.Close();

      // Only the bytes written by the decryptor are decoded, because the buffer was sized from the
      // stream length and not from its capacity.
      var plainMessage = Encoding.UTF8.GetString(decbuffer);

      return plainMessage;
    }

    public void SaveEventNotificationListSettings()
    {
      // Does nothing unless the controller has flagged changes; the flag is cleared after a
      // successful write so repeated saves skip unchanged lists.
      if (!EventNotificationsController.SaveProjectSettings) return;
      IsDefaultProject = false;
      var xDocOpen = XDocument.Load(ProjectFileTempPath);
      if (xDocOpen.Root == null) return;
      XNode before = null;
      // Read the Xml-File
      var xEventNotifications = xDocOpen.Root.XPathSelectElement("EventNotificationList");
      if (xEventNotifications != null)
      {
        // The next sibling is remembered so the rebuilt element takes the place of the old one
        // instead of moving to the end of the root.
        before = xEventNotifications.NextNode;
        xEventNotifications.Remove();
      }

      xEventNotifications = EventNotificationsController.SaveProjectSetting();
      // When the old element was last or did not exist, the new element is appended to the root
      // element.
      if (before != null)
      {
        before.AddBeforeSelf(xEventNotifications);
      }
      else
      {
        xDocOpen.Root.Add(xEventNotifications);
      }
      xDocOpen.Save(ProjectFileTempPath);
      EventNotificationsController.SaveProjectSettings = false;
    }

    /// <summary>
    /// wird aufgerufen, wenn die spaltenbreite geändert wird.
    /// </summary>
    public void SaveObjectListColumnWidth(Dictionary<string, double> val)
    {
      // Every partial save clears IsDefaultProject, so a later SaveFileSilently writes straight to
      // ProjectFilePath instead of taking the SaveFirstTime path.
      IsDefaultProject = false;
      var xDocOpen = XDocument.Load(ProjectFileTempPath);
            
      var protocols = xDocOpen.Descendants("Protocol").Select(
        protocol => (string) protocol.Attribute("name")).ToList();

      var countOfProtoBacnet = protocols.Count(protocol => protocol == "BACnet");
      // The pass over the document runs once for each Protocol element named BACnet; with none,
      // nothing changes, but the file is still saved.
      for (var i = 0; i < countOfProtoBacnet; i++)
      {
        foreach (var p in xDocOpen.Descendants().Where(p => !p.HasElements))
        {
          if (p.Parent == null) continue;
          if (p.Parent.Parent == null) continue;

          // Only ColumnWidth leaves whose grandparent is ObjectList are touched, and the parent's
          // name is the column key; for example val holding Name mapped to 120.5 sets
          // ObjectList/Name/ColumnWidth to 120.5 with a dot as the decimal sign.
          if (p.Parent.Parent.Name == "ObjectList")
          {
            if (p.Name.LocalName == "ColumnWidth")
            {
              var keyName = p.Parent.Name.LocalName;
              var outDouble = -1.0;
              // Columns missing from val keep their stored width.
              if (val.TryGetValue(keyName, out outDouble))
              {
                p.Value = outDouble.ToString(CultureInfo.InvariantCulture);
              }
            }
          }
        }
      }
      xDocOpen.Save(ProjectFileTempPath);
    }

    /// <summary>
    /// wird aufgerufen, wenn die spaltenreihenfolge geändert wird.
    /// </summary>
    public void SaveObjectListColumnOrder(Dictionary<int, string> val)
    {
      // val maps a position to a column name, so each ColumnOrder leaf is looked up by the name of
      // its parent element.
      IsDefaultProject = false;
      var xDocOpen = XDocument.Load(ProjectFileTempPath);
      var protocols = xDocOpen.Descendants("Protocol").Select(
        protocol => (string)protocol.Attribute("name")).ToList();

      var countOfProtoBacnet = protocols.Count(protocol => protocol == "BACnet");
      for (var i = 0; i < countOfProtoBacnet; i++)
      {
        foreach (var p in xDocOpen.Descendants().Where(p => !p.HasElements))
        {
          if (p.Parent == null) continue;
          if (p.Parent.Parent == null) continue;

          if (p.Parent.Parent.Name == "ObjectList")
          {
            if (p.Name.LocalName == "ColumnOrder")
            {
              var keyName = p.Parent.Name.LocalName;
              if (val.ContainsValue(keyName))
              {
                // The first position that holds the column name is written; for example val with 0
                // mapped to Name and 1 to Type writes 1 into ObjectList/Type/ColumnOrder.
                var objVal = val.FirstOrDefault(obj => obj.Value == keyName).Key.ToString(CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(objVal))
                {
                  p.Value = objVal;
                }
              }
            }
          }
        }
      }
      xDocOpen.Save(ProjectFileTempPath);
    }

    /// <summary>
    /// Writes network scan and data link values from dict into existing elements and attributes of
    /// the temp file; keys match the element and attribute names, and missing keys or nodes are
    /// left alone and never created.
    /// </summary>
    public void SaveBacnetIniSettings(Dictionary<string,string> dict)
    {
      // The IsLoadingFile check also stops this method from running while a file is being loaded
      // or another detail save is in progress.
      if (IsLoadingFile) return;
      if (string.IsNullOrEmpty(ProjectFileTempPath)) return;

      // IsLoadingFile serves as a busy flag here and is reset after the file is saved.
      IsLoadingFile = true;
      var xDocOpen = XDocument.Load(ProjectFileTempPath);

      // The scan settings are looked up anywhere under the first BACnet Protocol element, not only
      // among its direct children.
      var xProtocol = xDocOpen.XPathSelectElement(".//Protocol[@name='BACnet']");
      if (xProtocol != null)
      {
        // von bis-network scan
        var xProtoNetworkScanFrom = xProtocol.Descendants().FirstOrDefault(p => p.Name.LocalName == "NetworkScanFrom");
        if (xProtoNetworkScanFrom != null)
        {
          if (dict.TryGetValue("NetworkScanFrom", out var val))
          {
            xProtoNetworkScanFrom.Value = val;
          }
        }

        var xProtoNetworkScanTo = xProtocol.Descendants().FirstOrDefault(p => p.Name.LocalName == "NetworkScanTo");
        if (xProtoNetworkScanTo != null)
        {
          if (dict.TryGetValue("NetworkScanTo", out var val))
          {
            xProtoNetworkScanTo.Value = val;
          }
        }
        // timeout network scan
        var xProtoNetworkScanTimeout = xProtocol.Descendants().FirstOrDefault(p => p.Name.LocalName == "NetworkScanTimeout");
        if (xProtoNetworkScanTimeout != null)
        {
          if (dict.TryGetValue("NetworkScanTimeout", out var val))
          {
            xProtoNetworkScanTimeout.Value = val;
          }
        }
      }

      // datalink save
      var xDatalink = xDocOpen.Descendants().FirstOrDefault(p => p.Name.LocalName == "data_link");
      // Only the first data_link element in the whole document is updated, whichever protocol it
      // belongs to.
      if (xDatalink != null)
      {
        // lan name
        var xAttLanName = xDatalink.Attributes().FirstOrDefault(a => a.Name == "lan_name");
        if (xAttLanName != null)
        {
          if (dict.TryGetValue("lan_name", out var val))
          {
            xAttLanName.Value = val;
          }
        }
        // net number
        var xAttNetNumber = xDatalink.Attributes().FirstOrDefault(a => a.Name == "net_number");
        if (xAttNetNumber != null)
        {
          if (dict.TryGetValue("net_number", out var val))
          {
            xAttNetNumber.Value = val;
          }
        }
        // udp port
        var xAttUdpPort = xDatalink.Attributes().FirstOrDefault(a => a.Name == "udp_port");
        if (xAttUdpPort != null)
        {
          if (dict.TryGetValue("udp_port", out var val))
          {
            xAttUdpPort.Value = val;
          }
        }

        // foreign device
        var xAttForeignDevice = xDatalink.Attributes().FirstOrDefault(a => a.Name == "foreign_device");
        if (xAttForeignDevice != null)
        {
          if (dict.TryGetValue("foreign_device", out var val))
          {
            xAttForeignDevice.Value = val;
            }
        }
        // foreign device addresse
        var xAttForeignDeviceAdress = xDatalink.Attributes().FirstOrDefault(a => a.Name == "foreign_dev_addr");
        if (xAttForeignDeviceAdress != null)
        {
          if (dict.TryGetValue("foreign_dev_addr", out var val))
          {
            xAttForeignDeviceAdress.Value = val;
          }
        }
        // foreign device port
        var xAttForeignDevicePort = xDatalink.Attributes().FirstOrDefault(a => a.Name == "foreign_dev_port");
        if (xAttForeignDevicePort != null)
        {
          if (dict.TryGetValue("foreign_dev_port", out var val))
          {
            xAttForeignDevicePort.Value = val;
          }
        }
        // foreign device register timeout
        var xAttForeignDeviceRegTimeout = xDatalink.Attributes().FirstOrDefault(a => a.Name == "foreign_dev_reg_timeout");
        if (xAttForeignDeviceRegTimeout != null)
        {
          if (dict.TryGetValue("foreign_dev_reg_timeout", out var val))
          {
            xAttForeignDeviceRegTimeout.Value = val;
          }
        }
      }

      xDocOpen.Save(ProjectFileTempPath);
      IsLoadingFile = false;
    }
    
    /// <summary>
    /// Writes the header attributes, people, customer data and notes into the temp file;
    /// savingFileName decides the folder that receives the note RTF files, and the method clears
    /// IsDirty at the end.
    /// </summary>
    public void SaveProjectDetails(string savingFileName)
    {
      // Returns without saving while a file is loading or another detail save runs, and when no
      // temp file exists.
      if (IsLoadingFile) return;
      if (string.IsNullOrEmpty(ProjectFileTempPath)) return;
      IsLoadingFile = true;

      var xDocOpen = XDocument.Load(ProjectFileTempPath);

      // Only attributes that already exist on the first Project element are overwritten; none are
      // added.
      var xProject = xDocOpen.Descendants().FirstOrDefault(p => p.Name.LocalName == "Project");
      if (xProject != null)
      {
        var xAttProjectName = xProject.Attributes().FirstOrDefault(a => a.Name == "ProjectName");
        if (xAttProjectName != null)
        {
          xAttProjectName.Value = ProjectName;
        }

        // A null ProjectVersion leaves the stored attribute unchanged.
        if (ProjectVersion != null)
        {
          var xAttProjectVersion = xProject.Attributes().FirstOrDefault(a => a.Name == "ProjectVersion");
          if (xAttProjectVersion != null)
          {
            xAttProjectVersion.Value = ProjectVersion;
          }
        }

        var xAttExpVersion = xProject.Attributes().FirstOrDefault(a => a.Name == "ExpVersion");
        if (xAttExpVersion != null)
        {
          // ExpVersion always gets the running assembly's version, not the value read from the
          // file.
          xAttExpVersion.Value = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        var xAttCreation = xProject.Attributes().FirstOrDefault(a => a.Name == "Creation");
        if (xAttCreation != null)
        {
          xAttCreation.Value = CreationDate;
        }

        var xAttLastEdit = xProject.Attributes().FirstOrDefault(a => a.Name == "LastEdit");
        if (xAttLastEdit != null)
        {
          xAttLastEdit.Value = LastEditDate;
        }
      }
      
      var xContactPerson = xDocOpen.Descendants().FirstOrDefault(p => p.Name.LocalName == "ContactPerson");
      if (xContactPerson != null)
      {
        xContactPerson.Value = ContactPerson;
      }
      var xEditingPerson = xDocOpen.Descendants().FirstOrDefault(p => p.Name.LocalName == "EditingPerson");
      if (xEditingPerson != null)
      {
        xEditingPerson.Value = EditingPerson;
      }

      var xCustomerName = xDocOpen.Descendants().FirstOrDefault(p => p.Name.LocalName == "CustomerName");
      if (xCustomerName != null)
      {
        xCustomerName.Value = CustomerName;
      }

      var xCustomerAddress = xDocOpen.Descendants().FirstOrDefault(p => p.Name.LocalName == "CustomerAddress");
      if (xCustomerAddress != null)
      {
        xCustomerAddress.Value = CustomerAddress;
      }

      var xNote = xDocOpen.Descendants().FirstOrDefault(p => p.Name.LocalName == "Notes");
      if (xNote != null)
      {
        // SetNotesDirectory empties the Notes element and the Notes folder first, so the saved
        // notes replace the old ones instead of adding to them.
        var tempPath = this.SetNotesDirectory(xNote, savingFileName);
        // One timestamp for every note in this save keeps the file names of a save consistent and
        // lets SaveNote detect captions that repeat.
        var dateTimeNow = DateTime.Now;
        foreach (var note in Notes)
        {
          SaveNote(xNote, tempPath, dateTimeNow, note);
        }
      }

      xDocOpen.Save(ProjectFileTempPath);
      IsLoadingFile = false;
      IsDirty = false;
    }

    /// <summary>
    /// Writes one note as an RTF file in tempPath and adds a Note element that holds the note time,
    /// the full file path and the caption as its text.
    /// </summary>
    private static void SaveNote(XElement notesNode, string tempPath, DateTime dateTime, NoteEntry entry)
    {
      // The caption goes into the file name as it stands, so it must be valid in a file name; the
      // timestamp part is built from the shared save time.
      var fileName = $"{entry.NoteCaption}_{dateTime:yyyyMMddhhmmss}.rtf";

      fileName = $"{tempPath}{fileName}";
      // The notes folder is emptied before a save, so a file that exists here belongs to a note
      // with the same caption saved in this call; a number keeps the two apart.
      for (var number = 2; File.Exists(fileName); number++)
        fileName = $"{tempPath}{entry.NoteCaption}_{dateTime:yyyyMMddhhmmss}_{number}.rtf";

      var fileStream = new FileStream(fileName, FileMode.Create);
      // A note without a document still gets an empty file and a Note element.
      entry.Document?.Save(fileStream, DataFormats.Rtf);
      fileStream.Close();

      // The File attribute stores the full path, which InitProjectSettingsFromFile opens directly
      // when the project is read again.
      var node = new XElement("Note",
        new XAttribute("Time", entry.NoteTime),
        new XAttribute("File", fileName)) { Value = entry.NoteCaption };

      notesNode.Add(node);
    }

    /// <summary>
    /// Setzt den Pfad in welchem die Notizfiles  liegen.
    /// </summary>
    /// <returns>Pfad in welchem die Notizfiles  liegen</returns>
    private string SetNotesDirectory(XElement notesNode, string savingFileName)
    {
      // Removes every child of the Notes element, text included, before the notes are added again.
      notesNode.Nodes().Remove();

      // The Notes folder sits beside the file being saved; savingFileName needs at least one
      // backslash, or Substring gets a negative length and throws.
      var tempPath =
        $"{savingFileName.Substring(0, savingFileName.LastIndexOf("\\"))}\\Notes\\";

      if (!Directory.Exists(tempPath))
      {
        Directory.CreateDirectory(tempPath);
      }
      else
      {
        // Files in an existing Notes folder are deleted, but subfolders are left in place.
        var di = new DirectoryInfo(tempPath);
        foreach (FileInfo file in di.GetFiles())
        {
          file.Delete();
        }
      }
      return tempPath;
    }

    /// <summary>
    /// Rebuilds the Devices element from the device tree and makes sure DevicesList has an entry
    /// per device, then updates each entry's flag and password.
    /// </summary>
    public void SaveDeviceList()
    {
      if (CurrentDeviceTreeController == null) return;
      if (CurrentDeviceTreeController.Devices == null) return;

      IsDefaultProject = false;

      var xDocOpen = XDocument.Load(ProjectFileTempPath);

      // Both lookups take the first matching element anywhere in the document.
      var xNode = xDocOpen.Descendants("Devices").FirstOrDefault();
      var xDevicesList = xDocOpen.Descendants("DevicesList").FirstOrDefault();
      if (xNode != null)
      {
        // All stored devices are dropped first, so devices no longer in the tree disappear from
        // Devices; their DevicesList entries are kept.
        xNode.RemoveNodes();
        foreach (var dvc in CurrentDeviceTreeController.Devices)
        {
          xNode.Add(new XElement("Device",
            new XAttribute("InstNumber", dvc.InstNumber),
            new XAttribute("IPAdr", dvc.DeviceAddress),
            new XAttribute("NetNumber", dvc.NetworkNumber)));
          // an entry per device in DevicesList, which SaveDeviceListDevice fills below
          if (xDevicesList != null && xDevicesList.Elements("Device").All(d => (string)d.Attribute("id") != dvc.InstNumber.ToString(CultureInfo.InvariantCulture)))
            xDevicesList.Add(new XElement("Device", new XAttribute("id", dvc.InstNumber),
              new XAttribute("showInDeviceList", dvc.ShowInDeviceList), new XAttribute("backupPw", Encrypt(string.Empty))));
        }
      }

      // The file must be saved before the loop below, because SaveDeviceListDevice reloads it and
      // only finds the entries added here after this save.
      xDocOpen.Save(ProjectFileTempPath);

      // Each call loads and saves the whole file again, so n devices cost n more round trips;
      // devices whose entry has no showInDeviceList or backupPw attribute keep them missing.
      foreach (var dvc in CurrentDeviceTreeController.Devices)
        SaveDeviceListDevice(dvc.InstNumber, dvc.ShowInDeviceList, dvc.BackupPassword);
    }

    /// <summary>
    /// Needs a device tree controller even though only the quick view list is written; without one
    /// it returns without saving.
    /// </summary>
    public void SaveQuickViewList()
    {
      if (CurrentDeviceTreeController == null) return;
      if (CurrentDeviceTreeController.Devices == null) return;

      IsDefaultProject = false;

      var xDocOpen = XDocument.Load(ProjectFileTempPath);
      // The old element is removed and the new one is appended at the end of the root, so its
      // position in the file may change.
      var xQuickView = xDocOpen.Descendants("QuickView").FirstOrDefault();
      if (xQuickView != null)
      {
        xQuickView.Remove();
      }
      xQuickView = QuickViewController.SaveQuickViewListEntries();
      if (xDocOpen.Root != null) xDocOpen.Root.Add(xQuickView);
      xDocOpen.Save(ProjectFileTempPath);
    }

    /// <summary>
    /// Follows the same remove and append steps as SaveQuickViewList, with the element built by the
    /// static binding controller.
    /// </summary>
    private void SaveStaticDeviceAddressBindingList()
    {
      if (CurrentDeviceTreeController == null) return;
      if (CurrentDeviceTreeController.Devices == null) return;

      IsDefaultProject = false;

      var xDocOpen = XDocument.Load(ProjectFileTempPath);
      var xStaticDeviceAddressBinding = xDocOpen.Descendants("StaticDeviceAddressBinding").FirstOrDefault();
      if (xStaticDeviceAddressBinding != null)
      {
        xStaticDeviceAddressBinding.Remove();
      }
      xStaticDeviceAddressBinding = StaticDeviceAddressBindingController.SaveStaticDeviceAddressBindingListEntries();
      if (xDocOpen.Root != null) xDocOpen.Root.Add(xStaticDeviceAddressBinding);
      xDocOpen.Save(ProjectFileTempPath);
    }

    /// <summary>
    /// Updates the showInDeviceList and backupPw attributes of each DevicesList Device entry whose
    /// id matches; negative ids are ignored and attributes that do not exist are not created.
    /// </summary>
    public void SaveDeviceListDevice(int id, bool showInDeviceList, string backupPw)
    {
      if (id < 0) return;
      IsDefaultProject = false;
      var xDocOpen = XDocument.Load(ProjectFileTempPath);
      foreach (var node in xDocOpen.Descendants("DevicesList").Elements())
      {
        if (node.Name.LocalName != "Device") continue;

        if (!node.HasAttributes) continue;
        if (node.Attributes().FirstOrDefault(a => a.Name == "id") == null) continue;


        var xAttrId = node.Attributes().FirstOrDefault(a => a.Name == "id");
        // The id is compared as invariant text, so 1234 matches id="1234" but not id="01234".
        if (xAttrId == null || xAttrId.Value != id.ToString(CultureInfo.InvariantCulture)) continue;

        if (node.HasAttributes)
        {
          if (node.Attributes().FirstOrDefault(a => a.Name == "showInDeviceList") != null)
          {
            var xAttrShowInDeviceList = node.Attributes().FirstOrDefault(a => a.Name == "showInDeviceList");
            if (xAttrShowInDeviceList != null)
            {
              // Written as True or False, which bool.TryParse reads back when the file is loaded.
              xAttrShowInDeviceList.Value = showInDeviceList.ToString(CultureInfo.InvariantCulture);
            }
          }
        }
        
        if (node.HasAttributes)
        {
          if (node.Attributes().FirstOrDefault(a => a.Name == "backupPw") != null)
          {
            var xAttrBackupPw = node.Attributes().FirstOrDefault(a => a.Name == "backupPw");
            if (xAttrBackupPw != null)
            {
              // The password is stored encrypted with Encrypt and Base64 encoded, and
              // InitDeviceList decrypts it when the file is read.
              xAttrBackupPw.Value = Encrypt(backupPw).ToString(CultureInfo.InvariantCulture);
            }
          }
        }
      }
      xDocOpen.Save(ProjectFileTempPath);
    }

    public void SaveWritePriority()
    {
      // The priority is stored as its integer value, which InitBacNetProtocolSettings parses back
      // with NumberStyles.None.
      SaveBACnetProtocolSetting("writePropertyPriority", ((int)WritePropertyPriority).ToString(CultureInfo.InvariantCulture));
    }

    public void SaveResolution()
    {
      SaveBACnetProtocolSetting("Resolution", Settings.Resolution.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveDeviceObjectName()
    {
      SaveBACnetProtocolSetting("DeviceObjectName", DeviceObjectName);
    }

    public void SaveDeviceObjectInstance()
    {
      SaveBACnetProtocolSetting("DeviceObjectInstance", DeviceObjectInstance.ToString(CultureInfo.InvariantCulture));
    }
    
    public void SaveDeviceObjectDescription()
    {
      SaveBACnetProtocolSetting("DeviceObjectDescription", DeviceObjectDescription);
    }

    public void SaveDeviceObjectLocation()
    {
      SaveBACnetProtocolSetting("DeviceObjectLocation", DeviceObjectLocation);
    }

    public void SaveDeviceObjectProfileName()
    {
      SaveBACnetProtocolSetting("DeviceObjectProfileName", DeviceObjectProfileName);
    }

    public void SaveApduSegmentTimeout()
    {
      SaveBACnetProtocolSetting("ApduSegmentTimeout", ApduSegmentTimeout.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveApduTimeout()
    {
      SaveBACnetProtocolSetting("ApduTimeout", ApduTimeout.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveNumberOfApduRetries()
    {
      SaveBACnetProtocolSetting("NumberOfApduRetries", NumberOfApduRetries.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveMaxApduLengthAccepted()
    {
      SaveBACnetProtocolSetting("MaxApduLengthAccepted", MaxApduLengthAccepted.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveSegmentationSupported()
    {
      // The enum is stored by its name, which Enum.TryParse in InitBacNetProtocolSettings turns
      // back into the value.
      SaveBACnetProtocolSetting("SegmentationSupported", SegmentationSupported.ToString());
    }

    public void SaveMaxSegmentsAccepted()
    {
      SaveBACnetProtocolSetting("MaxSegmentsAccepted", MaxSegmentsAccepted.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveWindowSize()
    {
      SaveBACnetProtocolSetting("WindowSize", WindowSize.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveUseCov()
    {
      SaveBACnetProtocolSetting("UseCov", UseCov.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveUseStaticDeviceAddressBinding()
    {
      SaveBACnetProtocolSetting("UseStaticDeviceAddressBinding", UseStaticDeviceAddressBinding.ToString(CultureInfo.InvariantCulture));
    }

    public void SavePollingInterval()
    {
      SaveBACnetProtocolSetting("PollingInterval", PollingInterval.ToString(CultureInfo.InvariantCulture));
    }

    public void SavePollingIntervalZoom()
    {
      SaveBACnetProtocolSetting("PollingIntervalZoom", PollingIntervalZoom.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveEventNotificationsMaxEntries()
    {
      SaveBACnetProtocolSetting("EventNotificationsMaxEntries", EventNotificationsMaxEntries.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveUseDeviceIdForRecipientList()
    {
      SaveBACnetProtocolSetting("UseDeviceIdForRecipientList", UseDeviceIdForRecipientList.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Writes one setting element under the BACnet protocol of the temp file, creating it if it is
    /// missing.
    /// </summary>
    private void SaveBACnetProtocolSetting(string name, string value)
    {
      var xDoc = XDocument.Load(ProjectFileTempPath);

      // The path starts at the document, so the root element must be Project; without a BACnet
      // protocol element there, nothing is written and the file is not saved.
      var xBacnet = xDoc.XPathSelectElement("Project/Protocols/Protocol[@name = 'BACnet']");
      if (xBacnet == null) return;

      // find the right settings element
      var selectedElement = GetElement(xBacnet, name, "DeviceObjectLocation");

      // save setting
      selectedElement.Value = value;

      // and save file
      xDoc.Save(ProjectFileTempPath);
    }

    /// <summary>
    /// Returns the first child named by name, which is used as an XPath step; a missing child is
    /// created next to the element named by location, before or after it as before says, or
    /// appended to xParent when there is no such element.
    /// </summary>
    private XElement GetElement(XElement xParent, string name, string location = null, bool before = false)
    {
      var retValue = xParent.XPathSelectElement(name);

      if (retValue == null)
      {
        retValue = new XElement(name);

        // SaveBACnetProtocolSetting passes DeviceObjectLocation here, so new settings land
        // directly after that element when it exists and are appended at the end otherwise.
        var xLocation = string.IsNullOrEmpty(location) ? null : xParent.XPathSelectElement(location);

        if (xLocation != null)
        {
          if (before)
            xLocation.AddBeforeSelf(retValue);
          else
            xLocation.AddAfterSelf(retValue);
        }
        else
          xParent.Add(retValue);
      }
      return retValue;
    }

    public void SaveStartNetworkScanByProgramstart()
    {
      var xDocOpen = XDocument.Load(ProjectFileTempPath);
      var protocols = xDocOpen.Descendants("Protocol").Select(
        protocol => (string)protocol.Attribute("name")).ToList();

      // Every element named StartNetworkScanByProgramstart anywhere in the file gets the value,
      // once per BACnet protocol found; with no such element nothing is added, though the file is
      // still saved.
      var countOfProtoBacnet = protocols.Count(p => p == "BACnet");
      for (var i = 0; i < countOfProtoBacnet; i++)
      {
        foreach (var p in xDocOpen.Descendants())
        {
          if (p.Name.LocalName == "StartNetworkScanByProgramstart")
          {
            p.Value = StartNetworkScanByProgramstart.ToString(CultureInfo.InvariantCulture);
          }
        }
      }
      xDocOpen.Save(ProjectFileTempPath);
    }

    public void SaveReadPropertyMultipleActivated()
    {
      var xDocOpen = XDocument.Load(ProjectFileTempPath);
      var protocols = xDocOpen.Descendants("Protocol").Select(
        protocol => (string)protocol.Attribute("name")).ToList();

      var countOfProtoBacnet = protocols.Count(p => p == "BACnet");
      for (var i = 0; i < countOfProtoBacnet; i++)
      {
        foreach (var p in xDocOpen.Descendants())
        {
          if (p.Name.LocalName == "ReadPropertyMultipleActivated")
          {
            p.Value = ReadPropertyMultipleActivated.ToString(CultureInfo.InvariantCulture);
          }
        }
      }
      xDocOpen.Save(ProjectFileTempPath);
    }
    
    /// <summary>
    /// Reads the header, the people and the notes; the result is false when the Project element
    /// lacks one of its five header attributes, and notes are loaded in either case.
    /// </summary>
    private bool InitProjectSettingsFromFile(XDocument xDoc)
    {
      var retValue = SetProjectNode(xDoc);

      SetDiverseNodes(xDoc);

      // The list is cleared first so reading the file again does not duplicate notes.
      _notes.Clear();
      var notes = xDoc.Descendants().Where(p => p.Name.LocalName == "Note");
      foreach (var n in notes)
      {
        var t = n.Attribute("Time");
        var f = n.Attribute("File");
        // Notes missing a Time or File attribute, whose RTF file is gone, or whose time does not
        // parse, are skipped without an error.
        if (t == null || f == null) continue;

        var filename = f.Value;
        if (!File.Exists(filename)) continue;
        
        var date = n.Attribute("Time");
        // The time must match the day.month.year hours:minutes format exactly, with invariant
        // culture.
        if (!DateTime.TryParseExact(date.Value, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture, 
          DateTimeStyles.None, out var dateTime)) continue;
        
        var newNote = new NoteEntry(dateTime, n.Value);
        var fd = new FlowDocument();
        var tr = new TextRange(fd.ContentStart, fd.ContentEnd);
        // The RTF file is opened read-only with shared read access and loaded into a new
        // FlowDocument; the TextRange over it becomes the note's document.
        using (var fileStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
          tr.Load(fileStream, DataFormats.Rtf);
          newNote.Document = tr;
        }
        // AddNode runs while IsLoadingFile is set, so loaded notes do not mark the project dirty.
        AddNode(newNote);
      }
      return retValue;
    }

    /// <summary>
    /// Takes the first element of each name anywhere in the document; a missing element leaves the
    /// current value, for example the Windows user name set as EditingPerson by the constructor.
    /// </summary>
    private void SetDiverseNodes(XDocument xDoc)
    {
      var contactPersonNode = xDoc.Descendants().FirstOrDefault(p => p.Name.LocalName == "ContactPerson");
      if (contactPersonNode != null)
      {
        ContactPerson = contactPersonNode.Value;
      }

      var editingPersonNode = xDoc.Descendants().FirstOrDefault(p => p.Name.LocalName == "EditingPerson");
      if (editingPersonNode != null)
      {
        EditingPerson = editingPersonNode.Value;
      }

      var customerNameNode = xDoc.Descendants().FirstOrDefault(p => p.Name.LocalName == "CustomerName");
      if (customerNameNode != null)
      {
        CustomerName = customerNameNode.Value;
      }

      var customerAddressNode = xDoc.Descendants().FirstOrDefault(p => p.Name.LocalName == "CustomerAddress");
      if (customerAddressNode != null)
      {
        CustomerAddress = customerAddressNode.Value;
      }
    }

    private bool SetProjectNode(XDocument xDoc)
    {
      // Each missing attribute sets the result to false but reading continues with the rest; a
      // document without any Project element returns true.
      var retValue = true;

      var projectNode = xDoc.Descendants().FirstOrDefault(p => p.Name.LocalName == "Project");
      if (projectNode != null)
      {
        var projectNameAttr = projectNode.Attribute("ProjectName");
        if (projectNameAttr != null)
        {
          ProjectName = projectNameAttr.Value;
        }
        else { retValue = false; }

        var projectVersionAttr = projectNode.Attribute("ProjectVersion");
        if (projectVersionAttr != null)
        {
          ProjectVersion = projectVersionAttr.Value;
        }
        else { retValue = false; }

        var bacnetExplorerVersion = projectNode.Attribute("ExpVersion");
        if (bacnetExplorerVersion != null)
        {
          BacnetExplorerVersion = bacnetExplorerVersion.Value;
        }
        else { retValue = false; }

        var creationDateAttr = projectNode.Attribute("Creation");
        if (creationDateAttr != null)
        {
          CreationDate = creationDateAttr.Value;
        }
        else { retValue = false; }

        var lastEditDateAttr = projectNode.Attribute("LastEdit");
        if (lastEditDateAttr != null)
        {
          LastEditDate = lastEditDateAttr.Value;
        }
        else { retValue = false; }
      }
      return retValue;
    }
        
    private string DateTimeToString(DateTime dateTime)
    {
      // Invariant day.month.year hours:minutes format with a 24-hour clock, the same format that
      // StringToDateTime and the note loader accept.
      return dateTime.ToString("dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
    }

    private DateTime StringToDateTime(string s)
    {
      // When parsing fails, the out value stays default, so the method returns DateTime.MinValue
      // instead of throwing.
      DateTime.TryParseExact(s, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var retValue);
      return retValue;
    }

    private void InitProjectFromFile()
    {
      var xDocOpen = XDocument.Load(ProjectFileTempPath);

      // An invalid header shows an error and skips everything below, which leaves ProtocolSettings
      // empty and QuickViewController null.
      if (!InitProjectSettingsFromFile(xDocOpen))
      {
        MessageBox.Show(Resources.Project_InitProjectFromFile_Die_Projektdatei_ist_ungültig_,
          Resources.Project_InitProjectFromFile_Fehler, MessageBoxButton.OK, MessageBoxImage.Hand);
        return;
      }

      // The BACnet settings are read first so later steps see the final property values, for
      // example EventNotificationsMaxEntries.
      InitBacNetProtocolSettings(xDocOpen);
      InitQuickViewControllerSetting(xDocOpen);
      InitEventNotificationsControllerSettings(xDocOpen);
      InitStaticDeviceAddressBindingController(xDocOpen);
    }

    private void InitQuickViewControllerSetting(XDocument xdoc)
    {
      QuickViewController = new ListViewControllerBACnetQuickView(this);

      // Only a QuickView element directly under the root is read, which is where SaveQuickViewList
      // appends it.
      var xQuickViewSetting = xdoc.XPathSelectElement("Project/QuickView");
      if (xQuickViewSetting != null)
      {
        QuickViewController.LoadQuickViewListEntries(xQuickViewSetting);
      }
    }

    private void InitEventNotificationsControllerSettings(XDocument xdoc)
    {
      // The controller gets a callback and not a number, so later changes to
      // EventNotificationsMaxEntries take effect without registering again.
      EventNotificationsController.SetEventNotificationMaxEntriesCallback(() => EventNotificationsMaxEntries);

      var xEvtNotificationsListSetting = xdoc.XPathSelectElement("Project/EventNotificationList");

      if (xEvtNotificationsListSetting != null)
      {
        EventNotificationsController.LoadProjectSettings(xEvtNotificationsListSetting);
      }
    }

    /// <summary>
    /// Reading the property creates the controller if needed; a file without the element leaves it
    /// with its default entries.
    /// </summary>
    private void InitStaticDeviceAddressBindingController(XDocument xdoc)
    {
      var xStaticDeviceAddressBindingSetting = xdoc.XPathSelectElement("Project/StaticDeviceAddressBinding");
      if (xStaticDeviceAddressBindingSetting != null)
      {
        StaticDeviceAddressBindingController.LoadStaticDeviceAddressBindingListEntries(xStaticDeviceAddressBindingSetting);
      }
    }

    /// <summary>
    /// Fills ProtocolSettings, the device lists and the BACnet properties from the BACnet protocol
    /// element; without that element both stay empty and the constructor creates the protocol with
    /// its own defaults.
    /// </summary>
    private void InitBacNetProtocolSettings(XDocument xdoc)
    {
      ProtocolSettings.Clear();
      _savedDeviceListInstanceNumbers.Clear();

      var xBacNet = xdoc.XPathSelectElement("Project/Protocols/Protocol[@name = 'BACnet']");
      if (xBacNet == null) return;

      UsedProtocols.Add(Enums.Protocols.BACnet);
      var bacnetSettings = new Dictionary<string, string>();
      // DevicesList is replaced instead of cleared, and the new dictionary only gets a BACnet
      // entry when some device entry parsed.
      DevicesList = new Dictionary<Enums.Protocols, Dictionary<int, Dictionary<string, string>>>();
      var backupGridSettings = new Dictionary<int, Dictionary<string, string>>();
      var addBackupGridToDevices = false;

      foreach (var setting in xBacNet.Elements())
      {
        // Four child elements get special handling and are not stored under their own names;
        // continue skips the generic storing below for them.
        switch (setting.Name.LocalName)
        {
          case "ObjectList":
            InitObjectList(setting, bacnetSettings);
            continue;
          case "DevicesList":
            // The flag is passed in and returned, so once any DevicesList element yields an entry
            // it stays true across further DevicesList elements.
            addBackupGridToDevices = InitDeviceList(backupGridSettings, setting, addBackupGridToDevices);
            continue;
          case "Devices":
            InitDevices(setting);
            continue;
          case "iniSettings":
            InitDataLink(setting.XPathSelectElement("data_link"), bacnetSettings);
            continue;
        }
        // adding setting to bacnetSettings
        var i = 0;
        // Repeated element names get a suffix, so three Foo elements are stored as Foo, Foo_0 and
        // Foo_1; the property switch below still runs for each, and the last one wins.
        var keyname = setting.Name.LocalName;
        while (bacnetSettings.ContainsKey(keyname))
          keyname = setting.Name.LocalName + "_" + i++;

        bacnetSettings.Add(keyname, setting.Value);

        // Known settings are also copied into properties through their setters, which write back
        // to the temp file unless IsInitializing is set.
        switch (setting.Name.LocalName)
        {
          case "writePropertyPriority":
            // NumberStyles.None allows only digits, so a value with a sign or spaces, such as -1
            // or " 5", is ignored and the default remains.
            if (!int.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out int writePropertyPriorityVal)) break;
            WritePropertyPriority = (eBACnetPriorityLevel) writePropertyPriorityVal;
            break;
          case "Resolution":
            if (!int.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out int resolutionVal)) break;
            Settings.Resolution = resolutionVal;
            break;
          case "ReadPropertyMultipleActivated":
            if (!bool.TryParse(setting.Value, out var readPropertyMultipleVal)) break;
            ReadPropertyMultipleActivated = readPropertyMultipleVal;
            break;
          case "StartNetworkScanByProgramstart":
            if (!bool.TryParse(setting.Value, out var startscanVal)) break;
            StartNetworkScanByProgramstart = startscanVal;
            break;
          case "DeviceObjectName":
            DeviceObjectName = setting.Value;
            break;
          case "DeviceObjectInstance":
            if (!int.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out var deviceObjectInstanceVal)) break;
            DeviceObjectInstance = deviceObjectInstanceVal;
            break;
          case "DeviceObjectDescription":
            DeviceObjectDescription = setting.Value;
            break;
          case "DeviceObjectLocation":
            DeviceObjectLocation = setting.Value;
            break;
          case "DeviceObjectProfileName":
            DeviceObjectProfileName = setting.Value;
            break;
          case "ApduSegmentTimeout":
            if (!uint.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out var apduSegmentTimeoutVal)) break;
            ApduSegmentTimeout = apduSegmentTimeoutVal;
            break;
          case "ApduTimeout":
            if (!uint.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out var apduTimeoutVal)) break;
            ApduTimeout = apduTimeoutVal;
            break;
          case "NumberOfApduRetries":
            if (!uint.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out var numberOfApduRetriesVal)) break;
            NumberOfApduRetries = numberOfApduRetriesVal;
            break;
          case "MaxApduLengthAccepted":
            if (!uint.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out var maxApduLengthAcceptedVal)) break;
            MaxApduLengthAccepted = maxApduLengthAcceptedVal;
            break;
          case "SegmentationSupported":
            if (!Enum.TryParse(setting.Value, out eBACnetSegmentation segmentationSupportedVal)) break;
            SegmentationSupported = segmentationSupportedVal;
            break;
          case "MaxSegmentsAccepted":
            if (!uint.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out var maxSegmentsAcceptedVal)) break;
            MaxSegmentsAccepted = maxSegmentsAcceptedVal;
            break;
          case "WindowSize":
            if (!uint.TryParse(setting.Value, NumberStyles.None, CultureInfo.InvariantCulture, out var windowSizeVal)) break;
            WindowSize = windowSizeVal;
            break;
          case "UseCov":
            if (!bool.TryParse(setting.Value, out var useCovVal)) break;
            UseCov = useCovVal;
            break;
          case "UseStaticDeviceAddressBinding":
            if (!bool.TryParse(setting.Value, out var useStDevAdrBinding)) break;
            UseStaticDeviceAddressBinding = useStDevAdrBinding;
            break;
          case "PollingInterval":
            // These three use int.TryParse with default styles and the current culture, so a
            // leading sign and surrounding spaces are accepted here.
            if (!int.TryParse(setting.Value, out var pollingInterval)) break;
            PollingInterval = pollingInterval;
            break;
          case "PollingIntervalZoom":
            if (!int.TryParse(setting.Value, out var pollingIntervalZoom)) break;
            PollingIntervalZoom = pollingIntervalZoom;
            break;
          case "EventNotificationsMaxEntries":
            if (!int.TryParse(setting.Value, out var evtNotificationsMaxEntriesVal)) break;
            EventNotificationsMaxEntries = evtNotificationsMaxEntriesVal;
            break;
          case "UseDeviceIdForRecipientList":
            if (bool.TryParse(setting.Value, out var useDeviceIdForRecipientList))
            {
              UseDeviceIdForRecipientList = useDeviceIdForRecipientList;
            }
            break;
        }
      }
      // Stored even when empty, so the constructor passes these settings to the BACnetProtocol.
      ProtocolSettings.Add(Enums.Protocols.BACnet, bacnetSettings);
      if (addBackupGridToDevices)
      {
        DevicesList.Add(Enums.Protocols.BACnet, backupGridSettings);
      }
    }

    /// <summary>
    /// Copies each of the seven data link attributes that exists into the settings under its
    /// attribute name, the same keys SaveBacnetIniSettings uses to write them back; a null element
    /// adds nothing.
    /// </summary>
    private static void InitDataLink(XElement element, Dictionary<string, string> bacnetSettings)
    {
      if (element == null) return;
      var datalinkAttr = element.Attribute("lan_name");
      if (datalinkAttr != null)
        bacnetSettings.Add("lan_name", datalinkAttr.Value);

      datalinkAttr = element.Attribute("net_number");
      if (datalinkAttr != null)
        bacnetSettings.Add("net_number", datalinkAttr.Value);

      datalinkAttr = element.Attribute("udp_port");
      if (datalinkAttr != null)
        bacnetSettings.Add("udp_port", datalinkAttr.Value);
            
      datalinkAttr = element.Attribute("foreign_device");
      if (datalinkAttr != null)
        bacnetSettings.Add("foreign_device", datalinkAttr.Value);

      datalinkAttr = element.Attribute("foreign_dev_addr");
      if (datalinkAttr != null)
        bacnetSettings.Add("foreign_dev_addr", datalinkAttr.Value);

      datalinkAttr = element.Attribute("foreign_dev_port");
      if (datalinkAttr != null)
        bacnetSettings.Add("foreign_dev_port", datalinkAttr.Value);

      datalinkAttr = element.Attribute("foreign_dev_reg_timeout");
      if (datalinkAttr != null)
        bacnetSettings.Add("foreign_dev_reg_timeout", datalinkAttr.Value);

    }

    /// <summary>
    /// Collects the InstNumber of each Device child; entries without the attribute or with a value
    /// that is not an integer are skipped.
    /// </summary>
    private void InitDevices(XElement xDevices)
    {
      foreach (var xDevice in xDevices.XPathSelectElements("Device"))
      {
        var attrInstanceNumber = xDevice.Attribute("InstNumber");
        if (attrInstanceNumber == null || !int.TryParse(attrInstanceNumber.Value, out var instanceNumber)) continue;

        // not already in list
        if (!_savedDeviceListInstanceNumbers.Contains(instanceNumber))
          _savedDeviceListInstanceNumbers.Add(instanceNumber);
      }
    }

    /// <summary>
    /// Builds one settings dictionary per device entry, with showInDeviceList and the decrypted
    /// backupPw when present, keyed by the numeric id.
    /// </summary>
    private static bool InitDeviceList(Dictionary<int, Dictionary<string, string>> backupGridSettings, XElement xDevicesList, bool addBackupGridSettings)
    {
      foreach (var device in xDevicesList.Elements())
      {
        // Entries without attributes or without an id attribute are skipped before anything is
        // decrypted.
        if (!device.HasAttributes) continue;
        if (device.Attributes().FirstOrDefault(a => a.Name == "id") == null) continue;

        var backupSettings = new Dictionary<string, string>();

        var xAttrShowInDeviceList = device.Attributes().FirstOrDefault(a => a.Name == "showInDeviceList");
        if (xAttrShowInDeviceList != null)
        {
          backupSettings.Add("showInDeviceList", xAttrShowInDeviceList.Value);
        }

        var xAttrBackupPw = device.Attributes().FirstOrDefault(a => a.Name == "backupPw");
        if (xAttrBackupPw != null)
        {
          // Each stored password is decrypted while reading, so the settings hold plain text.
          backupSettings.Add("backupPw", Project.Decrypt(xAttrBackupPw.Value));
        }

        var xAttrKey = device.Attributes().FirstOrDefault(a => a.Name == "id");
        int backupKey;
        // An id that is not an integer drops the entry, even though its settings were already
        // built.
        if (xAttrKey != null && int.TryParse(xAttrKey.Value, out backupKey))
        {
          addBackupGridSettings = true;
          backupGridSettings.Add(backupKey, backupSettings);
        }
      }
      // Returns true if this or an earlier DevicesList element contributed an entry.
      return addBackupGridSettings;
    }

    /// <summary>
    /// Turns each column element's ColumnOrder, ColumnWidth and Filter children into settings keyed
    /// by parent name, kind and column; for a column Name, the keys are
    /// ObjectList.ColumnOrder.Name, ObjectList.ColumnWidth.Name and ObjectList.Filter.Name.
    /// </summary>
    private static void InitObjectList(XElement element, Dictionary<string, string> bacnetSettings)
    {
      foreach (var devices in element.Elements())
      {
        var columnOrderNode = devices.XPathSelectElement("ColumnOrder");
        if (columnOrderNode != null)
        {
          // The key is built from the element names, so it changes if the elements are renamed in
          // the file.
          var keyName = element.Name + "." + columnOrderNode.Name.LocalName + "." + devices.Name;
          AddToDictionary(bacnetSettings, keyName, columnOrderNode.Value);
        }

        var columnWidthNode = devices.XPathSelectElement("ColumnWidth");
        if (columnWidthNode != null)
        {
          var keyName = element.Name + "." + columnWidthNode.Name.LocalName + "." + devices.Name;
          AddToDictionary(bacnetSettings, keyName, columnWidthNode.Value);
        }

        // V1.1 and higher
        var filterNode = devices.XPathSelectElement("Filter");
        // A filter adds three keys: the trimmed filter text, and its isActive and isSearchKey
        // flags stored under FilterIsActive and FilterIsSearchKey.
        if (filterNode != null)
        {
          string keyName;
          // Filter value
          keyName = element.Name + "." + filterNode.Name.LocalName + "." + devices.Name;
          AddToDictionary(bacnetSettings, keyName, filterNode.Value.Trim());

          // Filter-Is-Active-Value
          var attr = filterNode.Attribute("isActive");
          // Flags are lower-cased and default to false when the attribute is missing, so True and
          // true give the same setting.
          var val = attr != null ? attr.Value.ToLowerInvariant() : "false";
          keyName = element.Name + "." + filterNode.Name.LocalName + "IsActive." + devices.Name;
          AddToDictionary(bacnetSettings, keyName, val);

          attr = filterNode.Attribute("isSearchKey");
          val = attr != null ? attr.Value.ToLowerInvariant() : "false";
          keyName = element.Name + "." + filterNode.Name.LocalName + "IsSearchKey." + devices.Name;
          AddToDictionary(bacnetSettings, keyName, val);
        }
      }
    }

    /// <summary>
    /// adding a value to the dictionary, test if the key already exist => increment the key name
    /// </summary>
    /// <param name="dictionary"></param>
    /// <param name="keyName"></param>
    /// <param name="value"></param>
    private static void AddToDictionary(Dictionary<string, string> dictionary, string keyName, string value)
    {
      // The key is trimmed, and when taken the numbered forms are tried from _0 upward; adding Key
      // three times stores Key, Key_0 and Key_1.
      var i = 0;
      var keytrim = keyName.Trim();
      while (dictionary.ContainsKey(keytrim))
        keytrim = keyName.Trim() + "_" + i++;

      dictionary.Add(keytrim, value);
    }
    
    /// <summary>
    /// Removes the characters Windows does not allow in file names, so for example A/B:C becomes
    /// ABC; other characters are kept.
    /// </summary>
    public static string CleanUpProjectName(string projectname)
    {
      var retValue = projectname;
      retValue= retValue.Replace("\\", "");
      retValue = retValue.Replace("/", "");
      retValue = retValue.Replace(":", "");
      retValue = retValue.Replace("*", "");
      retValue = retValue.Replace("?", "");
      retValue = retValue.Replace("\"", "");
      retValue = retValue.Replace("<", "");
      retValue = retValue.Replace(">", "");
      retValue = retValue.Replace("|", "");
      return retValue;
    }

    /// <summary>
    /// Asks the user for a target file, starting in the default saving folder for this project
    /// name, and saves the project there.
    /// </summary>
    public void SaveFileDialog()
    {
      var save = new SaveFileDialog
      {
        Filter = Resources.FileDialogFilterXMLFiles,
        AddExtension = true,
        DefaultExt = "xml",
        InitialDirectory = this.CheckDefaultSavingPath(CleanUpProjectName(ProjectName)),
        FileName = CleanUpProjectName(ProjectName),
        OverwritePrompt = true,
        Title = Resources.SaveProject,
        ValidateNames = true
      };
      if (save.ShowDialog() == true)
      {
        // Creation date is reset only for a default project, and it is checked before the save
        // calls below because each of those clears IsDefaultProject.
        _lastEditDate = DateTime.Now;
        if (IsDefaultProject)
          _creationDate = DateTime.Now;
                
        // The notes folder is taken from the chosen file name, so the notes land beside the saved
        // project file.
        SaveProjectDetails(save.FileName);
        SaveDeviceList();
        SaveQuickViewList();
        SaveEventNotificationListSettings();
        SaveStaticDeviceAddressBindingList();
        // The steps before this only changed the temp file; this copy is what writes the user's
        // file, so it must come last.
        File.Copy(ProjectFileTempPath, save.FileName, true);
        IsDefaultProject = false;
        ProjectFilePath = save.FileName;
        MainApp.AppMainWindow.AddFileToRecentFileList(ProjectFilePath);
      }
    }

    /// <summary>
    /// Saves a default project for the first time into the default saving folder without asking,
    /// overwriting a file of the same name there.
    /// </summary>
    private void SaveFirstTime()
    {
      _lastEditDate = DateTime.Now;
      // For a project named Plant A/B this gives the Personal folder, then BACeye, then Plant
      // AB\Plant AB.xml; CheckDefaultSavingPath creates the folders.
      var save = $"{this.CheckDefaultSavingPath(CleanUpProjectName(ProjectName))}\\{CleanUpProjectName(ProjectName)}.xml";

      if (IsDefaultProject)
        _creationDate = DateTime.Now;

      SaveProjectDetails(save);
      SaveDeviceList();
      SaveQuickViewList();
      SaveEventNotificationListSettings();
      SaveStaticDeviceAddressBindingList();
      // The copy comes after all partial saves so the saved file holds every change;
      // ProjectFilePath then points at the new file.
      File.Copy(ProjectFileTempPath, save, true);
      IsDefaultProject = false;
      ProjectFilePath = save;
      MainApp.AppMainWindow.AddFileToRecentFileList(ProjectFilePath);
    }

    /// <summary>
    /// Saves without any dialog: the BACnet settings are written first, then a default project goes
    /// through SaveFirstTime and any other project is copied back to ProjectFilePath.
    /// </summary>
    public void SaveFileSilently()
    {
      // Each BACnetProtocol writes its own settings before the project file is assembled.
      foreach (var proto in ProtocolObjects)
      {
        if (proto is BACnetProtocol protocol)
        {
          protocol.SaveBacNetSettings();
        }
      }
      // A project that any partial save has already touched has IsDefaultProject cleared and takes
      // the normal path below.
      if (IsDefaultProject)
      {
        SaveFirstTime();
        return;
      }

      _lastEditDate = DateTime.Now;
      SaveProjectDetails(ProjectFilePath);
      SaveDeviceList();
      SaveQuickViewList();
      SaveEventNotificationListSettings();
      SaveStaticDeviceAddressBindingList();
      File.Copy(ProjectFileTempPath, ProjectFilePath, true);
    }

    /// <summary>
    /// Returns the chosen file path, or an empty string when the user cancels.
    /// </summary>
    public string OpenFileDialog()
    {
      var tempPath = string.Empty;

      var open = new OpenFileDialog
      {
        AddExtension = true,
        CheckFileExists = true,
        CheckPathExists = true,
        DefaultExt = "xml",
        Filter = Resources.FileDialogFilterXMLFiles,
        Multiselect = false,
        Title = Resources.OpenProject
      };

      // The dialog starts in the folder of the current project file, unless this is a default
      // project.
      if (ProjectFilePath.Length > ProjectFilePath.LastIndexOf("\\", StringComparison.Ordinal) && !IsDefaultProject)
      {
        open.InitialDirectory = ProjectFilePath.Substring(0, ProjectFilePath.LastIndexOf("\\", StringComparison.Ordinal));
      }

      // show open-file dialog box
      if (open.ShowDialog() == true)
      {
        // open document
        tempPath = open.FileName;
            }
      return tempPath;
    }

    /// <summary>
    /// Cleans up all Devices..
    /// </summary>
    public void ClearDevices()
    {
      // Producers are stopped first so no new invokes start while the loop below waits.
      CurrentDeviceTreeController.Protocol.StopNetworkScan();
      QuickViewController.StopAllSubscriptions();
      ItemsStore.SharedInstance.StopAllLoadings();
      // WaitTurn runs at least once and repeats until the factory reports no pending invokes, so
      // the tree and item store are only cleaned once nothing uses them.
      do
      {
        BACnetObjectFactory.WaitTurn();
      }
      while (BACnetObjectFactory.CountOfCurrentInvokes > 0);
      CurrentDeviceTreeController.CleanUp();
      ItemsStore.CleanUp();
    }

    /// <summary>
    /// Creates the BACeye folder under the user's Personal folder and a subfolder per project name
    /// if they are missing, and returns that subfolder without a trailing backslash.
    /// </summary>
    public string CheckDefaultSavingPath(string projectName)
    {
      var path = $"{Environment.GetFolderPath(Environment.SpecialFolder.Personal)}\\BACeye";
      
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }
      // projectName is used as it stands, so callers pass it through CleanUpProjectName first.
      path = $"{path}\\{projectName}";
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }
      return path;
    }

    private bool isDirty;
    /// <summary>
    /// Set by the setters above when not loading; SaveProjectDetails resets it to false after
    /// writing the details.
    /// </summary>
    public bool IsDirty
    {
      get => isDirty;
      set => isDirty = value;
    }
  }
}
