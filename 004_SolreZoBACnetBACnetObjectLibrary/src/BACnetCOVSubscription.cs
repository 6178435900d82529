namespace SolreZo.BACnet.BACnetObjectLibrary
{
    /// <summary>
    /// One entry of a device's Active_COV_Subscriptions list.
    /// </summary>
    public class BACnetCOVSubscription
    {
    }
}
