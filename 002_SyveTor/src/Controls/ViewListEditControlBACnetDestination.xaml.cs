/*
 * Modal dialog that edits a list of BACnet destinations in a data grid. Assigning PropertyObject
 * copies its display items into a private observable collection, binds the grid to it and builds
 * one read-only text column per column description. Add and double-click open a per-destination
 * edit dialog: add appends a new row, edit overwrites the selected row's destination in place, and
 * remove drops the selected rows. Each accepted change sets HasChanged. OK hands the whole
 * collection back through NewValue and closes with HasChanged as the dialog result, so a caller
 * sees true only after a change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SyveTor.Views;
using SolreZo.BACnet.BACnetBaseLibrary;
using System.Windows.Input;
using SyveTor.Model;
using System.Collections.Generic;
using SyveTor.Tools.ObservableCollectionMt;

namespace SyveTor.Controls
{
	/// <summary>
	/// Interaktionslogik für ViewListEditControlBACnetDestination.xaml
	/// </summary>
	public partial class ViewListEditControlBACnetDestination : Window
	{
		private BACnetPropertyObjectListBACnetDestination _propertyObject;

		public ViewListEditControlBACnetDestination()
		{
			InitializeComponent();
			// Created here so the PropertyObject setter can clear and refill it; the grid and
			// NewValue both use this one instance.
			DataGridSource = new ObservableCollectionMt<BACnetDestinationDisplay>();
		}

		private void OkClick(object sender, RoutedEventArgs e)
		{
			// NewValue is set even when nothing changed, but the dialog result is then false, so a
			// caller that checks the result ignores it.
			NewValue = DataGridSource;
			this.DialogResult = HasChanged;
		}

		private ObservableCollectionMt<BACnetDestinationDisplay> DataGridSource { get; set; }

		public object NewValue { get; private set; }

		public BACnetPropertyObjectListBACnetDestination PropertyObject
		{
			get
			{
				return _propertyObject;
			}
			set
			{
				// The value must be non-null and carry ItemsSource and ItemsSourceColumns, since
				// all three are read below.
				_propertyObject = value;

				this.Title = "BACeye - " + _propertyObject.Caption;
				DataGridSource.Clear();

				foreach (var item in PropertyObject.ItemsSource)
				{
					DataGridSource.Add(item);
				}

				dgEntries.ItemsSource = DataGridSource;

				BindingBase binding;
				DataGridTextColumn column;
				foreach (var info in PropertyObject.ItemsSourceColumns)
				{
					binding = new Binding(info.PropertyName);
					column = new DataGridTextColumn()
					{
						Header = info.Header,
						Binding = binding,
						IsReadOnly = true,
						CanUserResize = true
					};

					dgEntries.Columns.Add(column);
				}
			}
		}

		private void BtnAdd_Click(object sender, RoutedEventArgs e)
		{
			// A new destination starts valid all day (00:00:00.00 to 23:59:59.99), on all seven
			// days, with all three transition bits set and confirmed notification on.
			BACnetDestination dest = new BACnetDestination()
			{
				FromTime = new BACnetTime() { Hour = 0, Minute = 0, Second = 0, Hundredths = 0 },
				ToTime = new BACnetTime() { Hour = 23, Minute = 59, Second = 59, Hundredths = 99 }
			};

			dest.ValidDaysRaw = new System.Collections.BitArray(new bool[] { true, true, true, true, true, true, true });
			dest.Transitions = new System.Collections.BitArray(new bool[] { true, true, true });
			dest.IssueConfNotification = true;

			var control = new DetailViewControllerEditBACnetDestination(dest);
			EditBACnetDestination eDialog = new EditBACnetDestination(control, false);
			eDialog.ShowDialog();
			if (eDialog.DialogResult == true)
			{
				HasChanged = true;

				// The row is built from the dialog's Destination, so whatever the dialog returns
				// is what gets added.
				BACnetDestinationDisplay newDest = new BACnetDestinationDisplay(eDialog.Destination);
				DataGridSource.Add(newDest);
			}
		}

		private bool HasChanged { get; set; }

		private void EditDestination()
		{
			var dest = dgEntries.SelectedItem as BACnetDestinationDisplay;
			if (dest != null)
			{
				var control = new DetailViewControllerEditBACnetDestination(dest.Destination);
				EditBACnetDestination eDialog = new EditBACnetDestination(control, true);
				eDialog.ShowDialog();
				if (eDialog.DialogResult == true)
				{
					HasChanged = true;

					// Fields are copied into the existing destination rather than replacing the
					// row, so the grid keeps the same item; NotifyAll runs only after every field
					// is copied.
					dest.Destination.FromTime = eDialog.Destination.FromTime;
					dest.Destination.ToTime = eDialog.Destination.ToTime;
					dest.Destination.Transitions = eDialog.Destination.Transitions;
					dest.Destination.ValidDaysRaw = eDialog.Destination.ValidDaysRaw;
					dest.Destination.ProcessId = eDialog.Destination.ProcessId;
					dest.Destination.RecipientData = eDialog.Destination.RecipientData;
					dest.Destination.RecipientType = eDialog.Destination.RecipientType;
					dest.Destination.IssueConfNotification = eDialog.Destination.IssueConfNotification;

					dest.NotifyAll();
				}
			}
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		private void BtnRemove_Click(object sender, RoutedEventArgs e)
		{
			// Selected rows are gathered first because removing them from the grid source while
			// enumerating SelectedItems would change that collection during the loop.
			List<BACnetDestinationDisplay> delList = new List<BACnetDestinationDisplay>();

			foreach (var item in dgEntries.SelectedItems)
			{
				var devRef = item as BACnetDestinationDisplay;
				if (devRef != null)
				{
					HasChanged = true;

					delList.Add(devRef);
				}
			}

			foreach (var item in delList)
			{
				DataGridSource.Remove(item);
			}
		}

		private void dgEntries_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			EditDestination();
		}
	}
}
