/*
 * Hosts the main project window: it swaps a sliding column layout between network, device, object
 * and detail views, and shows hover-or-pinned navigation tabs for networks, details and settings.
 * Controllers hand it UI controls through the AddTo… methods, which place each control into the
 * right grid cell by its type. Assigning DataSource hooks the device-tree controller's error
 * reports and feeds the data contexts. Opening, saving and switching projects go through
 * OpenProjectFile, which also keeps a registry-backed list of at most five recent files. Static
 * timers shared by all instances drive the unlicensed reminder popup and the periodic dongle
 * check.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using SyveTor.Controls;
using SyveTor.Factory.Controller;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;
using static SyveTor.Tools.Enums;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using Microsoft.Win32;

namespace SyveTor.Views
{
  /// <summary>
  /// Interaction logic for MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window
  {
    /// <summary>
    /// DataSource is a dependency property so it can be bound; every change runs
    /// OnDataSourceChanged, which rewires the ErrorReport subscription and the DataContext.
    /// </summary>
    public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource",
                                                                                               typeof(DeviceTreeControllerBACnet),
                                                                                               typeof(MainWindow),
                                                                                               new PropertyMetadata(default(DeviceTreeControllerBACnet), OnDataSourceChanged));

    /// <summary>
    /// Registry path for the recent file list, built once from the manufacturer and product
    /// resource names; it is handed to RegistryPersister before each load or write.
    /// </summary>
    private readonly string                                _registryKey;
    /// <summary>
    /// Backing width of the navigation column, in whole pixels; the setter copies it to all five
    /// navigation grids.
    /// </summary>
    private          uint                                  _navigationWidth;
    private          bool                                  _navigationIsPinned;
    private readonly App                                   _app;
    private          Project                               _currentProject;
    /// <summary>
    /// Recent projects, newest first, capped at five entries by AddFileToRecentFileList.
    /// </summary>
    private          ObservableCollection<RecentFileListEntry> _recentFileList;

    public string LastProjectPath { get; private set; }

    public MainWindow(App app, uint navigationWidth, bool navigationIsPinned)
    {
      // The key has the form Software\<manufacturer>\<product>\RecentFileList under the
      // persister's root.
      _registryKey = "Software\\" + StringTables.Resources.ManufacturerCompanyName + "\\" +
                                      StringTables.Resources.ProductName        + "\\RecentFileList";

      // Runs before InitializeComponent so the recent file collection already exists when the
      // window's components are built and can reach RecentFileList.
      this.LoadRecentFileListFromRegistry();

      this.InitializeComponent();

      // Width is applied before pinning so that NavigationIsPinned and the navigation column below
      // see the final value; the width setter does nothing if the value equals the current 0.
      this.NavigationWidth    = navigationWidth;
      this.NavigationIsPinned = navigationIsPinned;

      // Set network view as default:
      this.classicLayoutGrid.Visibility = Visibility.Collapsed;
      this.columnLayoutGrid.Visibility  = Visibility.Visible;

      // Top align navigation content to remain below header breadcrumb
      this.navigationGridDevices.Margin = new Thickness(0d, 2d, 0d, 0d);
      this.navigationGridNetwork.Margin = new Thickness(0d, 2d, 0d, 0d);
      this.navigationGridObjects.Margin = new Thickness(0d, 2d, 0d, 0d);
      this.navigationGridDetails.Margin = new Thickness(0d, 2d, 0d, 0d);
      this.navigationGridSettings.Margin = new Thickness(0d, 2d, 0d, 0d);

      // set right grid with welcome splash screen
      // set left grid with list of value
      this.navigationGridDevices.Visibility = Visibility.Visible;

      // expand navigation grid to full width
      this.navigation.Width = this.NavigationIsPinned
                              ? new GridLength(this.NavigationWidth)
                              : new GridLength(0);

      // set left grid and right grid off screen to the right
      this.devicesListMainGrid.Margin = new Thickness(this.ActualWidth, 0d, 0d, 0d);
      this.objectsListMainGrid.Margin = new Thickness(this.ActualWidth, 0d, 0d, 0d);

      // set left grid of screen
      this.devicesListMainGrid.Visibility = Visibility.Hidden;
      this.projectDetailsMainGrid.Visibility = Visibility.Hidden;

      // slide left grids from the right, ...
      this.objectsListMainGrid.Margin = new Thickness(0d, 0d, 0d, 0d);

      // .. and make it visible
      this.objectsListMainGrid.Visibility = Visibility.Visible;
      this._app = app;

      // The splitter is built here and kept in a property; OpenProjectFile removes this same
      // instance from MainWorkspaceGrid when a project is switched.
      this.HorizontalGridSplitter = GetGridSplitter();

      // Same text box width for all three search fields of the network, device and object
      // navigation.
      this.txtSearchNetwork.TextBoxWidth = 120;
      this.txtSearchDevice.TextBoxWidth = 120;
      this.txtSearchObject.TextBoxWidth = 120;
      // Must come after _app is assigned, because it reads the send dialog mode from the
      // application.
      SetSendDialogMenu();
    }
    
    protected override void OnClosed(EventArgs e)
    {
      // Runs before the base class raises Closed, so the licensing data is renewed on every close
      // of the window.
      Licensing.RenewExpiringData();
      base.OnClosed(e);
    }

    
    public uint NavigationWidth
    {
      get { return _navigationWidth; }
      private set
      {
        // Skips the five grid writes when the width is unchanged, which matters because
        // ColumnLayoutGridSizeChanged sets this on every resize while pinned.
        if (_navigationWidth != value)
        {
          _navigationWidth                 = value;
          // The chained assignment gives each of the five navigation grids the same width, for
          // example 250 for all when NavigationWidth is 250.
          this.navigationGridNetwork.Width =
          this.navigationGridDevices.Width =
          this.navigationGridObjects.Width =
          this.navigationGridDetails.Width =
          this.navigationGridSettings.Width = _navigationWidth;
        }
      }
    }

    public bool NavigationIsPinned
    {
      get { return _navigationIsPinned; }
      private set
      {
        // No equality check here, unlike NavigationWidth, so the constructor's first assignment
        // always sets the splitter and the button visibilities even when the value is false.
        _navigationIsPinned              = value;
        // The splitter can only resize the navigation column while it is pinned;
        // ColumnLayoutGridSizeChanged records the new width only in that state too.
        this.navigationSplitter.IsEnabled = _navigationIsPinned;

        // Each of the five tabs has a pinned and an unpinned button pair; exactly one button of
        // each pair is visible, chosen by the pinned state.
        this.btnUnpinned0.Visibility =
        this.btnUnpinned1.Visibility =
        this.btnUnpinned2.Visibility =
        this.btnUnpinned3.Visibility =
        this.btnUnpinned4.Visibility = _navigationIsPinned ? Visibility.Collapsed : Visibility.Visible;

        this.btnPinned0.Visibility =
        this.btnPinned1.Visibility =
        this.btnPinned2.Visibility =
        this.btnPinned3.Visibility =
        this.btnPinned4.Visibility = _navigationIsPinned ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    Brush UnSelectedTabColor
    {
      get {
        // A new brush is parsed from the string on each read; the tab handlers read these
        // properties every time a tab is shown.
        var brushConverter = new BrushConverter();

        return (Brush)brushConverter.ConvertFromString("#FF374B6A");
      }
    }

    Brush SelectedTabColor
    {
      get {
        var brushConverter = new BrushConverter();

        return (Brush)brushConverter.ConvertFromString("#FFbac4d5");
      }
    }
    
    private void LoadRecentFileListFromRegistry()
    {
      RegistryPersister.RegistryKey = _registryKey;
      _recentFileList               = RegistryPersister.Load();
    }

    public GridSplitter HorizontalGridSplitter { get; set; }

    /// <summary>
    /// Builds the horizontal splitter in code: 6 pixels high, stretched across row 1, column 0,
    /// resizing rows, with a non-tiled image of grip points as its background.
    /// </summary>
    private static GridSplitter GetGridSplitter()
    {
      var border = new Thickness(0d);

      // The pack URI names the assembly by its simple name.
      var imagePath = "pack://application:,,,/" +
                      Assembly.GetExecutingAssembly().GetName().Name +
                      ";component/Resources/Grippoints_horizontal.png";

      var iconSource = new BitmapImage(new Uri(imagePath));
      var brush = new ImageBrush(iconSource)
      {
        Stretch  = Stretch.None,
        TileMode = TileMode.None
      };

      var gridSplitter = new GridSplitter
      {
        ResizeDirection      = GridResizeDirection.Rows,
        Width                = double.NaN,
        Height               = 6,
        HorizontalAlignment  = HorizontalAlignment.Stretch,
        VerticalAlignment    = VerticalAlignment.Center,
        Margin               = new Thickness(0, 1, 0, 2),
        Name                 = "HorizontalGridSplitter",
        BorderThickness      = border,
        Opacity              = 0.715,
        Background           = brush
      };

      // The row and column are attached properties, so they only take effect once the splitter is
      // added to a Grid.
      gridSplitter.SetValue(Grid.RowProperty, 1);
      gridSplitter.SetValue(Grid.ColumnProperty, 0);

      return gridSplitter;
    }

    /// <summary>
    /// Each assignment replaces the ProjectSettings control in ProjectSettingsGridNavigation with a
    /// new one. MainKeyDown and RefreshNotes visit every ProjectSettings child they
    /// find there.
    /// </summary>
    public Project CurrentProject
    {
      get => this._currentProject;
      set
      {
        this._currentProject = value;
        // The title is set after the backing field, because GetTitle reads the project name
        // through CurrentProject.
        this.Title = GetTitle();

        
        var projectSettingsController = new ProjectSettingsController(_currentProject);
        var ctrl = new ProjectSettings(projectSettingsController);

        // Walks backwards so that RemoveAt does not shift the not yet visited children and skip
        // one of two adjacent ProjectSettings controls.
        for (var i = this.ProjectSettingsGridNavigation.Children.Count - 1; i >= 0; i--)
        {
          if (this.ProjectSettingsGridNavigation.Children[i] is ProjectSettings)
          {
            this.ProjectSettingsGridNavigation.Children.RemoveAt(i);
          }
        }

        // Neu einfügen
        this.ProjectSettingsGridNavigation.Children.Add(ctrl);
      }
    }

    /// <summary>
    /// Read-only view of the same collection the add, move and remove methods edit; being
    /// observable, changes reach anything bound to it.
    /// </summary>
    public ObservableCollection<RecentFileListEntry> RecentFileList
    {
      get { return this._recentFileList; }
    }

    //change pin/unpin mode of project navigation tabs
    public void SwitchPinButtonClick()
    {
      // The setter applied here also switches the pin buttons and enables or disables the
      // navigation splitter.
      this.NavigationIsPinned = !this.NavigationIsPinned;
    }

    //Animations to switch from network view to detail view, and vice versa
    public void DevGridDoubleClick(object sender, MouseButtonEventArgs e)
    {

      // trigger animation only if a device is selected in grid, otherwise leave it as it is
      if (DataSource.IsObjectSelected())
      {
        // Animation for left grid
        var animationLeftGrid = new ThicknessAnimation
        {
          From = new Thickness(0),
          To = new Thickness(0, 0, objectsListMainGrid.ActualWidth + this.NavigationWidth, 0),
          Duration = new Duration(TimeSpan.FromSeconds(0.5)),
          EasingFunction = new CircleEase()
        };

        this.objectsListMainGrid.BeginAnimation(MarginProperty, animationLeftGrid);


        // The same animation is used for the object navigation and the details grid, so both enter
        // from a left margin equal to NavigationWidth and settle at 0, 2, 2, 2.
        var fromThicknessNavigationGridDevices = new Thickness(this.NavigationWidth, 2d, 0d, 0d);
        var toThicknessDevices = new Thickness(0, 2, 2, 2);
        var animationNavigationGridDevices = new ThicknessAnimation
        {
          From = fromThicknessNavigationGridDevices,
          To = toThicknessDevices,
          Duration = new Duration(TimeSpan.FromSeconds(0.5)),
          EasingFunction = new CircleEase()
        };

        // The navigation and details grids are made visible before their animations start, so the
        // slide is seen from its first frame.
        this.navigationGridObjects.Visibility = Visibility.Visible;
        this.navigationGridObjects.BeginAnimation(MarginProperty, animationNavigationGridDevices);
        this.detailsMainGrid.Visibility = Visibility.Visible;
        this.projectDetailsMainGrid.Visibility = Visibility.Hidden;
        this.detailsMainGrid.BeginAnimation(MarginProperty, animationNavigationGridDevices);
      }
    }

    // animate from object view to network view
    public void NwGridDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // Hides the welcome image named image1 when going back to the network view.
      this.image1.Visibility    = Visibility.Hidden;

      this.navigationGridDevices.Visibility = Visibility.Visible;
      var animationLeftGridGoBack = new ThicknessAnimation
      {
        From = new Thickness(0),
        To = new Thickness(0, 0, devicesListMainGrid.ActualWidth + this.NavigationWidth, 0),
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      // Slides the devices list out to the left by its own width plus the navigation width, the
      // same way DevGridDoubleClick moves the objects list.
      this.devicesListMainGrid.BeginAnimation(MarginProperty, animationLeftGridGoBack);
      this.devicesListMainGrid.Visibility = Visibility.Hidden;
      this.projectDetailsMainGrid.Visibility = Visibility.Hidden;

      // Places the objects list one workspace width plus the navigation width to the right, the
      // start of the animation below.
      this.objectsListMainGrid.Margin = new Thickness(this.MainWorkspaceGrid.ActualWidth + this.NavigationWidth, 0, 0, 0);

      this.objectsListMainGrid.Visibility = Visibility.Visible;

      //Network navigation grid slides from left to right
      var fromThicknessNavigationGridNet= new Thickness(this.NavigationWidth, 2d, 0d, 0d);
      var toThicknessNavigationGridNet= new Thickness(0, 2, 0, 0);
      var animationNavigationGridNet = new ThicknessAnimation
      {
        From = fromThicknessNavigationGridNet,
        To = toThicknessNavigationGridNet,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };

      // The network navigation grid moves from a left margin of NavigationWidth to 0, i.e. it
      // slides in from the right.
      this.navigationGridDevices.BeginAnimation(MarginProperty, animationNavigationGridNet);

      var fromThicknessMainGridNet= new Thickness(this.MainWorkspaceGrid.ActualWidth + this.NavigationWidth, 0, 0, 0);
      var toThicknessMainGridNet = new Thickness(0);
      var animationMainGridGoBack = new ThicknessAnimation
      {
        From = fromThicknessMainGridNet,
        To = toThicknessMainGridNet,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      // A running animation on Margin overrides the local value set a few lines above; the objects
      // list ends at margin 0.
      this.objectsListMainGrid.BeginAnimation(MarginProperty, animationMainGridGoBack);
     
    }

    public void AddToColumnViewNetworkContentGrid(UserControl ctrl)
    {
      // The row is set on every control passed in, but only a NetworkList is added and made the
      // network search box's target.
      Grid.SetRow(ctrl, 2);

      if (ctrl is NetworkList)
      {
        this.navigationGridNetwork.Children.Add(ctrl);
        var netList = ctrl as NetworkList;

        // From here on the network search box works on this list.
        this.txtSearchNetwork.ReferenceControl = netList;
      }
    }

    //Add Network list
    public void AddToTreeGrid(UserControl ctrl)
    {
      // Places each control by its type: device tree, protocol options, objects list and detail
      // view each get a fixed grid and cell; any other control goes into the device navigation
      // grid.
      if (ctrl is DevicesTreeBACnet)
      {
        var devTree = ctrl as DevicesTreeBACnet;

        // The tree in the narrow navigation column does not show its headline.
        devTree.Headline.Visibility = Visibility.Hidden;
        Grid.SetRow(devTree, 2);

        // The device search box is tied to the navigation tree, not to the main view copy made
        // below.
        this.txtSearchDevice.ReferenceControl = devTree;

        this.navigationGridDevices.Children.Add(devTree);

        // Here we do the same for the main Device content :)
        var mainDevTree = new DevicesTreeBACnet(devTree.MainWindow, devTree.CurrentProtocol, devTree.DataSource, false)
        {
          Name = "devicesMainGridView"
        };
        Grid.SetColumn(mainDevTree, 0);
        Grid.SetColumnSpan(mainDevTree, 3);
        Grid.SetRow(mainDevTree, 0);
        Grid.SetRowSpan(mainDevTree, 3);
        mainDevTree.VerticalAlignment = VerticalAlignment.Stretch;

        this.devicesListMainGrid.Children.Add(mainDevTree);
      }
      else if (ctrl is ProtocolOptionsBACnet)
      {
        var protocolOptions = ctrl as ProtocolOptionsBACnet;

        // Protocol options sit in row 3, column 1 of the device navigation, right aligned with a 5
        // pixel margin.
        protocolOptions.Margin            = new Thickness(5d);
        protocolOptions.HorizontalAlignment      = HorizontalAlignment.Right;
        protocolOptions.VerticalAlignment        = VerticalAlignment.Stretch;
        Grid.SetRow(protocolOptions, 3);
        Grid.SetColumn(protocolOptions, 1);

        this.navigationGridDevices.Children.Add(protocolOptions);
      }
      else if (ctrl is ObjectsListBACnet)
      {
        var objectsList = ctrl as ObjectsListBACnet;

        // Makes the objects list's border see-through so the navigation background shows.
        objectsList.gridContainerBorder.Background = Brushes.Transparent;

        Grid.SetRow(objectsList, 2);

        this.navigationGridObjects.Children.Add(objectsList);
      }
      else if (ctrl is DeviceInstanceBACnet)
      {
        // A WPF element can have only one logical parent and adding one that already has a parent
        // throws, so a detail view that is already placed is left as it is.
        if (ctrl.Parent == null)
        {
          var detailView = ctrl as DeviceInstanceBACnet;
          // The main view copy is named objectsMainGridView and covers all three rows and columns
          // of objectsListMainGrid.
          detailView.Name = "objectsMainGridView";
          Grid.SetColumn(detailView, 0);
          Grid.SetColumnSpan(detailView, 3);
          Grid.SetRow(detailView, 0);
          Grid.SetRowSpan(detailView, 3);
          detailView.VerticalAlignment = VerticalAlignment.Stretch;

          this.objectsListMainGrid.Children.Add(detailView);
        }
      }
      else
      {
        //contextView hinzufügen:

        this.navigationGridDevices.Children.Add(ctrl);
      }
    }

    /// <summary>
    /// Places protocol options into row 3, column 1 of the network navigation, with the same margin
    /// and alignment the device navigation uses; the control is cast without a type check.
    /// </summary>
    public void AddToTreeGridSecondWhoIs(UserControl ctrl)
    {
        //For NetworkTabLayout

          var protocolOptions = ctrl as ProtocolOptionsBACnet;

          protocolOptions.Margin            = new Thickness(5d);
          protocolOptions.HorizontalAlignment      = HorizontalAlignment.Right;
          protocolOptions.VerticalAlignment        = VerticalAlignment.Stretch;
          Grid.SetRow(protocolOptions, 3);
          Grid.SetColumn(protocolOptions, 1);

          this.navigationGridNetwork.Children.Add(protocolOptions);
    }

    public void AddToSettingsGrid(UserControl ctrl)
    {
      // The panel of a project opened before is replaced, not kept under the new one.
      this.SettingsGridNavigation.Children.Clear();
      // Because of the Clear above, the settings grid holds at most one control after this call.
      this.SettingsGridNavigation.Children.Add(ctrl);
    }

    /// <summary>
    /// Static property changed callback; it forwards to the instance so the handler swap in
    /// SetDataSource runs on the window whose DataSource changed.
    /// </summary>
    private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      var mainWindow = o as MainWindow;
      if (mainWindow != null)
      {
        mainWindow.SetDataSource();
      }
    }

    public DeviceTreeControllerBACnet DataSource
    {
      get { return (DeviceTreeControllerBACnet)GetValue(DataSourceProperty); }
      set { SetValue(DataSourceProperty, value); }
    }

    /// <summary>
    /// Removes the error handler from the old DataContext before attaching it to the new source, so
    /// a controller that is set again does not report errors twice.
    /// </summary>
    internal void SetDataSource()
    {
      var currentViewModel = this.DataContext as DeviceTreeControllerBACnet;
      if (currentViewModel != null)
      {
        currentViewModel.ErrorReport -= OnDeviceTreeControllerErrorReport;
      }
      currentViewModel = this.DataSource;
      if (currentViewModel != null)
      {
        currentViewModel.ErrorReport += OnDeviceTreeControllerErrorReport;
      }
      // The old and new controller are compared through DataContext, so DataContext has to stay
      // the controller for the next swap to unsubscribe correctly.
      this.DataContext = currentViewModel;
      // The watch list button gets the quick view controller of the new source's project as its
      // own data context.
      this.ShowWatchList.DataContext = this.DataSource.CurrentProject.QuickViewController;
    }

    /// <summary>
    /// Turns two kinds of BACnet failure into a message box: a reply marked fatal, and an error
    /// whose code is Timeout; every other report is ignored here.
    /// </summary>
    private void OnDeviceTreeControllerErrorReport(object sender, BACnetErrorReportEventArgs eventArgs)
    {
      string message = null;
      var abortPdu = eventArgs.BACnetError as BACnetErrorReply;
      if (abortPdu != null && abortPdu.IsFatalError)
      {
        // The localized reason is looked up by key, for example eBACnetErrorReply_ followed by the
        // reply's Status name, in the enum description resources and the culture they use.
        message = string.Format(StringTables.Resources.AbortBecauseOf,
                                EnumDescriptions.ResourceManager.GetString("eBACnetErrorReply_" + abortPdu.Status, EnumDescriptions.Culture));
      }
      var error = eventArgs.BACnetError as BACnetError;
      if (error != null && error.ErrorCode == eBACnetErrorCode.Timeout)
      {
        message = string.Format(StringTables.Resources.AbortBecauseOf,
                                EnumDescriptions.ResourceManager.GetString("eBACnetErrorCode_" + error.ErrorCode, EnumDescriptions.Culture));
      }
      if (message != null)
      {
        // The dialog also carries the report text of the event as its detail part.
        DetailMessageBox.Show(this, StringTables.Resources.MessageHeaderLoadingObjectList, message, eventArgs.Report, DetailMessageBox.MessageBoxButton.Ok, DetailMessageBox.MessageBoxImage.Error);
      }
    }

    private void MenuFileSaveAsClick(object sender, RoutedEventArgs e)
    {
      if (this.CurrentProject != null)
      {
        this.CurrentProject.SaveFileDialog();
        // The title is rebuilt because a save under a new name can change the project name it
        // shows.
        this.Title = GetTitle();
      }
      // Licensing data is renewed after every save menu click, even when no project is open.
      Licensing.RenewExpiringData();
    }

    private void MenuFileSaveClick(object sender, RoutedEventArgs e)
    {
      if (this.CurrentProject != null)
      {
        this.CurrentProject.SaveFileSilently();
      }
      Licensing.RenewExpiringData();
    }

    private void MenuFileOpenClick(object sender, RoutedEventArgs e)
    {
      OpenProjectFile(this.CurrentProject.OpenFileDialog());
    }

    /// <summary>
    /// Switches to the project at path: asks whether to save a non-default project, resets the
    /// workspace to the welcome image, stops scans and loading, then builds the new Project and
    /// shares it with the application.
    /// </summary>
    private void OpenProjectFile(string path)
    {
      // A null or empty path, e.g. a cancelled open dialog, changes nothing but the licensing
      // renewal at the end.
      if (!String.IsNullOrEmpty(path))
      {
        //lock multiple entries in recent file list
        AddFileToRecentFileList(path);

        // The default project is switched without a save question.
        if (!this.CurrentProject.IsDefaultProject)
        {
          MessageBoxResult savechanges;
          savechanges = MessageBox.Show(StringTables.Resources.App_MainWindowDialogClosing_Möchten_Sie_das_aktuelle_Projekt_speichern_, StringTables.Resources.App_MainWindowDialogClosing_Aktuelles_Projekt_speichern_, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
          // Cancel leaves the current project loaded and skips the licensing renewal at the end.
          if (savechanges == System.Windows.MessageBoxResult.Cancel)
          {
            return;
          }
          if (savechanges == MessageBoxResult.Yes)
          {
            this.CurrentProject.SaveFileSilently();
          }
        }

        // Empties both workspace grids and takes out the splitter made by GetGridSplitter, so the
        // next project starts from a clean workspace.
        this.MainWorkspacePropertiesGrid.Children.Clear();
        this.MainWorkspaceObjectsGrid.Children.Clear();
        this.MainWorkspaceGrid.Children.Remove(this.HorizontalGridSplitter);

        Image WelcomeImage = new Image();
        var imgSource = new BitmapImage();
        imgSource.BeginInit();
        imgSource.UriSource = new Uri("pack://application:,,,/" +
                                      Assembly.GetExecutingAssembly().GetName().Name +
                                      ";component/Resources/sellario-logo-final-rgb.tif");
        imgSource.EndInit();

        WelcomeImage.Source = imgSource;
        WelcomeImage.HorizontalAlignment = HorizontalAlignment.Center;
        // The new image takes the name image1, so the workspace shows the welcome image again
        // until NwGridDoubleClick hides it.
        WelcomeImage.Name = "image1";
        WelcomeImage.Width = 400;
        WelcomeImage.VerticalAlignment = VerticalAlignment.Center;

        this.MainWorkspaceObjectsGrid.Children.Add(WelcomeImage);

        // stop all network scans
        foreach (var item in this._currentProject.ProtocolObjects)
        {
          var protocol = item as BACnetProtocol;
          if (protocol != null)
          {
            protocol.StopNetworkScan();
          }
        }

        CurrentProject.CancelLoadObjectsThread();
        // The new project counts as the default one only when its path is exactly the
        // application's default file path; the CurrentProject setter also replaces the settings
        // panel.
        CurrentProject = new Project(path, path == this._app.DefaultFilePath, this._app);

        // Keeps the application's project in step with the window's.
        this._app.CurrentProject = this.CurrentProject;
        this.Title = GetTitle();
      }

      Licensing.RenewExpiringData();
    }

    private void MenuFileNewClick(object sender, RoutedEventArgs e)
    {
      // A new project is the default project file opened through the same path as any other file;
      // AddFileToRecentFileList keeps a path containing DefaultProject.xml out of the recent list.
      OpenProjectFile(this._app.DefaultFilePath);
    }

    public void MenuHelpUpdateClick(object sender, RoutedEventArgs e)
    {
      UpdateInfoDlg.SearchForUpdates(false, this.CurrentProject, this,true);
    }

    public void MenuHelpSupportClick(object sender, RoutedEventArgs e)
    {
      var sm = new SupportEmail();
     sm.Send();
    }

    private void MenuHelpLicensingClick(object sender, RoutedEventArgs e)
    {
      if (DoLicensing(this))
      {
        // A license was imported, so the repeating unlicensed reminder is stopped before the
        // license info is shown.
        StopUnlicensedPopupTimer();

        // show info about the new license
        var aboutDlg = new AboutDialog {Owner = this};
        aboutDlg.ShowDialog();
      }
    }

    /// <summary>
    /// Asks for a license file and imports it; it returns true only when the import reports Ok and
    /// the license mode then starts, and false on cancel, on any other result or on a
    /// LicensingException.
    /// </summary>
    internal static bool DoLicensing(Window owner)
    {
      bool success = false;
      var dlg = new OpenFileDialog
                  {
                    Filter = StringTables.Resources.LicenseFileFilter,
                    DefaultExt = "lic",
                    Title = StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing,
                    ValidateNames = true,
                    Multiselect = false
                  };
      if (dlg.ShowDialog(owner) == true)
      {
        try
        {
          Licensing.LicensingError retval = Licensing.ImportLicense(dlg.FileName);

          switch (retval)
          {
            case Licensing.LicensingError.Ok:
              // Starts the license mode at once, which may check a dongle and start its timer.
              success = InitLicenseMode();
              ClearDeviceListIfLicenseIsVendorSpecific();
              // reset alert service counter etc.
              App.ApplicationStartCount = 0;
              App.UpgradeDialogVendorDoNotShowAgain = false;
              break;
            // Every other result only shows its message, and success stays false.
            case Licensing.LicensingError.ResellerOnly:
              MessageBox.Show(owner, StringTables.Resources.ResellerOnlyLicenseMessage,
                              StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
              break;
            case Licensing.LicensingError.Invalid:
              MessageBox.Show(owner, StringTables.Resources.InvalidLicenseMessage,
                              StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
              break;
            case Licensing.LicensingError.Corrupt:
              MessageBox.Show(owner, StringTables.Resources.CorruptLicenseMessage,
                              StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing,
                              MessageBoxButton.OK, MessageBoxImage.Warning);
              break;
            case Licensing.LicensingError.UnauthorizedCopy:
              MessageBox.Show(owner, StringTables.Resources.UnauthorizedCopyLicenseMessage,
                              StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
              break;
            case Licensing.LicensingError.UnauthorizedDelete:
              MessageBox.Show(owner, StringTables.Resources.UnauthorizedDeleteLicenseMessage,
                              StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
              break;
          }
        }
        catch (LicensingException ex)
        {
          MessageBox.Show(owner, ex.Message, StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
      return success;
    }

    public void MenuSearchByIpAddressClick(object sender, RoutedEventArgs e)
    {
      // Without a data source the dialog gets no device list, only the project.
      var ctl = new DetailViewControllerEditSearchByIpAddress((DataSource == null) ? null : DataSource.Devices, _currentProject);
      var edit = new EditSearchByIpAddress(ctl);
      edit.ShowDialog();
    }

    /// <summary>
    /// Static, so it reaches the open main window through Application.Current; when the imported
    /// license is vendor specific the device view is cleared.
    /// </summary>
    private static void ClearDeviceListIfLicenseIsVendorSpecific()
    {
      if (Licensing.IsLicenseVendorSpecific())
      {
        var mainWindow = Application.Current.MainWindow as MainWindow;
        if (mainWindow != null)
        {
          mainWindow.ClearDeviceView();
        }
      }
    }

    /// <summary>
    /// Closing runs in a set order: watch windows, then the load thread, quick view and event
    /// window, network scans, the BACnet client, and last a wait for the load thread.
    /// </summary>
    private void WindowClosing(object sender, CancelEventArgs e)
    {
      CloseAllZoomViews();
      // With no project only the watch windows are closed.
      if (this.CurrentProject == null)
      {
        return;
      }
      this.CurrentProject.CancelLoadObjectsThread();
      this.CurrentProject.CloseTheQuickViewWindow();
      this.CurrentProject.EventNotificationsController.CloseWindow();
      // stop all network scans
      foreach (var item in this.CurrentProject.ProtocolObjects)
      {
        var protocol = item as BACnetProtocol;
        if (protocol != null)
        {
          protocol.StopNetworkScan();
        }
      }

      if (BACnetObjectFactory.IsConnected)
      {
        BACnetObjectFactory.CloseClient();
      }
      // Waits while the loading thread reports exactly Running; a thread that is blocked or
      // already stopped has other ThreadState flags and ends the loop.
      while (this._currentProject.LoadObjectsThread != null && this._currentProject.LoadObjectsThread.ThreadState == System.Threading.ThreadState.Running)
      {
        BACnetObjectFactory.WaitTurn();
      }
    }

    /// <summary>
    /// close all Zoom Views if Main application is closed
    /// </summary>
    private void CloseAllZoomViews()
    {
      // iterate through all windows
      foreach (Window zoomView in Application.Current.Windows)
      {
        // ZoomView is a window
        if (zoomView.GetType() == typeof(WatchValue))
        {
          // close window, BUT not main window
          zoomView.Close();
        }
      }
    }

    /// <summary>
    /// Saves the list under the same key it was loaded from; the persister's key is set again
    /// before each write.
    /// </summary>
    public void WriteRecentFileListToRegistry()
    {
      RegistryPersister.RegistryKey = this._registryKey;
      RegistryPersister.Write(this._recentFileList);
    }

    private void MenuFileCloseClick(object sender, RoutedEventArgs e)
    {
      this.Close();
    }

    private void RecentMenuClick(object sender, RoutedEventArgs e)
    {
      // The menu item's Tag holds the project path as a string.
      var item = sender as MenuItem;

      if (item != null)
      {
        var project = item.Tag as string;

        if (System.IO.File.Exists(project))
        {
          // Opening adds nothing new for a path already listed, so the move below is what brings
          // an existing entry to the top.
          OpenProjectFile(project);

          this.MoveSelectedProjectToHeadOfRecentFileList(project);
        }
        else
        {
          // A missing file is only dropped from the list when the user answers Yes.
          if (MessageBox.Show(string.Format(StringTables.Resources.AskToRemoveNonExistingProject, project),
                              StringTables.Resources.ProductName,
                              MessageBoxButton.YesNo) == MessageBoxResult.Yes)
          {
            var index = this.GetIndexOfRecentFileListEntry(project);
            this._recentFileList.RemoveAt(index);
          }
        }
      }
    }

    private void MoveSelectedProjectToHeadOfRecentFileList(string file)
    {
      var index = this.GetIndexOfRecentFileListEntry(file);
      // Index 0 is already at the top and -1 means not found; neither case moves anything.
      if (index > 0)
      {
        this._recentFileList.Move(index, 0);
      }
    }

    public void AddFileToRecentFileList(string file)
    {
      // A path is added only if it is not listed yet and does not contain DefaultProject.xml,
      // compared ordinally and so case-sensitively.
      if (!this.IsFileAlreadyInRecentFileList(file) && file.IndexOf("DefaultProject.xml", StringComparison.Ordinal) == -1)
      {
        // Keeps at most five entries: with five listed, the oldest at index 4 is dropped before
        // the new path goes to index 0.
        if (this._recentFileList.Count == 5)
        {
          this._recentFileList.RemoveAt(4);
        }

        this._recentFileList.Insert(0, new RecentFileListEntry(file));
      }
    }

    private bool IsFileAlreadyInRecentFileList(string file)
    {
      var exits = false;

      foreach (var list in this._recentFileList)
      {
        // String Equals is an ordinal, case-sensitive compare, so paths differing only in letter
        // case count as different files.
        if (list.FileName.Equals(file))
        {
          exits = true;
        }
      }

      return exits;
    }

    /// <summary>
    /// Returns the index of the last entry whose file name equals file, or -1 when none does.
    /// </summary>
    private int GetIndexOfRecentFileListEntry(string file)
    {
      var count = -1;

      for (var index = 0; index < this._recentFileList.Count; index++)
      {
        if (this._recentFileList[index].FileName.Equals(file))
        {
          count = index;
        }
      }

      return count;
    }

    private void MenuWindowCloseWatchesClick(object sender, RoutedEventArgs e)
    {
      CloseAllZoomViews();
    }

    private void MenuDataTransferEdeExportClick(object sender, RoutedEventArgs e)
    {
      // The export dialog is modal and owned by this window.
      var edeExportDlg = new EDEExport(this.CurrentProject.EdeExportController) {Owner = this};
      edeExportDlg.ShowDialog();
    }

    private void MenuViewShowCustomer(object sender, RoutedEventArgs e)
    {
      var pds = new ProjectDetails(this.CurrentProject);
      pds.ShowDialog();
    }

#region Alert Service related

    /// <summary>
    /// The three send modes act as one choice: picking one sets the application's mode and unchecks
    /// the two other menu items.
    /// </summary>
    private void MenuViewSendWithConfirmationClick(object sender, RoutedEventArgs e)
    {
      _app.SendDialogMode = SendDialogMode.DialogAndConfirmation;
      this.MenuViewCloseDialogAfterSending.IsChecked = false;
      this.MenuViewSendWithoutConfirmation.IsChecked = false;
    }

    private void MenuViewSendWithoutConfirmationClick(object sender, RoutedEventArgs e)
    {
      _app.SendDialogMode = SendDialogMode.DialogWithoutConfirmation;
      this.MenuViewCloseDialogAfterSending.IsChecked = false;
      this.MenuViewSendWithConfirmation.IsChecked = false;
    }

    private void MenuViewCloseDialogAfterSendingClick(object sender, RoutedEventArgs e)
    {
      _app.SendDialogMode = SendDialogMode.CloseDialogAfterSending;
      this.MenuViewSendWithConfirmation.IsChecked = false;
      this.MenuViewSendWithoutConfirmation.IsChecked = false;
    }
#endregion

#region Backup & Restore

    private void BtnRestoreClick(object sender, RoutedEventArgs e)
    {
      // Restoring needs a license; without one only a message is shown.
      if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
      {
        MessageBox.Show(StringTables.Resources.FunctionNotLicensedMessage,
                        StringTables.Resources.MainWindow_MenuHelpLicensing_Licensing);
        return;
      }

      var ctl = new BackupRestoreController
        {
          Devices = this.DataSource.Devices,
          BackupWindowIsInRestoreMode = true,
          Project = this.CurrentProject
        };

      // The selection view opens only when SelectedArchivFileForRestore returns false.
      if (!ctl.SelectedArchivFileForRestore())
      {
        var selectDialog = new BACnetBackupRestoreView(ctl) {Owner = this};
        selectDialog.ShowDialog();
      }
    }

    private void BtnBackupClick(object sender, RoutedEventArgs e)
    {
      // Backup runs without the license check that restore has.
      var ctl = new BackupRestoreController
        {
          Devices                     = this.DataSource.Devices,
          BackupWindowIsInRestoreMode = false,
          Project                     = this.CurrentProject
        };

      var selectDialog = new BACnetBackupRestoreView(ctl) {Owner = this};
      selectDialog.ShowDialog();
    }

#endregion

    private void RectNetworksMouseEnter (object sender, MouseEventArgs e)
    {
      // When pinned the column is already open, so hovering a tab does nothing.
      if (this.NavigationIsPinned)
      {
        return;
      }

      this.ShowNavigationNetworkTab();
    }

    /// <summary>
    /// Opens the navigation column to the stored width and shows only the network grid, with its
    /// tab in the selected color and the other two unselected.
    /// </summary>
    private void ShowNavigationNetworkTab()
    {
      this.navigation.Width            = new GridLength(this.NavigationWidth);
      this.navigationGridNetwork.Visibility = Visibility.Visible;
      this.navigationGridDetails.Visibility = Visibility.Collapsed;
      this.navigationGridSettings.Visibility = Visibility.Collapsed;
      this.rectNetworks.Fill           = SelectedTabColor;
      this.rectDetails.Fill            = UnSelectedTabColor;
      this.rectSettings.Fill           = UnSelectedTabColor;
    }
  
    /// <summary>
    /// A click shows the tab whether pinned or not.
    /// </summary>
    private void RectNetworksMouseLeftButtonUp (object sender, MouseButtonEventArgs e)
    {
      this.ShowNavigationNetworkTab();
    }

    private void RectNetworksMouseLeave (object sender, MouseEventArgs e)
    {
      if (this.NavigationIsPinned)
      {
        return;
      }

      // Leaving a tab while unpinned collapses the navigation column to zero width.
      this.navigation.Width  = new GridLength(0);
    }

    private void RectDetailsMouseEnter (object sender, MouseEventArgs e)
    {
      if (this.NavigationIsPinned)
      {
        return;
      }

      this.ShowDetailsTab();
    }

    private void RectDetailsMouseLeftButtonUp (object sender, MouseButtonEventArgs e)
    {
      this.ShowDetailsTab();
    }

    /// <summary>
    /// Same pattern as the network tab: opens the column and shows only the details grid with its
    /// tab highlighted.
    /// </summary>
    private void ShowDetailsTab()
    {
      this.navigation.Width            = new GridLength(this.NavigationWidth);
      this.rectNetworks.Fill           = UnSelectedTabColor;
      this.rectDetails.Fill            = SelectedTabColor;
      this.rectSettings.Fill           = UnSelectedTabColor;
      this.navigationGridNetwork.Visibility = Visibility.Collapsed;
      this.navigationGridDetails.Visibility = Visibility.Visible;
      this.navigationGridSettings.Visibility = Visibility.Collapsed;
    }
  
    private void RectDetailsMouseLeave (object sender, MouseEventArgs e)
    {
      if (this.NavigationIsPinned)
      {
        return;
      }

      this.navigation.Width = new GridLength(0);
    }

    private void RectSettingsMouseEnter (object sender, MouseEventArgs e)
    {
      if (this.NavigationIsPinned)
      {
        return;
      }

      this.ShowSettingsTab();
    }

    private void RectSettingsMousLeftButtonUp (object sender, MouseEventArgs e)
    {
      this.ShowSettingsTab();
    }

    /// <summary>
    /// Shows only the settings grid with its tab highlighted and the column opened to the stored
    /// width.
    /// </summary>
    private void ShowSettingsTab()
    {
      this.navigation.Width = new GridLength(this.NavigationWidth);
      this.rectNetworks.Fill = UnSelectedTabColor;
      this.rectDetails.Fill  = UnSelectedTabColor;
      this.rectSettings.Fill = SelectedTabColor;
      this.navigationGridNetwork.Visibility = Visibility.Collapsed;
      this.navigationGridDetails.Visibility = Visibility.Collapsed;
      this.navigationGridSettings.Visibility = Visibility.Visible;
    }

    private void RectSettingsMouseLeave (object sender, MouseEventArgs e)
    {
      if (this.NavigationIsPinned)
      {
        return;
      }

      this.navigation.Width = new GridLength(0);
    }

    /// <summary>
    /// Opens the column on hover even when pinned, where it is already at this width.
    /// </summary>
    private void ColumnLayoutGridMouseEnter(object sender, MouseEventArgs e)
    {
      this.navigation.Width            = new GridLength(this.NavigationWidth);
    }

    private void ColumnLayoutGridMouseLeave(object sender, MouseEventArgs e)
    {
      if (this.NavigationIsPinned)
      {
        return;
      }
      
      this.navigation.Width            = new GridLength(0);
    }


    /// <summary>
    /// Hovering the network navigation itself keeps the column open and the network grid visible.
    /// </summary>
    private void NavigationGridNetworkMouseEnter(object sender, MouseEventArgs e)
    {
      this.navigation.Width            = new GridLength(this.NavigationWidth);

      this.navigationGridNetwork.Visibility = Visibility.Visible;
    }

    private void NavigationGridNetworkMouseLeave(object sender, MouseEventArgs e)
    {
      if (this.NavigationIsPinned)
      {
        return;
      }

      this.navigation.Width            = new GridLength(0);

    }

    //Go to Detail View from object view
    private void ButtonGoFromObjectsToDevicesClick(object sender, RoutedEventArgs e)
    {
      // Pending detail edits lead to a Yes or No question; No keeps the current view and skips the
      // slide.
      if (HasDetailViewChanges())
      {
        if (MessageBox.Show(StringTables.Resources.STR_QUEST_CHANGEDETAILVIEW_FLUSHCHANGES, StringTables.Resources.ProductName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
        {
          return;
        }
        FlushChangedFromDetailView();
      }

      SlideFromObjectGridToDeviceGrid();
    }

    /// <summary>
    /// Reverses DevGridDoubleClick: the object navigation slides out to the right and is hidden
    /// when done, the details grid slides out to the left, and the objects list slides back in from
    /// the left.
    /// </summary>
    public void SlideFromObjectGridToDeviceGrid()
    {
      // since the object navi is "on top" we need to make it visible first for the animation
      this.navigationGridObjects.Visibility = Visibility.Visible;
      var fromThicknessNavigationGridObject = new Thickness(0d, 2d, 0d, 0d);
      var toThicknessNavigationGridObject = new Thickness(this.NavigationWidth, 2d, 0d, 0d);
      var animationNavigationGridObject = new ThicknessAnimation
      {
        From = fromThicknessNavigationGridObject,
        To = toThicknessNavigationGridObject,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      // Hiding waits for Completed, so the grid stays visible for the whole slide.
      animationNavigationGridObject.Completed += (o, args) => this.navigationGridObjects.Visibility = Visibility.Hidden;
      this.navigationGridObjects.BeginAnimation(MarginProperty, animationNavigationGridObject);

      //Details grid, slides from left to right
      var fromThicknessMainGridDetails = new Thickness(0d);
      // Growing the right margin to the workspace width plus the navigation width moves the
      // details grid out of view to the left.
      var toThicknessMainGridDetails = new Thickness(0, 2, this.MainWorkspaceGrid.ActualWidth + this.NavigationWidth, 0);
      var animationMainGridGoBackDetails = new ThicknessAnimation
      {
        From = fromThicknessMainGridDetails,
        To = toThicknessMainGridDetails,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };

      this.projectDetailsMainGrid.Visibility = Visibility.Hidden;
      this.detailsMainGrid.BeginAnimation(MarginProperty, animationMainGridGoBackDetails);
      this.detailsMainGrid.Visibility = Visibility.Hidden;

      //Object grid slides from left to right
      var fromThicknessMainGridObject = new Thickness(0, 0, this.MainWorkspaceGrid.ActualWidth + this.NavigationWidth, 0);
      var toThicknessMainGridObject = new Thickness(0d);
      var animationMainGridGoBackObject = new ThicknessAnimation
      {
        From = fromThicknessMainGridObject,
        To = toThicknessMainGridObject,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      this.objectsListMainGrid.BeginAnimation(MarginProperty, animationMainGridGoBackObject);
      // Clears the object search box on the way back.
      this.txtSearchObject.txtSearch.Text = string.Empty;
    }

    /// <summary>
    /// Only the first child of the details grid is checked; it counts as changed when its
    /// DataContext is a DetailViewController with at least one changed value.
    /// </summary>
    public bool HasDetailViewChanges()
    {
      var retval = false;
      if (detailsMainGrid.Children.Count > 0)
      {
        var frameworkElement = detailsMainGrid.Children[0] as FrameworkElement;
        if (frameworkElement != null)
        {
          var controller = frameworkElement.DataContext as DetailViewController;
          if (controller != null)
          {
            retval = controller.ChangedValueCount > 0;
          }
        }
      }
      return retval;
    }

    /// <summary>
    /// Uses the same first-child lookup as HasDetailViewChanges, flushes the controller's changed
    /// value lists and then reloads its data.
    /// </summary>
    public void FlushChangedFromDetailView()
    {
      if (detailsMainGrid.Children.Count > 0)
      {
        var frameworkElement = detailsMainGrid.Children[0] as FrameworkElement;
        if (frameworkElement != null)
        {
          var controller = frameworkElement.DataContext as DetailViewController;
          if (controller != null)
          {
            controller.FlushChangedValuesLists();
            controller.RefreshData();
          }
        }
      }
    }
    
    // go to Network View grid from the object view
    private void ButtonGoToDevicesClick(object sender, RoutedEventArgs e)
    {
      // Passes null for the mouse arguments, which the double click handlers do not read.
      NwGridDoubleClick(sender, null);
    }

    // go to Object View grid from the detail view
    private void ButtonGoToObjectsClick(object sender, RoutedEventArgs e)
    {
      DevGridDoubleClick(sender, null);
    }

    //Go to Network view  from object view
    private void ButtonGoToNetworksClick(object sender, RoutedEventArgs e)
    {
      // The device navigation and device list are made visible before their animations run; the
      // objects list is hidden at once.
      this.navigationGridDevices.Visibility = Visibility.Visible;
      this.devicesListMainGrid.Visibility = Visibility.Visible;
      this.objectsListMainGrid.Visibility = Visibility.Hidden;
      this.projectDetailsMainGrid.Visibility = Visibility.Hidden;

      var fromThicknessNavigationGridDevices = new Thickness(0, 2, 0, 0);
      var toThicknessNavigationGridDevices = new Thickness(this.NavigationWidth, 2d, 0d, 0d);
      var animationNavigationGridDevices = new ThicknessAnimation
      {
        From = fromThicknessNavigationGridDevices,
        To = toThicknessNavigationGridDevices,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      // The device navigation slides right to a left margin of NavigationWidth and is hidden only
      // when the animation completes.
      animationNavigationGridDevices.Completed += (o, args) => this.navigationGridDevices.Visibility = Visibility.Hidden;
      this.navigationGridDevices.BeginAnimation(MarginProperty, animationNavigationGridDevices);

      // The device list slides in from the left, from a right margin of workspace width plus
      // navigation width down to 0, 2, 0, 0.
      var fromThicknessMainGridPanel = new Thickness(0, 0, this.MainWorkspaceGrid.ActualWidth + this.NavigationWidth, 0);
      var toThicknessMainGridPanel = new Thickness(0, 2, 0, 0);

      var animationMainGridGoBackPanel = new ThicknessAnimation
      {
        From = fromThicknessMainGridPanel,
        To = toThicknessMainGridPanel,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };

      this.devicesListMainGrid.BeginAnimation(MarginProperty, animationMainGridGoBackPanel);
      // Clears the device search box.
      this.txtSearchDevice.txtSearch.Text = string.Empty;

    }
   
    private void NavigationGridObjectsMouseLeave(object sender, MouseEventArgs e)
    {
     
    }

    private void NavigationGridObjectsMouseEnter(object sender, MouseEventArgs e)
    {
    }

    private void MainKeyDown(object sender, KeyEventArgs e)
    {
      // Only Ctrl alone matches, since the modifiers are compared for equality; Ctrl+Shift+N does
      // nothing.
      if (e.Key == Key.N && e.KeyboardDevice.Modifiers == ModifierKeys.Control)
      {
        var dlg = new BACnetEditNoteEntry();
        dlg.ShowDialog();
        if (dlg.DialogResult == true && this.ProjectSettingsGridNavigation != null)
        {
          // One new NoteEntry is added to each ProjectSettings child; the CurrentProject setter
          // normally leaves just one there.
          foreach (var child in this.ProjectSettingsGridNavigation.Children)
          {
            var projSettings = child as ProjectSettings;
            if (projSettings != null)
            {
              var note = new NoteEntry(dlg.Document);
              projSettings.DataSource.AddNote(note, dlg.Document, dlg.Caption);
            }
          }
        }
      }
    }

    public void RefreshNotes()
    {
      if (this.ProjectSettingsGridNavigation != null)
      {
        foreach (var child in this.ProjectSettingsGridNavigation.Children)
        {
          var projSettings = child as ProjectSettings;
          if (projSettings != null)
          {
            // Refreshing the default collection view of the notes makes the list apply its sort,
            // filter and grouping again.
            CollectionViewSource.GetDefaultView(projSettings.NoteEntries.ItemsSource).Refresh();
          }
        }       
      }
    }

    //Grid Animations from object view to network view
    private void ButtonGoFromObjectsToNetworksClick(object sender, RoutedEventArgs e)
    {
      // Made visible first, as in SlideFromObjectGridToDeviceGrid, so the slide can be seen.
      this.navigationGridObjects.Visibility = Visibility.Visible;

      var fromThicknessNavigationGridObject = new Thickness(0d, 2d, 0d, 0d);
      var toThicknessNavigationGridObject = new Thickness(this.NavigationWidth, 2d, 0d, 0d);
      var animationNavigationGridObject = new ThicknessAnimation
      {
        From = fromThicknessNavigationGridObject,
        To = toThicknessNavigationGridObject,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      animationNavigationGridObject.Completed += (o, args) => this.navigationGridObjects.Visibility = Visibility.Hidden;
      this.navigationGridObjects.BeginAnimation(MarginProperty, animationNavigationGridObject);

      //Details grid
      var animationMainGridGoBackDetails = new ThicknessAnimation
      {
        From = fromThicknessNavigationGridObject,
        To = toThicknessNavigationGridObject,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };

      // The details grid gets the same left margin movement as the object navigation and is hidden
      // once its animation has been started.
      this.projectDetailsMainGrid.Visibility = Visibility.Hidden;
      this.detailsMainGrid.BeginAnimation(MarginProperty, animationMainGridGoBackDetails);
      this.detailsMainGrid.Visibility = Visibility.Hidden;


      //Object grid slides from left to right
      var fromThicknessMainGridObject = new Thickness(0, 0, this.MainWorkspaceGrid.ActualWidth + this.NavigationWidth, 0);
      var toThicknessMainGridObject = new Thickness(0);
      var animationMainGridGoBackObject = new ThicknessAnimation
      {
        From = fromThicknessMainGridObject,
        To = toThicknessMainGridObject,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      this.objectsListMainGrid.BeginAnimation(MarginProperty, animationMainGridGoBackObject);



      //Set back navigation grids to their position
      this.projectDetailsMainGrid.Visibility = Visibility.Hidden;

      // After the object view is left, the device navigation and list are shown for their own
      // slides and the objects list is hidden.
      this.navigationGridDevices.Visibility = Visibility.Visible;
      this.devicesListMainGrid.Visibility = Visibility.Visible;
      this.objectsListMainGrid.Visibility = Visibility.Hidden;

      //Network navigation grid slides from left to right
      var fromThicknessNavigationGridNet = new Thickness(0, 2, 0, 0);
      var toThicknessNavigationGridNet = new Thickness(this.NavigationWidth, 2d, 0d, 0d);
      var animationNavigationGridNet = new ThicknessAnimation
      {
        From = fromThicknessNavigationGridNet,
        To = toThicknessNavigationGridNet,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      // The device navigation is hidden once its slide to the right completes.
      animationNavigationGridNet.Completed += (o, args) => this.navigationGridDevices.Visibility = Visibility.Hidden;
      this.navigationGridDevices.BeginAnimation(MarginProperty, animationNavigationGridNet);

      var fromThicknessMainGridNet = new Thickness(0, 0, this.MainWorkspaceGrid.ActualWidth + this.NavigationWidth, 0);
      var toThicknessMainGridNet = new Thickness(0);
      var animationMainGridGoBackNet = new ThicknessAnimation
      {
        From = fromThicknessMainGridNet,
        To = toThicknessMainGridNet,
        Duration = new Duration(TimeSpan.FromSeconds(0.5)),
        EasingFunction = new CircleEase()
      };
      this.devicesListMainGrid.BeginAnimation(MarginProperty, animationMainGridGoBackNet);

    }

    // ProjectsTree pin or unpin
    private void PinOrUnpinClick(object sender, MouseButtonEventArgs e)
    {
      SwitchPinButtonClick();
    }

    //  Helper method to show off that breadcrumb navigation is triggered because OnClick animation contain pixel bugs
    private void BreadCrumbMouseEnter(object sender, MouseEventArgs e)
    {
      this.Cursor = Cursors.Hand;
    }

    private void BreadCrumbMouseLeave(object sender, MouseEventArgs e)
    {
      this.Cursor = Cursors.Arrow;
    }

   

    private void ShowWatchListClick(object sender, RoutedEventArgs e)
    {
      // Does nothing when no project is loaded.
      this.CurrentProject?.ShowQuickView();
    }

    private void OnShowEventNotificationsClicked(object sender, RoutedEventArgs e)
    {
      // The event notification window is made once and reused: a minimized one is restored and
      // brought forward, otherwise a new one is created and shown.
      var controller = CurrentProject.EventNotificationsController;
      var window = controller.Window;
      if (window != null)
      {
        if ((window as Window).WindowState == WindowState.Minimized)
        {
          (window as Window).WindowState = WindowState.Normal;
        }
        window.Activate();
      }
      else
      {
        window = new ListViewBACnetEventNotification(controller);
        window.Show();
      }
    }

    private void MainWindowLoaded(object sender, RoutedEventArgs e)
    {
      // Without any license the reminder timer starts as soon as the window has loaded.
      if (Licensing.CurrentLicenseType == Licensing.LicenseType.None)
      {
        StartUnlicensedPopupTimer();
      }
    }

    /// <summary>
    /// The timer is created once and then restarted.
    /// </summary>
    private static void StartUnlicensedPopupTimer()
    {
      InitUnlicensedPopupTimer();
      UnlicensedPopupTimer.Start();
    }

    private static void StopUnlicensedPopupTimer()
    {
      if (UnlicensedPopupTimer != null)
      {
        UnlicensedPopupTimer.Stop();
      }
    }

    /// <summary>
    /// Creates the shared reminder timer once, firing every five minutes on the UI dispatcher.
    /// </summary>
    private static void InitUnlicensedPopupTimer()
    {
      if (UnlicensedPopupTimer == null)
      {
        UnlicensedPopupTimer = new DispatcherTimer(DispatcherPriority.Normal);
        UnlicensedPopupTimer.Tick += OnUnlizensedPopupTimer;
        UnlicensedPopupTimer.Interval = new TimeSpan(0, 5, 0);
      }
    }

    /// <summary>
    /// Static, so all MainWindow instances share one reminder timer.
    /// </summary>
    private static DispatcherTimer UnlicensedPopupTimer { get; set; }

    /// <summary>
    /// Runs only for dongle licenses and leaves an already running timer alone.
    /// </summary>
    private static void StartCheckDongleTimer()
    {
      if (Licensing.CurrentLicense.UseDongle)
      {
        InitCheckDongleTimer();
        if (!CheckDongleTimer.IsEnabled)
        {
          CheckDongleTimer.Start();
        }
      }
    }

    /// <summary>
    /// The timer is stopped while the modal popup is open, so reminders do not stack up; it is
    /// restarted only if no license was imported meanwhile.
    /// </summary>
    private static void OnUnlizensedPopupTimer(object sender, EventArgs e)
    {
      StopUnlicensedPopupTimer();
      var popup = new UnlicensedPopup();
      popup.ShowDialog();
      // in case user imported license, activate license info dialog
      if (Licensing.CurrentLicenseType != Licensing.LicenseType.None)
      {
        var aboutDlg = new AboutDialog();
        aboutDlg.ShowDialog();
      }
      else
      {
        StartUnlicensedPopupTimer();
      }
    }

    private static DispatcherTimer CheckDongleTimer { get; set; }

    private static void InitCheckDongleTimer()
    {
      if (CheckDongleTimer == null)
      {
        CheckDongleTimer = new DispatcherTimer(DispatcherPriority.Normal);
        CheckDongleTimer.Tick += OnCheckDongleTimer;
        // The dongle is checked again each minute; OnCheckDongleTimer stops the timer and
        // InitLicenseMode starts it again after a good check.
        CheckDongleTimer.Interval = new TimeSpan(0, 1, 0);
      }
    }

    private static void OnCheckDongleTimer(object sender, EventArgs e)
    {
      StopCheckDongleTimer();
      MainWindow.InitLicenseMode();
    }

    private static void StopCheckDongleTimer()
    {
      if (CheckDongleTimer != null && CheckDongleTimer.IsEnabled)
      {
        CheckDongleTimer.Stop();
      }
    }

    /// <summary>
    /// Reentrancy guard for InitLicenseMode, shared by all instances.
    /// </summary>
    static bool initInProgress = false;

    /// <summary>
    /// A call made while another is still running is not run a second time; it returns true and,
    /// for dongle licenses, makes sure the dongle timer will check again later.
    /// </summary>
    public static bool InitLicenseMode()
    {
      var retval = true;

      if (!initInProgress)
      {
        initInProgress = true;

        if (Licensing.CurrentLicense.UseDongle)
        {
          // With a dongle the result tells whether licensed use may go on; without one the method
          // always returns true.
          retval = InitLicensingWithDongle();
        }
        else
        {
          InitLicensingWithoutDongle();
        }

        // Cleared after either branch, so the next call can run again.
        initInProgress = false;
      }
      else
      {
        StartCheckDongleTimer();
      }
      return retval;
    }

    /// <summary>
    /// Returns false when demo mode is already on or when the user declines to retry after a failed
    /// dongle check; otherwise demo mode is cleared and the one minute dongle timer runs.
    /// </summary>
    private static bool InitLicensingWithDongle()
    {
      var retval = true;
      if (!(Licensing.DemoMode == true))
      {
        var result = Dongle.CheckDongle(Licensing.CurrentLicense.DongleId);
        if (result != CheckDongleResult.OK)
        {
          var popup = new DonglePopup(result);
          // A dialog result of false switches to demo mode, ends the dongle checks and starts the
          // unlicensed reminders instead.
          var retry = popup.ShowDialog();
          if (retry == false)
          {
            retval = false;
            Licensing.DemoMode = true;
            StopCheckDongleTimer();
            StartUnlicensedPopupTimer();
          }
        }
      }
      else
      {
        retval = false;
      }
      if (retval)
      {
        StartCheckDongleTimer();
        Licensing.DemoMode = false;
      }
      return retval;
    }

    private static void InitLicensingWithoutDongle()
    {
      StopCheckDongleTimer();
      StopUnlicensedPopupTimer();
      // Null demo mode stands apart from both the true and the false that the dongle path sets.
      Licensing.DemoMode = null;
    }

    private void addNote_Click(object sender, RoutedEventArgs e)
    {

      // Does the same as the Ctrl+N shortcut in MainKeyDown: one new note for each ProjectSettings
      // child once the dialog closes with true.
      var dlg = new BACnetEditNoteEntry();
      dlg.ShowDialog();
      if (dlg.DialogResult == true && this.ProjectSettingsGridNavigation != null)
      {
        foreach (var child in this.ProjectSettingsGridNavigation.Children)
        {
          var projSettings = child as ProjectSettings;
          if (projSettings != null)
          {
            var note = new NoteEntry(dlg.Document);
            projSettings.DataSource.AddNote(note, dlg.Document, dlg.Caption);
          }
        }
      }

    }

    private void MenuHelpAboutClick(object sender, RoutedEventArgs e)
    {

      var aboutDlg = new AboutDialog {Owner = this};
      aboutDlg.ShowDialog();
    }

    private void MenuDataTransfer_SubmenuOpened(object sender, RoutedEventArgs e)
    {
      // Worked out on each opening of the submenu, so export and recipient entries follow the
      // current device count.
      bool hasDevices = ItemsStore.Devices.Count > 0;
      this.MenuDataTransferEDEExport.IsEnabled = hasDevices;
      this.MenuAddToRecipientlists.IsEnabled = hasDevices;
    }

    private void ColumnLayoutGridSizeChanged(object sender, SizeChangedEventArgs e)
    {
      // Only while pinned, when the splitter is enabled, does the column's width become the stored
      // navigation width; a width of 251.6 is stored as 251.
      if (this.NavigationIsPinned)
      {
        this.NavigationWidth = (uint)e.NewSize.Width;
      }
    }

    private void OnBtnClearDevices(object sender, RoutedEventArgs e)
    {
      this.ClearDeviceView();
    }

    /// <summary>
    /// Clears the project's devices on a worker thread while the window is disabled and shows the
    /// wait cursor; the completed handler, raised back on the UI thread, restores both.
    /// </summary>
    private void ClearDeviceView()
    {
      this.IsEnabled = false;
      Mouse.OverrideCursor = Cursors.Wait;
      // Watch windows are closed before their devices are cleared.
      CloseAllZoomViews();
      var bgw = new BackgroundWorker();
      bgw.DoWork += (o, args) =>
      {
        this.CurrentProject.ClearDevices();
      };
      bgw.RunWorkerCompleted += (o, args) =>
      {
        Mouse.OverrideCursor = null;
        this.IsEnabled = true;
      };
      bgw.RunWorkerAsync();
    }

    private void OnMenuAddToRecipientlistsClicked(object sender, RoutedEventArgs e)
    {
      var dialog = new ListViewNotificationClassRescipient(this.CurrentProject.NotificationClassRecipientController);
      dialog.Owner = this;
      dialog.ShowDialog();
    }
    
    private string GetTitle()
    {
      // The title joins the product name directly with the assembly version, then the manufacturer
      // and the project name, each after a " - " separator.
      return StringTables.Resources.ProductName + Assembly.GetExecutingAssembly().GetName().Version + " - " + BacEye.DynamicResources.ResourceProvider.Resources.ManufacturerCompanyName + " - " + this.CurrentProject.ProjectName;
    }

    /// <summary>
    /// All three items are unchecked first, so after this exactly the one matching the
    /// application's mode is checked, or none if no case matches.
    /// </summary>
    private void SetSendDialogMenu()
    {
      this.MenuViewSendWithConfirmation.IsChecked = false;
      this.MenuViewSendWithoutConfirmation.IsChecked = false;
      this.MenuViewCloseDialogAfterSending.IsChecked = false;
      switch (_app.SendDialogMode)
      {
        case SendDialogMode.DialogAndConfirmation:
          this.MenuViewSendWithConfirmation.IsChecked = true;
          break;
        case SendDialogMode.DialogWithoutConfirmation:
          this.MenuViewSendWithoutConfirmation.IsChecked = true;
          break;
        case SendDialogMode.CloseDialogAfterSending:
          this.MenuViewCloseDialogAfterSending.IsChecked = true;
          break;
      }
    }
  }
}
