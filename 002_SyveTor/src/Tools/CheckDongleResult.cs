/*
 * Reports a dongle check result: success, no dongle, or mismatched number.
 */
namespace SyveTor.Tools
{
    public enum CheckDongleResult
    {
        OK,

        NoDongleFound,

        NumberMismatch
    }
}
