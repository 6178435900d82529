/*
 * Declares the controller type for BACnet analog value detail views. It adds no members of its own
 * and passes the device, id and count unchanged to DetailViewController.
 */
using SyveTor.Controller.Interface;
using SyveTor.Model.BACnet;
using SyveTor.BACNet;
using SyveTor.Controller;
using SyveTor.Logistic;
using BACNet;
using SyveTor.DataHandling;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Threading;
using SyveTor.Properties;

namespace SyveTor.Factory.Controller.BACnet
{
    public class DetailViewControllerBACnetAnalogValue : DetailViewController, DetailViewControllerInterface
    {
        public DetailViewControllerBACnetAnalogValue(BACNETDEVICE d, int id, int count)
            : base(d, id, count)
        {
        }
    }
}
