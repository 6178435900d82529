/*
 * Adds nothing to DetailViewControllerBACnet and only forwards the object and its device instance
 * to the base constructor.
 */
namespace SyveTor.Factory.Controller.BACnet
{
    #region Using Directives

    using SyveTor.Model.BACnet;

    using SolreZo.BACnet.BACnetObjectLibrary;

    #endregion Using Directives

    #region Class DetailViewControllerBACnetProprietary

    /// <summary>
    /// Detail view controller for proprietary BACnet objects
    /// </summary>
    public class DetailViewControllerBACnetProprietary : DetailViewControllerBACnet
    {
        /// <summary>
        /// Takes the general Model.BACnet.BACnetObject rather than a typed object class.
        /// </summary>
        public DetailViewControllerBACnetProprietary(Model.BACnet.BACnetObject bacObj, BACnetDeviceInstance deviceInstance)
            : base(bacObj, deviceInstance)
        {
        }
    }

    #endregion Class DetailViewControllerBACnetProprietary
}
