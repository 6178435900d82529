/*
 * Code-behind for a modal window that edits device communication settings bound through its
 * DataContext. When the window loads, it hides the context menus of its TextBoxView children. Each
 * numeric field's lost-focus handler calls the shared ValidateUInt check with that field's own
 * range. If a value is rejected, the user sees a message, the data's dirty flag is cleared and
 * focus is sent back to the field. OK sets a true dialog result.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.Tools;

namespace SyveTor.Views
{
	public partial class BACeyeDeviceDialog : Window, INotifyPropertyChanged
	{
		public BACeyeDeviceDialog()
		{
			InitializeComponent();
		}

		void OnWindowLoaded(object sender, RoutedEventArgs e)
		{
			// Every TextBoxView under this window loses its context menu, not just the direct
			// children.
			foreach (var child in UIHelper.FindVisualChildren<Controls.TextBoxView>(this))
			{
				if (child.ContextMenu != null)
					child.ContextMenu.Visibility = Visibility.Collapsed;
			}
		}

		private void ListClick(object sender, RoutedEventArgs e)
		{
			Controls.ViewListControl.ShowListView(sender);
		}

		private void ListClosing(object sender, RoutedEventArgs e)
		{
			Controls.ViewListControl.HideListView(sender);
		}

		/// <summary>
		/// Only SegmentationSupported is copied back to the data. The value must be a boxed uint,
		/// or the cast throws.
		/// </summary>
		private void ValueChanged(object value, BACnetPropertyObject prop)
		{
			var deviceProperties = DataContext as BACeyeDeviceProperties;
			if (deviceProperties != null && value != null && prop != null)
			{
				if (prop.PropertyId == SolreZo.BACnet.BACnetBaseLibrary.eBACnetPropertyId.SegmentationSupported)
					deviceProperties.SegmentationSupported = (uint)value;
			}
		}

		private void OnMaxApduLengthAcceptedLostFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!ValidateUInt(sender as Controls.TextBoxView, 50, 1476))
			{
				// In a lost-focus event OldFocus is the field being left, so this returns focus to
				// the field that failed.
				e.OldFocus.Focus();
				e.Handled = true;
			}
		}

		private void OnMaxSegmentsAcceptedLostFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!ValidateUInt(sender as Controls.TextBoxView, 1, 128))
			{
				e.OldFocus.Focus();
				e.Handled = true;
			}
		}

		private void OnApduSegmentTimeoutLostFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!ValidateUInt(sender as Controls.TextBoxView, 1, 2147483647))
			{
				e.OldFocus.Focus();
				e.Handled = true;
			}
		}

		private void OnApduTimeoutLostFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!ValidateUInt(sender as Controls.TextBoxView, 1, 2147483647))
			{
				e.OldFocus.Focus();
				e.Handled = true;
			}
		}

		private void OnNumberOfApduRetriesLostFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// Zero is allowed here, unlike the other counts, so a setting of no retries passes.
			if (!ValidateUInt(sender as Controls.TextBoxView, 0, UInt16.MaxValue))
			{
				e.OldFocus.Focus();
				e.Handled = true;
			}
		}

		private void OnWindowSizeLostFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			if (!ValidateUInt(sender as Controls.TextBoxView, 1, 128))
			{
				e.OldFocus.Focus();
				e.Handled = true;
			}
		}

		/// <summary>
		/// A null sender counts as valid, so focus is never held for a control of another type.
		/// </summary>
		bool ValidateUInt(Controls.TextBoxView textBox, uint min, uint max)
		{
			if (textBox == null)
				return true;

			bool valid = ValidateUInt(textBox.Text, min, max);
			if (!valid)
			{
				MessageBox.Show(this, String.Format(StringTables.Resources.STR_INVALID_VALUE_LIMITED, min, max), Title); 
				var deviceProperties = DataContext as BACeyeDeviceProperties;
				// The dirty flag is cleared after a rejected entry, as well as focus being
				// returned to the field.
				if (deviceProperties != null)
					deviceProperties.IsDirty = false;
			}
			return valid;
		}

		bool ValidateUInt(string text, uint min, uint max)
		{
			uint val;
			// TryParse rejects empty text, signs and anything beyond UInt32, so these fail before
			// the range test. For example, "1500" against 50..1476 parses but fails the upper
			// bound.
			return UInt32.TryParse(text, out val) && (val >= min) && (val <= max);
		}

		private void OnOk(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
