/*
 * Rejects a null, empty or whitespace-only MAC address with an invalid-value message; any other
 * text passes, with no format check.
 */
using System.Globalization;
using System.Windows.Controls;
using SyveTor.StringTables;

namespace SyveTor.Views
{
	public class MacAddressRule : ValidationRule
	{
		public override ValidationResult Validate (object value, CultureInfo cultureInfo)
		{
			if (value == null || string.IsNullOrEmpty(((string)value).Trim()))
			{
				return new ValidationResult(false, new[] { Resources.STR_INVALID_VALUE, Resources.Mac_Address });
			}
			return new ValidationResult(true, null);
		}
	}
}
