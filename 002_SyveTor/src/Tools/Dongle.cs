/*
 * Checks for a dongle and compares its number with the expected one, returning OK, NumberMismatch
 * or NoDongleFound.
 */
using System;

namespace SyveTor.Tools
{
	public static partial class Dongle
	{
		public static CheckDongleResult CheckDongle(string number)
		{
			CheckDongleResult result = CheckDongleResult.OK;
			var dongleNumber = string.Empty;
			var success = GetDongleNumber( out dongleNumber );
			if(success)
			{
				// CompareTo is called on number, so it must not be null.
				if(number.CompareTo( dongleNumber ) != 0)
					result = CheckDongleResult.NumberMismatch;
			}
			else
			{
				result = CheckDongleResult.NoDongleFound;
			}
				
			return result;
		}

	}
}
