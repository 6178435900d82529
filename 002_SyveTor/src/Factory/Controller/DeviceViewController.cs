using SyveTor.Factory.Controller.BACnet;
using SyveTor.Model.BACnet;
using SolreZo.BACnet.BACnetBaseLibrary;
using SolreZo.BACnet.BACnetObjectLibrary;
using SyveTor.StringTables;

namespace SyveTor.Factory.Controller
{
    /// <summary>
    /// 用于设备实例详细信息的控制器类
    /// </summary>
    public class DeviceViewController : DetailViewController
    {
        /// <summary>
        /// Initializes a new instance of the DeviceViewController class
        /// </summary>
        public DeviceViewController()
        {

        }

    }
}
