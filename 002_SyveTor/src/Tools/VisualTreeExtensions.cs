using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SyveTor.Tools
{
	public static class VisualTreeExtensions
	{
		/// <summary>
		/// Depth-first walk of the visual tree below parent that returns every descendant of type
		/// T, also those nested inside another T. Template parts appear only once the template is
		/// applied.
		/// </summary>
		public static IEnumerable<T> GetChildrenByType<T>(this DependencyObject parent) where T : DependencyObject
		{
			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				T childType = child as T;
				if (childType != null)
					yield return childType;

				foreach (T descendant in child.GetChildrenByType<T>())
					yield return descendant;
			}
		}
	}
}
