using DongleDriver;

namespace SyveTor.Tools
{
	public static partial class Dongle
	{
		/// <summary>
		/// Asks the dongle driver for the number of the attached dongle. Returns false when no
		/// dongle is found.
		/// </summary>
		private static bool GetDongleNumber(out string dongleNumber)
		{
			return DongleKey.ReadSerialNumber( out dongleNumber );
		}
	}
}
