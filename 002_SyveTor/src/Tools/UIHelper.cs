/*
 * Static WPF helpers that search the visual or logical tree below an element, and that raise event
 * handlers on the dispatcher thread owning each handler's target. The searches walk children
 * recursively and depth-first; the methods returning one element stop at the first match, while
 * the list variants collect every match. The dispatch methods split a multicast delegate into its
 * handlers so each can be marshaled separately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using SyveTor.Controls;

namespace SyveTor.Tools
{
	public class UIHelper
	{
		/// <summary>
		/// Depth-first visual search returning the first descendant of type T, or null; a child
		/// that is not T is searched recursively, but a child that is T is never descended into.
		/// </summary>
		public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
		{
			if (parent == null)
			{
				return default(T);
			}

			T foundChild = null;
			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				T childType = child as T;
				if (childType == null)
				{
					foundChild = FindChild<T>(child, childName);
					if (foundChild == null)
						continue;
					else
						break;
				}

				// With a name, a T child matches only if it is a TextBlockLabel whose Text equals
				// childName; any other T child is skipped along with its subtree.
				if (!string.IsNullOrEmpty(childName))
				{
					TextBlockLabel tbl = child as TextBlockLabel;
					if (tbl == null)
						continue;
					if (tbl.Text != childName)
						continue;

					foundChild = (T)child;
					break;
				}

				foundChild = (T)child;
				break;
			}

			return foundChild;
		}

		/// <summary>
		/// Returns every descendant of type T in depth-first order, including matches nested inside
		/// other matches.
		/// </summary>
		public static List<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
		{
			var newList = new List<T>();
			FindVisualChildren(parent, newList);
			return newList;
		}

		/// <summary>
		/// Appends to the caller's list without clearing it, so repeated calls accumulate.
		/// </summary>
		public static void FindVisualChildren<T>(DependencyObject parent, List<T> result) where T : DependencyObject
		{
			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				if (null == child)
				{
					continue;
				}
				if (child is T)
				{
					result.Add(child as T);
				}

				FindVisualChildren(child, result);
			}
		}

		/// <summary>
		/// Logical-tree search fixed to TextBlockLabel: children that are not DependencyObjects,
		/// such as plain strings, are skipped, non-labels are searched recursively, and an empty
		/// labelText returns the first label found.
		/// </summary>
		public static TextBlockLabel FindTextBlockLabelByLogicalTree(DependencyObject parent, string labelText)
		{
			if (parent == null)
				return null;

			TextBlockLabel foundChild = null;
			var list = LogicalTreeHelper.GetChildren(parent);
			foreach (var obj in list)
			{
				var child = obj as DependencyObject;
				if (child != null)
				{
					var childType = child as TextBlockLabel;
					if (childType == null)
					{
						foundChild = FindTextBlockLabelByLogicalTree(child, labelText);
						if (foundChild == null)
							continue;
						else
							break;
					}
					if (!string.IsNullOrEmpty(labelText))
					{
						var tbl = child as TextBlockLabel;
						if (tbl.Text != labelText)
							continue;

						foundChild = child as TextBlockLabel;
						break;
					}

					foundChild = child as TextBlockLabel;
					break;
				}
			}
			return foundChild;
		}

		/// <summary>
		/// Collects T elements from the logical tree without descending into a T. With a
		/// bindingPath, only elements whose binding on bindingProperty has a path equal to or
		/// starting with it are kept, so "Device" keeps "Device.Name" and also "DeviceId". A null
		/// parent returns null rather than an empty list.
		/// </summary>
		public static List<T> FindFrameworkElementByBinding<T>(DependencyObject parent, string bindingPath, DependencyProperty bindingProperty) where T : FrameworkElement
		{
			if (parent == null) return null;
			var elementList = new List<T>();
			var list = LogicalTreeHelper.GetChildren(parent);
			foreach (var obj in list)
			{
				var child = obj as DependencyObject;
				if (child != null)
				{
					var childType = child as T;
					if (childType == null)
					{
						elementList.AddRange(FindFrameworkElementByBinding<T>(child, bindingPath, bindingProperty));
					}
					else if (!string.IsNullOrEmpty(bindingPath))
					{
						var element = child as T;
						if (BindingOperations.IsDataBound(element, bindingProperty))
						{
							var binding = element.GetBindingExpression(bindingProperty);
							if ((binding != null) && ((bindingPath == binding.ParentBinding.Path.Path) || 
													  (binding.ParentBinding.Path.Path.StartsWith(bindingPath))))
							{
								elementList.Add((T)child);
							}
						}
					}
					else
					{						
						elementList.Add((T) child);
					}
				}
			}

			return elementList;
		}


		// This function dispatches the work on the same thread on which 
		// the target objects of the event handlers were created.
		public static void DispatchPropertyChangedEvent(object sender, PropertyChangedEventHandler propertyChangedEvent,
														string name, bool async = false)
		{
			if (propertyChangedEvent == null)
			{
				return;
			}
			/*Get the event arg*/
			var eventArg = new PropertyChangedEventArgs(name);

			/*Invoke the event handlers*/
			var delegateList = propertyChangedEvent.GetInvocationList();
			// One event-args instance is shared by all handlers. A handler whose target is a
			// DispatcherObject owned by another thread runs on that dispatcher at DataBind
			// priority, blocking unless async; any other handler runs directly on the calling
			// thread, even when async is true.
			foreach (var del in delegateList)
			{
				var d = (PropertyChangedEventHandler)del;
				var disp = d.Target as DispatcherObject;

				if ((disp != null) && (!disp.CheckAccess()))
				{
					if (async)
					{
						disp.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, d, sender, new object[] { eventArg });
					}
					else
					{
						disp.Dispatcher.Invoke(DispatcherPriority.DataBind, d, sender, new object[] { eventArg });
					}
				}
				else
				{
					d(sender, eventArg);
				}
			}
		}

		// This function dispatches the work on the same thread on which the target objects of the event handlers are created
		public static void DispatchMulticastDelegate<T>(object sender, MulticastDelegate multicastDelegate, T eventArgs,
														bool async = false,
														DispatcherPriority priority = DispatcherPriority.DataBind) where T : EventArgs
		{
			if (multicastDelegate == null)
			{
				return;
			}
			/*Invoke the event handlers*/
			var delegateList = multicastDelegate.GetInvocationList();
			foreach (var del in delegateList)
			{
				// Each handler must be an EventHandler<T>, otherwise this cast throws
				// InvalidCastException.
				var d = (EventHandler<T>)del;
				var disp = d.Target as DispatcherObject;

				if ((disp != null) && (!disp.CheckAccess()))
				{
					if (async)
					{
						disp.Dispatcher.BeginInvoke(priority, d, sender, new object[] { eventArgs });
					}
					else
					{
						disp.Dispatcher.Invoke(priority, d, sender, new object[] { eventArgs });
					}
				}
				else
				{
					// Unlike DispatchPropertyChangedEvent, async here also applies to handlers
					// without a foreign dispatcher, starting them through the delegate's
					// BeginInvoke instead of calling them inline.
					if (async)
					{
						d.BeginInvoke(sender, eventArgs, null, null);
					}
					else
					{
						d(sender, eventArgs);
					}
				}
			}
		}

		/// <summary>
		/// Runs action synchronously on parent's dispatcher thread when called from another thread;
		/// with a null parent, or from the owning thread, it runs inline.
		/// </summary>
		public static void Invoke(DependencyObject parent, Action action)
		{
			if (parent != null && !parent.Dispatcher.CheckAccess())
			{
				parent.Dispatcher.Invoke(action);
				return;
			}

			action();
		}
	}
}
