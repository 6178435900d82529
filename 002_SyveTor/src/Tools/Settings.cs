/*
 * Holds one process-wide Resolution value through a static property.
 */
using System;
using System.Windows.Controls;

namespace SyveTor.Tools
{
	public static class Settings
	{
		public static Int32 Resolution { get; set; }
	}
}
