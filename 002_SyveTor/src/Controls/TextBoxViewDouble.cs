using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace SyveTor.Controls
{
    /// <summary>
    /// Text box for a floating-point value: Value is bound (two-way by default) and shown as text;
    /// text that reads as a number in the current culture is written back to Value.
    /// </summary>
    public class TextBoxViewDouble : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(TextBoxViewDouble),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValuePropertyChanged));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Text that already reads as the new value is left as typed, so "1.50" is not turned
        /// into "1.5" while the user types.
        /// </summary>
        private static void OnValuePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (TextBoxViewDouble)o;
            double shown;
            if (!double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out shown) || shown != (double)e.NewValue)
            {
                textBox.Text = ((double)e.NewValue).ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Text that is no number (empty, or half typed like "-") leaves Value as it is.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            double value;
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                Value = value;
            }
        }
    }
}
