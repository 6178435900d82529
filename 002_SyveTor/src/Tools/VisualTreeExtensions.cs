using System.Collections.Generic;
using System.Windows;

namespace SyveTor.Tools
{
	public static class VisualTreeExtensions
	{
		/// <summary>
		/// Every descendant of type T in the visual tree below parent, as UIHelper.FindVisualChildren
		/// finds them. Template parts appear only once the template is applied.
		/// </summary>
		public static IEnumerable<T> GetChildrenByType<T>(this DependencyObject parent) where T : DependencyObject
		{
			return UIHelper.FindVisualChildren<T>(parent);
		}
	}
}
