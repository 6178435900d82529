/*
 * Hosts a single editable value of a BACnet property object, showing it in an inner text box with
 * an edit button that opens a modal editor for longer values. Changes to Text, the only
 * two-way-bound property, are copied into the text box and trigger recoloring. The colors come
 * from the property object's read-only and exists flags and from the control's enabled state.
 * Edits return to Text either when the text box loses focus (string properties only) or when the
 * modal editor is confirmed.
 */
namespace SyveTor.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using SyveTor.Model.BACnet;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for EpicsEditControl.xaml
    /// </summary>
    public partial class EpicsEditControl : UserControl
    {
        #region DependencyProperties
        /// <summary>The text dependency property.</summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                "Text", 
                typeof(string), 
                typeof(EpicsEditControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged));

        /// <summary>The actual text box width dependency property.</summary>
        public static readonly DependencyProperty ActualTextBoxWidthProperty =
            DependencyProperty.Register("ActualTextBoxWidth", typeof(int), typeof(EpicsEditControl), new PropertyMetadata(OnActualWidthPropertyChanged));

        /// <summary>The read-only dependency property.</summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(EpicsEditControl), new PropertyMetadata(OnIsReadOnlyPropertyChanged));

        /// <summary>The property object dependency property.</summary>
        public static readonly DependencyProperty PropertyObjectProperty =
            DependencyProperty.Register("PropertyObject", typeof(BACnetPropertyObject), typeof(EpicsEditControl), new PropertyMetadata(OnPropertyObjectPropertyChanged));
        #endregion

        /// <summary>
        /// Signature for ValueChanged subscribers, receiving the new value together with the
        /// property object it belongs to.
        /// </summary>
        public delegate void ValueChangedEventHandler(object value, BACnetPropertyObject prop);

        public event ValueChangedEventHandler ValueChanged;

        public int ActualTextBoxWidth
        {
            // Dependency-property wrapper for the width of the inner text box; setting it also
            // resizes the grid through OnActualWidthPropertyChanged.
            get { return (int)GetValue(ActualTextBoxWidthProperty); }
            set { SetValue(ActualTextBoxWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Text property.  
        /// </summary>
        public string Text
        {
            // Dependency-property wrapper for Text, which binds two-way by default so edits
            // written here flow back to the bound source.
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public bool IsReadOnly
        {
            // Dependency-property wrapper for IsReadOnly, which also governs the modal editor
            // opened by MouseDownEventHandler.
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// Handles changes to the ActualTextBoxWidth property.
        /// </summary>
        private static void OnActualWidthPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var epicsEdit = o as EpicsEditControl;
            if (epicsEdit != null)
            {
                // The grid is always 14 wider than the text box; for example, a text box width of
                // 100 gives a grid width of 114.
                epicsEdit.grdMain.Width = epicsEdit.ActualTextBoxWidth+14;
            }
        }
       
        private static void OnIsReadOnlyPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var epicsEdit = o as EpicsEditControl;
            if (epicsEdit != null)
            {
                // Read-only is achieved by disabling the text box rather than setting its own
                // read-only flag, so it also cannot take focus.
                epicsEdit.txtDisplayValue.IsEnabled = !epicsEdit.IsReadOnly;              
            }
        }
        
        private void SetText()
        {
            this.txtDisplayValue.Text = this.Text;
        }

        private void SetColor()
        {
            // Foreground colors follow the property object only when one is set; without it, the
            // foreground is left as it was.
            if (this.PropertyObject != null)
            {
                
                var converter = new BrushConverter();
                var inactiveColor = (Brush)converter.ConvertFromString("#9E86A2");
                var textColor = (Brush)converter.ConvertFromString("#494949");
                // A property that is read-only or does not exist gets the inactive brush, on both
                // the text and the icon panel's Tag.
                if (this.PropertyObject.IsReadOnly || !this.PropertyObject.Exists)
                {
                    
                    this.dpIcons.Tag = inactiveColor;
                    this.txtDisplayValue.Foreground = inactiveColor;
                }
                else
                {
                    this.dpIcons.Tag = textColor;
                    this.txtDisplayValue.Foreground = textColor;
                }
            }
            
            // A disabled control overrides the foreground chosen above with gray text, and returns
            // before the white backgrounds can be applied.
            if (!this.IsEnabled)
            {
                this.txtDisplayValue.Background = SystemColors.ControlBrush;
                this.canEditButton.Background = SystemColors.ControlBrush;
                this.txtDisplayValue.Foreground = SystemColors.GrayTextBrush;
                return;
            }

            this.txtDisplayValue.Background = Brushes.White;
            this.canEditButton.Background = Brushes.White;
        }

        public BACnetPropertyObject PropertyObject
        {
            get
            {
                return (BACnetPropertyObject)this.GetValue(PropertyObjectProperty);
            }
            set
            {
                this.SetValue(PropertyObjectProperty, value);
            }
        }

        private static void OnPropertyObjectPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var epicsEdit = o as EpicsEditControl;
            if (epicsEdit != null)
            {
                // The property object is only stored in the text box's Tag; colors are not
                // refreshed here, only on the next Text or IsEnabled change.
                epicsEdit.txtDisplayValue.Tag = epicsEdit.PropertyObject;
            }
        }
       
        private static void OnTextPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var epicsEdit = o as EpicsEditControl;
            if (epicsEdit != null)
            {
                // Text must be copied into the text box before recoloring, since SetColor reads
                // only the property object and enabled state.
                epicsEdit.SetText();
                epicsEdit.SetColor();
            }
        }

        private static void IsEnabledChangedEventHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            var epicsEdit = sender as EpicsEditControl;
            if (epicsEdit != null)
            {
                // The handler is static, so the control is recovered from the sender to recolor it
                // for its new enabled state.
                epicsEdit.SetColor();
            }
        }

        /// <summary>
        /// Dialog für längere Epics mit \n ausmachen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseDownEventHandler(object sender, MouseButtonEventArgs e)
        {
            // The modal editor gets the current text, read-only flag and property object; Text is
            // replaced only when the dialog returns true, so a cancel leaves it unchanged.
            var epicsEditor = new Views.EpicsEditor(this.Text, this.IsReadOnly, this.PropertyObject);
            if (epicsEditor.ShowDialog() == true)
            {
                this.Text = epicsEditor.EpicsValue;
            }
        }

        private void TextBoxLostFocusEventHandler(object sender, RoutedEventArgs e)
        {
            // Typed text is pushed back only for string property objects; for other kinds,
            // text-box edits are not written to Text on focus loss.
            var strObj = this.PropertyObject as BACnetPropertyObjectString;
            if (strObj != null)
            {
                var uiText = this.txtDisplayValue.Text;
                var objText = strObj.Value;
                // An ordinal comparison against the object's stored value avoids writing Text when
                // nothing was edited; when Text is set, the change callback rewrites the text box
                // with the same text and recolors.
                if (string.CompareOrdinal(uiText, objText) != 0)
                {
                    this.Text = uiText;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpicsEditControl"/> class.
        /// </summary>
        public EpicsEditControl()
        {
            InitializeComponent();
            // Subscribing here makes SetColor run whenever the control is enabled or disabled, not
            // only when Text changes.
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(IsEnabledChangedEventHandler);
        }
        
    }
}
