/*
 * Checks which failure statuses BACnetErrorReply counts as fatal, and how each reply class reports
 * its failure kind and its text.
 */
using SolreZo.BACnet.BACnetBaseLibrary;
using Xunit;

namespace SyveTor.Tests.BaseLibrary
{
    public class ErrorReplyTests
    {
        [Fact]
        public void OnlyFailuresThatCutOffTheNetworkAreFatal()
        {
            // Failing to send or to bind the port is fatal. A timeout or a refused write on one
            // request is not.
            Assert.True(new BACnetErrorReply("WhoIs", eBACnetStatus.DrvCantSend).IsFatalError);
            Assert.True(new BACnetErrorReply("WhoIs", eBACnetStatus.Cannot_Bind_To_Port).IsFatalError);
            Assert.False(new BACnetErrorReply("ReadProperty", eBACnetStatus.Timeout).IsFatalError);
            Assert.False(new BACnetErrorReply("WriteProperty", eBACnetStatus.WriteAccessDenied).IsFatalError);
        }

        [Fact]
        public void ReplyKindsNameTheirFailure()
        {
            BACnetErrorReply error = new BACnetError("ReadProperty", eBACnetStatus.BACnetERROR, eBACnetErrorCode.UnknownProperty, eBACnetErrorClass.Property);
            Assert.Equal(eBACnetFailureType.Error, error.Failure);
            // The text gives the service name and the status, then the error class and code in
            // brackets.
            Assert.Equal("ReadProperty: BACnetERROR (Property, UnknownProperty)", error.ToString());

            // Abort and reject replies each report their own failure kind.
            BACnetErrorReply abort = new BACnetAbortError("ReadProperty", eBACnetStatus.BACnetAbort, eBACnetAbortReason.SegmentationNotSupported);
            Assert.Equal(eBACnetFailureType.Abort, abort.Failure);
            Assert.Equal(eBACnetFailureType.Reject, new BACnetRejectError("ReadProperty", eBACnetStatus.BACnetReject, eBACnetRejectReason.BufferOverflow).Failure);
            // A plain reply with only a status also reports itself as an Error, the same as
            // BACnetError.
            Assert.Equal(eBACnetFailureType.Error, new BACnetErrorReply("ReadProperty", eBACnetStatus.Timeout).Failure);
        }
    }
}
