/*
 * Code-behind for a modal dialog that adds or edits one static device address binding. The
 * controller passed to the constructor becomes DataSource, and the change callback copies it into
 * DataContext for the XAML bindings. Input filters limit keystrokes to digits or hex, and the
 * network field is capped at 65535. When focus leaves the MAC field, the MAC and network number
 * are combined into the record's IpAddress. OK first rejects an instance number already in the
 * list, then any binding validation error, and only then asks the controller to save before
 * closing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.StringTables;
using SyveTor.Tools;

namespace SyveTor.Views
{
	public partial class EditStaticDeviceAddressBinding : Window
	{
		public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof (DetailViewControllerEditStaticDeviceAddressBinding), typeof (EditStaticDeviceAddressBinding), new PropertyMetadata(null, OnDataSourceChanged));

		/// <summary>
		/// Holds the instance number the record had when the dialog opened, so keeping that number
		/// is not reported as a duplicate.
		/// </summary>
		private readonly int _editedInstNumber;
		private readonly List<uint> _instNumbers;

		public EditStaticDeviceAddressBinding(DetailViewControllerEditStaticDeviceAddressBinding vm, List<uint> instNumbers, bool newRecord)
		{
			InitializeComponent();
			DataSource = vm;
			_instNumbers = instNumbers;
			// A new record gets UInt32.MaxValue as its sentinel. In the default unchecked context
			// this becomes -1, which no parsed uint equals, so every listed number counts as a
			// duplicate.
			_editedInstNumber = (int)(newRecord ? UInt32.MaxValue : DataSource.StaticDeviceAddressBinding.InstNumber);
			TxtInstNumber.Focus();
		}

		private static void OnDataSourceChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var view = o as EditStaticDeviceAddressBinding;
			if (view != null)
				view.DataContext = view.DataSource;
		}

		public DetailViewControllerEditStaticDeviceAddressBinding DataSource
		{
			get { return (DetailViewControllerEditStaticDeviceAddressBinding)GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		private void TxtNet_TextChanged(object sender, TextChangedEventArgs e)
		{
			var txtBox = sender as TextBox;
			uint val;
			// Typing "70000" rewrites the text to "65535". The TextChanged that this triggers
			// parses 65535, which is in range, and returns.
			if ((txtBox != null) && UInt32.TryParse(txtBox.Text, out val))
			{
				if (val > 65535)
					txtBox.Text = @"65535";

				return;
			}
			e.Handled = true;
		}

		void TxtMacAddress_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			var txtBox = sender as TextBox;
			if (txtBox != null)
			{
				// Hex needs two digits per byte, so an odd length keeps focus in the field.
				if ((txtBox.Text.Length % 2) != 0)
				{
					MessageBox.Show(StringTables.Resources.IncorrectHex);
					e.Handled = true;
				}
				// The address is still rebuilt after the odd-length message, and any exception
				// from building it is discarded.
				try
				{
					SetIpAddress(txtBox.Text);
				}
				catch (Exception)
				{
				}
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public virtual void NotifyPropertyChanged(string name)
		{
			var param = PropertyChanged;
			if (param != null)
			{
				param(this, new System.ComponentModel.PropertyChangedEventArgs(name));
			}
		}

		private void TextBoxView_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			var reg = new Regex("[0-9a-fA-F]");
			// IsMatch looks for a match anywhere, so input passes when it contains at least one
			// hex digit.
			if (!reg.IsMatch(e.Text))
				e.Handled = true;
		}

		private void BtnCancelClick(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}

		void BtnOkClick(object sender, RoutedEventArgs e)
		{
			if (!ValidateTxtInstNumber())
				return;
			var bindingBinding = TxtInstNumber.GetBindingExpression(TextBox.TextProperty);
			if (bindingBinding != null)
			{
				ValidationError error = bindingBinding.ValidationError;
				if (error != null)
				{
					// ErrorContent is expected to be a string array holding the message text and
					// then the message caption.
					var errTxt = (string[])error.ErrorContent;
					MessageBox.Show(errTxt[0], errTxt[1]);
					TxtInstNumber.Focus();
					return;
				}
			}
			var bindingIp = TxtMacAddress.GetBindingExpression(TextBox.TextProperty);
			if (bindingIp != null)
			{
				ValidationError error = bindingIp.ValidationError;
				if (error != null)
				{
					var errTxt = (string[])error.ErrorContent;
					MessageBox.Show(errTxt[0], errTxt[1]);
					TxtMacAddress.Focus();
					return;
				}
			}
			// The dialog closes only when Save succeeds. Otherwise it stays open with a generic
			// invalid-value message.
			if (DataSource.Save())
				DialogResult = true;
			else
				MessageBox.Show(StringTables.Resources.STR_INVALID_VALUE, StringTables.Resources.ProductName);
		}

		private void PreviewTextInputForNumbersEventHandler(object sender, TextCompositionEventArgs e)
		{
			var reg = new Regex("[0-9\\*]");
			if (!reg.IsMatch(e.Text))
				e.Handled = true;
		}

		private void SetIpAddress(string macAddress)
		{
			ushort val;
			// If the network text does not parse, val stays 0 and that value is used to build the
			// address.
			UInt16.TryParse(TxtNet.Text, out val);

			NewData.IpAddress = NewData.GetIpAddress(val, macAddress);
		}

		private BacNetStaticDeviceAddressBinding NewData
		{
			get { return (BacNetStaticDeviceAddressBinding)DataContext; }
		}

		private void TxtInstNumber_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			ValidateTxtInstNumber();
		}

		private bool ValidateTxtInstNumber()
		{
			uint instNumber;
			if (UInt32.TryParse(TxtInstNumber.Text, out instNumber))
			{
				if (_instNumbers != null && _instNumbers.Contains(instNumber) && _editedInstNumber != instNumber)
				{
					MessageBox.Show(String.Format(DialogsText.StaticDeviceAddressBindingAlreadyInList, instNumber));
					return false;
				}
			}
			else
			{
				MessageBox.Show(StringTables.Resources.STR_INVALID_VALUE, StringTables.Resources.BACnet_ID);
				return false;
			}
			return true;
		}
	}
}
