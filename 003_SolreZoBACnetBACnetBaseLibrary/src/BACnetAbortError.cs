/*
 * Abort replies carry their abort reason beside the function and status. The constructor fixes the
 * failure type to Abort.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A BACnet abort PDU.
    /// </summary>
    public class BACnetAbortError : BACnetErrorReply
    {
        public BACnetAbortError(string function, eBACnetStatus status, eBACnetAbortReason abortReason)
            : base(function, status, eBACnetFailureType.Abort)
        {
            AbortReason = abortReason;
        }

        public eBACnetAbortReason AbortReason { get; private set; }

        public override string ToString()
        {
            // This is the base "Function: Status" text with the abort reason appended in brackets.
            return string.Format("{0} ({1})", base.ToString(), AbortReason);
        }
    }
}
