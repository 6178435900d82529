// Stand-in for the native BACnet stack's tagBACNET_CB_STATUS: what a hook tells the stack after handling a message

public enum tagBACNET_CB_STATUS
{
    /// <summary>Hand the message on to the next hook.</summary>
    BACNET_CB_NEXT = 0,
}
