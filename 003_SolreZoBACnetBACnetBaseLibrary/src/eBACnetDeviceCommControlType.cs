namespace SolreZo.BACnet.BACnetBaseLibrary
{
    /// <summary>
    /// Enable-disable choice of DeviceCommunicationControl (ASHRAE 135-2012, 16.1.1.1.2).
    /// </summary>
    public enum eBACnetDeviceCommControlType
    {
        Enable            = 0,
        Disable           = 1,
        DisableInitiation = 2
    }
}
