/*
 * Shows one BACnet property object as a line of text in txtDisplay and, depending on its ListType,
 * either drops down an in-place DataGrid (dgEntries on canvasComboBox) to pick a key or opens a
 * modal edit dialog for list values. Changes to the dependency properties drive a fixed refresh
 * sequence: SetColors, then LoadList (for CurrentValue only), then SetText and SetToolTip. Picks
 * and dialog results are not stored here; they are handed out through ValueChanged together with
 * the property object they belong to. The Init flag is the shared state that stops programmatic
 * row selection from being treated as a user pick. Tooltips are built as small read-only grids
 * holding at most _toolTipRows items, with a "[...]" line when more exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using SyveTor.Model.BACnet;
using SyveTor.Tools;
using System.Collections;
using SyveTor.Model;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using System.Windows.Markup;

namespace SyveTor.Controls
{
  /// <summary>
  /// Interaktionslogik für ViewListControl.xaml
  /// </summary>
  public partial class ViewListControl : UserControl
  {
    #region Attributes
    /// <summary>
    /// Maximum number of items copied into a tooltip grid; with 35 source items the grid shows the
    /// first 20 and CreateToolTipDataGrid adds the "[...]" marker, with 12 items all 12 appear and
    /// no marker is added.
    /// </summary>
    private const int _toolTipRows = 20;
    /// <summary>
    /// True while the control itself sets dgEntries.SelectedItem, so dgEntries_SelectionChanged
    /// ignores that selection instead of raising ValueChanged and closing the list; the Load
    /// methods set it back to false right after their own selection, so the rest of
    /// OnCurrentValuePropertyChanged already runs with it false.
    /// </summary>
    private bool Init { get; set; }
    #endregion

    #region PropertyChangedTyp
    /// <summary>
    /// Setting this recolors the control, rebuilds the text, stores the object on txtDisplay.Tag
    /// and rebuilds the tooltip; only the EditableList case touches the icon visibilities here,
    /// other list types keep whatever icon state the control already had.
    /// </summary>
    public static readonly DependencyProperty PropertyObjectProperty = DependencyProperty.Register("PropertyObject", typeof(BACnetPropertyObject), typeof(ViewListControl),
         new PropertyMetadata(OnPropertyObjectPropertyChanged));
    /// <summary>
    /// Typed as object; when null, SetText and the Load methods fall back to PropertyObject.Value,
    /// otherwise they cast it to the value type of the concrete property object (int, uint,
    /// List&lt;string&gt;, BitArray, ...), so a value of another type fails at that cast with
    /// InvalidCastException.
    /// </summary>
    public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue", typeof(object), typeof(ViewListControl),
        new PropertyMetadata(OnCurrentValuePropertyChanged));
    /// <summary>
    /// Only feeds SetColors in this control: false renders the text and icons with the same brush
    /// as a read-only or non-existing property; it does not stop Canvas_MouseDown from opening the
    /// list or dialogs.
    /// </summary>
    public static readonly DependencyProperty CanReadAndWriteProperty = DependencyProperty.Register("CanReadAndWrite", typeof(bool), typeof(ViewListControl),
      new PropertyMetadata(OnCanReadAndWritePropertyChanged));
    /// <summary>
    /// Width in pixels of the text part; the change handler widens grdMain by 14 beyond it, so 120
    /// gives a grid width of 134.
    /// </summary>
    public static readonly DependencyProperty ActualTextBoxWidthProperty = DependencyProperty.Register("ActualTextBoxWidth", typeof(int), typeof(ViewListControl),
      new PropertyMetadata(OnActualWidthPropertyChanged));
    #endregion

    #region Events
    /// <summary>
    /// Raised with null event args right after the drop-down list has been opened in
    /// Canvas_MouseDown.
    /// </summary>
    public event RoutedEventHandler Click;
    /// <summary>
    /// Raised with null event args from Close, after the list has been hidden and its items
    /// released.
    /// </summary>
    public event RoutedEventHandler Closing;
    /// <summary>
    /// Receives the new value and the property object it should be written to; for priority arrays
    /// this is the individual element object, not PropertyObject.
    /// </summary>
    public delegate void ValueChangedEventHandler(object value, BACnetPropertyObject prop);
    /// <summary>
    /// The only way a chosen or edited value leaves the control; without a subscriber a selection
    /// still closes the list, but nothing is reported.
    /// </summary>
    public event ValueChangedEventHandler ValueChanged;
    #endregion

    #region Constructor
    public ViewListControl()
    {
      // Must run before CanReadAndWrite is set, because the change callback calls SetColors, which
      // touches txtDisplay and the icon canvases created by InitializeComponent.
      InitializeComponent();
      // Changes the value from its registered default false to true, which fires
      // OnCanReadAndWritePropertyChanged; PropertyObject is still null then, so SetColors only
      // applies the enabled or disabled backgrounds.
      CanReadAndWrite = true;
      // Colors depend on IsEnabled, which is not a property of this class, so the change is caught
      // through the event to rerun SetColors.
      IsEnabledChanged += new DependencyPropertyChangedEventHandler(IsEnabledChangedEventHandler);
    }
    #endregion

    #region public Properties
    /// <summary>
    /// BACnet PropertyObject
    /// </summary>
    public BACnetPropertyObject PropertyObject
    {
      get { return (BACnetPropertyObject)GetValue(PropertyObjectProperty); }
      set { SetValue(PropertyObjectProperty, value); }
    }
    /// <summary>
    /// CurrentValue
    /// </summary>
    public object CurrentValue
    {
      get { return GetValue(CurrentValueProperty); }
      set { SetValue(CurrentValueProperty, value); }
    }
    /// <summary>
    /// ListBox is visible
    /// </summary>
    public bool IsListVisible
    {
      get
      {
        // Close sets the canvas to Hidden and EditableList handling sets it to Collapsed; both
        // count as not visible here.
        return canvasComboBox.Visibility == Visibility.Visible;
      }
    }
    /// <summary>
    /// CanReadAndWrite
    /// </summary>
    public bool CanReadAndWrite
    {
      get { return (bool)GetValue(CanReadAndWriteProperty); }
      set { SetValue(CanReadAndWriteProperty, value); }
    }
    /// <summary>
    /// ActualTextBoxWidth
    /// </summary>
    public int ActualTextBoxWidth
    {
      get { return (int)GetValue(ActualTextBoxWidthProperty); }
      set { SetValue(ActualTextBoxWidthProperty, value); }
    }
    #endregion

    #region Events
    private static void OnPropertyObjectPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      // Dependency property callbacks are static, so the owning control is recovered from the
      // sender before any instance work.
      ViewListControl p = o as ViewListControl;
      if (p != null)
      {
        // Order matters: SetColors and SetText read the new PropertyObject, and SetToolTip for Int
        // and UInt properties copies txtDisplay.Text, so SetText must run before it.
        p.SetColors();
        p.SetText();
        p.txtDisplay.Tag = p.PropertyObject;
        // Editable lists show the edit icon instead of the up and down arrows, matching what
        // Canvas_MouseDown does when such a property is clicked.
        if (p.PropertyObject != null && p.PropertyObject.ListType == eListType.EditableList)
        {
          p.canEdit.Visibility = Visibility.Visible;
          p.canDown.Visibility = Visibility.Collapsed;
          p.canUp.Visibility = Visibility.Collapsed;
        }
        p.SetToolTip();
      }
    }
    private static void OnCurrentValuePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      ViewListControl p = o as ViewListControl;
      if (p != null)
      {
        // Init is raised for the whole refresh because LoadList selects the row matching the new
        // value, which would otherwise go through dgEntries_SelectionChanged, raise ValueChanged
        // with the same value and close the list.
        p.Init = true;
        p.SetColors();
        // LoadList runs before SetText so the grid and the text are both rebuilt from the same
        // CurrentValue, falling back to PropertyObject.Value when it is null.
        p.LoadList();
        p.SetText();
        p.SetToolTip();
        p.Init = false;
      }
    }
    private static void OnCanReadAndWritePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      ViewListControl p = o as ViewListControl;
      if (p != null)
      {
        p.SetColors();
      }
    }
    private static void OnActualWidthPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      ViewListControl p = o as ViewListControl;
      if (p != null)
      {
        // The 14 extra pixels are added to the text box width to size the whole grid, e.g.
        // ActualTextBoxWidth 200 gives grdMain.Width 214.
        p.grdMain.Width = p.ActualTextBoxWidth + 14;
      }
    }
   
    static void IsEnabledChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Registered as an instance event in the constructor, but handled statically, so the control
      // is taken from the sender.
      ViewListControl view = sender as ViewListControl;
      if (view != null)
        view.SetColors();
    }
 
    private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
    {
      // Clicks do nothing without a property object, without a PropertyId, or on read-only
      // properties; list types other than DropDownBox and EditableList are also ignored.
      if (PropertyObject != null)
      {
        if (PropertyObject.PropertyId != null && PropertyObject.IsReadOnly == false)
        {
          switch (PropertyObject.ListType)
          {
            case eListType.DropDownBox:
              // The click toggles the drop-down: a visible list is closed, a Hidden or Collapsed
              // one is filled, shown and repositioned.
              switch (canvasComboBox.Visibility)
              {
                case Visibility.Visible:
                  Close();
                  break;
                case Visibility.Hidden:
                case Visibility.Collapsed:
                  // The list must be reloaded on every opening because Close sets
                  // dgEntries.ItemsSource to null; the Load methods guard their own row selection
                  // with Init.
                  LoadList();
                  canvasComboBox.Visibility = Visibility.Visible;
                  // Repositioning runs after the canvas is made visible, so the offset check uses
                  // the canvas that is now shown.
                  RearrangeCanvas();
                  canDown.Visibility = Visibility.Collapsed;
                  canUp.Visibility = Visibility.Visible;
                  // Click is raised only when the list opens, not when it closes; closing is
                  // signalled through Closing from Close.
                  if (Click != null)
                    Click(this, null);
                  break;
              }
              break;
            case eListType.EditableList:
              // Editable lists never use the drop-down, so it is collapsed and the edit icon is
              // shown before the modal dialog opens.
              canvasComboBox.Visibility = Visibility.Collapsed;
              canUp.Visibility = Visibility.Collapsed;
              canDown.Visibility = Visibility.Collapsed;
              canEdit.Visibility = Visibility.Visible;
              // The type checks run from the most specific dialog to the generic
              // ViewListEditControl, so priority arrays and destination lists each get their own
              // dialog and every other editable list gets the generic one.
              if (PropertyObject is BACnetPropertyObjectListObjectPriorityArray)
                OpenViewListEditControlPriorityArray();
              else if (PropertyObject is BACnetPropertyObjectListBACnetDestination)
                OpenViewListEditControlBACnetDestination();
              else
                OpenViewListEditControl();
              break;
          }
        }
      }
    }
    private void OpenViewListEditControlBACnetDestination()
    {
      BACnetPropertyObjectListBACnetDestination prop = PropertyObject as BACnetPropertyObjectListBACnetDestination;
      // Without ItemsSource no dialog opens, so a destination list that has no display items
      // cannot be edited here.
      if (prop != null && prop.ItemsSource != null)
      {
        ViewListEditControlBACnetDestination viewListEditControl = new ViewListEditControlBACnetDestination()
        {
          PropertyObject = prop
        };
        // ShowDialog blocks until the dialog closes, so DialogResult and NewValue are read only
        // after the user has finished.
        viewListEditControl.ShowDialog();
        // DialogResult is a nullable bool; only an explicit true with at least one subscriber
        // leads to ValueChanged, a cancelled or closed dialog gives false or null and changes
        // nothing.
        if (viewListEditControl.DialogResult == true && ValueChanged != null)
        {
          // The dialog returns wrapper objects; if NewValue is not a sequence of
          // BACnetDestinationDisplay the edit is dropped silently.
          var valueAsListBACnetDestinationDisplay = viewListEditControl.NewValue as IEnumerable<BACnetDestinationDisplay>;
          if (valueAsListBACnetDestinationDisplay != null)
          {
            // Each display wrapper is unwrapped to its Destination in order, so a dialog result of
            // three rows produces a List<BACnetDestination> of three, and an empty result produces
            // an empty list that is still reported.
            List<BACnetDestination> valueAsListBACnetDestination = new List<BACnetDestination>();
            foreach (BACnetDestinationDisplay destinationDisplay in valueAsListBACnetDestinationDisplay)
            {
              valueAsListBACnetDestination.Add(destinationDisplay.Destination);
            }
            ValueChanged(valueAsListBACnetDestination, prop);
          }
        }
      }
    }
    private void OpenViewListEditControlPriorityArray()
    {
      BACnetPropertyObjectListObjectPriorityArray prop = PropertyObject as BACnetPropertyObjectListObjectPriorityArray;
      // The dialog needs the present-value property behind the priority array, so nothing opens
      // when PresentValue or its Property is missing.
      if (prop != null && prop.PresentValue != null && prop.PresentValue.Property != null)
      {
        ViewListEditControlPriorityArray viewListEditControl = new ViewListEditControlPriorityArray()
        {
          PropertyObject = prop
        };
        viewListEditControl.ShowDialog();
        if (viewListEditControl.DialogResult == true)
        {
          // NewValue is a list of per-element property objects of one value type; each element is
          // reported separately through ValueChanged with its own Value and its own object, and
          // the first matching list type wins.
          if (viewListEditControl.NewValue is List<BACnetPropertyObjectString>)
          {
            List<BACnetPropertyObjectString> propertyObjectString = (List<BACnetPropertyObjectString>)viewListEditControl.NewValue;
            foreach (BACnetPropertyObjectString chblock in propertyObjectString)
            {
              if (ValueChanged != null)
              {
                // WriteNullValue is cleared on each element just before it is reported, so the
                // element is handed out as a real value; this happens only when a subscriber
                // exists.
                chblock.WriteNullValue = false;
                ValueChanged(chblock.Value, chblock);
              }
            }
          }
          else if (viewListEditControl.NewValue is List<BACnetPropertyObjectDouble>)
          {
            List<BACnetPropertyObjectDouble> propertyObjectString = (List<BACnetPropertyObjectDouble>)viewListEditControl.NewValue;
            foreach (BACnetPropertyObjectDouble chblock in propertyObjectString)
            {
              if (ValueChanged != null)
              {
                chblock.WriteNullValue = false;
                ValueChanged(chblock.Value, chblock);
              }
            }
          }
          else if (viewListEditControl.NewValue is List<BACnetPropertyObjectInt>)
          {
            List<BACnetPropertyObjectInt> propertyObjectString = (List<BACnetPropertyObjectInt>)viewListEditControl.NewValue;
            foreach (BACnetPropertyObjectInt chblock in propertyObjectString)
            {
              if (ValueChanged != null)
              {
                chblock.WriteNullValue = false;
                ValueChanged(chblock.Value, chblock);
              }
            }
          }
          else if (viewListEditControl.NewValue is List<BACnetPropertyObjectBACnetDate>)
          {
            List<BACnetPropertyObjectBACnetDate> propertyObjectString = (List<BACnetPropertyObjectBACnetDate>)viewListEditControl.NewValue;
            foreach (BACnetPropertyObjectBACnetDate chblock in propertyObjectString)
            {
              if (ValueChanged != null)
              {
                chblock.WriteNullValue = false;
                ValueChanged(chblock.Value, chblock);
              }
            }
          }
          else if (viewListEditControl.NewValue is List<BACnetPropertyObjectBACnetDateTime>)
          {
            List<BACnetPropertyObjectBACnetDateTime> propertyObjectString = (List<BACnetPropertyObjectBACnetDateTime>)viewListEditControl.NewValue;
            foreach (BACnetPropertyObjectBACnetDateTime chblock in propertyObjectString)
            {
              if (ValueChanged != null)
              {
                chblock.WriteNullValue = false;
                ValueChanged(chblock.Value, chblock);
              }
            }
          }
          else if (viewListEditControl.NewValue is List<BACnetPropertyObjectBACnetTime>)
          {
            List<BACnetPropertyObjectBACnetTime> propertyObjectString = (List<BACnetPropertyObjectBACnetTime>)viewListEditControl.NewValue;
            foreach (BACnetPropertyObjectBACnetTime chblock in propertyObjectString)
            {
              if (ValueChanged != null)
              {
                chblock.WriteNullValue = false;
                ValueChanged(chblock.Value, chblock);
              }
            }
          }
          else if (viewListEditControl.NewValue is List<BACnetPropertyObjectUInt>)
          {
            // The unsigned list is the last type checked; a NewValue of any type not tested here
            // is ignored without raising ValueChanged.
            List<BACnetPropertyObjectUInt> propertyObjectUInt = (List<BACnetPropertyObjectUInt>)viewListEditControl.NewValue;
            foreach (BACnetPropertyObjectUInt chblock in propertyObjectUInt)
            {
              if (ValueChanged != null)
              {
                chblock.WriteNullValue = false;
                ValueChanged(chblock.Value, chblock);
              }
            }
          }
        }
      }
    }
    private void OpenViewListEditControl()
    {
      // Used for every editable list that is neither a priority array nor a destination list; the
      // dialog gets the current PropertyObject as it is.
      ViewListEditControl viewListEditControl = new ViewListEditControl()
      {
        PropertyObject = PropertyObject
      };
      viewListEditControl.ShowDialog();
      if (viewListEditControl.DialogResult == true)
      {
        // Only these four result types are passed on; any other NewValue, including null, is
        // dropped even after the dialog was confirmed.
        if (viewListEditControl.NewValue is List<string> || viewListEditControl.NewValue is BitArray || viewListEditControl.NewValue is List<uint> || viewListEditControl.NewValue is List<BACnetDevObjPropReference>)
        {
          if (ValueChanged != null)
          {
            // Unlike the priority array path, the whole list is reported at once against
            // PropertyObject and WriteNullValue is not touched.
            ValueChanged(viewListEditControl.NewValue, PropertyObject);
          }
        }
      }
    }
    #endregion

    #region Methods
    private void RearrangeCanvas()
    {
      // The check is done against the main window found by walking up from canvasComboBox; if none
      // is found the canvas keeps its position.
      FrameworkElement root = SearchClass.FindParentMainWindow(canvasComboBox) as FrameworkElement;
      if (root != null)
      {
        // Transforming the origin gives the top-left corner of the drop-down in main-window
        // coordinates.
        Point relativeLocation = canvasComboBox.TransformToAncestor(root).Transform(new Point(0, 0));


        // When fewer than 200 pixels remain below the drop-down it is shifted 200 upward to open
        // above the text; e.g. a window height of 600 with the canvas at Y = 450 gives 650 > 600,
        // so Top becomes -200.
        if (root.ActualHeight < relativeLocation.Y + 200)
        {
          //move to top
          Canvas.SetTop(canvasComboBox, -200);
        }
      }
    }
    public void Close()
    {
      // Releasing ItemsSource clears the selection, which triggers dgEntries_SelectionChanged with
      // a null SelectedItem; that handler ignores null, so closing does not report a value.
      dgEntries.ItemsSource = null;
      // Hidden, not Collapsed, keeps the canvas in layout while invisible; IsListVisible treats
      // both the same.
      canvasComboBox.Visibility = Visibility.Hidden;
      canDown.Visibility = Visibility.Visible;
      canUp.Visibility = Visibility.Hidden;
      if (Closing != null)
        Closing(this, null);
    }
    private void dgEntries_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Programmatic selections made during loading are skipped through Init, and nothing happens
      // without a property object.
      if (Init == false && PropertyObject != null)
      {
        if (dgEntries.SelectedItem != null)
        {
          // SetNewValues reports the picked row and Close hides the list, so one click on a row
          // both selects and closes.
          SetNewValues(dgEntries.SelectedItem);
          Close();
        }
      }
    }
    private void SetNewValues(object value)
    {
      // The flag stops the unsigned branch from running once the signed branch has handled the
      // value.
      bool processed = false;

      if (processed == false)
      {
        // Int is tested before UInt; the selected item must then be a KeyValueObject, as loaded by
        // LoadBACnetPropertyObjectInt, because the cast below is direct.
        BACnetPropertyObjectInt propertyObjectInt = PropertyObject as BACnetPropertyObjectInt;
        if (propertyObjectInt != null && propertyObjectInt.PropertyId != null)
        {
          KeyValueObject keyValue = (KeyValueObject)value;
          if (ValueChanged != null)
          {
            propertyObjectInt.WriteNullValue = false;
            // The Key of the chosen row, not its display text, is what is reported; e.g. picking
            // the row with Key 2 raises ValueChanged(2, propertyObjectInt).
            ValueChanged(keyValue.Key, propertyObjectInt);
          }
          // Marked as processed even when no subscriber exists, so the UInt branch is skipped
          // either way.
          processed = true;
        }
      }
      if (processed == false)
      {
        BACnetPropertyObjectUInt propertyObjectUInt = PropertyObject as BACnetPropertyObjectUInt;
        if (propertyObjectUInt != null)
        {
          if (propertyObjectUInt.PropertyId != null)
          {
            // Rows of unsigned properties come from LoadBACnetPropertyObjectUInt as
            // KeyValueObjectUInt, matching this cast.
            KeyValueObjectUInt keyValue = (KeyValueObjectUInt)value;
            if (ValueChanged != null)
            {
              propertyObjectUInt.WriteNullValue = false;
              ValueChanged(keyValue.Key, propertyObjectUInt);
            }
          }
        }
      }
    }
    #endregion

    #region Functions
    #region Load
    /// <summary>
    /// Diese Funktion soll verhinder, dass ein Datagrid überdeckt wird.
    /// </summary>
    /// <param name="sender">ListView</param>
    public static void ShowListView(object sender)
    {
      // Raises the control far above its siblings and its enclosing border above neighbouring
      // elements, so the opened list is drawn over content such as an adjacent DataGrid.
      ViewListControl listView = sender as ViewListControl;
      if (listView != null)
        Panel.SetZIndex(listView, 99999);
      // The outer border is found by SearchClass.FindParentOutBorder; when none is found only the
      // control's own z-order changes.
      Border border = SearchClass.FindParentOutBorder(sender as DependencyObject) as Border;
      if (border != null)
        Panel.SetZIndex(border, 999);
    }
    /// <summary>
    /// Die Funktion soll verhindern, dass die ListView verkehrt liegt
    /// </summary>
    /// <param name="sender">ListView</param>
    public static void HideListView(object sender)
    {
      // Restores both z-indexes to 1, undoing ShowListView once the list is hidden.
      ViewListControl listView = sender as ViewListControl;
      if (listView != null)
        Panel.SetZIndex(listView, 1);
      Border border = SearchClass.FindParentOutBorder(sender as DependencyObject) as Border;
      if (border != null)
        Panel.SetZIndex(border, 1);
    }
    /// <summary>
    /// Later steps override earlier ones: ListType sets the base text style, a read-only,
    /// non-existing or non-writable property then switches the text to brushGray, and a disabled
    /// control finally uses GrayTextBrush for the text.
    /// </summary>
    private void SetColors()
    {
      if (PropertyObject != null)
      {
        // The brushes are parsed from color strings on each call, since the method runs on every
        // property, value and enabled-state change.
        BrushConverter bc = new BrushConverter();
        Brush brushGray = (Brush)bc.ConvertFromString("#9E86A2");
        Brush brushResource = (Brush)bc.ConvertFromString("#494949");
        if (PropertyObject.ListType == eListType.DropDownBox)
        {
          txtDisplay.Foreground = Brushes.Black;
          txtDisplay.FontStyle = FontStyles.Normal;
        }
        else
        {
          txtDisplay.Foreground = brushResource;
          txtDisplay.FontStyle = FontStyles.Italic;
        }
        if (PropertyObject.IsReadOnly ||
          PropertyObject.Exists == false || CanReadAndWrite == false)
        {
          // dpIcons.Tag receives brushGray for read-only, non-existing or non-writable properties
          // and brushResource otherwise.
          dpIcons.Tag = brushGray;
          txtDisplay.Foreground = brushGray;
        }
        else
          dpIcons.Tag = brushResource;
      }
      // The background part runs even without a PropertyObject, which is why the constructor call
      // already gives correct backgrounds.
      if (!IsEnabled)
      {
        txtDisplay.Background = SystemColors.ControlBrush;
        canEdit.Background = SystemColors.ControlBrush;
        canDown.Background = SystemColors.ControlBrush;
        canUp.Background = SystemColors.ControlBrush;
        txtDisplay.Foreground = SystemColors.GrayTextBrush;
      }
      else
      {
        txtDisplay.Background = Brushes.White;
        canEdit.Background = Brushes.White;
        canDown.Background = Brushes.White;
        canUp.Background = Brushes.White;
      }
    }
    /// <summary>
    /// Listwerte wird geladen
    /// </summary>
    private void LoadList()
    {
      // Nothing is loaded for properties that do not exist or that have no column description,
      // leaving dgEntries as it was.
      if (PropertyObject != null && PropertyObject.Exists && PropertyObject.ItemsSourceColumns != null)
      {
        // Columns are cleared first because AddColumns appends; without this every reload would
        // add another set of the same columns.
        dgEntries.Columns.Clear();
        bool processed = false;

        // Only signed and unsigned properties fill the drop-down; other types leave the grid with
        // no columns.
        if (processed == false)
        {
          BACnetPropertyObjectInt bACnetPropertyObjectInt = PropertyObject as BACnetPropertyObjectInt;
          if (bACnetPropertyObjectInt != null)
          {
            LoadBACnetPropertyObjectInt(bACnetPropertyObjectInt);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectUInt bACnetPropertyObjectUInt = PropertyObject as BACnetPropertyObjectUInt;
          if (bACnetPropertyObjectUInt != null)
          {
            LoadBACnetPropertyObjectUInt(bACnetPropertyObjectUInt);
          }
        }

      }
    }
    private void LoadBACnetPropertyObjectUInt(BACnetPropertyObjectUInt objectUInt)
    {
      if (objectUInt.ItemsSource != null)
      {
        // CurrentValue overrides the stored value when set; a non-null CurrentValue must be a
        // boxed uint, or the unboxing cast fails.
        uint valueForUse = CurrentValue == null ? objectUInt.Value : (uint)CurrentValue;
        dgEntries.ItemsSource = objectUInt.ItemsSource;
        AddColumns();
        // Selects and scrolls to the first row whose Key equals the value and stops there; e.g.
        // value 3 with keys 1, 2, 3 selects the third row, and with no matching key no row is
        // selected.
        foreach (SyveTor.Model.KeyValueObjectUInt entry in objectUInt.ItemsSource.Where(entry => entry.Key == valueForUse))
        {
          // Init is raised around the selection so dgEntries_SelectionChanged does not treat it as
          // a user pick.
          Init = true;
          dgEntries.SelectedItem = entry;
          dgEntries.ScrollIntoView(entry);
          Init = false;
          break;
        }
      }
    }
    private void LoadBACnetPropertyObjectInt(BACnetPropertyObjectInt objectInt)
    {
      if (objectInt.ItemsSource != null)
      {
        // Same rule as the unsigned loader: a non-null CurrentValue must be a boxed int.
        int valueForUse = CurrentValue == null ? objectInt.Value : (int)CurrentValue;
        dgEntries.ItemsSource = objectInt.ItemsSource;

        AddColumns();
        // Matching uses Key only; when several rows share the key, only the first is selected
        // because of the break.
        foreach (KeyValueObject entry in objectInt.ItemsSource.Where(entry => entry.Key == valueForUse))
        {
          Init = true;
          dgEntries.SelectedItem = entry;
          dgEntries.ScrollIntoView(entry);
          Init = false;
          break;
        }
      }
    }
    private void AddColumns()
    {
      // Relies on LoadList having checked PropertyObject and ItemsSourceColumns for null before
      // calling.
      AddColumns(PropertyObject.ItemsSourceColumns);
    }
    internal void AddColumns(List<DataGridColumInfo> itemsSourceColumns)
    {
      // Every described column becomes a text column here regardless of ColumnType; only
      // CreateToolTipDataGrid honours CheckBoxColumn.
      foreach (DataGridColumInfo infoItemsSource in itemsSourceColumns)
      {
        AddTextColumn(infoItemsSource.PropertyName, infoItemsSource.Header, dgEntries, infoItemsSource.IsReadOnly);
      }
    }
    private void AddTextColumn(string propertyName, string header, DataGrid dg, bool isReadOnly)
    {
      // The column is stored in the control's resources under "col" plus its header; an existing
      // entry with that key is removed first because Add throws on a duplicate key.
      if (Resources.Contains("col" + header))
        Resources.Remove("col" + header);
      // Binds to the named property of each row item; PropertyName comes from the column
      // description, not from the item type.
      Binding b = new Binding(propertyName);
      DataGridTextColumn dgCol = new DataGridTextColumn()
      {
        Header = header,
        Binding = b,
        IsReadOnly = isReadOnly
      };
      Resources.Add("col" + header, dgCol);
      // FindResource starts at this control's own resources, so it returns the column just added
      // above.
      DataGridColumn dgColumn = (DataGridColumn)FindResource("col" + header);
      dg.Columns.Add(dgColumn);
    }
    private void AddCheckBoxColumn(string propertyName, string header, DataGrid dg, bool isReadOnly)
    {
      // Same resource handling as AddTextColumn; checkbox and text columns with the same header
      // share one resource key, and the later one replaces the earlier entry.
      if (Resources.Contains("col" + header))
        Resources.Remove("col" + header);
      Binding b = new Binding(propertyName);
      DataGridCheckBoxColumn dgCol = new DataGridCheckBoxColumn()
      {
        Header = header,
        Binding = b,
        IsReadOnly = isReadOnly
      };
      Resources.Add("col" + header, dgCol);
      DataGridColumn dgColumn = (DataGridColumn)FindResource("col" + header);
      dg.Columns.Add(dgColumn);
    }
    private void SetText()
    {
      // Cleared first so the text stays empty when no branch matches or a list property has no
      // ItemsSource.
      txtDisplay.Text = string.Empty;
      bool processed = false;

      // Without a column description no text is produced at all, even for plain signed or unsigned
      // values.
      if (PropertyObject != null && PropertyObject.ItemsSourceColumns != null)
      {

        if (processed == false)
        {
          BACnetPropertyObjectInt propertyObjectInt = PropertyObject as BACnetPropertyObjectInt;
          // processed turns true as soon as the type matches, before the ItemsSource check used by
          // later branches, so a list property without items stops the chain and keeps the empty
          // text.
          processed = propertyObjectInt != null;
          if (propertyObjectInt != null)
          {
            // E.g. with CurrentValue null and Value 2, the text becomes whatever GetTextForValue
            // returns for key 2; a non-null CurrentValue must be a boxed int.
            int keyvalueForText = CurrentValue == null ? propertyObjectInt.Value : (int)CurrentValue;
            txtDisplay.Text = propertyObjectInt.GetTextForValue(keyvalueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectUInt propertyObjectUInt = PropertyObject as BACnetPropertyObjectUInt;
          processed = propertyObjectUInt != null;
          if (propertyObjectUInt != null)
          {
            uint keyvalueForText = CurrentValue == null ? propertyObjectUInt.Value : (uint)CurrentValue;
            txtDisplay.Text = propertyObjectUInt.GetTextForValue(keyvalueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListString propertyObjectListString = PropertyObject as BACnetPropertyObjectListString;
          processed = propertyObjectListString != null;
          if (propertyObjectListString != null)
          {
            // A non-null CurrentValue must be exactly a List<string> here; each later branch
            // likewise casts CurrentValue to its own list or BitArray type.
            List<string> valueForText = CurrentValue == null ? propertyObjectListString.Value : (List<string>)CurrentValue;
            txtDisplay.Text = propertyObjectListString.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListObject propertyObjectListObject = PropertyObject as BACnetPropertyObjectListObject;
          processed = propertyObjectListObject != null;
          if (propertyObjectListObject != null)
          {
            List<object> keyvalueForText = CurrentValue == null ? propertyObjectListObject.Value : (List<object>)CurrentValue;
            txtDisplay.Text = propertyObjectListObject.GetTextForValue(keyvalueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectBitArray propertyObjectBitArray = PropertyObject as BACnetPropertyObjectBitArray;
          processed = propertyObjectBitArray != null;
          if (propertyObjectBitArray != null)
          {
            BitArray valueForText = CurrentValue == null ? propertyObjectBitArray.Value : (BitArray)CurrentValue;
            txtDisplay.Text = propertyObjectBitArray.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetDestination propertyObjectBACnetDestination = PropertyObject as BACnetPropertyObjectListBACnetDestination;
          processed = propertyObjectBACnetDestination != null;
          if (propertyObjectBACnetDestination != null)
          {
            List<BACnetDestination> valueForText = CurrentValue == null ? propertyObjectBACnetDestination.Value : (List<BACnetDestination>)CurrentValue;
            txtDisplay.Text = propertyObjectBACnetDestination.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetAdressBinding propertyObjectListBACnetAdressBinding = PropertyObject as BACnetPropertyObjectListBACnetAdressBinding;
          processed = propertyObjectListBACnetAdressBinding != null;
          // From here on, the list types also need a non-null ItemsSource before any text is
          // built.
          if (propertyObjectListBACnetAdressBinding != null && propertyObjectListBACnetAdressBinding.ItemsSource != null)
          {
            List<BACnetAddressBinding> valueForText = CurrentValue == null ? propertyObjectListBACnetAdressBinding.Value : (List<BACnetAddressBinding>)CurrentValue;
            txtDisplay.Text = propertyObjectListBACnetAdressBinding.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetCOVSubscription propertyObjectListBACnetCOVSubscription = PropertyObject as BACnetPropertyObjectListBACnetCOVSubscription;
          processed = propertyObjectListBACnetCOVSubscription != null;
          if (propertyObjectListBACnetCOVSubscription != null && propertyObjectListBACnetCOVSubscription.ItemsSource != null)
          {
            List<BACnetCOVSubscription> valueForText = CurrentValue == null ? propertyObjectListBACnetCOVSubscription.Value : (List<BACnetCOVSubscription>)CurrentValue;
            txtDisplay.Text = propertyObjectListBACnetCOVSubscription.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetVtSession propertyObjectListBACnetVtSession = PropertyObject as BACnetPropertyObjectListBACnetVtSession;
          processed = propertyObjectListBACnetVtSession != null;
          if (propertyObjectListBACnetVtSession != null && propertyObjectListBACnetVtSession.ItemsSource != null)
          {
            List<BACnetVtSession> valueForText = CurrentValue == null ? propertyObjectListBACnetVtSession.Value : (List<BACnetVtSession>)CurrentValue;
            txtDisplay.Text = propertyObjectListBACnetVtSession.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetRecipient propertyObjectListBACnetRecipient = PropertyObject as BACnetPropertyObjectListBACnetRecipient;
          processed = propertyObjectListBACnetRecipient != null;
          if (propertyObjectListBACnetRecipient != null && propertyObjectListBACnetRecipient.ItemsSource != null)
          {
            List<BACnetRecipient> valueForText = CurrentValue == null ? propertyObjectListBACnetRecipient.Value : (List<BACnetRecipient>)CurrentValue;
            txtDisplay.Text = propertyObjectListBACnetRecipient.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetObjectId propertyObjectListBACnetObjectId = PropertyObject as BACnetPropertyObjectListBACnetObjectId;
          processed = propertyObjectListBACnetObjectId != null;
          if (propertyObjectListBACnetObjectId != null && propertyObjectListBACnetObjectId.ItemsSource != null)
          {
            List<BACnetObjectId> valueForText = CurrentValue == null ? propertyObjectListBACnetObjectId.Value : (List<BACnetObjectId>)CurrentValue;
            txtDisplay.Text = propertyObjectListBACnetObjectId.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListUInt propertyObjectListUInt = PropertyObject as BACnetPropertyObjectListUInt;
          processed = propertyObjectListUInt != null;
          if (propertyObjectListUInt != null && propertyObjectListUInt.ItemsSource != null)
          {
            List<uint> valueForText = CurrentValue == null ? propertyObjectListUInt.Value : (List<uint>)CurrentValue;
            txtDisplay.Text = propertyObjectListUInt.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListUIntPriority propertyObjectListUIntPriority = PropertyObject as BACnetPropertyObjectListUIntPriority;
          processed = propertyObjectListUIntPriority != null;
          if (propertyObjectListUIntPriority != null && propertyObjectListUIntPriority.ItemsSource != null)
          {
            List<uint> valueForText = CurrentValue == null ? propertyObjectListUIntPriority.Value : (List<uint>)CurrentValue;
            txtDisplay.Text = propertyObjectListUIntPriority.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetLogRecord propertyObjectListBACnetLogRecord = PropertyObject as BACnetPropertyObjectListBACnetLogRecord;
          processed = propertyObjectListBACnetLogRecord != null;
          if (propertyObjectListBACnetLogRecord != null && propertyObjectListBACnetLogRecord.ItemsSource != null)
          {
            List<BACnetLogRecord> valueForText = CurrentValue == null ? propertyObjectListBACnetLogRecord.Value : (List<BACnetLogRecord>)CurrentValue;
            txtDisplay.Text = propertyObjectListBACnetLogRecord.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetDevObjPropReference propertyObjectListBACnetDevObjPropReference = PropertyObject as BACnetPropertyObjectListBACnetDevObjPropReference;
          processed = propertyObjectListBACnetDevObjPropReference != null;
          if (propertyObjectListBACnetDevObjPropReference != null && propertyObjectListBACnetDevObjPropReference.ItemsSource != null)
          {
            List<BACnetDevObjPropReference> valueForText = CurrentValue == null ? propertyObjectListBACnetDevObjPropReference.Value : (List<BACnetDevObjPropReference>)CurrentValue;
            txtDisplay.Text = propertyObjectListBACnetDevObjPropReference.GetTextForValue(valueForText);
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetDevObjReference propertyObjectListBACnetDevObjReference = PropertyObject as BACnetPropertyObjectListBACnetDevObjReference;
          processed = propertyObjectListBACnetDevObjReference != null;
          if (propertyObjectListBACnetDevObjReference != null && propertyObjectListBACnetDevObjReference.ItemsSource != null)
          {
            List<BACnetDevObjReference> valueForText = CurrentValue == null ? propertyObjectListBACnetDevObjReference.Value : (List<BACnetDevObjReference>)CurrentValue;
            txtDisplay.Text = propertyObjectListBACnetDevObjReference.GetTextForValue(valueForText);
          }
        }
      }
      else
      {
        txtDisplay.Text = string.Empty;
      }
    }
    private void SetToolTip()
    {
      // Tooltips are only built for properties with a column description; otherwise the control
      // keeps its previous ToolTip.
      if (PropertyObject != null && PropertyObject.ItemsSourceColumns != null)
      {
        bool processed = false;


        // Unlike SetText, processed is set only when ItemsSource is present, so a matching type
        // without items falls through to the later checks.
        if (processed == false)
        {
          BACnetPropertyObjectListString propertyObjectListString = PropertyObject as BACnetPropertyObjectListString;
          if (propertyObjectListString != null && propertyObjectListString.ItemsSource != null)
          {
            SetToolTipListString(propertyObjectListString);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetAdressBinding propertyObjectListBACnetAdressBinding = PropertyObject as BACnetPropertyObjectListBACnetAdressBinding;
          if (propertyObjectListBACnetAdressBinding != null && propertyObjectListBACnetAdressBinding.ItemsSource != null)
          {
            SetToolTipListBACnetAdressBinding(propertyObjectListBACnetAdressBinding);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetCOVSubscription propertyObjectListBACnetCOVSubscription = PropertyObject as BACnetPropertyObjectListBACnetCOVSubscription;
          if (propertyObjectListBACnetCOVSubscription != null && propertyObjectListBACnetCOVSubscription.ItemsSource != null)
          {
            SetToolTipListBACnetCOVSubscription(propertyObjectListBACnetCOVSubscription);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListObject propertyObjectListObject = PropertyObject as BACnetPropertyObjectListObject;
          if (propertyObjectListObject != null && propertyObjectListObject.ItemsSource != null)
          {
            // Only entries with a non-empty Value are shown, so the row cap and "[...]" marker
            // depend on the filtered count; e.g. 30 entries of which 5 are set give a grid of 5
            // rows and no marker.
            var setted = propertyObjectListObject.ItemsSource.Where(p => !string.IsNullOrEmpty(p.Value)).ToList();
            if (setted != null)
            {
              SetToolTipListObject(setted);
            }
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectBitArray propertyObjectBitArray = PropertyObject as BACnetPropertyObjectBitArray;
          if (propertyObjectBitArray != null && propertyObjectBitArray.ItemsSource != null)
          {
            SetToolTipBitArray(propertyObjectBitArray);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListUInt propertyObjectListUInt = PropertyObject as BACnetPropertyObjectListUInt;
          if (propertyObjectListUInt != null && propertyObjectListUInt.ItemsSource != null)
          {
            SetToolTipListUInt(propertyObjectListUInt);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListUIntPriority propertyObjectListUIntPriority = PropertyObject as BACnetPropertyObjectListUIntPriority;
          if (propertyObjectListUIntPriority != null && propertyObjectListUIntPriority.ItemsSource != null)
          {
            SetToolTipListUIntPriority(propertyObjectListUIntPriority);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetVtSession propertyObjectListBACnetVtSessions = PropertyObject as BACnetPropertyObjectListBACnetVtSession;
          if (propertyObjectListBACnetVtSessions != null && propertyObjectListBACnetVtSessions.ItemsSource != null)
          {
            SetToolTipListBACnetVtSessions(propertyObjectListBACnetVtSessions);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetDevObjReference propertyObjectBACnetDevObjReference = PropertyObject as BACnetPropertyObjectListBACnetDevObjReference;
          if (propertyObjectBACnetDevObjReference != null && propertyObjectBACnetDevObjReference.ItemsSource != null)
          {
            SetToolTipListBACnetDevObjReference(propertyObjectBACnetDevObjReference);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetDestination propertyObjectDestination = PropertyObject as BACnetPropertyObjectListBACnetDestination;
          if (propertyObjectDestination != null && propertyObjectDestination.ItemsSource != null)
          {
            SetToolTipListBACnetDestination(propertyObjectDestination);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetDevObjPropReference propertyObjectBACnetDevObjPropReference = PropertyObject as BACnetPropertyObjectListBACnetDevObjPropReference;
          if (propertyObjectBACnetDevObjPropReference != null && propertyObjectBACnetDevObjPropReference.ItemsSource != null)
          {
            SetToolTipBACnetDevObjPropReference(propertyObjectBACnetDevObjPropReference);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetRecipient propertyObjectBACnetRecipient = PropertyObject as BACnetPropertyObjectListBACnetRecipient;
          if (propertyObjectBACnetRecipient != null && propertyObjectBACnetRecipient.ItemsSource != null)
          {
            SetToolTipListBACnetRecipient(propertyObjectBACnetRecipient);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetLogRecord propertyObjectBACnetLogRecord = PropertyObject as BACnetPropertyObjectListBACnetLogRecord;
          if (propertyObjectBACnetLogRecord != null && propertyObjectBACnetLogRecord.ItemsSource != null)
          {
            SetToolTipListLogRecord(propertyObjectBACnetLogRecord);
            processed = true;
          }
        }
        if (processed == false)
        {
          BACnetPropertyObjectListBACnetObjectId propertyObjectBACnetObjectId = PropertyObject as BACnetPropertyObjectListBACnetObjectId;
          if (propertyObjectBACnetObjectId != null && propertyObjectBACnetObjectId.ItemsSource != null)
          {
            SetToolTipListBACnetObjectId(propertyObjectBACnetObjectId);
            processed = true;
          }
        }
        // Signed and unsigned properties get the plain display text as tooltip; this relies on
        // SetText having run first, as both change callbacks ensure.
        if (processed == false && (PropertyObject is BACnetPropertyObjectInt || PropertyObject is BACnetPropertyObjectUInt))
        {
          ToolTip = txtDisplay.Text;
        }
      }
    }
    #endregion

    #region Tooltip
    private void SetToolTipListLogRecord(BACnetPropertyObjectListBACnetLogRecord objectList)
    {
      // Every list tooltip builder below follows this pattern: copy the first min(Count,
      // _toolTipRows) items into a new list and pass the full Count on, so the marker decision
      // sees the real size.
      DockPanel dockPanel = new DockPanel();
      // With 25 log records max becomes 20, the loop stops after the twentieth item, and 25 is
      // passed on so the marker is added.
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<LogRecordDisplayView> cuttedTexte = new List<LogRecordDisplayView>();
      int i = 0;
      // The typed foreach casts each item, so every item in ItemsSource must be a
      // LogRecordDisplayView; an empty source copies nothing and produces an empty grid.
      foreach (LogRecordDisplayView text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Same truncation for device-object-property references; items must be
    /// BACnetDevObjPropRefGridDisplay.
    /// </summary>
    private void SetToolTipBACnetDevObjPropReference(BACnetPropertyObjectListBACnetDevObjPropReference objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<BACnetDevObjPropRefGridDisplay> cuttedTexte = new List<BACnetDevObjPropRefGridDisplay>();
      int i = 0;
      foreach (BACnetDevObjPropRefGridDisplay text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// String lists are shown from their KeyValueObject items, up to _toolTipRows of them.
    /// </summary>
    private void SetToolTipListString(BACnetPropertyObjectListString objectListString)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectListString.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<KeyValueObject> cuttedTexte = new List<KeyValueObject>();
      int i = 0;
      foreach (KeyValueObject text in objectListString.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectListString.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Address bindings are shown through KeyValueObjectBACnetAdressBinding items, truncated the
    /// same way.
    /// </summary>
    private void SetToolTipListBACnetAdressBinding(BACnetPropertyObjectListBACnetAdressBinding objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<KeyValueObjectBACnetAdressBinding> cuttedTexte = new List<KeyValueObjectBACnetAdressBinding>();
      int i = 0;
      foreach (KeyValueObjectBACnetAdressBinding text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// COV subscriptions appear as BACnetCovSubscriptionDisplay rows, truncated to _toolTipRows.
    /// </summary>
    private void SetToolTipListBACnetCOVSubscription(BACnetPropertyObjectListBACnetCOVSubscription objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<BACnetCovSubscriptionDisplay> cuttedTexte = new List<BACnetCovSubscriptionDisplay>();
      int i = 0;
      foreach (BACnetCovSubscriptionDisplay text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Bit arrays are shown as KeyValueObjectBool rows; with CheckBoxColumn descriptions,
    /// CreateToolTipDataGrid renders them as checkbox columns.
    /// </summary>
    private void SetToolTipBitArray(BACnetPropertyObjectBitArray objectBitArray)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectBitArray.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<KeyValueObjectBool> cuttedTexte = new List<KeyValueObjectBool>();
      int i = 0;
      foreach (KeyValueObjectBool text in objectBitArray.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectBitArray.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// VT sessions appear as BACnetVtSessionDisplay rows, truncated to _toolTipRows.
    /// </summary>
    private void SetToolTipListBACnetVtSessions(BACnetPropertyObjectListBACnetVtSession objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<BACnetVtSessionDisplay> cuttedTexte = new List<BACnetVtSessionDisplay>();
      int i = 0;
      foreach (BACnetVtSessionDisplay text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Recipients appear as BACnetRecipientDisplay rows, truncated to _toolTipRows.
    /// </summary>
    private void SetToolTipListBACnetRecipient(BACnetPropertyObjectListBACnetRecipient objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<BACnetRecipientDisplay> cuttedTexte = new List<BACnetRecipientDisplay>();
      int i = 0;
      foreach (BACnetRecipientDisplay text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Priority lists appear as KeyValueObjectUIntPriority rows, truncated to _toolTipRows.
    /// </summary>
    private void SetToolTipListUIntPriority(BACnetPropertyObjectListUIntPriority objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<KeyValueObjectUIntPriority> cuttedTexte = new List<KeyValueObjectUIntPriority>();
      int i = 0;
      foreach (KeyValueObjectUIntPriority text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Unsigned lists appear as KeyValueObjectUInt rows, truncated to _toolTipRows.
    /// </summary>
    private void SetToolTipListUInt(BACnetPropertyObjectListUInt objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<KeyValueObjectUInt> cuttedTexte = new List<KeyValueObjectUInt>();
      int i = 0;
      foreach (KeyValueObjectUInt text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Destinations appear as BACnetDestinationDisplay rows, the same wrapper type the destination
    /// dialog returns.
    /// </summary>
    private void SetToolTipListBACnetDestination(BACnetPropertyObjectListBACnetDestination objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<BACnetDestinationDisplay> cuttedTexte = new List<BACnetDestinationDisplay>();
      int i = 0;
      foreach (BACnetDestinationDisplay text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Device-object references appear as BACnetDevObjRefDisplay rows, truncated to _toolTipRows.
    /// </summary>
    private void SetToolTipListBACnetDevObjReference(BACnetPropertyObjectListBACnetDevObjReference objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<BACnetDevObjRefDisplay> cuttedTexte = new List<BACnetDevObjRefDisplay>();
      int i = 0;
      foreach (BACnetDevObjRefDisplay text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Object identifier lists are enumerated as KeyValueObjectUInt items, so their ItemsSource
    /// must hold that type.
    /// </summary>
    private void SetToolTipListBACnetObjectId(BACnetPropertyObjectListBACnetObjectId objectList)
    {
      DockPanel dockPanel = new DockPanel();
      int max = objectList.ItemsSource.Count;
      if (max > _toolTipRows)
        max = _toolTipRows;
      List<KeyValueObjectUInt> cuttedTexte = new List<KeyValueObjectUInt>();
      int i = 0;
      foreach (KeyValueObjectUInt text in objectList.ItemsSource)
      {
        cuttedTexte.Add(text);
        i++;
        if (i >= max)
          break;
      }
      CreateToolTipDataGrid(objectList.ItemsSource.Count, dockPanel, cuttedTexte);
    }
    /// <summary>
    /// Receives the already filtered entries from SetToolTip instead of a property object, so the
    /// count and cap apply after filtering.
    /// </summary>
    private void SetToolTipListObject(List<KeyValueObject> setted)
    {
      DockPanel dockPanel = new DockPanel();
      if (setted != null)
      {
        int max = setted.Count();
        if (max > _toolTipRows)
          max = _toolTipRows;
        List<KeyValueObject> cuttedTexte = new List<KeyValueObject>();
        int i = 0;
        foreach (KeyValueObject text in setted)
        {
          cuttedTexte.Add(text);
          i++;
          if (i >= max)
            break;
        }
        CreateToolTipDataGrid(setted.Count, dockPanel, cuttedTexte);
      }
    }
    /// <summary>
    /// max is the total item count before truncation, not the number of rows in the grid; it only
    /// decides whether the "[...]" marker is added.
    /// </summary>
    private void CreateToolTipDataGrid(int max, DockPanel dockPanel, IEnumerable cuttedTexte)
    {
      DataGrid dataGrid = CreateDataGrid(cuttedTexte);

      // Columns come from the current PropertyObject; only TextBoxColumn and CheckBoxColumn
      // produce a column, any other ColumnType is left out.
      foreach (DataGridColumInfo infoItemsSource in PropertyObject.ItemsSourceColumns)
      {
        switch (infoItemsSource.ColumnType)
        {
          case eColumnType.TextBoxColumn:
            AddTextColumn(infoItemsSource.PropertyName, infoItemsSource.Header, dataGrid, infoItemsSource.IsReadOnly);
            break;
          case eColumnType.CheckBoxColumn:
            AddCheckBoxColumn(infoItemsSource.PropertyName, infoItemsSource.Header, dataGrid, infoItemsSource.IsReadOnly);
            break;
        }
      }
      // DockPanel docks children in the order they are added, so the grid comes first and the
      // marker, also docked top, sits directly below it.
      dockPanel.Children.Add(dataGrid);
      if (max > _toolTipRows)
      {
        TextBlock tbCutCounter = new TextBlock()
        {
          Text = "[...]",
          Margin = new Thickness(2, 0, 0, 0)
        };
        DockPanel.SetDock(tbCutCounter, Dock.Top);
        dockPanel.Children.Add(tbCutCounter);
      }

      // A new ToolTip replaces the control's previous one each time, so the tooltip always
      // reflects the latest refresh.
      ToolTip tt = new ToolTip()
      {
        Content = dockPanel
      };
      ToolTip = tt;
    }
    private DataGrid CreateDataGrid(IEnumerable itemsSource)
    {
      BrushConverter bc = new BrushConverter();
      Brush background = (Brush)bc.ConvertFromString("#f0fafa");
      // The grid is disabled and read-only because it only displays rows; AutoGenerateColumns is
      // off so the only columns are the ones added from ItemsSourceColumns.
      DataGrid dataGrid = new DataGrid()
      {
        IsEnabled = false,
        Margin = new Thickness(3, 5, 3, 3),
        SelectionMode = DataGridSelectionMode.Single,
        AutoGenerateColumns = false,
        ItemsSource = itemsSource,
        HorizontalGridLinesBrush = Brushes.White,
        VerticalGridLinesBrush = Brushes.White,
        AlternatingRowBackground = background,
        Background = Brushes.Transparent,
        IsReadOnly = true,
        HeadersVisibility = DataGridHeadersVisibility.Column
      };
      // Docked to the top so it stacks above the optional marker in the tooltip's DockPanel.
      DockPanel.SetDock(dataGrid, Dock.Top);
      return dataGrid;
    }
    #endregion
    #endregion
  }
}
