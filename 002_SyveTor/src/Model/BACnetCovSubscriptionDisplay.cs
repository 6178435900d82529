using SolreZo.BACnet.BACnetObjectLibrary;

namespace SyveTor.Model
{
    /// <summary>
    /// A BACnetCOVSubscription adapter for the device's active COV subscriptions grid.
    /// </summary>
    public class BACnetCovSubscriptionDisplay
    {
        public BACnetCovSubscriptionDisplay(BACnetCOVSubscription covSubscription)
        {
            CovSubscription = covSubscription;
        }

        public BACnetCOVSubscription CovSubscription { get; private set; }
    }
}
