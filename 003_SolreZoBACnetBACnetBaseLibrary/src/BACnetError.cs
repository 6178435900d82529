/*
 * Error replies add the error class and error code to the function and status. The constructor
 * fixes the failure type to Error.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A BACnet error PDU: error class and error code.
    /// </summary>
    public class BACnetError : BACnetErrorReply
    {
        public BACnetError(string function, eBACnetStatus status, eBACnetErrorCode errorCode, eBACnetErrorClass errorClass)
            : base(function, status, eBACnetFailureType.Error)
        {
            ErrorCode = errorCode;
            ErrorClass = errorClass;
        }

        public eBACnetErrorCode ErrorCode { get; private set; }
        public eBACnetErrorClass ErrorClass { get; private set; }

        public override string ToString()
        {
            // This is the base text followed by the class and then the code, both in brackets.
            return string.Format("{0} ({1}, {2})", base.ToString(), ErrorClass, ErrorCode);
        }
    }
}
