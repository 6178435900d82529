/*
 * Shows a BACnet date, date-time or time value in a text box and lets the user edit it in a
 * dialog. Setting PropertyObject or CurrentValue runs SetText and then SetColor, which format the
 * value through the property object and choose the text and icon brushes. Enabling or disabling
 * the control reruns only SetColor. A mouse press opens EditBACnetDateTime on the current value. A
 * confirmed dialog clears the property's WriteNullValue flag and raises ValueChanged with the new
 * value; the control itself does not update CurrentValue.
 */
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SyveTor.Controls
{
	/// <summary>
	/// Interaction logic for DateTimeControl.xaml
	/// </summary>
	public partial class DateTimeControl : UserControl
	{		
		/// <summary>
		/// Receives the value chosen in the edit dialog together with the property object it
		/// belongs to.
		/// </summary>
		public delegate void ValueChangedEventHandler(object value, BACnetPropertyObject prop);
		public event ValueChangedEventHandler ValueChanged;

		public DateTimeControl()
		{
			this.InitializeComponent();
			this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(IsEnabledChangedEventHandler);
		}

		/// <summary>
		/// Copied into the text box Width by OnActualWidthPropertyChanged. That callback runs only
		/// on a change, so the text box keeps its XAML width until a value other than the default 0
		/// is set.
		/// </summary>
		public int ActualTextBoxWidth
		{
			get
			{
				return (int) base.GetValue(DateTimeControl.ActualTextBoxWidthProperty);
			}
			set
			{
				base.SetValue(DateTimeControl.ActualTextBoxWidthProperty, value);
			}
		}

		public object CurrentValue
		{
			get
			{
				return base.GetValue(DateTimeControl.CurrentValueProperty);
			}
			set
			{
				base.SetValue(DateTimeControl.CurrentValueProperty, value);
			}
		}

		public BACnetPropertyObject PropertyObject
		{
			get
			{
				return (BACnetPropertyObject) base.GetValue(DateTimeControl.PropertyObjectProperty);
			}
			set
			{
				base.SetValue(DateTimeControl.PropertyObjectProperty, value);
			}
		}

		/// <summary>
		/// Has no change callback; it is read only when the edit dialog is created, where it is
		/// passed as the third argument.
		/// </summary>
		public bool UsePatter
		{
			get
			{
				return (bool) base.GetValue(DateTimeControl.UsePatterProperty);
			}
			set
			{
				base.SetValue(DateTimeControl.UsePatterProperty, value);
			}
		}

		private static void OnActualWidthPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			DateTimeControl monthOfYearControl = o as DateTimeControl;
			if (monthOfYearControl != null)
			{
				monthOfYearControl.txtDisplayValue.Width = monthOfYearControl.ActualTextBoxWidth;
			}
		}

		/// <summary>
		/// Tests PropertyObject against the date, date-time and time property types in turn; for a
		/// property of none of these types, the text and tooltip stay as they were. A null
		/// CurrentValue falls back to the property's own Value. Otherwise CurrentValue is cast to
		/// the matching BACnet type, and the cast throws if it holds another type.
		/// </summary>
		private void SetText()
		{
			BACnetPropertyObjectBACnetDate prop = this.PropertyObject as BACnetPropertyObjectBACnetDate;
			BACnetDate bACnetDate;
			if (prop != null)
			{
				bACnetDate = this.CurrentValue == null ? prop.Value : ((BACnetDate) this.CurrentValue);
				// With WriteNullValue set the box shows nothing, but the tooltip set below still
				// shows the formatted value.
				if (this.PropertyObject.WriteNullValue)
				{
					this.txtDisplayValue.Text = string.Empty;
				}
				else
				{
					this.txtDisplayValue.Text = prop.GetTextForValue(bACnetDate);
				}
				this.ToolTip = prop.GetTextForValue(bACnetDate);
			}
			BACnetPropertyObjectBACnetDateTime prop2 = this.PropertyObject as BACnetPropertyObjectBACnetDateTime;
			BACnetDateTime bACnetDateTime;
			if (prop2 != null)
			{
				bACnetDateTime = ((this.CurrentValue == null) ? prop2.Value : ((BACnetDateTime) this.CurrentValue));
				if (this.PropertyObject.WriteNullValue)
				{
					this.txtDisplayValue.Text = string.Empty;
				}
				else
				{
					this.txtDisplayValue.Text = prop2.GetTextForValue(bACnetDateTime);
				}
				this.ToolTip = prop2.GetTextForValue(bACnetDateTime);
			}
			BACnetPropertyObjectBACnetTime prop3 = this.PropertyObject as BACnetPropertyObjectBACnetTime;
			if (prop3 != null)
			{
				BACnetTime value = this.CurrentValue == null ? prop3.Value : ((BACnetTime) this.CurrentValue);
				if (this.PropertyObject.WriteNullValue)
				{
					this.txtDisplayValue.Text = string.Empty;
				}
				else
				{
					this.txtDisplayValue.Text = prop3.GetTextForValue(value);
				}
				this.ToolTip = prop3.GetTextForValue(value);
			}
		}

		private void SetColor()
		{
			if (this.PropertyObject != null)
			{
				BrushConverter brushConverter = new BrushConverter();
				Brush grey = (Brush)brushConverter.ConvertFromString("#9E86A2");
				Brush black = (Brush)brushConverter.ConvertFromString("#494949");
				// A read-only or nonexistent property gets the grey brush on both the icon panel's
				// Tag and the text; any other property gets the black brush.
				if (this.PropertyObject.IsReadOnly || !this.PropertyObject.Exists)
				{
					this.dpIcons.Tag = grey;
					this.txtDisplayValue.Foreground = grey;
				}
				else
				{
					this.dpIcons.Tag = black;
					this.txtDisplayValue.Foreground = black;
				}
			}
			// Runs after the property colours so that a disabled control's gray text overrides
			// them. An enabled control keeps the property colour and gets white backgrounds.
			if (!this.IsEnabled)
			{
				this.txtDisplayValue.Background = SystemColors.ControlBrush;
				this.canEditButton.Background = SystemColors.ControlBrush;
				this.txtDisplayValue.Foreground = SystemColors.GrayTextBrush;
				return;
			}
			this.txtDisplayValue.Background = System.Windows.Media.Brushes.White;
			this.canEditButton.Background = System.Windows.Media.Brushes.White;
		}

		private static void OnPropertyObjectPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			DateTimeControl dateTimeControl = o as DateTimeControl;
			if ((object)dateTimeControl != null)
			{
				dateTimeControl.SetText();
				dateTimeControl.SetColor();
				// Stores the property object on the text box Tag after the text and colours are
				// refreshed.
				dateTimeControl.txtDisplayValue.Tag = dateTimeControl.PropertyObject;
			}
		}

		private static void OnCurrentValuePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			DateTimeControl dateTimeControl = o as DateTimeControl;
			if ((object)dateTimeControl != null)
			{
				dateTimeControl.SetText();
				dateTimeControl.SetColor();
			}
		}

		private static void IsEnabledChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e)
		{
			DateTimeControl dateTimeControl = sender as DateTimeControl;
			if ((object)dateTimeControl != null)
			{
				dateTimeControl.SetColor();
			}
		}

		private void MouseDownEventHandler(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The press is ignored when there is no property object, when it has no PropertyId, or
			// when it is read-only.
			if (this.PropertyObject == null)
			{
				return;
			}
			
			if (!this.PropertyObject.PropertyId.HasValue || this.PropertyObject.IsReadOnly)
			{
				return;
			}
			EditBACnetDateTime editBACnetDateTime = new EditBACnetDateTime(this.CurrentValue, this.PropertyObject.Caption, this.UsePatter);
			var dialogResult = editBACnetDateTime.ShowDialog();
			// GetValueOrDefault is true only for a confirmed dialog (true), so Cancel or a closed
			// window (false or null) raises nothing. A confirmed dialog with no subscriber raises
			// nothing either.
			if (dialogResult.GetValueOrDefault() && (dialogResult.HasValue && this.ValueChanged != null))
			{
				// Clearing WriteNullValue before raising the event means the box shows the value
				// again at the next SetText.
				this.PropertyObject.WriteNullValue = false;
				this.ValueChanged(editBACnetDateTime.NewValue, this.PropertyObject);
			}
		}

		public static readonly DependencyProperty PropertyObjectProperty = DependencyProperty.Register("PropertyObject", typeof(BACnetPropertyObject), typeof(DateTimeControl), new PropertyMetadata(new PropertyChangedCallback(DateTimeControl.OnPropertyObjectPropertyChanged)));

		public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue", typeof(object), typeof(DateTimeControl), new PropertyMetadata(new PropertyChangedCallback(DateTimeControl.OnCurrentValuePropertyChanged)));

		public static readonly DependencyProperty UsePatterProperty = DependencyProperty.Register("UsePatter", typeof(bool), typeof(DateTimeControl), new PropertyMetadata());

		public static readonly DependencyProperty ActualTextBoxWidthProperty = DependencyProperty.Register("ActualTextBoxWidth", typeof(int), typeof(DateTimeControl), new PropertyMetadata(new PropertyChangedCallback(DateTimeControl.OnActualWidthPropertyChanged)));
	}
}
