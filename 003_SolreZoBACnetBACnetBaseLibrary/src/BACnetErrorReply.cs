namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// A failed request: the function that failed and the stack's status. A reply without an
    /// error, reject or abort PDU counts as an error; the subclasses carry the PDU's reason.
    /// </summary>
    public class BACnetErrorReply
    {
        public BACnetErrorReply(string function, eBACnetStatus status)
            : this(function, status, eBACnetFailureType.Error)
        {
        }

        protected BACnetErrorReply(string function, eBACnetStatus status, eBACnetFailureType failure)
        {
            Function = function;
            Status = status;
            Failure = failure;
        }

        public string Function { get; private set; }
        public eBACnetStatus Status { get; private set; }
        public eBACnetFailureType Failure { get; private set; }

        /// <summary>
        /// True when the stack cannot reach the network at all (not initialised, port not bound,
        /// driver missing or failing), so further requests are pointless.
        /// </summary>
        public bool IsFatalError
        {
            get
            {
                return Status == eBACnetStatus.NotInitialized || Status == eBACnetStatus.Cannot_Bind_To_Port
                    || (Status >= eBACnetStatus.DrvNotFound && Status <= eBACnetStatus.DrvCantSend);
            }
        }

        /// <summary>
        /// "Function: Status", e.g. "ReadProperty: Timeout".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", Function, Status);
        }
    }
}
