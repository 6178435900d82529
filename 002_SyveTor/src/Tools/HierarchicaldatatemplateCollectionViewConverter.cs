/*
 * Converters for hierarchical data templates that wrap a bound collection in its default
 * collection view. The view is sorted by TreeText ascending or descending, by InstNumber, or left
 * unsorted. Each ConvertBack turns a ListCollectionView back into its source collection. A date
 * converter sits alongside them and formats DateTime values with an optional custom format and the
 * invariant culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;
using SyveTor.Model;
using SyveTor.Model.BACnet;

namespace SyveTor.Tools
{
	[ValueConversion(typeof(IList), typeof(IEnumerable))]
	public class HierarchicaldatatemplateCollectionViewConverter : IValueConverter
	{
		#region IValueConverter Members
		
		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// GetDefaultView returns the view WPF keeps for this collection, so the sort
			// description is added to that shared view and applies wherever that view is used.
			var c= CollectionViewSource.GetDefaultView(value);
			if (c != null)
			{
				c.SortDescriptions.Add(new SortDescription("TreeText", ListSortDirection.Ascending));
				return c;
			}
			return null;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only a ListCollectionView is unwrapped; any other value, including another view
			// type, gives null.
			ListCollectionView c = value as ListCollectionView;
			if (c == null)
			{
				return null;
			}
			return c.SourceCollection;
		}

		#endregion
	}

	[ValueConversion(typeof(IList), typeof(IEnumerable))]
	public class HierarchicaldatatemplateCollectionViewBACnetDeviceInstanceConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var c = CollectionViewSource.GetDefaultView(value);
			if (c != null)
			{
				// Scans the existing sort descriptions so that a view already sorted by
				// InstNumber, for example after an earlier conversion of the same collection, does
				// not get a second entry.
				bool flag = false;
				foreach (SortDescription des in c.SortDescriptions)
				{
					// flag is overwritten on each pass; the break keeps it true once a match is
					// found.
					flag = des.PropertyName == "InstNumber";
					if (flag)
					{
						break;
					}
				}
				if (!flag)
				{
					c.SortDescriptions.Add(new SortDescription("InstNumber", ListSortDirection.Ascending));
				}
				return c;
			}
			return null;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			ListCollectionView c = value as ListCollectionView;
			if (c == null)
			{
				return null;
			}
			return c.SourceCollection;
		}

		#endregion
	}

	[ValueConversion(typeof(IList), typeof(IEnumerable))]
	public class HierarchicaldatatemplateCollectionViewBACnetObjectConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Returns the default view with whatever sorting it already has; no sort is added
			// here.
			var c = CollectionViewSource.GetDefaultView(value);
			if (c != null)
			{
				return c;
			}
			return null;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			ListCollectionView c = value as ListCollectionView;
			if (c == null)
			{
				return null;
			}
			return c.SourceCollection;
		}

		#endregion
	}

	[ValueConversion(typeof(IList), typeof(IEnumerable))]
	public class HierarchicaldatatemplateCollectionViewConverterDesc : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var c = CollectionViewSource.GetDefaultView(value);
			if (c != null)
			{
				// Same as the ascending TreeText converter except for the sort direction.
				c.SortDescriptions.Add(new SortDescription("TreeText", ListSortDirection.Descending));
				return c;
			}
			return null;
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			ListCollectionView c = value as ListCollectionView;
			if (c == null)
			{
				return null;
			}
			return c.SourceCollection;
		}

		#endregion
	}

	public class DateToStringConverter : IValueConverter
	{
		public DateToStringConverter()
		{
		}

		/// <summary>
		/// Lets the format be given in code; the parameterless constructor leaves Format null.
		/// </summary>
		public DateToStringConverter(string format)
		{
			this.Format = format;
		}

		public string Format { get; set; }
		#region IValueConverter Members

		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			if (value is DateTime)
			{
				DateTime dt = (DateTime)value;
				// A null Format falls back to the default invariant-culture DateTime format.
				// Otherwise Format is used as a standard or custom format string, such as
				// yyyy-MM-dd.
				if (this.Format != null)
				{
					return dt.ToString(this.Format, CultureInfo.InvariantCulture);
				}
				return dt.ToString(CultureInfo.InvariantCulture);
			}
			// Non-DateTime values use their own ToString; a null value gives null.
			return value == null ? null : value.ToString();
		}

		public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Returns the value unchanged, so a string edited in the target is not parsed back
			// into a DateTime.
			return value;
		}

		#endregion
	}
}
