/*
 * A WPF user control that shows a BACnet date range property as text and opens a dialog to edit
 * it. Setting either PropertyObject or CurrentValue runs the same refresh: SetColors, then
 * SetText, then the display is tagged and given tooltips from the property object. Clicking the
 * edit area opens EditBACnetDateRange, seeded with CurrentValue, if the property has an id and is
 * writable. An accepted range is raised through ValueChanged rather than stored by the control, so
 * the text changes only once the host assigns CurrentValue or PropertyObject.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.ComponentModel;
using SyveTor.Model.BACnet;

namespace SyveTor.Controls
{
  /// <summary>
  /// Interaction logic for EditDateRange.xaml
  /// </summary>
  public partial class EditDateRange : UserControl
  {
    #region Dependency Properties

    #region Property Object (PropertyObject)
    /// <summary>
    /// Property Changed Callback
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private static void OnPropertyObjectPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      EditDateRange p = o as EditDateRange;
      if (p != null)
      {
        //Set Colors
        p.SetColors();
        //Set Text
        p.SetText();
        // Tag is assigned even when PropertyObject is null, which clears the old reference, while
        // the tooltips are only refreshed for a non-null object and otherwise keep their previous
        // text.
        p.txtDisplayValue.Tag = p.PropertyObject;
        if (p.PropertyObject != null)
        {
          p.txtDisplayValue.ToolTip = p.PropertyObject.ValueAsString;
          p.canEditButton.ToolTip = p.PropertyObject.ValueAsString;
        }
      }
    }

    /// <summary>
    /// Defines The PropertyObject Property
    /// </summary>
    public static readonly DependencyProperty PropertyObjectProperty =
    DependencyProperty.Register("PropertyObject", typeof(BACnetPropertyObject), typeof(EditDateRange), 
    new PropertyMetadata(OnPropertyObjectPropertyChanged));

    /// <summary>
    /// Gets/Sets The PropertyObject Object
    /// </summary>
    public BACnetPropertyObject PropertyObject
    {
      get
      {
        return (BACnetPropertyObject)GetValue(PropertyObjectProperty);
      }
      set
      {
        SetValue(PropertyObjectProperty, value);
      }
    }
    #endregion

    #region Current Value (CurrentValue)
    /// <summary>
    /// Property Changed Callback
    /// </summary>
    /// <param name="o"></param>
    /// <param name="e"></param>
    private static void OnCurrentValuePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
      EditDateRange p = o as EditDateRange;
      if (p != null)
      {
        //Set Colors
        p.SetColors();
        //Set Text
        p.SetText();
        // This is the same refresh as the PropertyObject callback, so a change to either property
        // leaves the display in the same state.
        p.txtDisplayValue.Tag = p.PropertyObject;
        if (p.PropertyObject != null)
        {
          p.txtDisplayValue.ToolTip = p.PropertyObject.ValueAsString;
          p.canEditButton.ToolTip = p.PropertyObject.ValueAsString;
        }
      }
    }

    /// <summary>
    /// Defines The CurrentValue Property
    /// </summary>
    public static readonly DependencyProperty CurrentValueProperty =
    DependencyProperty.Register("CurrentValue", typeof(object), typeof(EditDateRange),
    new PropertyMetadata(OnCurrentValuePropertyChanged));

    /// <summary>
    /// Gets/Sets The Value Of The Property
    /// </summary>
    public object CurrentValue
    {
      get
      {
        return (object)GetValue(CurrentValueProperty);
      }
      set
      {
        SetValue(CurrentValueProperty, value);
      }
    }
    #endregion
    #endregion
        
    #region Ctors
    /// <summary>
    /// Ctor
    /// </summary>
    public EditDateRange()
		{
			this.InitializeComponent();
    }
		#endregion

    #region Events
    /// <summary>
    /// Handlers receive the dialog's new range together with the property object it belongs to.
    /// </summary>
    public delegate void ValueChangedEventHandler (object value, BACnetPropertyObject prop);
    public event ValueChangedEventHandler ValueChanged;
#endregion

    #region Events Handlers
    /// <summary>
    /// Mouse Left Button Down
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void canEditButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      if (PropertyObject != null)
      {
        if (PropertyObject.PropertyId != null && !PropertyObject.IsReadOnly)
        {
          var dd = new EditBACnetDateRange (CurrentValue, PropertyObject.Caption);
          // ShowDialog returns a nullable bool, so only an explicit true counts as accepted, and a
          // cancelled or closed dialog changes nothing.
          if (dd.ShowDialog () == true)
          {
            // With no subscriber the accepted range is dropped and WriteNullValue is left as it
            // was.
            if (ValueChanged != null)
            {
              // WriteNullValue is cleared before the event is raised, so handlers already see it
              // as false.
              PropertyObject.WriteNullValue = false;
              ValueChanged(dd.NewDateRange, PropertyObject);
            }
          }
        }
      }
    }
    #endregion

    #region Internal Implementation

    /// <summary>
    /// Sets The Text Name For The Property Object
    /// </summary>
    private void SetText()
    {
      txtDisplayValue.Text = String.Empty;
      bool bSet = false;

      if (PropertyObject != null)
      {
        if (bSet == false)
        {
          // Only date range property objects produce text, and any other type leaves the empty
          // string set above.
          var pDate= PropertyObject as BACnetPropertyObjectBACnetDateRange;
          if (pDate != null)
          {
            BACnetDateRange dDate;
            // CurrentValue takes precedence over the stored Value. For example, after the host
            // assigns a newly edited range, that range is shown even if pDate.Value still holds
            // the old one. A non-null CurrentValue must be a BACnetDateRange, or the cast throws.
            if (CurrentValue == null)
            {
              dDate = pDate.Value;
            }
            else
            {
              dDate = (BACnetDateRange) CurrentValue;
            }


            this.txtDisplayValue.Text = pDate.GetTextForValue(dDate);
          }

        }
      }
    }

    /// <summary>
    /// Sets The Colours For The Display Based On ReadOnly Status
    /// </summary>
    private void SetColors()
    {
      if (PropertyObject != null)
      {
        BrushConverter conv = new BrushConverter();
        Brush bForeRo = (Brush)conv.ConvertFromString("#9E86A2");
        Brush bForeEd = (Brush)conv.ConvertFromString("#494949");

        // Drop down box entries get plain black text, and all other list types get italic dark
        // grey.
        if (PropertyObject.ListType == eListType.DropDownBox)
        {
          txtDisplayValue.Foreground = Brushes.Black;
          txtDisplayValue.FontStyle= FontStyles.Normal;
        }
        else
        {
          txtDisplayValue.Foreground = bForeEd;
          txtDisplayValue.FontStyle = FontStyles.Italic;
        }



        // A read-only or non-existent property overrides the foreground chosen above with the
        // muted brush but keeps the font style, and dpIcons.Tag gets the same brush picked for
        // each state.
        if (PropertyObject.IsReadOnly || PropertyObject.Exists == false)
        {
          dpIcons.Tag = bForeRo;
          txtDisplayValue.Foreground = bForeRo;

        }
        else
        {
          dpIcons.Tag = bForeEd;
        }

      }
      // This runs whether or not PropertyObject is set, and it runs last, so a disabled control
      // always ends with grey text. The enabled branch resets only the backgrounds, and the
      // colours are recomputed only when one of the property callbacks runs.
      if (this.IsEnabled == false)
      {
        txtDisplayValue.Background = SystemColors.ControlBrush;
        canEditButton.Background = SystemColors.ControlBrush;
        txtDisplayValue.Foreground = SystemColors.GrayTextBrush;
      }
      else
      {
        txtDisplayValue.Background = Brushes.White;
        canEditButton.Background = Brushes.White;
      }
    }
    #endregion
  }
}
