/*
 * Reject replies carry their reject reason beside the function and status. The constructor fixes
 * the failure type to Reject.
 */
namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A BACnet reject PDU.
    /// </summary>
    public class BACnetRejectError : BACnetErrorReply
    {
        public BACnetRejectError(string function, eBACnetStatus status, eBACnetRejectReason rejectReason)
            : base(function, status, eBACnetFailureType.Reject)
        {
            RejectReason = rejectReason;
        }

        public eBACnetRejectReason RejectReason { get; private set; }

        public override string ToString()
        {
            // This is the base "Function: Status" text with the reject reason appended in
            // brackets.
            return string.Format("{0} ({1})", base.ToString(), RejectReason);
        }
    }
}
